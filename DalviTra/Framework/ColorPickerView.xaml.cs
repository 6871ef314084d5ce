/*
 * Code-behind for the palette control; ColorPickerVM.Show creates it with itself as DataContext.
 */
namespace DalviTraTools.ColorPicker
{
    using System.Windows.Controls;

    /// <summary>
    /// ColorPickerView.xaml 的交互逻辑（色板，DataContext为ColorPickerVM）
    /// </summary>
    public partial class ColorPickerView : UserControl
    {
        public ColorPickerView()
        {
            InitializeComponent();
        }
    }
}
