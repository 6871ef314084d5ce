using System.Collections.Generic;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 元素类型的管理器，以"IShapeManager"为契约名导出
    /// </summary>
    public interface IShapeManager
    {
        ShapeType ShapeType { get; }
        List<string> GetUsedResources(Shape shape);
        IShapeBaseVM CreateShapeVM();
        UserControl CreateShapeView();
    }

    /// <summary>
    /// 可拖放或从工具栏直接创建的元素
    /// </summary>
    public interface IShapeDropCreate
    {
        /// <summary>
        /// 创建后是否移到放下的位置
        /// </summary>
        bool IfSetLocation { get; }
        Shape CreateDefaultShape(ShapeButton shapeButton);
    }

    /// <summary>
    /// 元素VM
    /// </summary>
    public interface IShapeBaseVM
    {
        Shape Shape { get; set; }
        ShapeType ShapeType { get; }
        bool IfPlayingState { get; }
    }

    /// <summary>
    /// 元素VM基类
    /// </summary>
    public class ShapeBaseVM : BaseVM, IShapeBaseVM
    {
        private Shape shape;
        public Shape Shape
        {
            get { return shape; }
            set { Set(ref shape, value); }
        }

        public ShapeType ShapeType
        {
            get { return Shape.shapeType; }
        }

        /// <summary>
        /// 是否在播放状态
        /// </summary>
        public bool IfPlayingState { get; set; }

        /// <summary>
        /// 图标字体中的字符
        /// </summary>
        public virtual string SmartIcon
        {
            get { return string.Empty; }
        }
    }
}
