/*
 * Caches presentation images by file name. Each image is loaded on first request, and the same
 * cached model is returned afterwards; entries are never removed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace DalviTra
{
    public class ImageCacheModel
    {
        public BitmapImage bitmapImage;
    }

    /// <summary>
    /// 演示文稿里图片的缓存，按本地文件名取
    /// </summary>
    public static class ImageCacheHelper
    {
        private static readonly Dictionary<string, ImageCacheModel> caches = new Dictionary<string, ImageCacheModel>();

        public static ImageCacheModel GetImageCache(string name)
        {
            if (!caches.TryGetValue(name, out ImageCacheModel cache))
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad reads the whole file during EndInit, so the file is not held open. Freeze
                // makes the image read-only and usable from other threads.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(FileManager.GetPresentationPath(name));
                image.EndInit();
                image.Freeze();
                cache = new ImageCacheModel { bitmapImage = image };
                // Nothing is cached if loading throws.
                caches[name] = cache;
            }
            return cache;
        }
    }
}
