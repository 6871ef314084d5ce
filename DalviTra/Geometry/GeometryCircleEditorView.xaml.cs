/*
 * Hosts the circle's format editor control and binds it to the view model returned by
 * EditorInstance<GeometryCircleEditorVM>.Instance.
 */
namespace DalviTra
{
    using System.Windows.Controls;

    /// <summary>
    /// GeometryCircleEditorView.xaml 的交互逻辑
    /// </summary>
    public partial class GeometryCircleEditorView : UserControl
    {
        public GeometryCircleEditorView()
        {
            InitializeComponent();
            DataContext = EditorInstance<GeometryCircleEditorVM>.Instance;
        }
    }
}
