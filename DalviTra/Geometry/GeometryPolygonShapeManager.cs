/*
 * Adds polygon shapes to the shape framework through a MEF export under "IShapeManager". Unlike
 * the circle and line managers, this one builds no default shape. A drop shows a creation dialog
 * through PolygonCreateVM, either unplaced or at the clicked point. The manager also supplies the
 * guide-line panel as an extra open dialog, pairing GeometryGuideAddVM.Instance with a newly
 * created GeometryGuideAddView. Its display view gets bindings to the border settings in the
 * shape's style.
 */
namespace DalviTra
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    [Export("IShapeManager", typeof(IShapeManager))]
    public class GeometryPolygonShapeManager : IShapeManager, IShapeDropShowCreateDialog, IShapeAttribute, IShapeOpenDialog
    {
        #region IShapeManager接口 实现
        public ShapeType ShapeType
        {
            get { return ShapeType.GeometryPolygon; }
        }

        public List<string> GetUsedResources(Shape shape)
        {
            return null;
        }

        // 创建形状时，再弹出对话框，显示此处
        // 如果返回null, 表示不需要弹创建对话框
        public IShapeCreateDialogVM ShapeCreateDialogVM
        {
            get { return PolygonCreateVM.Instance; }
        }

        // 创建形状时，再弹出对话框，可以实现的接口
        // 如果此为null, 表示不需要创建形状时，再弹出对话框
        public UserControl ShapeCreateDialogView
        {
            // A new view is built on every read, while the view model above always comes from
            // PolygonCreateVM.Instance.
            get { return new PolygonCreateView(); }
        }

        // 主要是为多边形，只弹出无边框的UI，这也是清稿排水地区编辑无边框的基础
        public bool IfOnlyCoverCenterEditor
        {
            get { return true; }
        }

        // 创建业务逻辑ViewModel
        public IShapeBaseVM CreateShapeVM()
        {
            return new GeometryPolygonShapeVM();
        }

        // 创建形状显示视图View
        public UserControl CreateShapeView()
        {
            GeometryPolygonShapeView geometryPolygonShapeView = new GeometryPolygonShapeView();

            // 绑定多边形的内部边框显示
            geometryPolygonShapeView.SetBinding(GeometryPolygonShapeView.IsUseBorderProperty, new Binding("Shape.shapeStyle.IsUseBorder"));

            // 绑定多边形的内部边框粗细 考虑到比例缩放问题
            geometryPolygonShapeView.SetBinding(
                GeometryPolygonShapeView.OneWayStrokeThicknessProperty,
                new Binding("Shape.shapeStyle.BorderThickness")
                {
                    Mode = BindingMode.OneWay
                });
            return geometryPolygonShapeView;
        }
        #endregion IShapeManager接口 实现

        #region IShapeAttribute接口 实现
        // 创建属性编辑视图View
        public UserControl CreateAttributeView(string attributeType)
        {
            // The string comparison is ordinal, so only exactly "format" has an editor, and other
            // values, including null, yield null.
            if (attributeType == "format")
            {
                return new GeometryPolygonEditorView();
            }

            return null;
        }
        #endregion IShapeAttribute接口 实现

        #region IShapeOpenDialog接口 实现
        // 这是为几何多边形做的，引导线面板
        // 返回的为IShapeOpenDialogVM, 与IShapeOpenDialog中的一路
        public List<IShapeOpenDialogVM> GetShapeOpenDialogVMs()
        {
            // geometry是做引导线面板
            return new List<IShapeOpenDialogVM>()
            {
                GeometryGuideAddVM.Instance
            };
        }

        // 这个一定要与上面的IShapeOpenDialogVM是 一路方法得到的，其实	这是在找一一对应的UserControl
        // 只能在此方法里面，创建View，否则IShapeOpenDialogVM将为空，导致不匹配.
        // 不能分开写 2次 switch case， 这样将创建出来2个。
        public UserControl GetShapeOpenDialogView(IShapeOpenDialogVM vm)
        {
            // 这里有些不是很严谨，只能判断是否一个类型引用，不能简单判断实例类型，后面实例是单例类，大不了有问题的时候，报错，再修改
            if (vm == GeometryGuideAddVM.Instance)
            {
                // The match is by reference to the object returned by GeometryGuideAddVM.Instance,
                // so any other view model gets null, even another GeometryGuideAddVM object.
                return new GeometryGuideAddView();
            }
            else
            {
                return null;
            }
        }
        #endregion IShapeOpenDialog接口 实现


        public void ShowAttribute(string type = null)
        {
            // The type argument is not read, so every call opens the same polygon editor.
            EditorInstance<GeometryPolygonEditorVM>.Instance.Show();
        }
        /// <summary>
        /// The toolbar branch runs only when all four coordinates are exactly zero; for example,
        /// createPoint (0,0) with viewPoint (5,0) goes to ShowWith. viewPoint is read only in this
        /// test, and finish is passed on in both branches.
        /// </summary>
        public void ShowShapeCreateDialog(ShapeButton shapeButton, Point createPoint, Point viewPoint, System.Action<IShapeBaseVM> finish = null)
        {
            // 这里是工具条过来的创建多边形
            if (createPoint.X == 0.0f && createPoint.Y == 0.0f && viewPoint.X == 0.0f && viewPoint.Y == 0.0f)
            {
                PolygonCreateVM.Instance.Show(finish);
            }
            else
            {
                // 这里是算法过来的创建多边形，由于不想立即刷新，所以就显示在点击位置，需要点击完成按钮，才刷新
                PolygonCreateVM.Instance.ShowWith(createPoint, finish);
            }
        }
    }
}
