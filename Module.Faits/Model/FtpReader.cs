/*
 * Wraps FluentFTP so that each public call opens its own connection, does one listing or download,
 * and then disposes the client. No state is kept between calls. Any exception is swallowed and
 * reported as null or false. ListDirectories builds on ListFilesAndDirectories, so it also returns
 * null when the listing fails.
 */
using System;
using System.Linq;
using System.Net;
using FluentFTP;

namespace Module.Faits.Model
{
    /// <summary>
    /// 数据服务器(FTP)的目录列表和文件下载, 失败时返回null或false
    /// </summary>
    public static class FtpReader
    {
        private static FtpClient Connect(string ip, string user, string pwd)
        {
            FtpClient client = new FtpClient();
            client.Host = "ftp://" + ip;
            client.Credentials = new NetworkCredential(user, pwd);
            client.Connect();
            return client;
        }

        /// <summary>
        /// 列出远程目录下的文件和子目录
        /// </summary>
        public static FtpListItem[] ListFilesAndDirectories(string ip, string user, string pwd, string remoteDir)
        {
            try
            {
                using (FtpClient client = Connect(ip, user, pwd))
                {
                    return client.GetListing(remoteDir);
                }
            }
            catch
            {
                // Connect, login and listing failures all end here, so null cannot tell which step
                // failed.
                return null;
            }
        }

        /// <summary>
        /// 列出远程目录下的子目录名
        /// </summary>
        public static string[] ListDirectories(string ip, string user, string pwd, string remoteDir)
        {
            FtpListItem[] items = ListFilesAndDirectories(ip, user, pwd, remoteDir);
            if (items == null)
                return null;
            // Only entries typed Directory are kept. An empty directory gives an empty array, not
            // null.
            return items.Where(i => i.Type == FtpFileSystemObjectType.Directory).Select(i => i.Name).ToArray();
        }

        /// <summary>
        /// 下载一个文件到本地
        /// </summary>
        public static bool DownloadFile(string ip, string user, string pwd, string remoteFile, string localFile)
        {
            try
            {
                using (FtpClient client = Connect(ip, user, pwd))
                {
                    // Only FtpStatus.Success gives true, and any other status gives false. The
                    // local path comes first, then the remote one.
                    return client.DownloadFile(localFile, remoteFile) == FtpStatus.Success;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
