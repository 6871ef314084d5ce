/*
 * Hosts the polygon editor panel and binds it to the shared GeometryPolygonEditorVM from
 * EditorInstance.
 */
using System.Windows.Controls;
using DalviTraTools.ColorPicker;

namespace DalviTra
{
    /// <summary>
    /// GeometryPolygonEditorView.xaml 的交互逻辑
    /// </summary>
    public partial class GeometryPolygonEditorView : UserControl
    {
        public GeometryPolygonEditorView()
        {
            InitializeComponent();
            this.DataContext = EditorInstance<GeometryPolygonEditorVM>.Instance;
        }
    }
}
