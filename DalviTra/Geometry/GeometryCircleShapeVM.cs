/*
 * Shape view model for circle geometry shapes that keeps GeometryCircleEditorVM in step.
 * Deselection drops the selected guide and resets the editor's guide state, and a size or scale
 * change makes the editor re-read Angle and Radius.
 */
using System.Windows;

namespace DalviTra
{
    public class GeometryCircleShapeVM : ShapeBaseVM
    {
        GeometryCircleExtStyle extStyle { get { return Shape.extensionStyle as GeometryCircleExtStyle; } }

        public GeometryCircleShapeVM()
            : base()
        {
            // Thumb slots 2, 4, 6 and 8 are hidden.
            ThumbVisibilities[2] = ThumbVisibilities[4] = ThumbVisibilities[6] = ThumbVisibilities[8] = Visibility.Hidden;
        }

        void ResetCircleEditorRadius()
        {
            EditorInstance<GeometryCircleEditorVM>.Instance.RaiseProperty();
        }

        public override void OnUnSelected()
        {
            base.OnUnSelected();

            if (extStyle.currentSelectGuide != null)
            {
                extStyle.currentSelectGuide.IsSelected = false;
                extStyle.currentSelectGuide = null;
            }

            EditorInstance<GeometryCircleEditorVM>.Instance.IsShowGuideBrushAttribute = false;
            // Setting this to false also hides the add-guide dialog.
            EditorInstance<GeometryCircleEditorVM>.Instance.IsSelectedGuideButton = false;
            EditorInstance<GeometryCircleEditorVM>.Instance.SelectGuide = null;
        }

        public override void SizeOrScaleChanged()
        {
            base.SizeOrScaleChanged();

            // The editor is refreshed only while IfCanUse is true.
            if (IfCanUse)
            ResetCircleEditorRadius();
        }
    }
}
