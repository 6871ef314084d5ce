/*
 * Assorted static helpers: colour strings to brushes, small numbers to Chinese numerals,
 * flattening a catalogue tree, and collecting typed elements from a visual tree.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DalviTra
{
    public static class ColorHelper
    {
        /// <summary>
        /// "#RRGGBB" 或 "#AARRGGBB" 转画刷
        /// </summary>
        public static Brush StringToBrush(string hex)
        {
            // ColorConverter accepts both forms; for example, "#FF000000" gives opaque black.
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString(hex));
        }
    }

    public static class ChineseHelper
    {
        private static readonly string[] digits = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };

        /// <summary>
        /// 0 到 99 的数字转中文大写，如 3 → "三"，12 → "十二"，20 → "二十"
        /// </summary>
        public static string ToCapital(int number)
        {
            if (number < 10) return digits[number];
            // A tens digit of 1 is written as a bare 十, so 12 gives 十 then 二, while 35 gives 三十五.
            // A zero units digit is dropped, so 20 gives 二十.
            string tens = number / 10 == 1 ? "十" : digits[number / 10] + "十";
            return number % 10 == 0 ? tens : tens + digits[number % 10];
        }
    }

    public static class DataSortHelper
    {
        /// <summary>
        /// 把目录树按先后展开成一列：每个目录后面紧跟它的下级目录
        /// </summary>
        public static IEnumerable<BookCatalogModel> ReSetCatalogSequence(List<BookCatalogModel> catalogs)
        {
            // The walk is pre-order, depth-first and lazy: the tree is visited only as the result
            // is enumerated, and a null child_list ends that branch.
            foreach (var catalog in catalogs)
            {
                yield return catalog;
                if (catalog.child_list == null) continue;
                foreach (var child in ReSetCatalogSequence(catalog.child_list))
                {
                    yield return child;
                }
            }
        }
    }

    public static class UIFindHelper
    {
        /// <summary>
        /// 找出 parent 下所有 T 类型的子元素（name 不为空时只要同名的）；
        /// inFound 为 true 时也在找到的元素里面继续找
        /// </summary>
        public static List<T> FindChildList<T>(DependencyObject parent, string name = null, bool inFound = false) where T : FrameworkElement
        {
            List<T> list = new List<T>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // A match is not searched further unless inFound is set, so matches nested inside
                // it are skipped. Non-matching children are always descended into.
                if (child is T t && (name == null || t.Name == name))
                {
                    list.Add(t);
                    if (!inFound) continue;
                }
                list.AddRange(FindChildList<T>(child, name, inFound));
            }
            return list;
        }
    }
}
