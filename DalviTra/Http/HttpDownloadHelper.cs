/*
 * Downloads a URL into the presentation folder with WebClient, choosing the local name, optionally
 * keeping an existing file, and reporting progress and the final name or failure.
 */
using System;
using System.IO;
using System.Net;

namespace DalviTra
{
    /// <summary>
    /// 把网上的文件下载到当前演示文稿的文件夹
    /// </summary>
    public static class HttpDownloadHelper
    {
        /// <summary>
        /// 下载 url 到演示文稿文件夹。finish 得到本地文件名（演示文稿文件夹里的名字）和是否成功；
        /// 文件名为 fileName，未给时取新名字，扩展名为 ext（未给时取 url 的扩展名）。
        /// 给了 fileName 且文件已在、overwrite 为 false 时不再下载
        /// </summary>
        public static void DownloadFileToPresentation(string url, Action<string, bool> finish, Action<long, long> progress = null, string ext = "",
            bool overwrite = true, string fileName = "")
        {
            // WebClient raises its events on the calling (UI) thread's context
            Action<string, bool> done = (name, ok) => finish?.Invoke(name, ok);
            // With no URL, finish is called synchronously with no name and false.
            if (string.IsNullOrEmpty(url))
            {
                done(null, false);
                return;
            }

            string name = fileName;
            if (string.IsNullOrEmpty(name))
            {
                // ext is given without a dot; otherwise the extension comes from the URL path, so
                // a query is ignored: "a.mp3?v=2" gives ".mp3".
                string extension = string.IsNullOrEmpty(ext) ? Path.GetExtension(new Uri(url).AbsolutePath) : "." + ext;
                // "N" formats the GUID as 32 hex digits with no dashes.
                name = Guid.NewGuid().ToString("N") + extension;
            }
            string path = FileManager.GetPresentationPath(name);
            if (!overwrite && FileManager.IsFileExist(path))
            {
                done(name, true);
                return;
            }
            // Also creates subfolders named inside fileName; does nothing when the folder exists.
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            WebClient client = new WebClient();
            if (progress != null)
            {
                // TotalBytesToReceive is -1 when the server sends no length.
                client.DownloadProgressChanged += (s, e) => progress(e.BytesReceived, e.TotalBytesToReceive);
            }
            client.DownloadFileCompleted += (s, e) =>
            {
                client.Dispose();
                if (e.Error != null || e.Cancelled)
                {
                    // Removes a partly written file; File.Delete does not throw when no file is
                    // there.
                    File.Delete(path);
                    done(null, false);
                    return;
                }
                done(name, true);
            };
            client.DownloadFileAsync(new Uri(url), path);
        }
    }
}
