/*
 * Adds members to shared partial types. BaseVM gets a message send that goes through
 * MessengerHelper, and HomeMenuBaseVM gets an overridable load hook. GlobalConfig gets a config
 * lookup for the courseware contest page, and SensorsInfoManager a builder for the QualityDownload
 * analytics event.
 */
using DalviTraModel.Common;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows;

namespace DalviTra
{
    public partial class BaseVM
    {
        /// <summary>
        /// 发送通知; point 为界面上发出的位置(主窗口内容坐标)
        /// </summary>
        public void Send(object msgId, object data, Action<object> callBack, Point point)
        {
            MessengerHelper.Send(msgId, data, callBack);
        }
    }

    public partial class HomeMenuBaseVM
    {
        /// <summary>
        /// 加载页面数据
        /// </summary>
        public virtual void LoadData()
        {
        }
    }

    public static partial class GlobalConfig
    {
        /// <summary>
        /// 课件大赛网页
        /// </summary>
        public static string CourseWareContest
        {
            // Read from appSettings on each access; a missing CourseWareContest key yields null.
            get { return ConfigurationManager.AppSettings["CourseWareContest"]; }
        }
    }

    public static partial class SensorsInfoManager
    {
        /// <summary>
        /// 下载优质课件事件
        /// </summary>
        public static BaseInfo GetQualityDownloadInfo(string subject, int schoolSection, string coursewareId, string coursewareName, bool isBought, bool isCollected,
            string catalogId, string catalogName, string classificationId, string classificationName, int price, int size, string attributeTitle)
        {
            // Only builds the event and sends nothing. The property keys are snake_case forms of
            // the parameters, and time is DateTime.Now at the moment of the call.
            return new BaseInfo
            {
                EventName = "QualityDownload",
                Properties = new Dictionary<string, object>
                {
                    { "subject", subject }, { "school_section", schoolSection }, { "courseware_id", coursewareId }, { "courseware_name", coursewareName },
                    { "is_bought", isBought }, { "is_collected", isCollected }, { "catalog_id", catalogId }, { "catalog_name", catalogName },
                    { "classification_id", classificationId }, { "classification_name", classificationName }, { "price", price }, { "size", size },
                    { "attribute_title", attributeTitle }, { "time", DateTime.Now },
                }
            };
        }
    }
}
