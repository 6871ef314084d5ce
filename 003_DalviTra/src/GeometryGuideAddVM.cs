using System.Windows;
using System.Windows.Input;

namespace  DalviTra
{
    public class GeometryGuideAddVM: BaseVM
    {
        private static GeometryGuideAddVM instance;
        public static GeometryGuideAddVM Instance => instance ?? (instance = new GeometryGuideAddVM());

        public GeometryGuideAddVM() : base()
        {
            instance = this;
        }

        /// <summary>
        /// Only acts when exactly one polygon is selected; the point is read relative to the
        /// current page content.
        /// </summary>
        public void AddPoint()
        {
            if (SelectShapeVMManager.CurrentModels.Count == 1)
            {
                if (SelectShapeVMManager.CurrentModels[0].Shape.extensionStyle is GeometryPolygonExtStyle polyExtStyle)
                {
                    var point = Mouse.GetPosition(ShapesEditParams.MainWindow.CurrentPageContent);
                    polyExtStyle.AddAngle(point);
                    polyExtStyle.RefreshAllGuidAngles();
                }
            }
            // Runs even when nothing was added, so the tool always ends after one click.
            DesignerViewHeaderBarVM.Instance.ShowMouseSelectOperate();
        }

        public void MovePoint(Point point)
        {
            // Preview dragging follows the same single-polygon rule as AddPoint.
            if (SelectShapeVMManager.CurrentModels.Count == 1)
            {
                if (SelectShapeVMManager.CurrentModels[0].Shape.extensionStyle is GeometryPolygonExtStyle polyExtStyle)
                {
                    SelectShapeVMManager.CurrentModels[0].DragPoint(point);
                }
            }
        }
    }
}
