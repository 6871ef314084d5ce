/*
 * Each test builds shapes through ShapeFactory and casts their extension styles to the concrete
 * types to check frames, corners, angles, snapping and guides. Expected values are traced from the
 * coordinates given. The guide test goes through the static SelectShapeVMManager and the
 * GeometryGuideAddVM.Instance tool.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DalviTra;
using Xunit;

namespace DalviTra.Tests
{
    public class GeometryTests
    {
        // Under Mono the geometry shape VMs can't be built (their thumbs are WPF Visibility), so a
        // plain ShapeBaseVM carries the shape.
        private static ShapeBaseVM Select(Shape shape)
        {
            var vm = new ShapeBaseVM { Shape = shape };
            SelectShapeVMManager.Select(vm);
            return vm;
        }

        [Fact]
        public void CircleAngleAndRadius_ResizeTheFrameAndCarryGuidesAndUndoCopies()
        {
            // A 360-degree circle of radius 100 about (0,0) gets a square frame with sides of 2r,
            // running from -100 to 100. In frame coordinates its centre is (100,100), so the guide
            // below runs from the centre to the top.
            var shape = ShapeFactory.GeometryCircle(new Point(), 100, 360);
            Assert.Equal(new Rect(-100, -100, 200, 200), new Rect(shape.shapeStyle.X, shape.shapeStyle.Y, shape.shapeStyle.Width, shape.shapeStyle.Height));
            var ext = (GeometryCircleExtStyle)shape.extensionStyle;
            var guide = new GeometryGuideModel { Start = new DalviTraPoint(100, 100), End = new DalviTraPoint(100, 0) };
            ext.AddGuide(guide);

            // At 90 degrees the frame is the chord, 2·100·sin45 ≈ 141.42, wide and one radius
            // high. The guide's start follows the centre to (70.71, 100).
            var size = ext.ResetWithAngle(90);
            Assert.Equal(200 * System.Math.Sin(System.Math.PI / 4), size.Width, 6);
            Assert.Equal(100, size.Height, 6);
            Assert.Equal(size.Width / 2, guide.Start.X, 6);
            Assert.Equal(100, guide.Start.Y, 6);

            // At 270 degrees the height is r + r·cos45 ≈ 170.71. Halving the radius then gives
            // width 100 and moves the guide's start to y 50, while its end stays at y 0.
            size = ext.ResetWithAngle(270);
            Assert.Equal(new Size(200, 100 * (1 + System.Math.Sqrt(0.5))).Height, size.Height, 6);
            size = ext.ResetWithRadius(50);
            Assert.Equal(100, size.Width, 6);
            Assert.Equal(50, guide.Start.Y, 6);
            Assert.Equal(0, guide.End.Y, 6);

            var copy = (GeometryCircleExtStyle)ext.Clone();
            ext.ResetWithAngle(360);
            Assert.Equal(270, copy.Angle);
            Assert.Equal(50, copy.Guides.Single().Start.Y, 6);
        }

        [Fact]
        public void Polygon_FromPoints_KeepsItsCornersAfterTheCallerClearsThemAndMeasuresAngles()
        {
            var points = new ObservableCollection<Point> { new Point(110, 120), new Point(210, 120), new Point(210, 220), new Point(110, 220) };
            var shape = ShapeFactory.GeometryPolygon(points);
            // Clearing the caller's collection must leave the shape's corners intact. Those
            // corners are read back frame-relative, so (110,120) becomes (0,0).
            points.Clear();

            var ext = (GeometryPolygonExtStyle)shape.extensionStyle;
            Assert.Equal(new Rect(110, 120, 100, 100), new Rect(shape.shapeStyle.X, shape.shapeStyle.Y, shape.shapeStyle.Width, shape.shapeStyle.Height));
            Assert.Equal(new[] { 0.0, 100, 100, 0 }, ext.Angles.Select(a => a.Location.X));
            Assert.All(ext.Angles, a => Assert.Equal(90, a.Angle));
            Assert.All(ext.Angles, a => Assert.True(a.IfAntiClockwise));

            // Dragging a corner out makes it a 45 degree corner.
            ext.Angles[1].Location.X = 200;
            // Corner 1 moves from (100,0) to (200,0). At (200,0) the edges point toward (-200,0)
            // and (-100,100), which gives 45 degrees. At (100,100) they point toward (100,-100)
            // and (-100,0), which gives 135 degrees.
            ext.ResetOnePoint(ext.Angles[1]);
            Assert.Equal(45, ext.Angles[1].Angle);
            Assert.Equal(135, ext.Angles[2].Angle);
            Assert.Equal(new Rect(0, 0, 200, 100), ext.GetOutRect());
        }

        [Fact]
        public void PolygonCreate_WritesPathDataWithPointsUnderACommaDecimalCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE writes 10,5 for ten and a half. The path must still use dots for decimals and
            // commas between x and y.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var vm = new PolygonCreateVM();
                vm.ShowWith(new Point(10.5, 20));
                vm.MovePoint(new Point(30, 40));
                vm.AddPoint();
                vm.MovePoint(new Point(50.5, 60));
                Assert.Equal("M 10.5,20.0 L 30.0,40.0 L 50.5,60.0 Z", vm.FillPath);
            }
            finally
            {
                // Restoring the culture in finally keeps a failed assertion from leaving later
                // tests on this thread under de-DE.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Attach_SnapsToCornersThenEdgesWithinEightPixels()
        {
            var ext = (GeometryPolygonExtStyle)ShapeFactory.GeometryPolygon(new[] { new Point(0, 0), new Point(100, 0), new Point(100, 100), new Point(0, 100) }).extensionStyle;
            // (3,2) is about 3.6 from the corner and snaps to it. (50,5) drops to its foot on the
            // top edge, and (50,50) is 50 from every edge, so it stays put.
            Assert.Equal(new Point(0, 0), ext.Attach(new Point(3, 2)));
            Assert.Equal(new Point(50, 0), ext.Attach(new Point(50, 5)));
            Assert.Equal(new Point(50, 50), ext.Attach(new Point(50, 50)));

            var circle = (GeometryCircleExtStyle)ShapeFactory.GeometryCircle(new Point(), 100, 360).extensionStyle;
            Assert.Equal(new Point(100, 100), circle.Attach(new Point(104, 98)));
            // This point lies 103 from the centre (100,100) along (0.6,0.8). It is pulled 3 inward
            // onto the arc, giving (160,180).
            var onArc = circle.Attach(new Point(100 + 0.6 * 103, 100 + 0.8 * 103));
            Assert.Equal(100 + 60, onArc.X, 6);
            Assert.Equal(100 + 80, onArc.Y, 6);
        }

        [Fact]
        public void GuideTool_OnARotatedShape_StoresTheGuideInShapeCoordinatesWithItsAngles()
        {
            var shape = ShapeFactory.GeometryPolygon(new[] { new Point(100, 100), new Point(300, 100), new Point(300, 200), new Point(100, 200) });
            shape.shapeStyle.Rotation = 90;
            var vm = Select(shape);
            var ext = (GeometryPolygonExtStyle)shape.extensionStyle;
            GeometryGuideModel guide = null;
            var tool = GeometryGuideAddVM.Instance;
            tool.Show(vm, g => { guide = g; ext.AddGuide(g); });

            // Shape point (53,100) shows at (150,103) and (200,75) at (175,250); the two
            // pointers 3 pixels inside the shape snap out to its edges. The first point is kept
            // as snapped in the shape's own frame (read unturned it would jump to (50,0)).
            tool.MovePoint(new Point(153, 103));
            tool.AddPoint();
            Assert.Equal(new Point(150, 103), tool.FirstPoint);
            tool.MovePoint(new Point(175, 247));
            // The length is measured to the snapped point (175,250): √(25²+147²) ≈ 149.1, reported
            // as 149. Measured to the raw pointer it would be about 146.
            Assert.Equal(149, tool.Length);
            tool.AddPoint();

            Assert.False(tool.IsShow);
            Assert.Equal(53, guide.Start.X, 6);
            Assert.Equal(100, guide.Start.Y, 6);
            Assert.Equal(200, guide.End.X, 6);
            Assert.Equal(75, guide.End.Y, 6);
            Assert.Equal(2, guide.Angles.Count);
            Assert.Same(guide, ext.Guides.Single());
            ext.ClearAnglesReletedToGuides(guide);
            Assert.Empty(guide.Angles);
        }

        [Fact]
        public void LineFrameAndOuterBorderChange_FollowTheEndPointsUnderRotation()
        {
            var shape = ShapeFactory.GeometryLine(new Point(10, 50), new Point(110, 20));
            var ext = (GeometryLineExtStyle)shape.extensionStyle;
            // The frame is the bounding box of the end points, and the ends are stored relative to
            // it, so (10,50) becomes (0,30).
            Assert.Equal(new Rect(10, 20, 100, 30), new Rect(shape.shapeStyle.X, shape.shapeStyle.Y, shape.shapeStyle.Width, shape.shapeStyle.Height));
            Assert.Equal(new[] { 0.0, 30, 100, 0 }, new[] { ext.Start.X, ext.Start.Y, ext.End.X, ext.End.Y });

            // A frame cut by 20 on its own left side is, turned half round, cut on the screen's
            // right: the screen's left edge stays.
            Assert.Equal(new[] { 0.0, 0, -20, 0 }, PositionHelper.GetOutBorderChangefromInner(180, 1, 20, 0, -20, 0).Select(v => System.Math.Round(v, 6)));
            Assert.Equal(new[] { 20.0, 0, -20, 0 }, PositionHelper.GetOutBorderChangefromInner(0, 1, 20, 0, -20, 0));
        }
    }
}
