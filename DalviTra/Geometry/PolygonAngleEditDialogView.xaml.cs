/*
 * Code-behind for the polygon angle popup view; it only loads its XAML layout.
 */
namespace DalviTra
{
    using System.Windows.Controls;

    /// <summary>
    /// PolygonAngleEditDialogView.xaml 的交互逻辑
    /// </summary>
    public partial class PolygonAngleEditDialogView : UserControl
    {
        public PolygonAngleEditDialogView()
        {
            InitializeComponent();
        }
    }
}
