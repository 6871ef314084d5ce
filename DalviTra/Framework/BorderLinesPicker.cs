/*
 * Fixed list of border line styles for pickers, where each entry pairs a display name with a WPF
 * dash array.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace DalviTra
{
    /// <summary>
    /// 线型：名称与虚线样式
    /// </summary>
    public class BorderLine
    {
        public string Name { get; set; }

        public DoubleCollection DashArray { get; set; }
    }

    /// <summary>
    /// 可选线型，序号0为不画线
    /// </summary>
    public static class BorderLinesPicker
    {
        /// <summary>
        /// Entry 0 has a null DashArray and the solid entry an empty one. Dash and gap lengths are
        /// multiples of the stroke thickness, so {4, 2} at thickness 2 draws 8 units and then skips
        /// 4.
        /// </summary>
        public static ObservableCollection<BorderLine> BorderStyleList { get; } = new ObservableCollection<BorderLine>
        {
            new BorderLine { Name = "无" },
            new BorderLine { Name = "实线", DashArray = new DoubleCollection() },
            new BorderLine { Name = "虚线", DashArray = new DoubleCollection { 4, 2 } },
            new BorderLine { Name = "点线", DashArray = new DoubleCollection { 1, 2 } },
            new BorderLine { Name = "点划线", DashArray = new DoubleCollection { 4, 2, 1, 2 } },
        };
    }
}
