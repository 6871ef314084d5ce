/*
 * Sends each request on a thread-pool task: the parameter object is serialized on the caller's
 * thread, posted as JSON with a blocking WebClient call, parsed into a ResponseModel, and the
 * outcome is handed back through the caller's SynchronizationContext. All three Post overloads end
 * in Send and differ only in the shape of the failure callback.
 */
using System;
using System.Configuration;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DalviTra
{
    /// <summary>
    /// 程序的服务器客户端：把 HttpParam 的请求以 JSON（fastJSON，标了 [JsonIgnore] 的成员不发）POST 到服务器地址（设置 ServerUrl）。
    /// 应答 code 为 0 时调 success，否则（或请求失败）调 fail 并给出消息；回调回到发请求的线程（界面线程）上执行
    /// </summary>
    public static class HttpHelper
    {
        /// <summary>
        /// 服务器地址，取自程序设置 ServerUrl
        /// </summary>
        public static string ServerUrl { get; set; } = ConfigurationManager.AppSettings["ServerUrl"];

        /// <summary>
        /// 上一次请求是否连上了服务器
        /// </summary>
        public static bool IfNetworkReachable { get; private set; } = true;

        /// <summary>
        /// checkGroupCode 与最后一个参数照调用方所传保留；这里的服务器不校验组编码，二者不改变请求
        /// </summary>
        public static void Post(HttpParamModel param, Action<string, ResponseModel> success, Action<string> fail = null, bool checkGroupCode = true, bool extra = false)
        {
            // Adapts the one-argument failure callback by dropping the response.
            Send(param, success, (msg, response) => fail?.Invoke(msg));
        }

        public static void Post(HttpParamModel param, Action<string, ResponseModel> success, Action<string, ResponseModel> fail, bool checkGroupCode = true)
        {
            Send(param, success, fail);
        }

        public static void Post(HttpParamModel param, Action<string, ResponseModel> success, bool checkGroupCode, bool extra)
        {
            // No failure callback, so errors reach no caller code.
            Send(param, success, null);
        }

        private static void Send(HttpParamModel param, Action<string, ResponseModel> success, Action<string, ResponseModel> fail)
        {
            // Read before Task.Run, because pool threads have no UI context.
            SynchronizationContext context = SynchronizationContext.Current;
            // Serialization errors are thrown to the caller, not passed to fail.
            string body = fastJSON.JSON.ToJSON(param.param);
            Task.Run(() =>
            {
                ResponseModel response = null;
                string msg;
                try
                {
                    using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                    {
                        client.Headers[HttpRequestHeader.ContentType] = "application/json";
                        // param.url begins with "/api/", so a ServerUrl ending in "/" still gives
                        // a single slash.
                        response = ResponseModel.Parse(client.UploadString(ServerUrl.TrimEnd('/') + param.url, "POST", body));
                        msg = response.msg;
                    }
                    IfNetworkReachable = true;
                }
                catch (WebException e)
                {
                    // A WebException with a response means the server answered with an error
                    // status, so the network counts as reachable; timeouts and name errors carry
                    // none.
                    IfNetworkReachable = e.Response != null;
                    msg = e.Message;
                }
                catch (Exception e)
                {
                    msg = e.Message;
                }

                SendOrPostCallback done = _ =>
                {
                    // A parsed reply with a non-zero code goes to fail along with the response, so
                    // callers can still read its code and data.
                    if (response != null && response.code == 0)
                    {
                        success?.Invoke(msg, response);
                    }
                    else
                    {
                        fail?.Invoke(msg, response);
                    }
                };
                if (context != null)
                {
                    context.Post(done, null);
                }
                else
                {
                    // Without a context, the callbacks run on the pool thread.
                    done(null);
                }
            });
        }
    }
}
