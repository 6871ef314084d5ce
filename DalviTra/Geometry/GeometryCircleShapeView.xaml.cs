/*
 * Code-behind for the circle shape view; the constructor only loads the XAML layout.
 */
namespace DalviTra
{
    using System.Windows.Controls;

    /// <summary>
    /// GeometryCircleShapeView.xaml 的交互逻辑
    /// </summary>
    public partial class GeometryCircleShapeView : UserControl
    {
        public GeometryCircleShapeView()
        {
            InitializeComponent();
        }
    }
}
