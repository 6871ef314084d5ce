/*
 * Turns a guide's line-type index into the dash array of the matching BorderLinesPicker style, for
 * binding. Index 0, a non-int value or an index outside the style list yields null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalviTra
{
    /// <summary>
    /// 引导线线型序号 → 虚线样式（BorderLinesPicker.BorderStyleList）
    /// </summary>
    public class GuideTypeDashConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index = value is int ? (int)value : 0;
            return index > 0 && index < BorderLinesPicker.BorderStyleList.Count ? BorderLinesPicker.BorderStyleList[index].DashArray : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
