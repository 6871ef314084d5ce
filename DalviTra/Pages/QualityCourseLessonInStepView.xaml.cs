/*
 * Code-behind for a lesson page that pairs a catalog tree with a scrollable content list, bound to
 * the shared QualityCourseLessonInStepVM instance. When a tree node is selected, the page searches
 * the list's visual tree for the TextBlock whose Tag equals that node's catalog_id. It then
 * scrolls the main viewer so that block sits just below the top edge. Mouse-wheel input on the
 * inner scroll viewers is marked handled and re-raised on their parents, so the outer containers
 * scroll instead.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DalviTra
{
    /// <summary>
    /// QualityCourseLessonInStepView.xaml 的交互逻辑
    /// </summary>
    public partial class QualityCourseLessonInStepView : Page
    {
        public QualityCourseLessonInStepView()
        {
            InitializeComponent();
            this.DataContext = QualityCourseLessonInStepVM.Instance;

            // Created here because MaindataList_Loaded clears it each time the list loads.
            titleDic = new Dictionary<double, object>();
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var item = e.NewValue as Catalog;
            if (item != null)
            {
                //找到对应的TextBlock
                var foundChild = this.FindFirstVisualChild<TextBlock>(maindataList, FrameworkElement.TagProperty, item.catalog_id.ToString());
                // Null when no TextBlock's Tag matches the catalog id; the view then stays where
                // it is.
                if (foundChild != null)
                {
                    //获取相对滚动主体的坐标
                    double vOffset = scrollViewer.VerticalOffset;
                    // Transforming (0, current offset) from the block into viewer coordinates
                    // yields the block's position within the whole content: with offset 300 and
                    // the block 150 px below the viewport top, p.Y is 450, and scrolling to 430
                    // leaves a 20 px gap above it.
                    Point point = new Point(0, vOffset);
                    Point p = foundChild.TransformToVisual(scrollViewer).Transform(point);
                    scrollViewer.ScrollToVerticalOffset(p.Y - 20);
                }
            }
        }

        Dictionary<double, object> titleDic;
        /// <summary>
        /// 找到指定tag类型Child
        /// </summary>
        public T FindFirstVisualChild<T>(DependencyObject obj, DependencyProperty property, string childId) where T : DependencyObject
        {
            // Depth-first, pre-order walk that returns the first match found. The property value
            // is compared through ToString, so a numeric Tag can match the id string.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    if (child.GetValue(property)?.ToString() == childId)
                    {
                        return (T)child;
                    }
                }

                // Recursion also descends into T-typed children whose tag did not match, because a
                // matching element may be nested inside them.
                T childOfChild = FindFirstVisualChild<T>(child, property, childId);
                if (childOfChild != null)
                    return childOfChild;
            }
            // Reached only when no descendant of obj is a T carrying the requested value.
            return null;
        }


        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }
      

        private void MaindataList_Loaded(object sender, RoutedEventArgs e)
        {
            titleDic.Clear();
        }

        private object FintDirectory(double d)
        {
            return null;
        }

        private void ButtonWithIcon_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                var tag = btn.Tag;
            }
        }

        /// <summary>
        /// Forwards the wheel to the outer containers in place of this viewer, in the same way as
        /// the showcase page.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The original event is marked handled so this viewer does not scroll. A fresh
            // MouseWheelEvent with the same device, timestamp and delta is raised on the parent,
            // which must be a UIElement for the cast to succeed.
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
        /// Same forwarding as ScrollViewer_PreviewMouseWheel, attached to a second scroll viewer.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel_1(object sender, MouseWheelEventArgs e)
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
    }
}
