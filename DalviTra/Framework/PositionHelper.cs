/*
 * Geometry helpers for shapes whose stored box is unrotated and unscaled, with rotation and scale
 * applied about its centre. Angles are in degrees in y-down screen space, where positive turns
 * clockwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 形状坐标换算：形状内部坐标为未旋转、未缩放的框，旋转与缩放都绕框中心
    /// </summary>
    public static class PositionHelper
    {
        // 绕center旋转angle度（屏幕坐标下顺时针为正）并按scale缩放
        public static Point RotatePoint(Point point, Point center, double angle, double scale)
        {
            double rad = angle * Math.PI / 180;
            double x = point.X - center.X, y = point.Y - center.Y;
            // Example: (10, 0) rotated about the origin by 90° at scale 2 becomes (0, 20), below
            // the centre, so the turn is clockwise on screen.
            return new Point(center.X + scale * (x * Math.Cos(rad) - y * Math.Sin(rad)),
                             center.Y + scale * (x * Math.Sin(rad) + y * Math.Cos(rad)));
        }

        // 内部框左上角移到旧内部坐标(innerDx, innerDy)、宽高各变dWidth/dHeight时，外部X、Y、Width、Height的变化
        public static double[] GetOutBorderChangefromInner(double rotation, double scaleRatio, double innerDx, double innerDy, double dWidth, double dHeight)
        {
            // Rotates and scales the new centre offset, then subtracts half the size change. At
            // 180°, scale 1, innerDx = innerDy = 0 and dWidth = 10, X changes by -10, which keeps
            // the opposite screen edge fixed.
            var v = RotatePoint(new Point(innerDx + dWidth / 2, innerDy + dHeight / 2), new Point(), rotation, scaleRatio);
            return new[] { v.X - dWidth / 2, v.Y - dHeight / 2, dWidth, dHeight };
        }

        // 两个向量的夹角（度，-180到180，从v1转到v2，屏幕坐标下顺时针为正）
        public static double GetAngle(Point v1, Point v2)
        {
            // Atan2 of the cross and dot products: (1, 0) to (0, 1) gives 90, and a zero vector
            // gives 0.
            return Math.Atan2(v1.X * v2.Y - v1.Y * v2.X, v1.X * v2.X + v1.Y * v2.Y) * 180 / Math.PI;
        }

        // 直线a1a2与直线b1b2的交点，平行时返回false
        public static bool LinesIntersection(Point a1, Point a2, Point b1, Point b2, out Point intersection)
        {
            intersection = new Point();
            double d = (a2.X - a1.X) * (b2.Y - b1.Y) - (a2.Y - a1.Y) * (b2.X - b1.X);
            if (Math.Abs(d) < 1e-9)
            {
                return false;
            }
            // The lines are infinite, so t may fall outside 0..1; for example, (0,0)-(2,0) and
            // (1,-1)-(1,1) give t = 0.5 and the point (1, 0).
            double t = ((b1.X - a1.X) * (b2.Y - b1.Y) - (b1.Y - a1.Y) * (b2.X - b1.X)) / d;
            intersection = new Point(a1.X + t * (a2.X - a1.X), a1.Y + t * (a2.Y - a1.Y));
            return true;
        }

        // 点集的外框
        public static Rect GetOutBorderFromPoints(List<Point> points)
        {
            // An empty list throws from Min; a single point gives a zero-size Rect.
            double minX = points.Min(p => p.X), minY = points.Min(p => p.Y);
            return new Rect(minX, minY, points.Max(p => p.X) - minX, points.Max(p => p.Y) - minY);
        }
    }
}
