/*
 * Observable angle marker for geometry shapes. Reset derives the whole-degree angle and a 16-unit
 * sector path at Location from the directions of two edges.
 */
using System;
using System.Globalization;
using System.Windows;
using GalaSoft.MvvmLight;

namespace DalviTra
{
    /// <summary>
    /// 几何角：顶点Location，从一边转到另一边的角度，IfAntiClockwise为屏幕上逆时针转
    /// </summary>
    public class GeometryAngleModel : ObservableObject
    {
        public GeometryAngleModel()
        {
            Location = new DalviTraPoint();
        }

        public GeometryAngleModel(double x, double y)
        {
            Location = new DalviTraPoint(x, y);
        }

        public DalviTraPoint Location { get; set; }

        private int angle;
        public int Angle
        {
            get { return angle; }
            set { Set(ref angle, value); }
        }

        public bool IfAntiClockwise { get; set; }

        private bool isShow;
        public bool IsShow
        {
            get { return isShow; }
            set { Set(ref isShow, value); }
        }

        // 角的扇形标记（形状内部坐标）
        private string arcPath;
        public string ArcPath
        {
            get { return arcPath; }
            set { Set(ref arcPath, value); }
        }

        /// <summary>
        /// 由顶点处两边的方向（back转到forward）计算角度与扇形
        /// </summary>
        public void Reset(Vector back, Vector forward, bool antiClockwise)
        {
            // Maps GetAngle's -180..180 onto 0..360; back (1, 0) and forward (0, 1) give 90
            // clockwise, or 270 when antiClockwise is set.
            double clockwise = (PositionHelper.GetAngle(new Point(back.X, back.Y), new Point(forward.X, forward.Y)) + 360) % 360;
            double value = antiClockwise ? (360 - clockwise) % 360 : clockwise;
            IfAntiClockwise = antiClockwise;
            // Math.Round rounds halves to even, and values from 359.5 upward become 360.
            Angle = (int)Math.Round(value, 0);

            const double r = 16;
            // The floor avoids division by zero; a zero-length edge then places its arc point on
            // the vertex.
            double lb = Math.Max(back.Length, 1e-9);
            double lf = Math.Max(forward.Length, 1e-9);
            // Invariant culture keeps '.' as the decimal separator for the path parser. The
            // large-arc flag is set above 180°, and sweep 1 draws clockwise on screen.
            ArcPath = string.Format(CultureInfo.InvariantCulture, "M {0:f1},{1:f1} L {2:f1},{3:f1} A {4},{4} 0 {5} {6} {7:f1},{8:f1} Z",
                Location.X, Location.Y, Location.X + back.X / lb * r, Location.Y + back.Y / lb * r, r,
                value > 180 ? 1 : 0, antiClockwise ? 0 : 1, Location.X + forward.X / lf * r, Location.Y + forward.Y / lf * r);
        }
    }
}
