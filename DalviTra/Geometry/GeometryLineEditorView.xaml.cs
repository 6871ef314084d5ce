/*
 * Hosts the line's format editor control and binds it to the view model returned by
 * EditorInstance<GeometryLineEditorVM>.Instance.
 */
namespace DalviTra
{
    using System.Windows.Controls;

    /// <summary>
    /// GeometryLineEditorView.xaml 的交互逻辑
    /// </summary>
    public partial class GeometryLineEditorView : UserControl
    {
        public GeometryLineEditorView()
        {
            InitializeComponent();
            DataContext = EditorInstance<GeometryLineEditorVM>.Instance;
        }
    }
}
