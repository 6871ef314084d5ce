/*
 * Lets the user drag either end of a line shape through the StartDrag and EndDrag handles. A press
 * sets isDraging and captures the mouse on the handle. Each move with the left button down writes
 * the pointer position into the line's Start or End, rebuilds the path and clears guide angles. On
 * release, ResetWith returns the line's new outer rect, the shape's box is moved and resized
 * through GetOutBorderChangefromInner using its rotation and scale, guide angles are recomputed
 * and the editor is notified with AddAction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalviTra
{
    /// <summary>
    /// GeometryLineShapeView.xaml 的交互逻辑
    /// </summary>
    public partial class GeometryLineShapeView : UserControl
    {
        /// <summary>
        /// Both handles share this flag. It is cleared only in Drag_MouseUp, and only when the
        /// DataContext and extension style are the expected types.
        /// </summary>
        private bool isDraging;

        public GeometryLineShapeView()
        {
            InitializeComponent();
            Loaded += GeometryLineShapeView_Loaded;
        }

        private void GeometryLineShapeView_Loaded(object sender, RoutedEventArgs e)
        {
            this.StartDrag.Cursor = BitmapCursor.CreateBmpCursor("pack://application:,,,/DalviTra.Resource;component/Resource/Image/Prepare/Attribute/GeometryPolygon/guidePen.png");
            this.EndDrag.Cursor = BitmapCursor.CreateBmpCursor("pack://application:,,,/DalviTra.Resource;component/Resource/Image/Prepare/Attribute/GeometryPolygon/guidePen.png");
        }

        private void Drag_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement f)
            {
                this.isDraging = true;
                // Capture keeps move and up events on the handle even when a fast drag leaves its
                // bounds.
                f.CaptureMouse();
            }
        }

        private void StartDrag_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves count only while a drag is in progress and the left button is actually down.
            if (sender is FrameworkElement f && Mouse.LeftButton == MouseButtonState.Pressed)
            {
                if (this.isDraging)
                {
                    if (this.DataContext is IShapeBaseVM svm)
                    {
                        if (svm.Shape.extensionStyle is GeometryLineExtStyle lineExtStyle)
                        {
                            // The point is relative to ContentCanvas and is stored in Start as it
                            // is, with no rotation or scale mapping.
                            var point = Mouse.GetPosition(ContentCanvas);
                            lineExtStyle.Start.X = point.X;
                            lineExtStyle.Start.Y = point.Y;
                            lineExtStyle.ResetPath();
                            // Guide angles are cleared on every move and rebuilt only on release,
                            // by RefreshAllGuidAngles.
                            lineExtStyle.ClearAllGuidAngles();
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        private void EndDrag_MouseMove(object sender, MouseEventArgs e)
        {
            if (sender is FrameworkElement f && Mouse.LeftButton == MouseButtonState.Pressed)
            {
                if (this.isDraging)
                {
                    if (this.DataContext is IShapeBaseVM svm)
                    {
                        if (svm.Shape.extensionStyle is GeometryLineExtStyle lineExtStyle)
                        {
                            var point = Mouse.GetPosition(ContentCanvas);
                            lineExtStyle.End.X = point.X;
                            lineExtStyle.End.Y = point.Y;
                            lineExtStyle.ResetPath();
                            lineExtStyle.ClearAllGuidAngles();
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        private void Drag_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement f)
            {
                if (this.isDraging)
                {
                    if (this.DataContext is IShapeBaseVM svm)
                    {
                        if (svm.Shape.extensionStyle is GeometryLineExtStyle lineExtStyle)
                        {
                            this.isDraging = false;
                            f.ReleaseMouseCapture();
                            // The offsets are computed from the rect's origin shift and the size
                            // change against the current Width/Height, together with the shape's
                            // rotation and scale. The four results are added to X, Y, Width and
                            // Height, in that order.
                            var outRect = lineExtStyle.ResetWith();

                            var offsets = PositionHelper.GetOutBorderChangefromInner(svm.Shape.shapeStyle.Rotation, svm.Shape.shapeStyle.ScaleRatio, outRect.X, outRect.Y,
                                outRect.Width - svm.Shape.shapeStyle.Width, outRect.Height - svm.Shape.shapeStyle.Height);

                            svm.Shape.shapeStyle.X += offsets[0];
                            svm.Shape.shapeStyle.Y += offsets[1];
                            svm.Shape.shapeStyle.Width += offsets[2];
                            svm.Shape.shapeStyle.Height += offsets[3];
                            lineExtStyle.RefreshAllGuidAngles();

                            // The box and guides are updated before the editor is notified, so
                            // AddAction sees the finished state.
                            ShapesEditParams.PrepareEditorVM.AddAction();
                        }
                    }
                }
            }
            // The selection rect is refreshed on every handle release, including one that ended no
            // drag.
            SelectShapeVMManager.RefreshRect();
        }
    }
}
