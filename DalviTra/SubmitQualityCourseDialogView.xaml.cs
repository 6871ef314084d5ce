/*
 * Code-behind for the courseware submission dialog, bound to
 * SubmitQualityCoursewareDialogVM.Instance. Its content window sits on a canvas and is dragged by
 * its title panel. Mouse-down records the grab offset and drag limits and captures the mouse.
 * Mouse-move repositions the window inside the canvas, and mouse-up releases capture and resets
 * the drag state. On every visibility change the window is recentred on the main window content,
 * and two text inputs tint their borders while focused.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DalviTra
{
    /// <summary>
    /// SubmitQualityCourseDialogView.xaml 的交互逻辑
    /// </summary>
    public partial class SubmitQualityCourseDialogView : UserControl
    {
        public SubmitQualityCourseDialogView()
        {
            InitializeComponent();
            DataContext = SubmitQualityCoursewareDialogVM.Instance;

            // The three drag handlers are wired in code and share the fields below, so down must
            // run before move has any effect.
            titleLablePanel.MouseLeftButtonDown += new MouseButtonEventHandler(TitleLablePanel_MouseLeftButtonDown);
            titleLablePanel.MouseLeftButtonUp += new MouseButtonEventHandler(TitleLablePanel_MouseLeftButtonUp);
            titleLablePanel.MouseMove += new MouseEventHandler(TitleLablePanel_MouseMove);
            AnimationHelper.SetRotateAnim(UploadloadingIco, 1);
        }
        /// <summary>
        /// isPress gates MouseMove; maxX and maxY are the drag limits taken at press time; spanLeft
        /// and spanTop hold where inside the window the pointer grabbed it.
        /// </summary>
        private Boolean isPress = false;
        private Double maxX;
        private Double maxY;
        private Double spanLeft = 0;
        private Double spanTop = 0;


        private void TitleLablePanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (isPress)
            {
                // Subtracting the grab offset keeps the window from jumping to the pointer:
                // grabbed at (30,10) with the pointer at canvas (230,110), the window moves to
                // left 200, top 100.
                var posLeft = e.GetPosition(canvas).X - spanLeft;
                var posTop = e.GetPosition(canvas).Y - spanTop;
                // The position is clamped to the range 0 to maxX horizontally and 0 to maxY
                // vertically, keeping the window on the canvas.
                if (posLeft < 0)
                {
                    posLeft = 0;
                }
                else if (posLeft > maxX)
                {
                    posLeft = maxX;
                }
                if (posTop < 0)
                {
                    posTop = 0;
                }
                else if (posTop > maxY)
                {
                    posTop = maxY;
                }

                Canvas.SetLeft(ContentWindow, posLeft);
                Canvas.SetTop(ContentWindow, posTop);
            }
        }

        private void TitleLablePanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing capture returns mouse events to normal routing, and resetting isPress
            // stops further moves.
            titleLablePanel.ReleaseMouseCapture();
            spanLeft = spanTop = 0;
            isPress = false;
        }

        private void TitleLablePanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isPress = true;
            // The limits use the window's set Width and Height, so the whole window stays inside
            // the canvas' current size.
            maxX = canvas.ActualWidth - ContentWindow.Width;
            maxY = canvas.ActualHeight - ContentWindow.Height;
            // Capturing keeps MouseMove and MouseLeftButtonUp arriving at the panel even when a
            // fast drag leaves its bounds.
            Mouse.Capture(titleLablePanel);
            spanLeft = e.GetPosition(ContentWindow).X;
            spanTop = e.GetPosition(ContentWindow).Y;
        }



        private void CoursewareAttributesUserControl_SelectedValueChanged(object sender, NotificationEventArgs<CoursewareAttributesInfoModel> e)
        { CoursewareAttributesInfoModel model = e.Data; }

        /// <summary>
        /// Marking every key as handled blocks keyboard input to the combo box, so it changes only
        /// through the mouse.
        /// </summary>
        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Mouse presses inside the window stop here rather than bubbling to the dialog's
        /// ancestors.
        /// </summary>
        private void ContentWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Runs on both show and hide. The left edge is half the main content width minus half the
        /// window width, so content 1200 wide with a 600-wide window gives left 300.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Canvas.SetLeft(ContentWindow, ToolsGlobalParams.MainWindowContent.ActualWidth / 2 - ContentWindow.Width / 2);
            Canvas.SetTop(ContentWindow, ToolsGlobalParams.MainWindowContent.ActualHeight / 2 - ContentWindow.Height / 2);
        }

        /// <summary>
        /// The focus and blur handlers swap between two fixed hex colors, so each border returns to
        /// its resting color when editing ends.
        /// </summary>
        private void TxtContent_OnGotFocus(object sender, RoutedEventArgs e)
        {
            //输入框获得焦点
            SubjectContentBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2DE9B1"));
        }

        private void TxtContent_OnLostFocus(object sender, RoutedEventArgs e)
        {
            //输入框失去焦点
            SubjectContentBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#DFDFDF"));
        }

        private void TextSubjectTitleBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            //输入框获得焦点
            SubjectBorderTiele.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2DE9B1"));
        }

        private void TextSubjectTitleBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            //输入框失去焦点
            SubjectBorderTiele.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#DFDFDF"));
        }
    }
}
