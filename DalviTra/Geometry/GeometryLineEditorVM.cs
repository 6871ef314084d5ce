/*
 * Backs the editor panel for line geometry shapes with the same guide tools as the circle and
 * polygon panels. A toggle opens GeometryGuideAddVM and reopens it after each added guide until it
 * is turned off. A colour command edits the selected guide, and the shared border style list is
 * exposed. GeometryLineShapeVM clears the guide mode, the brush flag and the selected guide
 * through EditorInstance when its shape is unselected.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using System.Collections.ObjectModel;

namespace DalviTra
{
    public sealed class GeometryLineEditorVM : EditorInstance<GeometryLineEditorVM>
    {
        public GeometryLineEditorVM()
        {
            instance = this;
            RegisterPage(this);
        }

        bool _isSelectedGuideButton;
        public bool IsSelectedGuideButton
        {
            get { return _isSelectedGuideButton; }
            // Assigning false, even when the value is already false, hides the add-guide dialog.
            // Every assignment broadcasts the value under PrepareEvents.IsGuideButtonSelected and
            // raises a change.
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
            // Set raises a change only when the value differs.
            set { Set(ref _isShowGuideBrushAttribute, value); }
        }

        GeometryGuideModel _selectGuide;
        /// <summary>
        /// GuideColorClickCommand reads and writes this guide, so it must be set before that
        /// command runs.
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
        /// A guide returned by the dialog is added only if the selected shape is still a line whose
        /// extension style implements IGeometryGuids, and an action is then recorded. The dialog
        /// reopens after 200 ms while the mode stays on. The mode is checked again after the delay,
        /// so switching it off during the wait stops the loop.
        /// </summary>
        private void AddGuideMethod()
        {
            GeometryGuideAddVM.Instance.Show(SelectShapeVMManager.CurrentSelectShapeVM, (guide) =>
                {
                    var shape = SelectShapeVMManager.CurrentSelectShapeVM.Shape;
                    if (shape.shapeType == ShapeType.Geometry_Line)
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

        public override void RaiseProperty()
        {
            RaisePropertyChanged("SelectGuide");
            RaisePropertyChanged("Angle");
            RaisePropertyChanged("Radius");
        }
    }
}
