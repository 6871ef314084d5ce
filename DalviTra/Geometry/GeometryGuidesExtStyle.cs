/*
 * Shared base for shape styles that carry guide lines. Subclasses supply vertices, straight edges
 * and, optionally, a nearest curve point. From these the base snaps points to the shape, finds
 * where each guide crosses an edge and records an angle there, shifts guides when the shape's
 * inner coordinates change, and copies guides into clones. Guide angles are recomputed only by
 * SetGuidAngles, which AddGuide, RefreshAllGuidAngles and CloneGuides call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;

namespace DalviTra
{
    /// <summary>
    /// 几何形状（圆、线、多边形）扩展样式的共同部分：引导线、吸附、引导线与边的夹角
    /// </summary>
    public abstract class GeometryGuidesExtStyle : ObservableObject, IGeometryGuids, ICloneable
    {
        // 吸附距离（像素）
        private const double AttachDistance = 8;

        public ObservableCollection<GeometryGuideModel> Guides { get; set; } = new ObservableCollection<GeometryGuideModel>();

        public GeometryGuideModel currentSelectGuide { get; set; }

        private string pathData;
        // 形状轮廓（形状内部坐标）
        public string PathData
        {
            get { return pathData; }
            set { Set(ref pathData, value); }
        }

        // 吸附用的顶点
        protected abstract IEnumerable<Point> KeyPoints();

        // 直边（线段）
        protected abstract IEnumerable<Point[]> Edges();

        // 曲边上离point最近的点，没有曲边时为null
        protected virtual Point? NearestOnCurve(Point point)
        {
            return null;
        }

        public Point Attach(Point point)
        {
            // Vertices win over edges: the first vertex within 8 px is returned even if an edge is
            // closer. With a vertex at (0,0) and an edge along the x-axis, point (5,0) snaps to
            // (0,0) rather than staying on the edge.
            foreach (var key in KeyPoints())
            {
                if ((key - point).Length < AttachDistance)
                {
                    return key;
                }
            }
            // The nearest curve point, if any, seeds the search, and each straight edge then
            // competes by distance. Point (10,3) against edge (0,0)-(20,0) gives (10,0), 3 px
            // away, which is under 8 and is returned. With no candidate, or none within 8 px, the
            // input point comes back unchanged.
            Point? best = NearestOnCurve(point);
            foreach (var edge in Edges())
            {
                var near = NearestOnSegment(point, edge[0], edge[1]);
                if (best == null || (near - point).Length < (best.Value - point).Length)
                {
                    best = near;
                }
            }
            return best != null && (best.Value - point).Length < AttachDistance ? best.Value : point;
        }

        public void AddGuide(GeometryGuideModel guide)
        {
            Guides.Add(guide);
            SetGuidAngles(guide);
        }

        // 引导线与每条边相交处，标出两者的夹角（不大于180度）
        public void SetGuidAngles(GeometryGuideModel guide)
        {
            // Angles are rebuilt from scratch, so calling this again never duplicates them.
            guide.Angles.Clear();
            Point start = new Point(guide.Start.X, guide.Start.Y), end = new Point(guide.End.X, guide.End.Y);
            foreach (var edge in Edges())
            {
                Point hit;
                // The intersection of the two infinite lines counts only if it lies on both
                // segments.
                if (PositionHelper.LinesIntersection(start, end, edge[0], edge[1], out hit) && OnSegment(hit, start, end) && OnSegment(hit, edge[0], edge[1]))
                {
                    // Each arm runs from the hit toward the farther end of its segment, so a hit
                    // at an endpoint still gets a non-zero arm. The flag passed to Reset is true
                    // when the angle PositionHelper gives from back to forward, normalised into
                    // 0..360, exceeds 180.
                    var back = Farther(hit, start, end) - hit;
                    var forward = Farther(hit, edge[0], edge[1]) - hit;
                    var angle = new GeometryAngleModel(hit.X, hit.Y);
                    angle.Reset(back, forward, (PositionHelper.GetAngle(new Point(back.X, back.Y), new Point(forward.X, forward.Y)) + 360) % 360 > 180);
                    guide.Angles.Add(angle);
                }
            }
        }

        public void ClearAnglesReletedToGuides(GeometryGuideModel guide)
        {
            guide.Angles.Clear();
        }

        public void ClearAllGuidAngles()
        {
            foreach (var guide in Guides)
            {
                guide.Angles.Clear();
            }
        }

        public void RefreshAllGuidAngles()
        {
            foreach (var guide in Guides)
            {
                SetGuidAngles(guide);
            }
        }

        // 形状内部坐标变化时，引导线跟着变
        protected void MoveGuides(Func<Point, Point> move)
        {
            // Start and End are changed in place, so the same point objects stay bound to any
            // view; angles are not recomputed here.
            foreach (var guide in Guides)
            {
                foreach (var point in new[] { guide.Start, guide.End })
                {
                    var moved = move(new Point(point.X, point.Y));
                    point.X = moved.X;
                    point.Y = moved.Y;
                }
            }
        }

        // 撤销记录用的副本
        public abstract object Clone();

        // 把引导线复制到copy（copy的形状已设好）
        protected T CloneGuides<T>(T copy) where T : GeometryGuidesExtStyle
        {
            foreach (var guide in Guides)
            {
                // Selection state and angles are not copied. Angles are recomputed against the
                // copy's own edges, which is why the copy's shape must be set before this call.
                copy.Guides.Add(new GeometryGuideModel
                {
                    Start = new DalviTraPoint(guide.Start.X, guide.Start.Y),
                    End = new DalviTraPoint(guide.End.X, guide.End.Y),
                    LineColor = guide.LineColor,
                    LineThickness = guide.LineThickness,
                    SelectedIndexGuideType = guide.SelectedIndexGuideType
                });
            }
            copy.RefreshAllGuidAngles();
            return copy;
        }

        protected static string BuildPath(IEnumerable<Point> points, bool close)
        {
            // Invariant culture keeps the decimal point a dot whatever the system locale, and f1
            // keeps one decimal. For example, (0,0),(10,5) with close gives "M 0.0,0.0 L 10.0,5.0
            // Z".
            var parts = points.Select((p, i) => string.Format(CultureInfo.InvariantCulture, "{0} {1:f1},{2:f1}", i == 0 ? "M" : "L", p.X, p.Y));
            return string.Join(" ", parts) + (close ? " Z" : "");
        }

        private static Point NearestOnSegment(Point point, Point a, Point b)
        {
            var ab = b - a;
            // t is the projection of point onto ab as a fraction of its length, clamped to 0..1 so
            // the result stays on the segment; a zero-length segment returns a. For a=(0,0),
            // b=(10,0) and point (15,4), t=150/100=1.5, which is clamped to 1 and gives (10,0).
            double t = ab.LengthSquared == 0 ? 0 : Math.Max(0, Math.Min(1, Vector.Multiply(point - a, ab) / ab.LengthSquared));
            return a + t * ab;
        }

        private static bool OnSegment(Point point, Point a, Point b)
        {
            // A point between a and b makes the two vectors point opposite ways, so their dot
            // product is zero or negative; the 1e-6 margin absorbs rounding for hits exactly at an
            // end.
            return Vector.Multiply(point - a, point - b) <= 1e-6;
        }

        private static Point Farther(Point from, Point a, Point b)
        {
            // Ties go to a.
            return (a - from).Length >= (b - from).Length ? a : b;
        }
    }
}
