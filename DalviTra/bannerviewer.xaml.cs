/*
 * Runs the rotating banner strip: two images on a canvas, an auto-advance timer and left/right
 * arrows. Setting BannerList resets to the first item; when there is more than one item it also
 * shows the dots and starts the timer. Each step, by timer or arrow, moves SelectedIndex, loads
 * the old and new image URLs into ImageUrl1 and ImageUrl2, parks the images and plays a 300 ms
 * slide, and isPlayingAnim blocks overlapping steps. Clicking the image sends the current banner's
 * link on as a message, which the detail pane picks up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Timers;

namespace DalviTra
{
    /// <summary>
    /// 非精品课程首页的滚动banner
    /// </summary>
    public partial class BannerViewer : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Length of one slide; BeginAnim uses it as the end key time of both key-frame tracks.
        /// </summary>
        readonly TimeSpan interval = new TimeSpan(0, 0, 0, 0, 300);
        /// <summary>
        /// A System.Timers.Timer raises Elapsed off the UI thread, which is why each tick is
        /// marshalled through the dispatcher before Next runs.
        /// </summary>
        private readonly System.Timers.Timer timer = new System.Timers.Timer();
        /// <summary>
        /// The slide distance equals the canvas width, so an image offset one width to the left or
        /// right is fully out of view.
        /// </summary>
        private double RollWidth
        {
            get
            {
                return canvas.ActualWidth;
            }
        }
        
        /// <summary>
        /// 如果正在滚动动画，不执行左右滚动
        /// </summary>
        private bool isPlayingAnim = false;
        int selectedIndex;
        string imageUrl1;
        string imageUrl2;
        bool backImageIsShow;

        public BannerViewer()
        {
            InitializeComponent();
            // Same 5000 ms as the SwitchInterval default; the timer changes again only when
            // SwitchInterval is set to a positive value.
            timer.Interval = 5000;
            timer.Elapsed += (object sender, ElapsedEventArgs e) =>
            {
                // If no dispatcher is available, the null-conditional call skips the tick.
                DispatcherHelper.Dispatcher?.BeginInvoke(new Action(Next));
            };
        }

        public static readonly DependencyProperty BannerActualWidthProperty = DependencyProperty.Register(
            "BannerActualWidth", typeof(double), typeof(BannerViewer),
            new PropertyMetadata(0.0, (DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            {
                var control = (BannerViewer)d;
                // Only a width strictly above 1040 turns the background image on: 1200 gives true,
                // while exactly 1040 gives false.
                if (Convert.ToDouble(e.NewValue) > 1040)
                {
                    control.BackImageIsShow = true;//背景大图显示
                } else
                {
                    control.BackImageIsShow = false;
                }
            }));
        /// <summary>
        /// banner区域的宽度要大于样式的宽度
        /// </summary>
        public double BannerActualWidth
        {
            get { return (double)GetValue(BannerActualWidthProperty); }
            set { SetValue(BannerActualWidthProperty, value); }
        }

        public static readonly DependencyProperty BannerListProperty = DependencyProperty.Register(
            "BannerList", typeof(IList<BannerModel>), typeof(BannerViewer),
            new PropertyMetadata(null, (DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            {
                var control = (BannerViewer)d;
                // Stopped first so a new list never keeps the old rotation running; null or an
                // empty list leaves the timer stopped and SelectedIndex and the dots as they were.
                control.timer.Stop();
                var list = (IList<BannerModel>)e.NewValue;
                if (list != null)
                {
                    if (list.Count == 1)
                    {
                        // A single item is shown without dots and without a timer, so it never
                        // rotates.
                        control.SelectedIndex = 0;
                        control.dotList.Visibility = Visibility.Collapsed;
                    }
                    else if (list.Count > 1)
                    {
                        control.SelectedIndex = 0;
                        control.dotList.Visibility = Visibility.Visible;
                        control.timer.Start();
                    }
                }
            }));

        public IList<BannerModel> BannerList
        {
            get { return (IList<BannerModel>)GetValue(BannerListProperty); }
            set { SetValue(BannerListProperty, value); }
        }

        public static readonly DependencyProperty SwitchIntervalProperty = DependencyProperty.Register(
            "SwitchInterval", typeof(double), typeof(BannerViewer),
            new PropertyMetadata(5000.0, null, (DependencyObject d, object baseValue) =>
            {
                //滚动时间限制大于0（毫秒）
                var control = (BannerViewer)d;
                var v = (double)baseValue;
                // Only a positive value reaches the timer: 3000 sets a 3-second tick, while 0 or
                // -1 is still stored as the property value but leaves the timer interval
                // unchanged.
                if (v > 0)
                {
                    control.timer.Interval = v;
                }
                return v;
            }));
        public double SwitchInterval
        {
            get { return (double)GetValue(SwitchIntervalProperty); }
            set { SetValue(SwitchIntervalProperty, value); }
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public virtual void RaisePropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Assigns and notifies on every call with no equality check, so setting the same value
        /// still raises PropertyChanged.
        /// </summary>
        protected void Set<T>(ref T field, T newValue, string propertyName)
        {
            field = newValue;
            this.RaisePropertyChanged(propertyName);
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // Order matters: the field is stored before SelectedIndexChange reads
                // selectedIndex, and SelectedIndexChange then puts the new item into both image
                // slots.
                this.Set(ref selectedIndex, value, "SelectedIndex");
                this.SelectedIndexChange(value);
            }
        }

        public string ImageUrl1
        {
            get { return imageUrl1; }
            set
            {
                this.Set(ref imageUrl1, value, "ImageUrl1");
            }
        }

        public string ImageUrl2
        {
            get { return imageUrl2; }
            set
            {
                this.Set(ref imageUrl2, value, "ImageUrl2");
            }
        }

        public bool BackImageIsShow
        {
            get { return backImageIsShow; }
            set
            {
                this.Set(ref backImageIsShow, value, "BackImageIsShow");
            }
        }

        #region banner区域方法

        void SelectedIndexChange(int value)
        {
            // Halts any slide in progress so both images fall back to their base Canvas.Left
            // positions before the new URLs arrive.
            if (rollAnim != null)
            {
                rollAnim.Stop(image1);
                rollAnim.Stop(image2);
            }

            // An index outside the list, such as -1, leaves the images as they were.
            if (BannerList != null && value >= 0 && value < BannerList.Count)
            {
                var item = BannerList[selectedIndex];
                // The same URL goes in both slots, so the picture is right whichever image is
                // parked at position 0.
                ImageUrl(item.image_url, item.image_url);
            }
        }
        /// <summary>
        /// 滚动动画
        /// </summary>
        Storyboard rollAnim { get; set; }
        /// <summary>
        /// 显示图片
        /// </summary>
        void ImageUrl(string url1, string url2)
        {
            // Expects BannerList to be non-null; a missing URL on either side blanks both images
            // rather than showing half a pair.
            if (BannerList.Count <= 0 || string.IsNullOrEmpty(url1) || string.IsNullOrEmpty(url2))
            {
                ImageUrl1 = null;
                ImageUrl2 = null;
                return;
            }
            else
            {
                ImageUrl1 = url1;
                ImageUrl2 = url2;
            }
        }
        /// <summary>
        /// 图片位置
        /// </summary>
        void Position(double pos1, double pos2)
        {
            image1.SetValue(Canvas.LeftProperty, pos1);
            image2.SetValue(Canvas.LeftProperty, pos2);
        }
        /// <summary>
        /// 开启滚动动画
        /// </summary>
        void BeginAnim(double fpos1, double tpos1, double fpos2, double tpos2)
        {
            KeyTime key01 = KeyTime.FromTimeSpan(new TimeSpan(0));
            KeyTime key02 = KeyTime.FromTimeSpan(interval);
            isPlayingAnim = true;
            // The storyboard is reused: its old tracks are cleared and two new ones are added, so
            // at most one slide runs at a time.
            if (rollAnim != null)
            {
                rollAnim.Children.Clear();
            }
            else
            {
                rollAnim = new Storyboard();
            }
            //图片1
            DoubleAnimationUsingKeyFrames animDA1 = new DoubleAnimationUsingKeyFrames();
            animDA1.KeyFrames.Add(new LinearDoubleKeyFrame(fpos1, key01));
            animDA1.KeyFrames.Add(new LinearDoubleKeyFrame(tpos1, key02));
            Storyboard.SetTarget(animDA1, image1);
            Storyboard.SetTargetProperty(animDA1, new PropertyPath("(Canvas.Left)"));
            //图片2
            DoubleAnimationUsingKeyFrames animDA2 = new DoubleAnimationUsingKeyFrames();
            animDA2.KeyFrames.Add(new LinearDoubleKeyFrame(fpos2, key01));
            animDA2.KeyFrames.Add(new LinearDoubleKeyFrame(tpos2, key02));
            Storyboard.SetTarget(animDA2, image2);
            Storyboard.SetTargetProperty(animDA2, new PropertyPath("(Canvas.Left)"));

            rollAnim.Children.Add(animDA1);
            rollAnim.Children.Add(animDA2);
            // With Stop, each image snaps back to the base position set by Position when the slide
            // ends, so the final layout comes from Position and not from the animation's end
            // values.
            rollAnim.FillBehavior = FillBehavior.Stop;
            rollAnim.Begin();
            // The flag clears when the 300 ms roll ends; Prev and Next are ignored until then.
            TimerHelper.Deley(interval.Milliseconds, () =>
            {
                isPlayingAnim = false;
            });
        }
        /// <summary>
        /// 滚动到上一张
        /// </summary>
        void Prev()
        {
            // Relies on BannerList being non-null; the arrows are only made visible, and the timer
            // only started, when the list holds more than one item.
            if (isPlayingAnim || SelectedIndex < 0) { return; }
            int lastIndex = BannerList.Count - 1;
            int index1 =  SelectedIndex   ;
            if (SelectedIndex > 0)
            {
                SelectedIndex--;
            }
            else
            {
                SelectedIndex = lastIndex;
            }

            // The branches put the old item in image1 and the new one in image2. With three items:
            // from 0, SelectedIndex becomes 2 and the first branch gives 0 and 2; from 1 it
            // becomes 0, giving 1 and 0; from 2 it becomes 1, giving 2 and 1.
            int index2;
            if (SelectedIndex >= lastIndex)
            {
                index1 = 0;
                index2 = lastIndex;
            }
            else if (SelectedIndex == 0)
            {
                index1 = 1;
                index2 = 0;
            }
            else
            {
                index2 = SelectedIndex;
            }
            var url1 = BannerList[index1].image_url;
            var url2 = BannerList[index2].image_url;
            // Runs after SelectedIndex changed, replacing the pair that SelectedIndexChange just
            // set with the old and new images.
            ImageUrl(url1, url2);
            Position(-RollWidth, 0);
            // On an 800-wide canvas, the old image1 slides from 0 out to 800 while the new image2
            // slides in from -800 to 0; afterwards they rest at -800 and 0, leaving the new image
            // in view.
            BeginAnim(0, RollWidth, -RollWidth, 0);
        }
        /// <summary>
        /// 滚动到下一张
        /// </summary>
        void Next()
        {
            if (isPlayingAnim || SelectedIndex < 0) { return; }
            int lastIndex = BannerList.Count - 1;
            int index1 = SelectedIndex;
            if (SelectedIndex < lastIndex)
            {
                SelectedIndex++;
            }
            else
            {
                // The last item wraps to the first: with three items, index 2 gives index1 2 and
                // index2 0.
                SelectedIndex = 0;
            }

            int index2 = SelectedIndex;
            var url1 = BannerList[index1].image_url;
            var url2 = BannerList[index2].image_url;
            ImageUrl(url1, url2);
            Position(-RollWidth, 0);
            // Mirror of Prev: on an 800-wide canvas the old image moves from 0 to -800 and the new
            // one from 800 to 0, ending at -800 and 0.
            BeginAnim(0, -RollWidth, RollWidth, 0);
        }
        #endregion
        private void BtnLeft_Click(object sender, RoutedEventArgs e)
        {
            Prev();
        }

        private void BtnRight_Click(object sender, RoutedEventArgs e)
        {
            Next();
        }

        private void ItemImg_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Opens the banner at selectedIndex; a dot click only selects its banner.
                var model = this.BannerList[this.selectedIndex];
                var redirect_url = model.redirect_url;
                //创客竞赛
                if (redirect_url == GlobalConfig.CourseWareContest)
                {
                    // The contest link opens the contest dialog instead of the embedded page.
                    MessengerHelper.Send(HomeEvents.GalacticWebShow, true);
                }
                else
                {
                    // The resolved content is broadcast; BannerDetail, registered for
                    // Show_WebBrowser, displays it and makes itself visible.
                    string html = HtmlManager.GetHtml(redirect_url);
                    MessengerHelper.Send(QualityCoursewareEvents.Show_WebBrowser, html);//跳转URL的页面
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a null list or an index past the end, is only written to
                // the console, and the click does nothing.
                Console.WriteLine(ex.Message);
            }
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // No list, or a list of one item, keeps the arrows hidden.
            if ((BannerList?.Count ?? 0) <= 1)
            {
                return;
            }
            this.btnLeft.Visibility = Visibility.Visible;
            this.btnRight.Visibility = Visibility.Visible;
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            // With no list the lifted comparison is false, so the arrows are hidden rather than
            // left alone.
            if (BannerList?.Count <= 1)
            {
                return;
            }
            this.btnLeft.Visibility = Visibility.Hidden;
            this.btnRight.Visibility = Visibility.Hidden;
        }
    }

    /// <summary>
    /// One banner entry: the picture shown on the strip and the link followed when it is clicked.
    /// </summary>
    public class BannerModel {
        public string image_url { get; set; }
        public string redirect_url { get; set; }
    }
}
