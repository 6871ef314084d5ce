/*
 * Code-behind for the course home page: it binds to the shared QualityCourseHomeVM instance and
 * turns each "more" button click into a TargetSelected message.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// QualityCourseHomeView.xaml 的交互逻辑
    /// </summary>
    public partial class QualityCourseHomeView : Page
    {
        public QualityCourseHomeView()
        {
            InitializeComponent();
            this.DataContext = QualityCourseHomeVM.Instance;
        }

        private void moreBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // The clicked element's Tag string is the message payload, so each "more" button's Tag
            // decides which course list is requested.
            var tag = (sender as FrameworkElement).Tag as string;
            //打开课程列表页
            MessengerHelper.Send(QualityCoursewareEvents.TargetSelected, tag);
        }

    }
}
