/*
 * Builds a two-point guide line on top of an existing shape and passes it to a callback as a
 * GeometryGuideModel. Show stores the target shape VM and the callback, then raises IsShow. Each
 * MovePoint maps the pointer into the shape's unrotated, unscaled frame and lets the shape's
 * extension style (as IGeometryGuids) snap it there. It then maps the point back to canvas
 * coordinates and, once a first point exists, refreshes the Angle and Length readouts. The first
 * AddPoint fixes FirstPoint; a later AddPoint at a different spot runs Finish, which converts both
 * ends into shape-local coordinates, calls the callback and hides.
 */
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 几何操作-添加辅助（线模式）
    /// </summary>
    public class GeometryGuideAddVM : BaseVM, IShapeOpenDialogVM
    {
        /// <summary>
        /// Holds the most recently constructed object, because the constructor overwrites it;
        /// Instance creates one only when none exists yet.
        /// </summary>
        private static GeometryGuideAddVM instance;
        /// <summary>
        /// Target shape, set by Show and nulled by clear. MovePoint and Finish dereference it, so
        /// they need Show to have run first.
        /// </summary>
        private IShapeBaseVM shapeVM;
        /// <summary>
        /// Optional receiver of the finished guide. clear drops it, which is why Finish invokes it
        /// before calling Hide.
        /// </summary>
        private Action<GeometryGuideModel> finishAction;

        public static GeometryGuideAddVM Instance
        {
            get
            {
                return instance ?? (instance = new GeometryGuideAddVM());
            }
        }

        /// <summary>
        /// 是否显示编辑界面的事件
        /// </summary>
        public IsShowChangedDelegate IsShowChangedEvent { get; set; }

        /// <summary>
        /// 只是覆盖center区域编辑
        /// </summary>
        public bool IfOnlyCoverCenterEditor
        {
            get
            {
                return true;
            }
        }

        public GeometryGuideAddVM()
        {
            instance = this;
        }

        private bool isShow;
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow
        {
            get
            {
                return isShow;
            }
            set
            {
                // Set's result is ignored here, so IsShowChangedEvent fires on every assignment,
                // even when the value stays the same.
                Set(ref isShow, value);

                // Reading the delegate into a local keeps the null check and the call on the same
                // delegate, even if the property is reassigned in between.
                var tmpChangeFunc = IsShowChangedEvent;
                if (tmpChangeFunc != null)
                {
                    tmpChangeFunc();
                }
            }
        }

        private bool isShowMovingPoint;
        /// <summary>
        /// 是否显示视觉支持point
        /// </summary>
        public bool IsShowMovingPoint
        {
            get
            {
                return isShowMovingPoint;
            }
            set
            {
                Set(ref isShowMovingPoint, value);
            }
        }

        private Point firstPoint;
        /// <summary>
        /// 点point
        /// </summary>
        public Point FirstPoint
        {
            get
            {
                return firstPoint;
            }
            set
            {
                Set(ref firstPoint, value);
            }
        }

        private Point movingPoint;
        /// <summary>
        /// 运行时point
        /// </summary>
        public Point MovingPoint
        {
            get
            {
                return movingPoint;
            }
            set
            {
                Set(ref movingPoint, value);
            }
        }

        private int angle;
        /// <summary>
        /// 线角度
        /// </summary>
        public int Angle
        {
            get
            {
                return angle;
            }
            set
            {
                Set(ref angle, value);
            }
        }

        private int length;
        /// <summary>
        /// 线长
        /// </summary>
        public int Length
        {
            get
            {
                return length;
            }
            set
            {
                Set(ref length, value);
            }
        }


        /// <summary>
        /// 显示
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="finish"></param>
        public void Show(IShapeBaseVM vm, Action<GeometryGuideModel> finish = null)
        {
            // clear runs first because it nulls shapeVM and finishAction; running it after the
            // assignments would wipe the new target and callback.
            clear();
            shapeVM = vm;
            finishAction = finish;
            IsShow = true;
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            IsShow = false;
            // Hiding comes first so IsShowChangedEvent sees the dialog closing, and the state is
            // reset afterwards.
            clear();
        }

        private void clear()
        {
            IsShowMovingPoint = false;
            Angle = 0;
            Length = 0;
            FirstPoint = new Point();
            MovingPoint = new Point();
            finishAction = null;
            shapeVM = null;
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="point"></param>
        public void MovePoint(Point point)
        {
            // Step one turns the canvas point into a point relative to the shape box's top-left
            // corner (shapeStyle.X, shapeStyle.Y).
            point.Offset(-shapeVM.Shape.shapeStyle.X, -shapeVM.Shape.shapeStyle.Y);

            // The inverse transform runs only when the shape is rotated or scaled. It turns about
            // the box centre (Width/2, Height/2) by -Rotation with factor 1/ScaleRatio; for
            // example, ScaleRatio 2 gives factor 0.5.
            if (shapeVM.Shape.shapeStyle.Rotation != 0 || shapeVM.Shape.shapeStyle.ScaleRatio != 1)
            {
                point = PositionHelper.RotatePoint(
                point,
                new Point(shapeVM.Shape.shapeStyle.Width / 2, shapeVM.Shape.shapeStyle.Height / 2),
                -shapeVM.Shape.shapeStyle.Rotation,
                1 / shapeVM.Shape.shapeStyle.ScaleRatio);
            }

            // Snapping happens in the shape's own unrotated, unscaled frame, where its guides are
            // defined.
            point = (shapeVM.Shape.extensionStyle as IGeometryGuids).Attach(point);

            // These steps are the exact reverse of the ones above, with +Rotation, ScaleRatio and
            // then +X/+Y. This puts MovingPoint back in the same canvas space the pointer came
            // from.
            if (shapeVM.Shape.shapeStyle.Rotation != 0 || shapeVM.Shape.shapeStyle.ScaleRatio != 1)
            {
                point = PositionHelper.RotatePoint(
                point,
                new Point(shapeVM.Shape.shapeStyle.Width / 2, shapeVM.Shape.shapeStyle.Height / 2),
                shapeVM.Shape.shapeStyle.Rotation,
                shapeVM.Shape.shapeStyle.ScaleRatio);
            }
            point.Offset(shapeVM.Shape.shapeStyle.X, shapeVM.Shape.shapeStyle.Y);

            MovingPoint = point;
            if (IsShowMovingPoint)
            {
                // The readout is measured from FirstPoint against the x axis (1,0), and only after
                // the first click. Length truncates, so a segment from (0,0) to (3,4) gives 5 and
                // one to (1,1) gives 1. Math.Round with no mode rounds halves to even, so 44.5
                // becomes 44.
                var angle = PositionHelper.GetAngle(new Point(MovingPoint.X - FirstPoint.X, MovingPoint.Y - FirstPoint.Y), new Point(1, 0));
                Angle = (int)Math.Round(Math.Abs(angle), 0);
                Length = (int)Math.Sqrt(Math.Pow(MovingPoint.X - FirstPoint.X, 2) + Math.Pow(MovingPoint.Y - FirstPoint.Y, 2));
            }
        }

        /// <summary>
        /// 添加point
        /// </summary>
        public void AddPoint()
        {
            if (IsShowMovingPoint)
            {
                // A second click on exactly the first point is ignored, so a guide can never have
                // zero length.
                if (movingPoint.X == firstPoint.X && movingPoint.Y == firstPoint.Y)
                {
                    return;
                }
                else
                {
                    // A second click at a distinct point completes the guide.
                    Finish();
                }
            }
            else
            {
                // MovingPoint was already snapped by MovePoint in the shape's unrotated, unscaled
                // frame, so it is taken as it is.
                FirstPoint = MovingPoint;
                // From here on MovePoint updates Angle and Length, and the next distinct click
                // goes to Finish.
                IsShowMovingPoint = true;
            }
        }

        private void Finish()
        {
            // Unlike MovePoint, this always applies the inverse rotation and 1/ScaleRatio, and it
            // turns about the canvas-space centre (CenterX, CenterY). Only after that does it
            // subtract X/Y, leaving both ends in shape-local coordinates.
            var start = PositionHelper.RotatePoint(
                FirstPoint,
                new Point(shapeVM.Shape.shapeStyle.CenterX, shapeVM.Shape.shapeStyle.CenterY),
                -shapeVM.Shape.shapeStyle.Rotation,
                1 / shapeVM.Shape.shapeStyle.ScaleRatio);
            var end = PositionHelper.RotatePoint(
                MovingPoint,
                new Point(shapeVM.Shape.shapeStyle.CenterX, shapeVM.Shape.shapeStyle.CenterY),
                -shapeVM.Shape.shapeStyle.Rotation,
                1 / shapeVM.Shape.shapeStyle.ScaleRatio);

            start.Offset(-shapeVM.Shape.shapeStyle.X, -shapeVM.Shape.shapeStyle.Y);
            end.Offset(-shapeVM.Shape.shapeStyle.X, -shapeVM.Shape.shapeStyle.Y);

            var guide = new GeometryGuideModel()
            {
                Start = new DalviTraPoint(start.X, start.Y),
                End = new DalviTraPoint(end.X, end.Y)
            };

            // The callback is optional; without one the guide is built and then discarded.
            if (finishAction != null)
            {
                finishAction(guide);
            }

            // Hide comes last, so the callback runs while shapeVM and IsShow are still set.
            Hide();
        }
    }
}
