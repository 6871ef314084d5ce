/*
 * Displays a polygon shape, lets the user drag its vertices and toggles angle markers.
 * StrokeThickness is derived: its coerce callback forces 0 while IsUseBorder is false. Each value
 * set on OneWayStrokeThickness is copied into it, and turning IsUseBorder back on restores it from
 * OneWayStrokeThickness. Dragging a vertex writes the pointer into that GeometryAngleModel's
 * Location and reshapes one point. Release refits the shape box to the polygon's outer rect,
 * shifts the path to the box origin, recomputes guide angles and notifies the editor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalviTra
{
    /// <summary>
    /// GeometryPolygonShapeView.xaml 的交互逻辑
    /// </summary>
    public partial class GeometryPolygonShapeView : UserControl
    {
        public GeometryPolygonShapeView()
        {
            InitializeComponent();
        }
        public bool IsUseBorder
        {
            get { return (bool)GetValue(IsUseBorderProperty); }
            set { SetValue(IsUseBorderProperty, value); }
        }

        /// <summary>
        /// This is the effective border width; the coerce callback below decides what is actually
        /// stored.
        /// </summary>
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }
        /// <summary>
        /// This is the input width. Setting it pushes the value into StrokeThickness, where the
        /// border rule is then applied.
        /// </summary>
        public double OneWayStrokeThickness
        {
            get { return (double)GetValue(OneWayStrokeThicknessProperty); }
            set { SetValue(OneWayStrokeThicknessProperty, value); }
        }

        /// <summary>
        /// The default is true; the change callback keeps StrokeThickness in step when the flag
        /// flips.
        /// </summary>
        public static readonly DependencyProperty IsUseBorderProperty =
           DependencyProperty.Register("IsUseBorder",
               typeof(bool), typeof(GeometryPolygonShapeView),
               new PropertyMetadata(true, new PropertyChangedCallback(IsUseBorderChanr)));

        /// <summary>
        /// The coerce callback turns any base value into 0 while IsUseBorder is false. For example,
        /// with IsUseBorder false and StrokeThickness set to 3, the effective value is 0.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty =
           DependencyProperty.Register("StrokeThickness",
               typeof(double), typeof(GeometryPolygonShapeView),
               new PropertyMetadata((double)0, null, (DependencyObject sender, object baseValue) =>
               {
                   GeometryPolygonShapeView surface = (GeometryPolygonShapeView)sender;
                   double value = (double)baseValue;
                   if (!surface.IsUseBorder)
                   {
                       return (double)0;
                   }
                   return value;
               }));

        /// <summary>
        /// The coerce callback also serves as a hook. On each set it copies the value into
        /// StrokeThickness and returns it unchanged.
        /// </summary>
        public static readonly DependencyProperty OneWayStrokeThicknessProperty =
         DependencyProperty.Register("OneWayStrokeThickness",
             typeof(double), typeof(GeometryPolygonShapeView),
             new PropertyMetadata((double)0, null, (DependencyObject sender, object baseValue) =>
             {
                 GeometryPolygonShapeView surface = (GeometryPolygonShapeView)sender;
                 double value = (double)baseValue;
                 surface.StrokeThickness = value;
                 return value;
             }));

        private static void IsUseBorderChanr(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                GeometryPolygonShapeView surface = (GeometryPolygonShapeView)sender;
                if ((bool)e.NewValue)
                {
                    // Setting StrokeThickness again re-runs its coerce callback, so the width
                    // comes back when the border is re-enabled. A local set also replaces any
                    // one-way binding on StrokeThickness.
                    surface.StrokeThickness = surface.OneWayStrokeThickness;
                }
                else
                {
                    surface.StrokeThickness = 0;
                }
            }
        }



        /// <summary>
        /// Clicking an element bound to a GeometryAngleModel toggles that angle's IsShow; any other
        /// DataContext is ignored.
        /// </summary>
        private void FillPath_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement f)
            {
                if (f.DataContext != null)
                {
                    if (f.DataContext is GeometryAngleModel model)
                    {
                        model.IsShow = !model.IsShow;
                    }
                }
            }
        }

        /// <summary>
        /// All vertex handles share this flag; press sets it and a matching release clears it.
        /// </summary>
        private bool isDraging;

        private void DragPoint_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement f)
            {
                this.isDraging = true;
                f.CaptureMouse();
            }
        }

        private void DragPoint_MouseMove(object sender, MouseEventArgs e)
        {
            if (sender is FrameworkElement f && Mouse.LeftButton == MouseButtonState.Pressed)
            {
                if (this.isDraging)
                {
                    if (f.DataContext is GeometryAngleModel model)
                    {
                        if (this.DataContext is IShapeBaseVM svm)
                        {
                            if (svm.Shape.extensionStyle is GeometryPolygonExtStyle polygonExtStyle)
                            {
                                // The position is relative to ContentCanvas. Only the dragged
                                // vertex is rebuilt, and guide angles stay cleared until release.
                                var point = Mouse.GetPosition(this.ContentCanvas);
                                model.Location.X = point.X;
                                model.Location.Y = point.Y;
                                polygonExtStyle.ResetOnePoint(model);
                                polygonExtStyle.ClearAllGuidAngles();
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        private void DragPoint_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement f)
            {
                if (this.isDraging)
                {
                    if (this.DataContext is IShapeBaseVM svm)
                    {
                        if (svm.Shape.extensionStyle is GeometryPolygonExtStyle polygonExtStyle)
                        {
                            this.isDraging = false;
                            f.ReleaseMouseCapture();
                            // The outer rect of the edited polygon drives the changes to the shape
                            // box's position and size.
                            var outRect = polygonExtStyle.GetOutRect();

                            var offsets = PositionHelper.GetOutBorderChangefromInner(svm.Shape.shapeStyle.Rotation, svm.Shape.shapeStyle.ScaleRatio, outRect.X, outRect.Y,
                                outRect.Width - svm.Shape.shapeStyle.Width, outRect.Height - svm.Shape.shapeStyle.Height);

                            svm.Shape.shapeStyle.X += offsets[0];
                            svm.Shape.shapeStyle.Y += offsets[1];
                            svm.Shape.shapeStyle.Width += offsets[2];
                            svm.Shape.shapeStyle.Height += offsets[3];

                            // The path is shifted by the rect's negative origin so its bounds
                            // start at 0,0 inside the refitted box. For example, a vertex dragged
                            // to x = -20 ends up at x = 0.
                            polygonExtStyle.OffsetPath(-outRect.X, -outRect.Y);

                            // Guide angles are recomputed only after the path has reached its
                            // final position.
                            polygonExtStyle.RefreshAllGuidAngles();

                            ShapesEditParams.PrepareEditorVM.AddAction();
                        }
                    }
                }
            }
            // The selection rect is refreshed on every release, whether or not a drag was in
            // progress.
            SelectShapeVMManager.RefreshRect();
        }
    }
}
