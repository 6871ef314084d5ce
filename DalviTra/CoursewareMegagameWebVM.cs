/*
 * Tracks whether the courseware contest web page is shown and reacts to three home messages by
 * opening it, closing it or opening a detail view. Show and Hide set IsShow and clear the detail
 * view model's IsShow. They then send OPEN_MEGAGAME with a URL from HtmlManager, or
 * CLOSE_MEGAGAME. Setting IsShow raises property change and calls IsShowChangedEvent. On a Changed
 * message the class asks, through NetWorkChanged, whether the network is up, and resends the page
 * URL only when the reply is true and the page is shown.
 */
using System.Collections.Generic;

namespace DalviTra
{
    public class CoursewareMegagameWebVM : BaseVM, IHomeAlert
    {
        private static CoursewareMegagameWebVM _instance;

        /// <summary>
        /// The shared instance is created the first time Instance is read; the constructor is
        /// public, so every instance made with new registers for the same messages.
        /// </summary>
        public static CoursewareMegagameWebVM Instance => _instance ?? (_instance = new CoursewareMegagameWebVM());

        private bool isShow = false;

        /// <summary>
        /// 数据更新事件
        /// </summary>
        public IsShowChangedDelegate IsShowChangedEvent { get; set; }

        public bool IsShow
        {
            get { return isShow; }
            // Property change and IsShowChangedEvent fire on every set, including when the new
            // value equals the old one.
            set
            {
                isShow = value;
                RaisePropertyChanged("IsShow");
                //数据更新事件
                IsShowChangedEvent?.Invoke();
            }
        }

        /// <summary>
        /// These three ids are the ones ProcessEvent tells apart; any other message only reaches
        /// base.ProcessEvent.
        /// </summary>
        public CoursewareMegagameWebVM() => Register(new List<object> { HomeEvents.Changed, HomeEvents.LoadWebView, HomeEvents.GalacticWebShow }); //要接收的消息

        public override void ProcessEvent(MsgBase msg)
        {
            base.ProcessEvent(msg);
            if (msg.msgId.Equals(HomeEvents.Changed))
            {
                // The reply arrives as an object and is cast to bool, so the responder must pass a
                // boolean or the cast throws.
                MessengerHelper.Send(CommonEvents.NetWorkChanged, null, success =>
                {
                    if ((bool)success)
                    {
                        if (IsShow)
                        {
                            var url = HtmlManager.GetHtml(GlobalConfig.CourseWareContest, true);
                            MessengerHelper.Send(HomeEvents.OPEN_MEGAGAME, url);
                        }
                    }
                });
            }
            else if (msg.msgId.Equals(HomeEvents.LoadWebView))
            {
                // msg.data must hold a boxed int here; any other type makes the unboxing cast
                // throw.
                Singleton<CoursewareMegagameDetailVM>.Instance.Show((int)msg.data);
            }
            else if (msg.msgId.Equals(HomeEvents.GalacticWebShow))
            {
                // msg.data must be a boxed bool; true routes to Show and false routes to Hide.
                var iShow = (bool)msg.data;
                if (iShow)
                {
                    Show();
                }
                else
                {
                    Hide();
                }
            }
        }

        public void Show()
        {
            IsShow = true;
            // The URL is rebuilt on each Show rather than stored, so it reflects HtmlManager's
            // current output.
            var url = HtmlManager.GetHtml(GlobalConfig.CourseWareContest, true);
            // The detail view model's flag is cleared before the open message is sent.
            Singleton<CoursewareMegagameDetailVM>.Instance.IsShow = false;
            MessengerHelper.Send(HomeEvents.OPEN_MEGAGAME, url);
        }

        public void Hide()
        {
            // CLOSE_MEGAGAME is sent only when leaving a shown page, so repeated Hide calls do not
            // resend it. IsShow is still set to false each time.
            if (IsShow)
            {
                Singleton<CoursewareMegagameDetailVM>.Instance.IsShow = false;
                MessengerHelper.Send(HomeEvents.CLOSE_MEGAGAME);
            }
            IsShow = false;
        }
    }
}
