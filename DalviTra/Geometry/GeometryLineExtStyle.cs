/*
 * Line-segment shape style whose two endpoints are both its only vertices and its single edge, so
 * snapping, guide crossings and the outline all derive from Start and End. ResetWith shifts
 * everything by the rectangle PositionHelper builds from the endpoints and returns that rectangle.
 */
using System.Collections.Generic;
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 几何线段，两端点为形状内部坐标
    /// </summary>
    public class GeometryLineExtStyle : GeometryGuidesExtStyle
    {
        public DalviTraPoint Start { get; set; } = new DalviTraPoint();

        public DalviTraPoint End { get; set; } = new DalviTraPoint();

        public override object Clone()
        {
            // The copy's endpoints are set and its path built before CloneGuides, because guide
            // angles are computed from the copy's edges.
            var copy = new GeometryLineExtStyle { Start = new DalviTraPoint(Start.X, Start.Y), End = new DalviTraPoint(End.X, End.Y) };
            copy.ResetPath();
            return CloneGuides(copy);
        }

        public void ResetPath()
        {
            PathData = BuildPath(KeyPoints(), false);
        }

        /// <summary>
        /// 框改为两端点的外框：返回外框（旧内部坐标），端点与引导线移到新框的坐标
        /// </summary>
        public Rect ResetWith()
        {
            // Endpoints and guides are shifted by the rectangle's X and Y; for example, rect X 10,
            // Y 40 turns Start (30,40) into (20,0). The returned rectangle is still in the old
            // coordinates.
            var rect = PositionHelper.GetOutBorderFromPoints(new List<Point>(KeyPoints()));
            Start.X -= rect.X;
            Start.Y -= rect.Y;
            End.X -= rect.X;
            End.Y -= rect.Y;
            MoveGuides(p => new Point(p.X - rect.X, p.Y - rect.Y));
            ResetPath();
            return rect;
        }

        protected override IEnumerable<Point> KeyPoints()
        {
            yield return new Point(Start.X, Start.Y);
            yield return new Point(End.X, End.Y);
        }

        protected override IEnumerable<Point[]> Edges()
        {
            yield return new[] { new Point(Start.X, Start.Y), new Point(End.X, End.Y) };
        }
    }
}
