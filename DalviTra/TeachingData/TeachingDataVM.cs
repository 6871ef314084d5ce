/*
 * View model for the teaching-data page, a lazily created singleton that shows a web page built
 * from GlobalConfig.TeachingData in TeachingDataView. Show logs a residence-time analytics event,
 * builds the URL, loads it and then defers to the base Show. The ResumeShowShareDisk event
 * rebuilds and reloads the same page, but only when the browser accepts back navigation and the
 * page is showing.
 */
using DalviTraModel.Common;
using DalviTraTools;
using DalviTraTools.Common;
using DalviTraTools.VideoPlay;
using System;
using System.Collections.Generic;

namespace DalviTra
{
    /// <summary>
    /// 教学数据
    /// </summary>
    public class TeachingDataVM : HomeMenuBaseVM
    {
        #region Instance
        protected static TeachingDataVM instance;
        /// <summary>
        /// 当前实例
        /// </summary>
        public static TeachingDataVM Instance
        {
            get { return instance ?? (instance = new TeachingDataVM()); }
        }

        /// <summary>
        /// 显示的网页地址
        /// </summary>
        public string ShowUrl { get; set; }
        #endregion
        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public TeachingDataVM()
            : base()
        {
            // Subscribes to the resume event that ProcessEvent handles.
            Register(new System.Collections.Generic.List<object> { HomeEvents.ResumeShowShareDisk });
        }

        #region 处理收到的通知
        /// <summary>
        /// 处理收到的通知
        /// </summary>
        /// <param name="msg">通知内容</param>
        public override void ProcessEvent(MsgBase msg)
        {
            // Base handling runs first for every message.
            base.ProcessEvent(msg);
            if (msg.msgId.Equals(HomeEvents.ResumeShowShareDisk))
            {
                MessengerHelper.Send(CommonEvents.SetWebBrowserAllowBack, null, (success) =>
                 {
                     // The callback result is cast to bool, so the responder must reply with a
                     // boolean; the page is reloaded only while IfShow is true.
                     if ((bool)success && this.IfShow)
                     {
                         ShowUrl = HtmlManager.GetHtml(GlobalConfig.TeachingData, true);
                         TeachingDataView.Instance.ShowWeb(ShowUrl);
                     }
                 });
            }
        }
        #endregion

        #region 请求显示

        /// <summary>
        /// 显示
        /// </summary>
        /// <param name="ifRecord"></param>
        public override void Show(bool ifRecord = true)
        {
            #region 添加神策埋点-进入教学数据页面
            //进入教学数据页面
            if (SensorsInfoManager.SensorsHelp != null)
            {
                // The analytics event is built and sent only when the sensors helper exists.
                BaseInfo resInfo = SensorsInfoManager.GetResidenceTime("Module.TeachingData", "教学数据", string.Empty, "Home");
                SensorsInfoManager.SensorsHelp.SendEvent(resInfo);
            }
            #endregion

            ShowUrl = HtmlManager.GetHtml(GlobalConfig.TeachingData, true);
            TeachingDataView.Instance.ShowWeb(ShowUrl);
            base.Show(ifRecord);
        }
        #endregion

        #endregion
    }
}
