/*
 * Shape view model for polygon geometry shapes. It hides thumb slots 2, 4, 6 and 8, and on
 * deselection it drops the selected guide and resets the polygon editor's guide state.
 */
using System.Windows;

namespace DalviTra
{
    public class GeometryPolygonShapeVM : ShapeBaseVM
    {
        GeometryPolygonExtStyle extStyle { get { return Shape.extensionStyle as GeometryPolygonExtStyle; } }

        public GeometryPolygonShapeVM()
            : base()
        {
            ThumbVisibilities[2] = ThumbVisibilities[4] = ThumbVisibilities[6] = ThumbVisibilities[8] = Visibility.Hidden;
        }

        public override void OnUnSelected()
        {
            base.OnUnSelected();

            if (extStyle.currentSelectGuide != null)
            {
                extStyle.currentSelectGuide.IsSelected = false;
                extStyle.currentSelectGuide = null;
            }
            EditorInstance<GeometryPolygonEditorVM>.Instance.IsShowGuideBrushAttribute = false;
            // Setting this to false also hides the add-guide dialog.
            EditorInstance<GeometryPolygonEditorVM>.Instance.IsSelectedGuideButton = false;
            EditorInstance<GeometryPolygonEditorVM>.Instance.SelectGuide = null;
        }
    }
}
