/*
 * Code-behind for a courseware detail page bound to the shared
 * Singleton<CoursewareMegagameDetailVM> instance. It turns arrow keys received through the
 * messenger into page turns on pictureView, keeps a character counter for txtContent, and
 * publishes itself through the static Instance while it is loaded.
 */
using DalviTraTools;
using System;
using System.Windows;
using System.Windows.Input;

namespace DalviTra
{
    /// <summary>
    /// Interaction logic for CoursewareMegagameDetail.xaml
    /// </summary>
    public partial class CoursewareMegagameDetail
    {
        /// <summary>
        /// Null before the first Loaded and again after Unloaded, so code reaching the page through
        /// it must allow for null.
        /// </summary>
        public static CoursewareMegagameDetail Instance { get; set; }
        public CoursewareMegagameDetail()
        {
            InitializeComponent();
            DataContext = Singleton<CoursewareMegagameDetailVM>.Instance;
            this.Loaded += CoursewareMegagameDetail_Loaded;
            this.Unloaded += (d, e) => {
                Instance = null;
            };
            // Key presses arrive as KeyCode_Down messages carrying KeyEventArgs in msg.data, not
            // as routed key events on this control.
            MessengerHelper.Register(this, CommonEvents.KeyCode_Down, KeyCodeDownEvent);
        }

        void KeyCodeDownEvent(MsgBase msg)
        {
            if (msg.msgId.Equals(CommonEvents.KeyCode_Down))
            {
                KeyEventArgs args = msg.data as KeyEventArgs;
                // Up and Left go back, Down and Right go forward; any other key is ignored.
                if (args.Key == Key.Up || args.Key == Key.Left)
                {
                    this.pictureView.ToPreviousPage();
                }
                if (args.Key == Key.Down || args.Key == Key.Right)
                {
                    this.pictureView.ToNextPage();
                }
            }
        }

        private void CoursewareMegagameDetail_Loaded(object sender, RoutedEventArgs e)
        {
            Instance = this;
            if (txtLength != null)
            {
                // The counter shows the raw character count, so the text "abc" gives "3".
                txtLength.Text = txtContent.Text.Length.ToString();
            }
        }

        private void TxtContent_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (txtLength != null)
            {
                txtLength.Text = txtContent.Text.Length.ToString();
            }
        }

        private void ScrollViewer_ScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e)
        {
            // Any scroll of the viewer closes the evaluation popup if it is open.
            if (PopUpEvaluation.IsOpen)
            {
                PopUpEvaluation.IsOpen = false;
            }
        }

        public Point GetDownloadButtonPoint()
        {
            // Top-left corner of the download button, translated into the coordinate space of the
            // main window content.
            return btnDownLoad.TranslatePoint(new Point(0, 0), ToolsGlobalParams.MainWindowContent);
        }
    }
}
