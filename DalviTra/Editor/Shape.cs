using GalaSoft.MvvmLight;
using System;

namespace DalviTra
{
    /// <summary>
    /// 元素类型；几何元素的两种写法是同一个值
    /// </summary>
    public enum ShapeType
    {
        FourLine,
        GeometryCircle,
        Geometry_Circle = GeometryCircle,
        GeometryLine,
        Geometry_Line = GeometryLine,
        GeometryPolygon,
        Geometry_Polygon = GeometryPolygon,
        Exercise,
        ExerciseQuestion,
    }

    /// <summary>
    /// 撤销记录的操作类型
    /// </summary>
    public enum ActionType
    {
        ShapeChanged,
        UpdateSelected,
        DrawAction,
    }

    /// <summary>
    /// 页面上的元素
    /// </summary>
    public class Shape : ObservableObject
    {
        public ShapeType shapeType { get; set; }

        /// <summary>
        /// 位置和大小
        /// </summary>
        public ShapeStyle shapeStyle { get; set; }

        /// <summary>
        /// 各类元素自己的样式
        /// </summary>
        public object extensionStyle { get; set; }

        private string _text = string.Empty;
        /// <summary>
        /// 文字内容
        /// </summary>
        public string text
        {
            get { return _text; }
            set { Set(ref _text, value); }
        }

        /// <summary>
        /// 空白元素
        /// </summary>
        public static Shape BlankShape(ShapeType type)
        {
            return new Shape { shapeType = type, shapeStyle = new ShapeStyle() };
        }

        /// <summary>
        /// 复制一份，供撤销记录保存
        /// </summary>
        public Shape Clone()
        {
            var ext = extensionStyle as ICloneable;
            return new Shape
            {
                shapeType = shapeType,
                shapeStyle = shapeStyle.Clone(),
                extensionStyle = ext != null ? ext.Clone() : extensionStyle,
                text = text
            };
        }
    }

    /// <summary>
    /// 元素的位置和大小
    /// </summary>
    public class ShapeStyle : ObservableObject
    {
        private double x, y, width, height;
        public double X { get { return x; } set { Set(ref x, value); } }
        public double Y { get { return y; } set { Set(ref y, value); } }
        public double Width { get { return width; } set { Set(ref width, value); } }
        public double Height { get { return height; } set { Set(ref height, value); } }

        public void SetRect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public ShapeStyle Clone()
        {
            ShapeStyle copy = new ShapeStyle();
            copy.SetRect(X, Y, Width, Height);
            return copy;
        }
    }

    /// <summary>
    /// 工具栏上创建元素的按钮
    /// </summary>
    public class ShapeButton
    {
        public ShapeType ShapeType { get; set; }
    }
}
