/*
 * Builds geometry shapes. Each factory creates the shape's extension style, lets it compute its
 * size or bounds, and places a blank shape of the matching type at that rectangle on the page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 几何形状的创建
    /// </summary>
    public static class ShapeFactory
    {
        // 圆心center、半径radius、张角angle的圆（扇形）
        public static Shape GeometryCircle(Point center, double radius, int angle)
        {
            var extStyle = new GeometryCircleExtStyle { Radius = radius };
            var size = extStyle.ResetWithAngle(angle);
            var shape = Shape.BlankShape(ShapeType.GeometryCircle);
            shape.extensionStyle = extStyle;
            // The rectangle is centred horizontally on center, with its top one radius above it.
            // For center (100,100), radius 50 and width 100, it starts at (50,50).
            shape.shapeStyle.SetRect(center.X - size.Width / 2, center.Y - radius, size.Width, size.Height);
            return shape;
        }

        // 两端点（页面坐标）的线段
        public static Shape GeometryLine(Point start, Point end)
        {
            var extStyle = new GeometryLineExtStyle { Start = new DalviTraPoint(start.X, start.Y), End = new DalviTraPoint(end.X, end.Y) };
            // ResetWith moves the endpoints into the shape's inner coordinates and returns their
            // rectangle in page coordinates, which becomes the shape's rectangle.
            var rect = extStyle.ResetWith();
            var shape = Shape.BlankShape(ShapeType.GeometryLine);
            shape.extensionStyle = extStyle;
            shape.shapeStyle.SetRect(rect);
            return shape;
        }

        // 由顶点（页面坐标）创建多边形；顶点复制一份，调用方之后清空自己的集合不影响形状
        public static Shape GeometryPolygon(IEnumerable<Point> points)
        {
            // Materialising once means the input is enumerated a single time, so the bounds and
            // the vertices come from the same snapshot.
            var pointList = points.ToList();
            var rect = PositionHelper.GetOutBorderFromPoints(pointList);
            var extStyle = new GeometryPolygonExtStyle();
            // Vertices become relative to the rectangle's top-left corner.
            extStyle.ResetWithPoint(pointList, rect.X, rect.Y);
            var shape = Shape.BlankShape(ShapeType.GeometryPolygon);
            shape.extensionStyle = extStyle;
            shape.shapeStyle.SetRect(rect);
            return shape;
        }
    }
}
