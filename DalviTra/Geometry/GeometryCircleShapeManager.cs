/*
 * Adds circle shapes to the shape framework through a MEF export under the contract name
 * "IShapeManager". The manager reports its ShapeType and creates the circle's view model and
 * display view. It offers the format editor as its attribute view and builds the default circle
 * that the drop-create path places on the canvas.
 */
namespace DalviTra
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;

    [Export("IShapeManager", typeof(IShapeManager))]
    public class GeometryCircleShapeManager : IShapeManager, IShapeDropCreate, IShapeAttribute
    {
        #region IShapeManager接口 实现
        public ShapeType ShapeType
        {
            get { return ShapeType.GeometryCircle; }
        }

        public List<string> GetUsedResources(Shape shape)
        {
            // No resources are reported for a circle, and callers get null rather than an empty
            // list.
            return null;
        }

        // 创建业务逻辑ViewModel
        public IShapeBaseVM CreateShapeVM()
        {
            return new GeometryCircleShapeVM();
        }

        // 创建形状显示视图View
        public UserControl CreateShapeView()
        {
            return new GeometryCircleShapeView();
        }
        #endregion IShapeManager接口 实现

        #region IShapeAttribute接口 实现
        // 创建属性编辑视图View
        public UserControl CreateAttributeView(string attributeType)
        {
            // The string comparison is ordinal, so only exactly "format" has an editor, and any
            // other value, including null, yields null.
            if (attributeType == "format")
            {
                return new GeometryCircleEditorView();
            }

            return null;
        }

        // 展示属性编辑窗口
        public void ShowAttribute(string type = null)
        {
            EditorInstance<GeometryCircleEditorVM>.Instance.Show();
        }
        #endregion IShapeAttribute接口 实现

        public bool IfSetLocation
        {
            get
            {
                return true;
            }
        }

        // 创建一个默认的形状对象
        public Shape CreateDefaultShape(ShapeButton shapeButton)
        {
            // The default circle is built at Point(), which is (0,0).
            return ShapeFactory.GeometryCircle(new Point(), 100, 360);
        }
    }
}
