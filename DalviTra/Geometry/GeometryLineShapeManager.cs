/*
 * Adds straight-line shapes to the shape framework through a MEF export under the contract name
 * "IShapeManager". The manager reports its ShapeType and creates the line's view model and display
 * view. It returns the format editor when the "format" attribute is requested, and builds the
 * default line that is placed when a line is dropped.
 */
namespace DalviTra
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;

    [Export("IShapeManager", typeof(IShapeManager))]
    public class GeometryLineShapeManager : IShapeManager, IShapeAttribute, IShapeDropCreate
    {
        #region IShapeManager接口 实现
        public ShapeType ShapeType
        {
            get { return ShapeType.GeometryLine; }
        }

        public List<string> GetUsedResources(Shape shape)
        {
            // No resources are reported for a line, and callers get null rather than an empty
            // list.
            return null;
        }

        // 创建业务逻辑ViewModel
        public IShapeBaseVM CreateShapeVM()
        {
            return new GeometryLineShapeVM();
        }

        // 创建形状显示视图View
        public UserControl CreateShapeView()
        {
            return new GeometryLineShapeView();
        }
        #endregion IShapeManager接口 实现

        #region IShapeAttribute接口 实现
        // 创建属性编辑视图View
        public UserControl CreateAttributeView(string attributeType)
        {
            // The string comparison is ordinal, so any attribute type other than exactly "format",
            // including null, yields no view.
            if (attributeType == "format")
            {
                return new GeometryLineEditorView();
            }

            return null;
        }

        // 展示属性编辑窗口
        public void ShowAttribute(string type = null)
        {
            EditorInstance<GeometryLineEditorVM>.Instance.Show();
        }
        #endregion IShapeAttribute接口 实现

        // 由编辑器移到放下的位置
        public bool IfSetLocation
        {
            get { return true; }
        }

        // 创建一个默认的形状对象（以原点为中心的水平线段）
        public Shape CreateDefaultShape(ShapeButton shapeButton)
        {
            // The default line runs from (-100,0) to (100,0), so it is 200 units long.
            return ShapeFactory.GeometryLine(new Point(-100, 0), new Point(100, 0));
        }
    }
}
