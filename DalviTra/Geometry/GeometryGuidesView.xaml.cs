/*
 * Handles mouse and keyboard input on the guide-line overlay of a geometry shape. The control's
 * DataContext is the shape's view model, and the guide operations come from that shape's
 * extensionStyle when it implements IGeometryGuids. Pressing a drag handle captures the mouse and
 * sets isDraging. While the left button stays down, moving the first or second handle passes the
 * pointer through Attach, writes it into the guide's Start or End, and clears the angles tied to
 * that guide. Releasing rebuilds those angles and records a draw action, and Delete removes the
 * selected guide.
 */
namespace DalviTra
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Shapes;

    /// <summary>
    /// GeometryGuidesView.xaml 的交互逻辑
    /// </summary>
    public partial class GeometryGuidesView : UserControl
    {
        #region 构造函数
        public GeometryGuidesView()
        {
            InitializeComponent();

            Loaded += GeometryGuidesView_Loaded;
        }
        #endregion 构造函数

        #region Loaded
        private void GeometryGuidesView_Loaded(object sender, RoutedEventArgs e)
        {
            // 由于几何多边形的拖动点时，内部有较小的十字线光标，可能会对手绘有影响，所以采用笔头光标
            Cursor = BitmapCursor.CreateBmpCursor("pack://application:,,,/DalviTra.Resource;component/Resource/Image/Prepare/Attribute/GeometryPolygon/guidePen.png");
        }
        #endregion Loaded

        #region 鼠标事件
        private void FillPath_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            // Only elements whose DataContext is a GeometryAngleModel react, and each click flips
            // IsShow, so two clicks restore the original state.
            if (element != null && element.DataContext != null)
            {
                GeometryAngleModel angleModel = element.DataContext as GeometryAngleModel;
                if (angleModel != null)
                {
                    angleModel.IsShow = !angleModel.IsShow;
                }
            }
        }

        // 目前引导线，支持前后的线端点拖动，缩放支持的属性不纵容（暂时不知道原因）
        private void DragPoint_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element != null)
            {
                // The move handlers below ignore movement until this flag is set by a press on a
                // handle.
                isDraging = true;
                // Capturing the mouse keeps MouseMove and MouseUp arriving at this handle even
                // when the pointer leaves it during a fast drag.
                element.CaptureMouse();
            }
        }

        // 鼠标释放的时候，需要重新生成绑定角度线
        private void DragPoint_MouseUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            // A release that was not preceded by a press on a handle is ignored.
            if (element != null && isDraging)
            {
                GeometryGuideModel geometryGuideModel = element.DataContext as GeometryGuideModel;
                if (geometryGuideModel != null)
                {
                    IShapeBaseVM shapeBaseVM = DataContext as IShapeBaseVM;
                    if (shapeBaseVM != null)
                    {
                        IGeometryGuids geometryGuids = shapeBaseVM.Shape.extensionStyle as IGeometryGuids;
                        if (geometryGuids != null)
                        {
                            isDraging = false;
                            element.ReleaseMouseCapture();
                            // Angles are only cleared while moving, so they are rebuilt here from
                            // the guide's final endpoints, and one DrawAction is recorded per drag
                            // rather than per move.
                            geometryGuids.SetGuidAngles(geometryGuideModel);

                            ShapesEditParams.PrepareEditorVM.AddAction(DalviTra.ActionType.DrawAction);
                        }
                    }
                }
            }
        }

        // 拖动完点以后，需要2个同时更新（目前只能数组方式取出，不然不知道更新那个）
        private void FirstDragPoint_MouseMove(object sender, MouseEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            // Mouse.LeftButton reads the current button state, so movement counts only while the
            // button is held and a handle press has set isDraging.
            if (element != null && Mouse.LeftButton == MouseButtonState.Pressed)
            {
                if (isDraging)
                {
                    GeometryGuideModel geometryGuideModel = element.DataContext as GeometryGuideModel;
                    if (geometryGuideModel != null)
                    {
                        IShapeBaseVM shapeBaseVM = DataContext as IShapeBaseVM;
                        if (shapeBaseVM != null)
                        {
                            IGeometryGuids geometryGuids = shapeBaseVM.Shape.extensionStyle as IGeometryGuids;
                            if (geometryGuids != null)
                            {
                                // The position is measured against ContentCanvas and then replaced
                                // by whatever Attach returns before it is stored.
                                Point currentPoint = Mouse.GetPosition(ContentCanvas);
                                currentPoint = geometryGuids.Attach(currentPoint);
                                // The existing Start object is updated in place; Start itself is
                                // not replaced.
                                geometryGuideModel.Start.X = currentPoint.X;
                                geometryGuideModel.Start.Y = currentPoint.Y;

                                // Angles that depend on this guide are cleared on every move and
                                // are rebuilt only on mouse-up.
                                geometryGuids.ClearAnglesReletedToGuides(geometryGuideModel);
                                // Marking the event handled stops it from bubbling to the parent
                                // elements.
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as FirstDragPoint_MouseMove, except that the snapped point is written to the
        /// guide's End instead of its Start.
        /// </summary>
        private void SecondDragPoint_MouseMove(object sender, MouseEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element != null && Mouse.LeftButton == MouseButtonState.Pressed)
            {
                if (isDraging)
                {
                    GeometryGuideModel geometryGuideModel = element.DataContext as GeometryGuideModel;
                    if (geometryGuideModel != null)
                    {
                        IShapeBaseVM shapeBaseVM = DataContext as IShapeBaseVM;
                        if (shapeBaseVM != null)
                        {
                            IGeometryGuids geometryGuids = shapeBaseVM.Shape.extensionStyle as IGeometryGuids;
                            if (geometryGuids != null)
                            {
                                Point currentPoint = Mouse.GetPosition(ContentCanvas);
                                currentPoint = geometryGuids.Attach(currentPoint);
                                geometryGuideModel.End.X = currentPoint.X;
                                geometryGuideModel.End.Y = currentPoint.Y;

                                geometryGuids.ClearAnglesReletedToGuides(geometryGuideModel);
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }
        #endregion 鼠标事件

        #region 按键事件
        // 删除当前选中的线
        private void UIElement_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element != null)
            {
                GeometryGuideModel geometryGuideModel = element.DataContext as GeometryGuideModel;
                // Only the selected guide reacts, and only to the Delete key.
                if (geometryGuideModel != null && geometryGuideModel.IsSelected)
                {
                    if (e.Key == Key.Delete)
                    {
                        IShapeBaseVM shapeBaseVM = DataContext as IShapeBaseVM;
                        if (shapeBaseVM != null)
                        {
                            IGeometryGuids geometryGuids = shapeBaseVM.Shape.extensionStyle as IGeometryGuids;
                            if (geometryGuids != null)
                            {
                                // 因为双向绑定有问题，删除，导致最好一个面板不能删除，
                                // 还不如写死来取，并且由于这是切换视图，所以geometryGuideModel会变成null，所以需要在选择的时候，保存下选中的模型
                                GeometryGuideModel curData = geometryGuids.Guides.FirstOrDefault(r => r.IsSelected);
                                // FirstOrDefault yields null when no guide in Guides has
                                // IsSelected set, and that value is then passed to each call
                                // below.
                                geometryGuids.ClearAnglesReletedToGuides(curData);

                                geometryGuids.Guides.Remove(curData);

                                // The removed guide is no longer selected on the shape or in its
                                // editor panel, and the deletion is one undo step.
                                geometryGuids.currentSelectGuide = null;
                                GuidesLineView.SetVMData(shapeBaseVM as BaseVM, false, curData);
                                ShapesEditParams.PrepareEditorVM.AddAction(DalviTra.ActionType.DrawAction);
                                // Handling the preview event also marks the matching KeyDown as
                                // handled, so other key handlers do not act on this press.
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }
        #endregion 按键事件

        #region 私有成员
        /// <summary>
        /// Shared by both handle move handlers; it is set on press and cleared on a release that
        /// rebuilds the angles.
        /// </summary>
        private bool isDraging = false;
        #endregion 私有成员
    }
}
