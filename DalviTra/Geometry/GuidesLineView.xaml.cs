/*
 * Lets the user click a guide line, or a wider hit area around it, to select or deselect that
 * guide on a geometry shape, and mirrors the choice into the matching shape editor. The shape view
 * model comes through the DataContextData property, because the line element's own DataContext is
 * the guide model. SelectedLine keeps the shape's currentSelectGuide and each guide's IsSelected
 * flag in step and then calls SetVMData, which the guides view also calls after a guide is
 * deleted. Focus moves to the clicked element so a later Delete key press can be handled for it.
 */
namespace DalviTra
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Shapes;

    /// <summary>
    /// GuidesLineView.xaml 的交互逻辑
    /// </summary>
    public partial class GuidesLineView : UserControl
    {
        #region 构造函数
        public GuidesLineView()
        {
            InitializeComponent();
        }
        #endregion 构造函数

        #region DependencyProperty
        // 这是为了编辑属性时候使用，数据上下文改变了，不好用，使用了原型的方式
        public static readonly DependencyProperty DataContextDataProperty = DependencyProperty.Register(
            "DataContextData",
            typeof(BaseVM),
            typeof(GuidesLineView),
            new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        /// <summary>
        /// Must hold a ShapeBaseVM whose shape's extensionStyle implements IGeometryGuids for
        /// clicks to have any effect; null or any other BaseVM makes SelectedLine do nothing.
        /// </summary>
        public BaseVM DataContextData
        {
            get
            {
                return (BaseVM)GetValue(GuidesLineView.DataContextDataProperty);
            }
            set
            {
                SetValue(GuidesLineView.DataContextDataProperty, value);
            }
        }
        #endregion DependencyProperty

        #region 鼠标按下
        // 使用控件扩大选择范围
        private void Line_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The clicked element itself is passed on, so it must carry the guide model as its
            // DataContext.
            SelectedLine(sender, e);
        }

        // 使用控件扩大选择范围
        private void LineSelect_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The wider hit area forwards to the actual line element, whose DataContext carries
            // the guide model.
            SelectedLine(this.line, e);
        }

        // 这里应该是一个多点引导的过程，不应该放在属性里面，应该放在工具条中，与拉伸，旋转一样点，但是限于时间，已经没有可能来修改设计
        private void SelectedLine(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element != null)
            {
                GeometryGuideModel geometryGuideModel = element.DataContext as GeometryGuideModel;
                if (geometryGuideModel != null)
                {
                    // Cast to the ShapeBaseVM class rather than the IShapeBaseVM interface,
                    // because IfSelect is read from it.
                    ShapeBaseVM shapeBaseVM = DataContextData as ShapeBaseVM;
                    // Guides can be selected only while their shape is itself selected.
                    if (shapeBaseVM != null && shapeBaseVM.IfSelect)
                    {
                        IGeometryGuids geometryGuids = shapeBaseVM.Shape.extensionStyle as IGeometryGuids;
                        if (geometryGuids != null)
                        {
                            // 之前选择了一个，现在自身选择、或者另外一个选择
                            if (geometryGuids.currentSelectGuide == geometryGuideModel)
                            {
                                // 因为绑定有问题，所以选中与非选中，需要重新进行设置，事件
                                geometryGuideModel.IsSelected = false;
                                // Clicking the guide that is already selected deselects it: the
                                // flag is cleared first, then the stored reference, so no guide is
                                // left marked selected without being current.
                                geometryGuids.currentSelectGuide = null;

                                // Hides the editor's guide brush section and clears its
                                // SelectGuide.
                                SetVMData(DataContextData, false, geometryGuideModel);
                            }
                            else
                            {
                                if (geometryGuids.currentSelectGuide != null)
                                {
                                    // At most one guide is selected per shape: the previous one is
                                    // cleared before the new one is stored.
                                    geometryGuids.currentSelectGuide.IsSelected = false;
                                }

                                // Example: with guide A selected, clicking guide B sets
                                // A.IsSelected to false, stores B here, passes B to the editor,
                                // and sets B.IsSelected to true; clicking B again then takes the
                                // deselect branch.
                                geometryGuids.currentSelectGuide = geometryGuideModel;
                                // 传入实例对象
                                SetVMData(DataContextData, true, geometryGuideModel);
                                // Set after SetVMData, so the editor already holds this model when
                                // the flag changes.
                                geometryGuideModel.IsSelected = true;
                                // 焦点是为了，捕获键盘的删除按钮
                                element.Focus();
                            }

                            // Marked handled only when a selection change occurred, so the click
                            // does not also select or drag the shape beneath.
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        // 这里与组态编辑器耦合在一起，不好解耦
        internal static void SetVMData(BaseVM vm, bool isSelected, GeometryGuideModel model)
        {
            // Each shape kind has its own editor singleton; an unrecognised view model type leaves
            // all editors untouched.
            if (isSelected)
            {
                // If vm is null, none of the type checks match, so nothing changes.
                if (vm is GeometryCircleShapeVM)
                {
                    // The flag is set before SelectGuide, so the guide brush section is shown by
                    // the time the selected model arrives.
                    EditorInstance<GeometryCircleEditorVM>.Instance.IsShowGuideBrushAttribute = true;
                    EditorInstance<GeometryCircleEditorVM>.Instance.SelectGuide = model;
                }
                else if (vm is GeometryLineShapeVM)
                {
                    EditorInstance<GeometryLineEditorVM>.Instance.IsShowGuideBrushAttribute = true;
                    EditorInstance<GeometryLineEditorVM>.Instance.SelectGuide = model;
                }
                else if (vm is GeometryPolygonShapeVM)
                {
                    EditorInstance<GeometryPolygonEditorVM>.Instance.IsShowGuideBrushAttribute = true;
                    EditorInstance<GeometryPolygonEditorVM>.Instance.SelectGuide = model;
                }
            }
            else
            {
                // When deselecting, the editor's SelectGuide is cleared whichever model is passed,
                // so model is not read in this branch.
                if (vm is GeometryCircleShapeVM)
                {
                    // The flag is cleared before SelectGuide is nulled, mirroring the order used
                    // when selecting.
                    EditorInstance<GeometryCircleEditorVM>.Instance.IsShowGuideBrushAttribute = false;
                    EditorInstance<GeometryCircleEditorVM>.Instance.SelectGuide = null;
                }
                else if (vm is GeometryLineShapeVM)
                {
                    EditorInstance<GeometryLineEditorVM>.Instance.IsShowGuideBrushAttribute = false;
                    EditorInstance<GeometryLineEditorVM>.Instance.SelectGuide = null;
                }
                else if (vm is GeometryPolygonShapeVM)
                {
                    EditorInstance<GeometryPolygonEditorVM>.Instance.IsShowGuideBrushAttribute = false;
                    EditorInstance<GeometryPolygonEditorVM>.Instance.SelectGuide = null;
                }
            }
        }
        #endregion
    }
}
