/*
 * Clickable tile for one quality course. Its display values come in through dependency properties,
 * and a left mouse press opens the detail view through QualityCourseDetailVM.Instance.Show when
 * CoursewareId holds a number.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalviTra
{
    /// <summary>
    /// Interaction logic for QualityCourseItem.xaml
    /// </summary>
    public partial class QualityCourseItem
    {
        public QualityCourseItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only PreviewUrl defaults to null; the other text properties default to an empty string.
        /// </summary>
        public static readonly DependencyProperty PreviewUrlProperty = DependencyProperty.Register("PreviewUrl", typeof(string), typeof(QualityCourseItem), new PropertyMetadata(null));
        public string PreviewUrl
        {
            get { return (string)GetValue(PreviewUrlProperty); }
            set { SetValue(PreviewUrlProperty, value); }
        }

        /// <summary>
        /// Held as a string and turned into an int only at click time, so a bad id shows up only
        /// when the tile is pressed.
        /// </summary>
        public static readonly DependencyProperty CoursewareIdProperty = DependencyProperty.Register("CoursewareId", typeof(string), typeof(QualityCourseItem), new PropertyMetadata(string.Empty));
        public string CoursewareId
        {
            get { return (string)GetValue(CoursewareIdProperty); }
            set { SetValue(CoursewareIdProperty, value); }
        }

        public static readonly DependencyProperty CoursewareNameProperty = DependencyProperty.Register("CoursewareName", typeof(string), typeof(QualityCourseItem), new PropertyMetadata(string.Empty));
        public string CoursewareName
        {
            get { return (string)GetValue(CoursewareNameProperty); }
            set { SetValue(CoursewareNameProperty, value); }
        }

        public static readonly DependencyProperty UserHeadUrlProperty = DependencyProperty.Register("UserHeadUrl", typeof(string), typeof(QualityCourseItem), new PropertyMetadata(string.Empty));
        public string UserHeadUrl
        {
            get { return (string)GetValue(UserHeadUrlProperty); }
            set { SetValue(UserHeadUrlProperty, value); }
        }

        public static readonly DependencyProperty UserNameProperty = DependencyProperty.Register("UserName", typeof(string), typeof(QualityCourseItem), new PropertyMetadata(string.Empty));
        public string UserName
        {
            get { return (string)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }

        /// <summary>
        /// Numeric count defaulting to 0, unlike the string-typed id.
        /// </summary>
        public static readonly DependencyProperty DownloadNumProperty = DependencyProperty.Register("DownloadNum", typeof(int), typeof(QualityCourseItem), new PropertyMetadata(0));
        public int DownloadNum
        {
            get { return (int)GetValue(DownloadNumProperty); }
            set { SetValue(DownloadNumProperty, value); }
        }

        /// <summary>
        /// Opens the details page for this tile. A null, empty or non-numeric id is written to the
        /// console and ignored.
        /// </summary>
        private void Clicked()
        {
            // This also covers a tile whose id was never bound, since CoursewareId starts as an
            // empty string.
            if (string.IsNullOrEmpty(CoursewareId))
            {
                Console.WriteLine("课件id为null,无法打开详情查看");
                return;
            }
            Console.WriteLine("打开课件详情:" + CoursewareId);
            int id;
            // "42" opens course 42. A non-number such as "abc" fails TryParse and is only
            // written to the console below.
            if(int.TryParse(CoursewareId, out id)) {
                // The second argument is passed as null; the return skips the non-number message
                // below.
                QualityCourseDetailVM.Instance.Show(id, null);
                return;
            }
            // Written rather than thrown, since nothing above the mouse handler would catch it.
            Console.WriteLine("跳转到详情页时发现传入的id不是数字,当前值:" + CoursewareId);
        }

        /// <summary>
        /// Opens on button press, not release, and leaves e.Handled unset so the press still routes
        /// on to parent elements.
        /// </summary>
        private void QualityCourseItem_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Clicked();
        }
    }
}
