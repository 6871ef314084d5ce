/*
 * A pane that shows web content and can be closed again. It listens for the Show_WebBrowser
 * message that the banner viewer sends on an image click, hosts the content in WebGrid and becomes
 * visible. The back button hides it and empties the grid.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 非精品课程首页Banner区域点击跳转的详情页面
    /// </summary>
    public partial class BannerDetail : UserControl
    {
        public BannerDetail()
        {
            InitializeComponent();
            MessengerHelper.Register(this, QualityCoursewareEvents.Show_WebBrowser, (MsgBase msg) =>
            {
                ShowWeb(msg.data as string);
            });

        }

        #region webBrowser
        void ShowWeb(string url) {
            WebBrowserHelper.ShowSingleBrowser(WebGrid, url);
            Visibility = Visibility.Visible;
        }

        void CloseWeb()
        {
            // Queued on the dispatcher, so the grid empties after the click handler has returned.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                this.WebGrid.Children.Clear();
            }));
        }
        #endregion

        private void backClick(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
            CloseWeb();
        }
    }
}
