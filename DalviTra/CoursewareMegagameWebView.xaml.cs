/*
 * Hosts a web page in a CefSharp browser inside a draggable dialog that sits on a canvas.
 * Messenger events drive the browser: OPEN_MEGAGAME loads a URL into webGrid, and CLOSE_MEGAGAME
 * tells the current page to hide itself. Both handlers share the browser field. Dragging the title
 * moves the dialog, clamped to the canvas. On load, the dialog is sized to 95% of the canvas and
 * centered.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CefSharp;
using CefSharpWeb;
using System.Windows.Threading;

namespace DalviTra
{
    /// <summary>
    /// CoursewareMegagameWebView.xaml 的交互逻辑
    /// </summary>
    public partial class CoursewareMegagameWebView : UserControl
    {
        public CoursewareMegagameWebView()
        {
            InitializeComponent();
            DataContext = CoursewareMegagameWebVM.Instance;

            // The payload is cast to string, so a non-string data object throws here.
            MessengerHelper.Register(this, HomeEvents.OPEN_MEGAGAME, delegate (MsgBase msg)
            {
                ShowWeb((string)msg.data);
            });

            MessengerHelper.Register(this, HomeEvents.CLOSE_MEGAGAME, delegate (MsgBase msg)
            {
                Console.WriteLine("通知页面结束统计");
                // browser is null until the delayed creation in ShowWeb runs, and again after
                // CloseWeb, so no script is sent then.
                if (browser != null)
                    browser.ExecuteJavaScriptAsync("window.showOrHidePage(false);", "about:blank", 1);
            });
        }


        CefBrowser browser = null;

        private void ShowWeb( string url)
        {
            webGrid.Children.Clear();
            // browser is only reassigned after the 200 ms delay. Until then it still holds the
            // earlier instance or null.
            TimerHelper.Deley(200, delegate ()
            {
                browser = WebBrowserHelper.ShowSingleBrowser(webGrid, url);
            }); ;
        }




        private void CloseWeb()
        {
            // Runs the clearing on the UI thread. Resetting browser also stops the CLOSE handler
            // from calling into a removed page.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (webGrid.Children.Count > 0)
                {
                    webGrid.Children.Clear();
                    browser = null;
                }
            }));

        }

        #region 关闭窗口

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only hides the control. The browser and its page stay in webGrid.
            this.Visibility = Visibility.Collapsed;
        }

        private void CloseBtn_n_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region 窗体跟随鼠标运动

        private bool isPress;//鼠标是否按下
        private double maxX; //最大偏移量
        private double maxY; //最大偏移量
        private double spanLeft = 0;
        private double spanTop = 0;

        private void Title_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isPress = true;
            // Offsets that keep the dialog fully inside the canvas. For example, a canvas 1000
            // wide with a dialog 950 wide gives maxX 50.
            maxX = canvas.ActualWidth - dialog.Width;
            maxY = canvas.ActualHeight - dialog.Height;
            // Capture keeps move events coming when the pointer leaves Title during a fast drag.
            Mouse.Capture(Title);
            //相对窗口的位置
            spanLeft = e.GetPosition(Title).X;
            spanTop = e.GetPosition(Title).Y;
        }

        private void Title_OnMouseMove(object sender, MouseEventArgs e)
        {
            //光标样式
            Title.Cursor = Cursors.SizeAll;
            if (isPress)
            {
                // Subtracting the grab offset keeps the grabbed point under the cursor. For
                // example, grabbing at X 30 with the cursor at 200 gives a left of 170.
                double resultLeft = e.GetPosition(canvas).X - spanLeft;
                double resultTop = e.GetPosition(canvas).Y - spanTop;
                #region 防止拖动出界
                // Clamp to the canvas: with maxX 50, a left of 170 becomes 50.
                if (resultLeft < 0)
                {
                    resultLeft = 0;
                }
                else if (resultLeft > maxX)
                {
                    resultLeft = maxX;
                }
                if (resultTop < 0)
                {
                    resultTop = 0;
                }
                else if (resultTop > maxY)
                {
                    resultTop = maxY;
                }
                #endregion
                Canvas.SetLeft(dialog, resultLeft);
                Canvas.SetTop(dialog, resultTop);
            }
        }

        private void Title_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Title.ReleaseMouseCapture();
            spanLeft = spanTop = 0;
            isPress = false;
        }
        #endregion

        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the click here keeps it from bubbling to UserControl_MouseDown, which would
            // collapse the control.
            e.Handled = true;
        }

        private void Canvas_OnLoaded(object sender, RoutedEventArgs e)
        {
            double sizeRatio=0.95;
            // A 1000x800 canvas gives a 950x760 dialog placed at left 25, top 20.
            dialog.Width = canvas.ActualWidth * sizeRatio;
            dialog.Height = canvas.ActualHeight * sizeRatio;
            double resultLeft = (canvas.ActualWidth-dialog.Width) /2;
            double resultTop = (canvas.ActualHeight - dialog.Height) / 2;
            Canvas.SetLeft(dialog, resultLeft);
            Canvas.SetTop(dialog, resultTop);
        }
    }

}
