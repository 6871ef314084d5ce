/*
 * Polygon shape style whose vertices live in Angles, one angle model per vertex, in drawing order.
 * Vertices, edges (closing back to the first) and the outline path all derive from that
 * collection. ResetPath must run after any vertex change so the path and each vertex's angle arms
 * match the new positions, and OffsetPath shifts guides together with the vertices.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 几何多边形，每个顶点是一个角（形状内部坐标）
    /// </summary>
    public class GeometryPolygonExtStyle : GeometryGuidesExtStyle
    {
        public ObservableCollection<GeometryAngleModel> Angles { get; set; } = new ObservableCollection<GeometryAngleModel>();

        public override object Clone()
        {
            var copy = new GeometryPolygonExtStyle();
            foreach (var angle in Angles)
            {
                // Only location and IsShow are carried over; ResetPath then rebuilds each copied
                // angle's arms.
                copy.Angles.Add(new GeometryAngleModel(angle.Location.X, angle.Location.Y) { IsShow = angle.IsShow });
            }
            copy.ResetPath();
            return CloneGuides(copy);
        }

        // 拖动一个顶点后重画轮廓并重算各角
        public void ResetOnePoint(GeometryAngleModel model)
        {
            ResetPath();
        }

        public void ResetPath()
        {
            var points = KeyPoints().ToList();
            PathData = BuildPath(points, true);

            // 屏幕坐标（y向下）下面积为正即顺时针绕行，此时每个角从前一边逆时针转到后一边
            double area = 0;
            for (int i = 0; i < points.Count; i++)
            {
                var next = points[(i + 1) % points.Count];
                area += points[i].X * next.Y - next.X * points[i].Y;
            }
            for (int i = 0; i < points.Count; i++)
            {
                // Arms point from vertex i to its previous and next vertices, wrapping at both
                // ends. Angles[i] matches points[i] because KeyPoints is read from Angles in
                // order.
                var back = points[(i + points.Count - 1) % points.Count] - points[i];
                var forward = points[(i + 1) % points.Count] - points[i];
                Angles[i].Reset(back, forward, area > 0);
            }
        }

        public Rect GetOutRect()
        {
            return PositionHelper.GetOutBorderFromPoints(KeyPoints().ToList());
        }

        public void OffsetPath(double dx, double dy)
        {
            // Vertices and guides move by the same offset, so guides keep their place on the
            // shape.
            foreach (var angle in Angles)
            {
                angle.Location.X += dx;
                angle.Location.Y += dy;
            }
            MoveGuides(p => new Point(p.X + dx, p.Y + dy));
            ResetPath();
        }

        // 顶点（外部坐标）减去(x, y)成为内部坐标
        public void ResetWithPoint(List<Point> points, double x, double y)
        {
            // All vertices are replaced, so earlier angle settings such as IsShow are lost; guides
            // are not moved.
            Angles.Clear();
            foreach (var point in points)
            {
                Angles.Add(new GeometryAngleModel(point.X - x, point.Y - y));
            }
            ResetPath();
        }

        protected override IEnumerable<Point> KeyPoints()
        {
            return Angles.Select(a => new Point(a.Location.X, a.Location.Y));
        }

        protected override IEnumerable<Point[]> Edges()
        {
            var points = KeyPoints().ToList();
            // The modulo closes the ring: three vertices give edges 0-1, 1-2 and 2-0.
            return points.Select((p, i) => new[] { p, points[(i + 1) % points.Count] });
        }
    }
}
