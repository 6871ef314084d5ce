/*
 * Shape view model for line geometry shapes. It hides most resize thumbs, and when the shape is
 * unselected it drops the selected guide and turns off the line editor's guide mode.
 */
using System.Windows;

namespace DalviTra
{
    public class GeometryLineShapeVM : ShapeBaseVM
    {
        GeometryLineExtStyle extStyle { get { return Shape.extensionStyle as GeometryLineExtStyle; } }

        public GeometryLineShapeVM()
            : base()
        {
            // Slots 1 through 9 are hidden; slot 0 keeps the base setting.
            ThumbVisibilities[1] = ThumbVisibilities[2] = ThumbVisibilities[3] = ThumbVisibilities[4] = ThumbVisibilities[5] = ThumbVisibilities[6] = ThumbVisibilities[7] = ThumbVisibilities[8] = ThumbVisibilities[9] = Visibility.Hidden;
        }

        public override void OnUnSelected()
        {
            base.OnUnSelected();

            // The guide is marked unselected before its reference is dropped.
            if (extStyle.currentSelectGuide != null)
            {
                extStyle.currentSelectGuide.IsSelected = false;
                extStyle.currentSelectGuide = null;
            }

            EditorInstance<GeometryLineEditorVM>.Instance.IsShowGuideBrushAttribute = false;
            EditorInstance<GeometryLineEditorVM>.Instance.IsSelectedGuideButton = false;
            EditorInstance<GeometryLineEditorVM>.Instance.SelectGuide = null;
        }
    }
}
