/*
 * Downloads a courseware file in response to either of two home-page messages, both handled the
 * same way. The file is saved under the download folder by its courseware name. On completion the
 * client is disposed, a tip reports the result, and the message callback receives the local path
 * only on success.
 */
using System;
using System.IO;
using System.Net;

namespace DalviTra
{
    /// <summary>
    /// 下载课件(HomeShowResourceControlDownLoad, DownLoadCourseware)到"我的文档\DalviTra\Download"; 完成后回复本地路径
    /// </summary>
    public static class CoursewareDownloader
    {
        public static string DownloadFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "DalviTra", "Download");

        public static void Register()
        {
            MessengerHelper.Register(typeof(CoursewareDownloader), HomeEvents.HomeShowResourceControlDownLoad, Download);
            MessengerHelper.Register(typeof(CoursewareDownloader), HomeEvents.DownLoadCourseware, Download);
        }

        private static void Download(MsgBase msg)
        {
            // msg.data must be an OnlineCoursewareResourceModel; the cast throws otherwise.
            var model = (OnlineCoursewareResourceModel)msg.data;
            // Does nothing if the folder already exists.
            Directory.CreateDirectory(DownloadFolder);
            string path = Path.Combine(DownloadFolder, model.courseware_name);
            var client = new WebClient();
            client.DownloadFileCompleted += (s, e) =>
            {
                client.Dispose();
                if (e.Error != null)
                {
                    TipManager.Tips("下载失败: " + e.Error.Message);
                    return;
                }
                TipManager.Tips("下载完成: " + path);
                msg.callBack?.Invoke(path);
            };
            client.DownloadFileAsync(new Uri(model.courseware_url), path);
        }
    }
}
