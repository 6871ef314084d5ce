/*
 * Code-behind that binds the shape property panel to the shared ShapeEditVM, creating it on first
 * use.
 */
namespace DalviTra
{
    using System.Windows.Controls;

    /// <summary>
    /// ShapeEditView.xaml 的交互逻辑
    /// </summary>
    public partial class ShapeEditView : UserControl
    {
        public ShapeEditView()
        {
            InitializeComponent();
            DataContext = EditorInstance<ShapeEditVM>.Instance;
        }
    }
}
