/*
 * Parses a server reply with Json.NET, keeping both a plain dynamic copy of data (dictionaries,
 * lists and raw values) and the original token for typed reads through GetData. A missing code
 * becomes -1, which HttpHelper treats as failure since only 0 succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DalviTra
{
    /// <summary>
    /// 服务器应答 {code, msg, data, paginator}。data 为 JSON 对象时是 Dictionary&lt;string, object&gt;，
    /// 为数组时是 List&lt;object&gt;；GetData 按类型读出 data
    /// </summary>
    public class ResponseModel
    {
        private JToken dataToken;

        public int code { get; set; }
        public string msg { get; set; }
        public dynamic data { get; set; }
        public Dictionary<string, object> paginator { get; set; }

        public static ResponseModel Parse(string text)
        {
            JObject json = JObject.Parse(text);
            return new ResponseModel
            {
                code = (int?)json["code"] ?? -1,
                msg = (string)json["msg"],
                dataToken = json["data"],
                data = ToPlain(json["data"]),
                paginator = ToPlain(json["paginator"]) as Dictionary<string, object>
            };
        }

        public T GetData<T>()
        {
            // Converts the token on each call; a missing data field gives default(T).
            return dataToken == null ? default(T) : dataToken.ToObject<T>();
        }

        public List<T> GetListData<T>()
        {
            return GetData<List<T>>();
        }

        /// <summary>
        /// 分页的总条数
        /// </summary>
        public int GetDataCount()
        {
            // Returns 0 without a paginator or a total_count entry; Convert.ToInt32 handles the
            // long values Json.NET gives for integers.
            return paginator != null && paginator.TryGetValue("total_count", out object count) ? Convert.ToInt32(count) : 0;
        }

        private static object ToPlain(JToken token)
        {
            switch (token)
            {
                case JObject obj:
                    return obj.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JArray array:
                    return array.Select(ToPlain).ToList();
                case JValue value:
                    // Raw values come out as their .NET types, e.g. integers as long and JSON null
                    // as null.
                    return value.Value;
                default:
                    return null;
            }
        }
    }
}
