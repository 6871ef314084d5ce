/*
 * Backs the editor panel for circle geometry shapes. Angle and Radius are read from the first
 * selected circle's GeometryCircleExtStyle. Their setters reshape every selected circle, move and
 * resize its shapeStyle frame through PositionHelper, recompute its guide angles and record an
 * action with PrepareEditorVM. A toggle command opens GeometryGuideAddVM and reopens it after each
 * added guide until the toggle is turned off, which also hides that dialog. GeometryCircleShapeVM
 * reaches this object through EditorInstance to clear guide state on deselection and to re-raise
 * Angle and Radius after size changes.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using System.Collections.ObjectModel;

namespace DalviTra
{
    public sealed class GeometryCircleEditorVM : EditorInstance<GeometryCircleEditorVM>
    {
        public GeometryCircleEditorVM()
        {
            instance = this;
            RegisterPage(this);
        }

        bool _isSelectedGuideButton;
        public bool IsSelectedGuideButton
        {
            get { return _isSelectedGuideButton; }
            // There is no equality check. Every assignment, even of the current value, broadcasts
            // the state and raises a change, and assigning false also hides the add-guide dialog.
            set
            {
                _isSelectedGuideButton = value;
                if (!value)
                {
                    GeometryGuideAddVM.Instance.Hide();
                }
                // Other listeners learn of the guide mode through
                // PrepareEvents.IsGuideButtonSelected. The field is already set at this point, so
                // the value sent equals the one assigned.
                MessengerHelper.Send(PrepareEvents.IsGuideButtonSelected, IsSelectedGuideButton);
                RaisePropertyChanged("IsSelectedGuideButton");
            }
        }

        bool _isShowGuideBrushAttribute;
        public bool IsShowGuideBrushAttribute
        {
            get { return _isShowGuideBrushAttribute; }
            // Set raises a change only when the value differs. GeometryCircleShapeVM sets this to
            // false when its shape is unselected.
            set { Set(ref _isShowGuideBrushAttribute, value); }
        }

        GeometryGuideModel _selectGuide;
        /// <summary>
        /// GuideColorClickCommand reads and writes this guide, so it must be set before that
        /// command runs. GeometryCircleShapeVM resets it to null on deselection.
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

        public int Angle
        {
            // Reports only the first circle in CurrentSelectShapeVMs, so with several circles
            // selected it shows that one's angle. It returns 0 when no circle is selected.
            get
            {
                foreach (var shpVM in SelectShapeVMManager.CurrentSelectShapeVMs)
                {
                    if (shpVM.ShapeType == ShapeType.Geometry_Circle)
                    {
                        return (shpVM.Shape.extensionStyle as GeometryCircleExtStyle).Angle;
                    }
                }
                return 0;
            }
            set
            {
                foreach (var shpVM in SelectShapeVMManager.CurrentSelectShapeVMs)
                {
                    if (shpVM.ShapeType == ShapeType.Geometry_Circle)
                    {
                        var extstyle = shpVM.Shape.extensionStyle as GeometryCircleExtStyle;
                        if (extstyle != null)
                        {
                            // Brings the value into 0..360. Negatives get 360 added until they are
                            // non-negative, values above 360 are reduced modulo 360, and 360
                            // itself is kept. For example, -30 becomes 330, 400 becomes 40 and 720
                            // becomes 0.
                            int newAngle = value;
                            while (newAngle < 0)
                            {
                                newAngle += 360;
                            }
                            if (newAngle > 360)
                            {
                                newAngle = newAngle % 360;
                            }
                            var size = extstyle.ResetWithAngle(newAngle);
                            // The inner change passed on is an x shift of half the width lost, no
                            // y shift, and the width and height deltas for the size returned by
                            // ResetWithAngle. The helper turns this into X, Y, Width and Height
                            // changes for the frame's Rotation and ScaleRatio. For example, a
                            // width going from 100 to 120 gives an x shift of -10 and a width
                            // change of 20.
                            double[] offsets = PositionHelper.GetOutBorderChangefromInner(shpVM.Shape.shapeStyle.Rotation, shpVM.Shape.shapeStyle.ScaleRatio, (shpVM.Shape.shapeStyle.Width - size.Width) / 2, 0, size.Width - shpVM.Shape.shapeStyle.Width, size.Height - shpVM.Shape.shapeStyle.Height);
                            shpVM.Shape.shapeStyle.X += offsets[0];
                            shpVM.Shape.shapeStyle.Y += offsets[1];
                            shpVM.Shape.shapeStyle.Width += offsets[2];
                            shpVM.Shape.shapeStyle.Height += offsets[3];

                            extstyle.RefreshAllGuidAngles();

                            // One action is recorded for each circle changed.
                            ShapesEditParams.PrepareEditorVM.AddAction(ActionType.ShapeChanged, "GeometryAngleChange");
                        }
                    }
                }

                // The selection rectangle is refreshed once, after all circles have changed. The
                // change notice then makes bindings read the getter again.
                SelectShapeVMManager.RefreshRect();
                RaisePropertyChanged("Angle");
            }
        }

        public double Radius
        {
            // Follows the same first-circle rule as Angle: it returns the first selected circle's
            // radius, or 0 when none is selected.
            get
            {
                foreach (var shpVM in SelectShapeVMManager.CurrentSelectShapeVMs)
                {
                    if (shpVM.ShapeType == ShapeType.Geometry_Circle)
                    {
                        return (shpVM.Shape.extensionStyle as GeometryCircleExtStyle).Radius;
                    }
                }
                return 0;
            }
            set
            {
                foreach (var shpVM in SelectShapeVMManager.CurrentSelectShapeVMs)
                {
                    if (shpVM.ShapeType == ShapeType.Geometry_Circle)
                    {
                        var extstyle = shpVM.Shape.extensionStyle as GeometryCircleExtStyle;
                        if (extstyle != null)
                        {
                            // The change must be taken before ResetWithRadius alters
                            // extstyle.Radius. It is passed negated as the vertical inner shift,
                            // so a radius going from 40 to 50 gives a y shift of -10.
                            var radiusChange = value - extstyle.Radius;
                            var size = extstyle.ResetWithRadius(value);
                            double[] offsets = PositionHelper.GetOutBorderChangefromInner(shpVM.Shape.shapeStyle.Rotation, shpVM.Shape.shapeStyle.ScaleRatio, (shpVM.Shape.shapeStyle.Width - size.Width) / 2, -radiusChange, size.Width - shpVM.Shape.shapeStyle.Width, size.Height - shpVM.Shape.shapeStyle.Height);
                            shpVM.Shape.shapeStyle.X += offsets[0];
                            shpVM.Shape.shapeStyle.Y += offsets[1];
                            shpVM.Shape.shapeStyle.Width += offsets[2];
                            shpVM.Shape.shapeStyle.Height += offsets[3];

                            extstyle.RefreshAllGuidAngles();

                            // ShapeEditVM re-raises its bound values 200 ms later through
                            // TimerHelper, under the task name ShapeEditVM-Geometry.
                            TimerHelper.Deley(200, () =>
                            {
                                EditorInstance<ShapeEditVM>.Instance.RaiseProperty();
                            }, "ShapeEditVM-Geometry");

                            ShapesEditParams.PrepareEditorVM.AddAction(ActionType.ShapeChanged, "GeometryRadiusChange");
                        }
                    }
                }

                SelectShapeVMManager.RefreshRect();
                RaisePropertyChanged("Radius");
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
                        // Toggling off goes through the setter, which hides the add dialog.
                        // Toggling on opens the dialog.
                        IsSelectedGuideButton = !IsSelectedGuideButton;
                        if (IsSelectedGuideButton)
                        {
                            AddGuideMethod();
                        }
                    }));
            }
        }

        /// <summary>
        /// Opens GeometryGuideAddVM for the selected shape. Each guide it returns is added and
        /// recorded, then the dialog reopens after 200 ms for the next guide. The mode is checked
        /// both before and after the delay, so turning the button off during the wait ends the
        /// loop.
        /// </summary>
        private void AddGuideMethod()
        {
            GeometryGuideAddVM.Instance.Show(SelectShapeVMManager.CurrentSelectShapeVM, (guide) =>
                {
                    // The selection is read again when the guide arrives. The guide is added only
                    // if that shape is still a circle whose extension style implements
                    // IGeometryGuids.
                    var shape = SelectShapeVMManager.CurrentSelectShapeVM.Shape;
                    if (shape.shapeType == ShapeType.Geometry_Circle)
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
        /// Starts with the shared list from BorderLinesPicker.BorderStyleList.
        /// </summary>
        ObservableCollection<BorderLine> borderTypes = BorderLinesPicker.BorderStyleList;

        public ObservableCollection<BorderLine> BorderTypes
        {
            get { return borderTypes; }
            set { Set(ref borderTypes, value); }
        }

        public string Background
        {
            get
            {
                // Nothing is cached here: ShapeStyleChangeManager supplies and stores the value.
                return ShapeStyleChangeManager.GetBackground();
            }
            set
            {
                ShapeStyleChangeManager.SetBackground(value);
                RaisePropertyChanged("Background");
            }
        }

        RelayCommand<FrameworkElement> guideColorClickCommand;
        public RelayCommand<FrameworkElement> GuideColorClickCommand
        {
            get
            {
                return guideColorClickCommand ?? (guideColorClickCommand = new RelayCommand<FrameworkElement>(element =>
                {
                    // Opens the colour picker at the clicked element with the guide's current
                    // colour. Choosing a colour also raises a zero thickness to 1 and moves type
                    // index 0 to 1.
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
        /// GeometryCircleShapeVM calls this after size or scale changes, so bound controls re-read
        /// SelectGuide, Angle and Radius from the current selection.
        /// </summary>
        public override void RaiseProperty()
        {
            RaisePropertyChanged("SelectGuide");
            RaisePropertyChanged("Angle");
            RaisePropertyChanged("Radius");
        }
    }
}
