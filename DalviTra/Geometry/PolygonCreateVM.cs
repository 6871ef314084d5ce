/*
 * Records clicks as polygon vertices, previews the outline live, and on completion builds a
 * polygon through ShapeFactory and adds it to the editor. AddPoint appends MovingPoint to
 * PointList and extends tempPath, a WPF path-markup string of the committed vertices. MovePoint
 * snaps to the first vertex when within 4 units, then rebuilds FillPath (closed with Z) and
 * BorderPath from tempPath plus the pointer, with angle and length readouts. Finishing takes
 * either a click on the first vertex with three or more points, or a repeat click on the last
 * vertex within 500 of the previous add by TimeHelper.GetTimeStamp. Close messages remove the last
 * vertex and CancelAll hides the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace DalviTra
{
    public class PolygonCreateVM : BaseVM, IShapeCreateDialogVM
    {
        /// <summary>
        /// Holds the most recently constructed object; the constructor overwrites it.
        /// </summary>
        private static PolygonCreateVM instance;

        public static PolygonCreateVM Instance => instance ?? (instance = new PolygonCreateVM());

        private IsShowChangedDelegate isShowChangedDelegate;
        public IsShowChangedDelegate IsShowChangedEvent
        {
            get { return this.isShowChangedDelegate; }
            set { this.isShowChangedDelegate = value; }
        }
        public PolygonCreateVM() : base()
        {
            // The strings and the list are set up first because clear calls PointList.Clear, which
            // needs a non-null list.
            this.tempPath = "";
            this.fillPath = "";
            this.borderPath = "";
            this.pointList = new ObservableCollection<Point>();
            instance = this;
            // This subscribes to the two message ids that ProcessEvent handles.
            base.Register(new List<object>() { WindowMessageType.Close, CommonEvents.CancelAll });
        }

        public override void ProcessEvent(MsgBase msg)
        {
            base.ProcessEvent(msg);
            switch (msg.msgId)
            {
                // Close acts as undo when at least two points exist: the last vertex is dropped,
                // tempPath is rebuilt in the same format AddPoint uses, and MovePoint refreshes
                // the previews. For example, A,B,C becomes A,B with tempPath "M A L B". With a
                // single point nothing is removed.
                case WindowMessageType.Close:
                    if (this.PointList != null)
                    {
                        if (this.PointList.Count > 1)
                        {
                            this.PointList.Remove(this.PointList.Last());
                            foreach (var point in this.PointList)
                            {
                                if (this.PointList.IndexOf(point) == 0)
                                {
                                    this.tempPath = string.Format(CultureInfo.InvariantCulture, "M {0:f1},{1:f1}", point.X, point.Y);
                                }
                                else
                                {
                                    this.tempPath += string.Format(CultureInfo.InvariantCulture, " L {0:f1},{1:f1}", point.X, point.Y);
                                }
                            }
                            this.MovePoint(this.MovingPoint);
                        }
                    }
                    break;
                case CommonEvents.CancelAll:
                    // CancelAll hides only a visible dialog, so clear does not run otherwise.
                    if (this.IsShow)
                    {
                        this.Hide();
                    }
                    break;
            }
        }

        private bool isShow;
        public bool IsShow
        {
            get { return this.isShow; }
            set
            {
                // Here the event is raised only when Set reports an actual change.
                if (this.Set(ref this.isShow, value))
                {
                    this.IsShowChangedEvent?.Invoke();
                }
            }
        }

        private string fillPath;
        public string FillPath
        {
            get { return this.fillPath; }
            set { this.Set(ref this.fillPath, value); }
        }

        private string borderPath;
        public string BorderPath
        {
            get { return this.borderPath; }
            set { this.Set(ref this.borderPath, value); }
        }

        private ObservableCollection<Point> pointList;
        public ObservableCollection<Point> PointList
        {
            get { return this.pointList; }
            set { this.Set(ref this.pointList, value); }
        }

        private bool isShowMovingPoint;
        public bool IsShowMovingPoint
        {
            get { return this.isShowMovingPoint; }
            set { this.Set(ref this.isShowMovingPoint, value); }
        }

        private Point movingPoint;
        public Point MovingPoint
        {
            get { return this.movingPoint; }
            set { this.Set(ref this.movingPoint, value); }
        }

        private int angle;
        public int Angle
        {
            get { return this.angle; }
            set { this.Set(ref this.angle, value); }
        }
        private int length;
        public int Length
        {
            get { return this.length; }
            set { this.Set(ref this.length, value); }
        }

        private Action<IShapeBaseVM> finishAction;
        public void Show(Action<IShapeBaseVM> finish = null)
        {
            this.clear();
            this.finishAction = finish;
            this.IsShow = true;
        }

        /// <summary>
        /// This reopens the dialog with start already recorded as the first vertex and the pointer
        /// placed on it.
        /// </summary>
        public void ShowWith(Point start, Action<IShapeBaseVM> finish = null)
        {
            this.Show(finish);
            this.PointList.Add(start);
            this.MovingPoint = start;
            this.AddPoint();
        }

        public void Hide()
        {
            this.IsShow = false;
            this.clear();
        }

        /// <summary>
        /// MovingPoint and lastAddTime survive a clear; only the paths, readouts, callback and
        /// vertices are reset.
        /// </summary>
        private void clear()
        {
            this.FillPath = "";
            this.BorderPath = "";
            this.tempPath = "";
            this.IsShowMovingPoint = false;
            this.Angle = 0;
            this.Length = 0;
            this.finishAction = null;
            this.PointList.Clear();
        }

        public void MovePoint(Point point)
        {
            this.MovingPoint = point;
            if (this.PointList.Count > 0)
            {
                this.IsShowMovingPoint = true;
                // Snapping uses a square, not a circle: both x and y must lie within 4 of the
                // first vertex. With the first vertex at (100,100), (103,97) snaps and (104,100)
                // does not. Snapping copies the exact point, which AddPoint's equality test relies
                // on.
                if (Math.Abs(point.X - this.PointList[0].X) < 4)
                {
                    if (Math.Abs(point.Y - this.PointList[0].Y) < 4)
                    {
                        this.MovingPoint = this.PointList[0];
                    }
                }
                //fill
                if (this.PointList.Count > 1)
                {
                    this.FillPath = string.Format(CultureInfo.InvariantCulture, "{0} L {1:f1},{2:f1} Z", this.tempPath, this.MovingPoint.X, this.MovingPoint.Y);
                    this.BorderPath = string.Format(CultureInfo.InvariantCulture, "{0} L {1:f1},{2:f1}", this.tempPath, this.MovingPoint.X, this.MovingPoint.Y);
                    var point_prev = this.PointList[this.PointList.Count - 1];
                    //计算移动点和前一个点的角度
                    var point_prev_prev = this.PointList[this.PointList.Count - 2];
                    var angleNum = PositionHelper.GetAngle(new Point(MovingPoint.X - point_prev.X, movingPoint.Y - point_prev.Y), new Point(point_prev_prev.X - point_prev.X, point_prev_prev.Y - point_prev.Y));
                    this.Angle = (int)Math.Round(Math.Abs(angleNum), 0);
                    //计算距离
                    this.Length = (int)Math.Sqrt(Math.Pow(MovingPoint.X - point_prev.X, 2) + Math.Pow(MovingPoint.Y - point_prev.Y, 2));
                }
                else
                {
                    // One point has no fill yet (also after Ctrl+Z back to one point).
                    this.FillPath = "";
                    // With one vertex the border is a single segment, and the angle is taken
                    // against the x axis (1,0).
                    this.BorderPath = string.Format(CultureInfo.InvariantCulture, "M {0:f1},{1:f1} L {2:f1},{3:f1}", PointList[0].X, PointList[0].Y, MovingPoint.X, MovingPoint.Y);
                    var point_prev = this.PointList[this.PointList.Count - 1];
                    var angleNum = PositionHelper.GetAngle(new Point(MovingPoint.X - point_prev.X, movingPoint.Y - point_prev.Y), new Point(1, 0));
                    this.Angle = (int)Math.Round(Math.Abs(angleNum), 0);
                    this.Length = (int)Math.Sqrt(Math.Pow(MovingPoint.X - point_prev.X, 2) + Math.Pow(MovingPoint.Y - point_prev.Y, 2));
                }
            }
        }
        /// <summary>
        /// This is the time of the last vertex appended in the three-or-more branch; only that
        /// branch reads or writes it.
        /// </summary>
        private long lastAddTime;
        /// <summary>
        /// This holds the committed vertices as "M x,y L x,y ...". One decimal place and the
        /// invariant culture keep '.' as the separator.
        /// </summary>
        private string tempPath;

        public void AddPoint()
        {
            // A click on the first vertex, normally reached through the snap, closes the polygon
            // only when at least three vertices exist. With fewer vertices the click is swallowed.
            if (this.PointList.Count > 0)
            {
                if (this.MovingPoint.X == this.PointList[0].X)
                {
                    if (this.MovingPoint.Y == this.PointList[0].Y)
                    {
                        if (this.PointList.Count > 2)
                        {
                            this.Finish();
                        }
                        return;
                    }
                }
            }
            if (this.PointList.Count == 0)
            {
                this.PointList.Add(this.MovingPoint);
            }
            else if (this.PointList.Count == 1)
            {
                if (this.MovingPoint.X == this.PointList[0].X)
                {
                    if (this.MovingPoint.Y == this.PointList[0].Y)
                    {
                        return;
                    }
                }
                this.PointList.Add(this.MovingPoint);
                // tempPath is rebuilt from scratch at the second vertex, replacing anything left
                // behind by an undo.
                this.tempPath = string.Format(CultureInfo.InvariantCulture, "M {0:f1},{1:f1} L {2:f1},{3:f1}", this.PointList[0].X, this.PointList[0].Y, this.PointList[1].X, this.PointList[1].Y);
            }
            else
            {
                var now = TimeHelper.GetTimeStamp(false);
                // A repeat click at the last vertex within 500 finishes without adding a
                // duplicate. For example, with A,B,C, clicking C again quickly finishes with
                // A,B,C. A quick click elsewhere is simply added.
                if (now - this.lastAddTime < 500)
                {
                    if (this.MovingPoint.X == this.PointList[this.PointList.Count - 1].X)
                    {
                        if (this.MovingPoint.Y == this.PointList[this.PointList.Count - 1].Y)
                        {
                            this.Finish();
                            return;
                        }
                    }
                }
                this.lastAddTime = now;
                this.PointList.Add(this.MovingPoint);
                this.tempPath += string.Format(CultureInfo.InvariantCulture, " L {0:f1},{1:f1}", this.MovingPoint.X, this.MovingPoint.Y);
            }
        }

        private void Finish()
        {
            // The new shape VM goes to the callback, and only after that does Hide reset the
            // dialog.
            var shape = ShapeFactory.GeometryPolygon(this.pointList);
            var svm = ShapesEditParams.PrepareEditorVM.AddNewShape(shape, -1, true);
            this.finishAction?.Invoke(svm);
            this.Hide();
        }
    }
}
