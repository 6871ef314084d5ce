/*
 * A WPF pager made of previous and next buttons around a "page / total" label. It uses a
 * zero-based SelectPage and hides itself when there is one page or none. The dependency properties
 * DataCount, PageSize and SelectPage each redraw the label through RefreshText when they change.
 * Clicking a button goes through Turn, which checks the target page, updates SelectPage and raises
 * SelectPageChange.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 分页: 上一页/下一页, SelectPage 从0开始
    /// </summary>
    public class NewPaginationControl : UserControl
    {
        /// <summary>
        /// Any change to these three properties calls RefreshText, so bound values keep the label
        /// and visibility up to date.
        /// </summary>
        public static readonly DependencyProperty DataCountProperty = DependencyProperty.Register("DataCount", typeof(int), typeof(NewPaginationControl),
            new PropertyMetadata(0, (d, e) => ((NewPaginationControl)d).RefreshText()));

        public static readonly DependencyProperty PageSizeProperty = DependencyProperty.Register("PageSize", typeof(int), typeof(NewPaginationControl),
            new PropertyMetadata(15, (d, e) => ((NewPaginationControl)d).RefreshText()));

        /// <summary>
        /// This binds two-way by default, so a page turned by a click is written back to the bound
        /// source.
        /// </summary>
        public static readonly DependencyProperty SelectPageProperty = DependencyProperty.Register("SelectPage", typeof(int), typeof(NewPaginationControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((NewPaginationControl)d).RefreshText()));

        /// <summary>
        /// 用户翻页后(新页码)
        /// </summary>
        public event EventHandler<int> SelectPageChange;

        private readonly TextBlock pageText = new TextBlock { Margin = new Thickness(10, 0, 10, 0), VerticalAlignment = VerticalAlignment.Center };

        public int DataCount
        {
            get { return (int)GetValue(DataCountProperty); }
            set { SetValue(DataCountProperty, value); }
        }

        public int PageSize
        {
            get { return (int)GetValue(PageSizeProperty); }
            set { SetValue(PageSizeProperty, value); }
        }

        public int SelectPage
        {
            get { return (int)GetValue(SelectPageProperty); }
            set { SetValue(SelectPageProperty, value); }
        }

        /// <summary>
        /// This is a ceiling division; for example, 31 items with a page size of 15 gives (31 + 14)
        /// / 15 = 3 pages. A page size of zero or less gives 0 pages instead of dividing by zero.
        /// </summary>
        public int PageCount => PageSize <= 0 ? 0 : (DataCount + PageSize - 1) / PageSize;

        public NewPaginationControl()
        {
            var prev = new Button { Content = "上一页", Padding = new Thickness(8, 2, 8, 2) };
            var next = new Button { Content = "下一页", Padding = new Thickness(8, 2, 8, 2) };
            prev.Click += (s, e) => Turn(SelectPage - 1);
            next.Click += (s, e) => Turn(SelectPage + 1);
            var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            panel.Children.Add(prev);
            panel.Children.Add(pageText);
            panel.Children.Add(next);
            Content = panel;
            // WPF does not call property callbacks for default values, so the first label and
            // visibility are set here.
            RefreshText();
        }

        private void Turn(int page)
        {
            // Pages before 0, at or past PageCount, or equal to the current page are ignored, so
            // no event fires at the ends of the range. SelectPageChange is raised only from
            // clicks, not when SelectPage is set by a binding.
            if (page < 0 || page >= PageCount || page == SelectPage)
                return;
            SelectPage = page;
            SelectPageChange?.Invoke(this, page);
        }

        private void RefreshText()
        {
            // The label shows a one-based page number, for example "1 / 3" for SelectPage 0. It
            // shows "0 / 0" when there are no pages.
            pageText.Text = $"{(PageCount == 0 ? 0 : SelectPage + 1)} / {PageCount}";
            Visibility = PageCount > 1 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
