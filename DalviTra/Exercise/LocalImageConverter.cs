/*
 * One-way WPF converter that turns a presentation image file name into a cached bitmap.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalviTra
{
    /// <summary>
    /// 演示文稿里的图片文件名 → 图片；文件还不在时为空
    /// </summary>
    public class LocalImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string name = value as string;
            // A non-string value, an empty name, or a file not yet present under the presentation
            // path yields null, so the binding shows no image.
            if (string.IsNullOrEmpty(name) || !FileManager.IsFileExist(FileManager.GetPresentationPath(name)))
            {
                return null;
            }
            return ImageCacheHelper.GetImageCache(name).bitmapImage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
