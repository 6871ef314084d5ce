/*
 * Code-behind for a dialog on a canvas that the user drags by its title panel. It binds to the
 * shared CoursewareMegagameVM instance, spins the upload icon, and recentres the dialog whenever
 * its visibility changes. A drag runs in three steps: button-down records limits and the grab
 * offset, move repositions within those limits, and button-up ends it.
 */
using DalviTra.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalviTraModel.Entity;
using DalviTraTools;
using DalviTraTools.Expand;

namespace DalviTra
{
    /// <summary>
    /// CoursewareMegagameView.xaml 的交互逻辑
    /// </summary>
    public partial class CoursewareMegagameView : UserControl
    {
        private bool isPress;                 // 判断是否鼠标按下
        /// <summary>
        /// maxX and maxY are the largest Left and Top that keep the dialog inside the canvas;
        /// spanLeft and spanTop are the grab point relative to the dialog's own corner.
        /// </summary>
        private double maxX, maxY, spanLeft, spanTop;  // 最大偏移值和拖动窗口偏移值

        public CoursewareMegagameView()
        {
            InitializeComponent();

            DataContext = CoursewareMegagameVM.Instance;

            titleLablePanel.MouseLeftButtonDown += TitleLablePanel_MouseLeftButtonDown;
            titleLablePanel.MouseLeftButtonUp += TitleLablePanel_MouseLeftButtonUp;
            titleLablePanel.MouseMove += TitleLablePanel_MouseMove;

            AnimationHelper.SetRotateAnim(UploadloadingIco, 1);
        }

        /// <summary>
        /// 鼠标移动拖动窗口
        /// </summary>
        private void TitleLablePanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (isPress)
            {
                // Subtracting the grab offset keeps the grabbed point under the pointer. Example:
                // canvas 1000 wide and dialog 400 wide give maxX 600; grabbed 50 in and moved to
                // canvas X 700, leftValue is 650, clamped to 600.
                double leftValue = e.GetPosition(canvas).X - spanLeft;
                double topValue = e.GetPosition(canvas).Y - spanTop;
                if (leftValue < 0)
                    leftValue = 0;
                else if (leftValue > maxX)
                    leftValue = maxX;

                if (topValue < 0)
                    topValue = 0;
                else if (topValue > maxY)
                    topValue = maxY;

                Canvas.SetLeft(ContentWindow, leftValue);
                Canvas.SetTop(ContentWindow, topValue);
            }
        }

        /// <summary>
        ///  释放鼠标
        /// </summary>
        private void TitleLablePanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            titleLablePanel.ReleaseMouseCapture();
            spanLeft = spanTop = 0;
            isPress = false;
        }

        /// <summary>
        ///  标签鼠标按下
        /// </summary>
        private void TitleLablePanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isPress = true;
            // Limits are recomputed on every press from the dialog's set Width and Height, not its
            // actual size.
            maxX = canvas.ActualWidth - ContentWindow.Width;
            maxY = canvas.ActualHeight - ContentWindow.Height;
            // Capture keeps move and button-up events reaching the title panel when a fast drag
            // leaves it.
            System.Windows.Input.Mouse.Capture(titleLablePanel);
            spanLeft = e.GetPosition(ContentWindow).X;
            spanTop = e.GetPosition(ContentWindow).Y;
        }

        /// <summary>
        /// 屏蔽键盘录入
        /// </summary>
        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handling every key blocks typing, so the combo box changes only by picking from its
            // list.
            e.Handled = true;
        }

        /// <summary>
        /// 控制窗体不可点击底部
        /// </summary>
        private void ContentWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// 窗口显示发生变化改变窗口显示位置
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Centres against ToolsGlobalParams.MainWindowContent, not the canvas, on both show
            // and hide.
            Canvas.SetLeft(ContentWindow, ToolsGlobalParams.MainWindowContent.ActualWidth / 2 - ContentWindow.Width / 2);
            Canvas.SetTop(ContentWindow, ToolsGlobalParams.MainWindowContent.ActualHeight / 2 - ContentWindow.Height / 2);
        }

        private void TxtContent_OnGotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void TxtContent_OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void TextSubjectTitleBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void TextSubjectTitleBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
        }
    }
}
