/*
 * Uploads a local file with an HTTP PUT through WebClient and reports the result to a callback.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;

namespace DalviTra
{
    /// <summary>
    /// 云存储上传: 文件以 PUT 存到存储地址(设置 BosUrl)下的 folderPrefix + objectName
    /// </summary>
    public static class BosHelper
    {
        public static string BosUrl { get; set; } = ConfigurationManager.AppSettings["BosUrl"];

        /// <summary>
        /// 上传文件; callback 得到是否成功和文件的地址。回调在调用线程(界面线程)上执行
        /// </summary>
        public static void Put(string filePath, Action<bool, string> callback, string objectName, string folderPrefix)
        {
            // folderPrefix is joined straight to objectName, so it needs its own trailing slash:
            // "img/" and "a.png" give BosUrl + "/img/a.png".
            string url = BosUrl.TrimEnd('/') + "/" + folderPrefix + objectName;
            var client = new WebClient();
            client.UploadDataCompleted += (s, e) =>
            {
                client.Dispose();
                bool ok = e.Error == null && !e.Cancelled;
                if (!ok)
                    Console.WriteLine($"BosHelper.Put 错误:{e.Error?.Message}");
                callback?.Invoke(ok, ok ? url : null);
            };
            // The whole file is read into memory on the calling thread first; a read error is
            // thrown here, not passed to the callback.
            client.UploadDataAsync(new Uri(url), "PUT", File.ReadAllBytes(filePath));
        }
    }
}
