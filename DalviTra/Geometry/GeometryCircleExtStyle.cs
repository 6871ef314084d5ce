/*
 * Sector or full-circle geometry style. Angle and Radius fix the bounding size, the centre at
 * (width/2, Radius) and the path data. Resizing through ResetWithAngle or ResetWithRadius moves
 * the inherited guide points with the centre and returns the new size for the caller to apply.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 几何圆（扇形）：以向上方向为中线张开Angle度，框顶为圆顶，圆心在(宽/2, Radius)
    /// </summary>
    public class GeometryCircleExtStyle : GeometryGuidesExtStyle
    {
        public int Angle { get; set; } = 360;

        public double Radius { get; set; } = 100;

        public Size ResetWithAngle(int angle)
        {
            return Reset(angle, Radius);
        }

        public Size ResetWithRadius(double radius)
        {
            return Reset(Angle, radius);
        }

        // 框的大小
        public Size GetSize()
        {
            double half = Angle / 2.0 * Math.PI / 180;
            // With R = 100: 360° gives 200×200, 270° gives 200×170.7, 180° gives 200×100 and 90°
            // gives 141.4×100.
            return new Size(Angle >= 180 ? 2 * Radius : 2 * Radius * Math.Sin(half),
                            Angle <= 180 ? Radius : Radius * (1 - Math.Cos(half)));
        }

        // 改角度或半径：圆心在框中保持水平居中，引导线随圆心缩放
        private Size Reset(int angle, double radius)
        {
            var oldCenter = Center();
            // A non-positive old radius leaves the guide offsets unscaled.
            double ratio = Radius > 0 ? radius / Radius : 1;
            Angle = angle;
            Radius = radius;
            var center = Center();
            // Keeps each guide's offset from the centre, scaled by the ratio; for example, going
            // from R 100 to R 50 at 360° maps (150, 100) to (75, 50).
            MoveGuides(p => new Point(center.X + (p.X - oldCenter.X) * ratio, center.Y + (p.Y - oldCenter.Y) * ratio));
            ResetPath();
            return GetSize();
        }

        public override object Clone()
        {
            var copy = new GeometryCircleExtStyle { Angle = Angle, Radius = Radius };
            copy.ResetPath();
            return CloneGuides(copy);
        }

        public void ResetPath()
        {
            var c = Center();
            if (Angle >= 360)
            {
                // A full circle is drawn as two half arcs through the bottom point, because an arc
                // that ends where it starts draws nothing.
                PathData = string.Format(CultureInfo.InvariantCulture, "M {0:f1},0 A {1},{1} 0 1 1 {0:f1},{2:f1} A {1},{1} 0 1 1 {0:f1},0 Z", c.X, Radius, 2 * Radius);
            }
            else
            {
                // With Angle 90 and R 100, the start is (0, 29.3) and the end is (141.4, 29.3).
                Point start = ArcPoint(-Angle / 2.0), end = ArcPoint(Angle / 2.0);
                PathData = string.Format(CultureInfo.InvariantCulture, "M {0:f1},{1:f1} L {2:f1},{3:f1} A {4},{4} 0 {5} 1 {6:f1},{7:f1} Z",
                    c.X, c.Y, start.X, start.Y, Radius, Angle > 180 ? 1 : 0, end.X, end.Y);
            }
        }

        private Point Center()
        {
            return new Point(GetSize().Width / 2, Radius);
        }

        // 从向上方向顺时针转degree度处的圆上点
        private Point ArcPoint(double degree)
        {
            var c = Center();
            // 0 is straight up and positive angles turn clockwise on screen, so 90 gives (centre X
            // + R, centre Y).
            return new Point(c.X + Radius * Math.Sin(degree * Math.PI / 180), c.Y - Radius * Math.Cos(degree * Math.PI / 180));
        }

        protected override IEnumerable<Point> KeyPoints()
        {
            yield return Center();
            yield return ArcPoint(0);
            if (Angle < 360)
            {
                yield return ArcPoint(-Angle / 2.0);
                yield return ArcPoint(Angle / 2.0);
            }
        }

        protected override IEnumerable<Point[]> Edges()
        {
            if (Angle < 360)
            {
                yield return new[] { Center(), ArcPoint(-Angle / 2.0) };
                yield return new[] { Center(), ArcPoint(Angle / 2.0) };
            }
        }

        protected override Point? NearestOnCurve(Point point)
        {
            var v = point - Center();
            // Angles are measured from straight up. A point straight below the centre gives 180,
            // which passes only for a full circle, and the centre itself is rejected.
            if (v.Length == 0 || Math.Abs(PositionHelper.GetAngle(new Point(0, -1), new Point(v.X, v.Y))) > Angle / 2.0)
            {
                return null;
            }
            return Center() + v / v.Length * Radius;
        }
    }
}
