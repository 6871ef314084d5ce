using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalviTra
{
    /// <summary>
    /// QualityCourseExhibitionView.xaml 的交互逻辑
    /// </summary>
    public partial class QualityCourseExhibitionView : Page
    {
        /// <summary>
        /// Paged showcase page bound to the shared singleton view model.
        /// </summary>
        public QualityCourseExhibitionView()
        {
            InitializeComponent();
            this.DataContext = QualityCourseExhibitionVM.Instance;
        }

      

        /// <summary>
        /// Marks the wheel handled and re-raises it as a bubbling MouseWheel event on this scroll
        /// viewer's parent, so the outer scroll containers receive it instead.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;
            if (scrollViewer != null)
            {
                //冒泡事件传递滚动消息;
                e.Handled = true;
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = ScrollViewer.MouseWheelEvent;
                eventArg.Source = sender;
                ((UIElement)scrollViewer.Parent).RaiseEvent(eventArg);
            }
        }

        /// <summary>
        /// Every page change jumps to the bottom of the list.
        /// </summary>
        private void NewPaginationControl_SelectPageChange(object sender, int selectIndex)
        {
            scrollViewer.ScrollToBottom();
        }
    }
}
