/*
 * Builds paths inside the current presentation's folder, which defaults to DalviTra\Presentation
 * under the local application data folder.
 */
using System;
using System.IO;

namespace DalviTra
{
    /// <summary>
    /// 本地文件：当前演示文稿的文件夹里的资源（图片、音频）
    /// </summary>
    public static partial class FileManager
    {
        /// <summary>
        /// 当前演示文稿的文件夹，打开演示文稿时设置
        /// </summary>
        public static string PresentationFolder { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DalviTra", "Presentation");

        /// <summary>
        /// 演示文稿里名为 name 的资源的完整路径
        /// </summary>
        public static string GetPresentationPath(string name)
        {
            // A null name gives the folder itself; a rooted name is returned unchanged by
            // Path.Combine.
            return Path.Combine(PresentationFolder, name ?? "");
        }

        public static bool IsFileExist(string path)
        {
            return File.Exists(path);
        }
    }
}
