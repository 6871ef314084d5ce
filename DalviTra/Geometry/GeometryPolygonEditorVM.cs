/*
 * Backs the editor panel for polygon geometry shapes. Its angle command sends the selected
 * polygon's vertex angles to an edit dialog. On success it rebuilds the vertices from the returned
 * angles, keeping the first two vertices in place and as many side lengths as the shape allows. It
 * then resets the extension style and the shape frame to the new bounding box and records an
 * action. The guide toggle, colour command and border list work as in the circle and line panels,
 * and GeometryPolygonShapeVM clears the guide state through EditorInstance on deselection.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace DalviTra
{
    public sealed class GeometryPolygonEditorVM : EditorInstance<GeometryPolygonEditorVM>
    {
        public GeometryPolygonEditorVM()
        {
            instance = this;
            RegisterPage(this);
        }

        bool _isSelectedGuideButton;
        public bool IsSelectedGuideButton
        {
            get { return _isSelectedGuideButton; }
            // Assigning false, even when the value is already false, hides the add-guide dialog.
            // Every assignment broadcasts the value and raises a change.
            set
            {
                _isSelectedGuideButton = value;
                if (!value)
                {
                    GeometryGuideAddVM.Instance.Hide();
                }
                MessengerHelper.Send(PrepareEvents.IsGuideButtonSelected, value);
                RaisePropertyChanged("IsSelectedGuideButton");
            }
        }

        bool _isShowGuideBrushAttribute;
        public bool IsShowGuideBrushAttribute
        {
            get { return _isShowGuideBrushAttribute; }
            set { Set(ref _isShowGuideBrushAttribute, value); }
        }

        GeometryGuideModel _selectGuide;
        /// <summary>
        /// GuideColorClickCommand reads and writes this guide, so it must be set before that
        /// command runs. It is reset to null when the polygon is unselected.
        /// </summary>
        public GeometryGuideModel SelectGuide
        {
            get { return _selectGuide; }
            set
            {
                _selectGuide = value;
                RaisePropertyChanged("SelectGuide");
            }
        }

        RelayCommand<FrameworkElement> editAngleClick;
        public RelayCommand<FrameworkElement> EditAngleClick
        {
            get
            {
                return editAngleClick ?? (editAngleClick = new RelayCommand<FrameworkElement>(element =>
                {
                    // Acts only when the current selection is a polygon with a
                    // GeometryPolygonExtStyle. The dialog receives a copy of its vertex angles as
                    // integers.
                    if (SelectShapeVMManager.CurrentSelectShapeVM.ShapeType == ShapeType.Geometry_Polygon)
                    {
                        var extstyle = SelectShapeVMManager.CurrentSelectShapeVM.Shape.extensionStyle as GeometryPolygonExtStyle;
                        if (extstyle != null)
                        {
                            List<int> angles = new List<int>();
                            foreach (var angle in extstyle.Angles)
                            {
                                angles.Add(angle.Angle);
                            }

                            ShapesEditParams.PrepareEditorVM.PolygonAngleEditDialogVMShow(angles, element, (success, newAngles, newextStyle) =>
                                {
                                    // The rebuild needs at least three vertices and one returned
                                    // angle per vertex of the returned style. Otherwise nothing
                                    // changes.
                                    if (success && newAngles != null && newAngles.Count == newextStyle.Angles.Count && newAngles.Count > 2)
                                    {
                                        // Vertex locations are relative to the frame's X and Y, so
                                        // adding the offset makes P0 and P1 absolute. These two
                                        // vertices stay where they are.
                                        double offsetX = SelectShapeVMManager.CurrentSelectShapeVM.Shape.shapeStyle.X;
                                        double offsetY = SelectShapeVMManager.CurrentSelectShapeVM.Shape.shapeStyle.Y;

                                        Point P0 = new Point(newextStyle.Angles[0].Location.X + offsetX, newextStyle.Angles[0].Location.Y + offsetY);
                                        Point P1 = new Point(newextStyle.Angles[1].Location.X + offsetX, newextStyle.Angles[1].Location.Y + offsetY);

                                        // The turn direction of vertex 1 sets the sign of every
                                        // rotation below.
                                        bool ifAntiClockwise = newextStyle.Angles[1].IfAntiClockwise;

                                        List<double> lens = new List<double>();
                                        // lens[i] is the length of the side from vertex i to
                                        // vertex i+1, wrapping to vertex 0 after the last. For
                                        // example, (0,0) to (30,40) gives 50.
                                        for (int i = 0; i < newextStyle.Angles.Count; i++)
                                        {
                                            double len = Math.Sqrt(Math.Pow(newextStyle.Angles[(i + 1) % newextStyle.Angles.Count].Location.X - newextStyle.Angles[i].Location.X, 2) + Math.Pow(newextStyle.Angles[(i + 1) % newextStyle.Angles.Count].Location.Y - newextStyle.Angles[i].Location.Y, 2));
                                            lens.Add(len);
                                        }

                                        List<Point> points = new List<Point> { P0, P1 };
                                        // Walks forward from vertex 1. The side back to the
                                        // previous vertex is turned by that vertex's new angle and
                                        // rescaled from lens[i-1] to lens[i], giving the next
                                        // vertex; a turned side of length 50 with lens[i] = 80 is
                                        // multiplied by 1.6. For n vertices this places vertices 2
                                        // to n-2, so n = 5 places vertices 2 and 3, and n = 3
                                        // places none.
                                        for (int i = 1; i <= newextStyle.Angles.Count - 3; i++)
                                        {
                                            var turnedEdge = PositionHelper.RotatePoint(new Point(points[i - 1].X - points[i].X, points[i - 1].Y - points[i].Y), new Point(0, 0), newAngles[i] * (ifAntiClockwise ? -1 : 1), 1);
                                            var nextEdge = new Point(turnedEdge.X / lens[i - 1] * lens[i], turnedEdge.Y / lens[i - 1] * lens[i]);
                                            points.Add(new Point(points[i].X + nextEdge.X, points[i].Y + nextEdge.Y));
                                        }

                                        // The last two sides cannot keep their lengths. One ray
                                        // leaves the last placed vertex, turned by the angle at
                                        // vertex n-2. A second leaves P0 along side P0-P1, turned
                                        // the opposite way by the angle at vertex 0. Their
                                        // intersection becomes the final vertex, and the final
                                        // vertex's own returned angle is not used.
                                        var lastRayPoint = PositionHelper.RotatePoint(new Point(points[points.Count - 2].X - points[points.Count - 1].X, points[points.Count - 2].Y - points[points.Count - 1].Y), new Point(0, 0), newAngles[newAngles.Count - 2] * (ifAntiClockwise ? -1 : 1), 1);
                                        lastRayPoint.Offset(points[points.Count - 1].X, points[points.Count - 1].Y);

                                        var firstRayPoint = PositionHelper.RotatePoint(new Point(points[1].X - points[0].X, points[1].Y - points[0].Y), new Point(0, 0), -(newAngles[0] * (ifAntiClockwise ? -1 : 1)), 1);
                                        firstRayPoint.Offset(points[0].X, points[0].Y);
                                        Point intersection = new Point();
                                        PositionHelper.LinesIntersection(points[0], firstRayPoint, points[points.Count - 1], lastRayPoint, out intersection);
                                        points.Add(intersection);

                                        // ResetWithPoint receives the absolute points together
                                        // with the bounding box corner, and the frame is then set
                                        // to that box.
                                        var rect = PositionHelper.GetOutBorderFromPoints(points);
                                        newextStyle.ResetWithPoint(points, rect.X, rect.Y);
                                        SelectShapeVMManager.CurrentSelectShapeVM.Shape.shapeStyle.SetRect(rect);
                                        // Guide angles are recomputed for the new outline before
                                        // the action is recorded.
                                        newextStyle.RefreshAllGuidAngles();

                                        ShapesEditParams.PrepareEditorVM.AddAction();
                                    }
                                });
                        }
                    }
                }));
            }
        }

        RelayCommand addGuideClick;
        public RelayCommand AddGuideClick
        {
            get
            {
                return addGuideClick ?? (addGuideClick = new RelayCommand(
                    () =>
                    {
                        // Toggles the mode. The dialog opens only when the mode turns on.
                        IsSelectedGuideButton = !IsSelectedGuideButton;
                        if (IsSelectedGuideButton)
                        {
                            AddGuideMethod();
                        }
                    }));
            }
        }

        /// <summary>
        /// A returned guide is added only if the selection is still a polygon. The dialog then
        /// reopens after 200 ms for as long as the mode stays on, which is checked both before and
        /// after the delay.
        /// </summary>
        private void AddGuideMethod()
        {
            GeometryGuideAddVM.Instance.Show(SelectShapeVMManager.CurrentSelectShapeVM, (guide) =>
                {
                    var shape = SelectShapeVMManager.CurrentSelectShapeVM.Shape;
                    if (shape.shapeType == ShapeType.Geometry_Polygon)
                    {
                        IGeometryGuids extStyle = shape.extensionStyle as IGeometryGuids;
                        if (extStyle != null)
                        {
                            extStyle.AddGuide(guide);

                            ShapesEditParams.PrepareEditorVM.AddAction();
                            if (IsSelectedGuideButton)
                            {
                                TimerHelper.Deley(200, () => { if (IsSelectedGuideButton) AddGuideMethod(); });
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Starts with the shared BorderLinesPicker.BorderStyleList.
        /// </summary>
        ObservableCollection<BorderLine> borderTypes = BorderLinesPicker.BorderStyleList;

        public ObservableCollection<BorderLine> BorderTypes
        {
            get { return borderTypes; }
            set { Set(ref borderTypes, value); }
        }

        RelayCommand<FrameworkElement> guideColorClickCommand;
        public RelayCommand<FrameworkElement> GuideColorClickCommand
        {
            get
            {
                return guideColorClickCommand ?? (guideColorClickCommand = new RelayCommand<FrameworkElement>(element =>
                {
                    // A picked colour also raises a zero thickness to 1 and moves type index 0 to
                    // 1.
                    ColorPickerVM.Instance.Show(element, SelectGuide.LineColor, color =>
                     {
                         SelectGuide.LineColor = color;
                         if (SelectGuide.LineThickness == 0) SelectGuide.LineThickness = 1;
                         if (SelectGuide.SelectedIndexGuideType == 0) SelectGuide.SelectedIndexGuideType = 1;
                     });
                }));
            }
        }

        /// <summary>
        /// Lets other code make bindings re-read SelectGuide, Angle and Radius.
        /// </summary>
        public override void RaiseProperty()
        {
            RaisePropertyChanged("SelectGuide");
            RaisePropertyChanged("Angle");
            RaisePropertyChanged("Radius");
        }
    }
}
