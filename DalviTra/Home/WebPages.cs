/*
 * Provides the app's web pages: the teaching-data address from the settings, an optional timestamp
 * query that makes each address new, one shared CefBrowser moved into whichever panel needs it, a
 * script object whose calls from page code are forwarded through MessengerHelper, and an analytics
 * event for page dwell time.
 */
using CefSharpWeb;
using DalviTraModel.Common;
using SensorsAnalytics;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Runtime.InteropServices;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 网页地址，取自配置文件
    /// </summary>
    public static partial class GlobalConfig
    {
        /// <summary>
        /// 教学数据网页
        /// </summary>
        public static string TeachingData
        {
            get { return ConfigurationManager.AppSettings["TeachingData"]; }
        }
    }

    /// <summary>
    /// 生成要打开的网页地址
    /// </summary>
    public static class HtmlManager
    {
        /// <summary>
        /// 网页地址
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="flag">是否加上客户端参数（时间戳，每次打开都是新地址）</param>
        public static string GetHtml(string url, bool flag = false)
        {
            if (!flag)
            {
                return url;
            }
            // Uses "&" when the URL already has a query; e.g. "page.html" gives
            // "page.html?timestamp=" plus the stamp, while "page.html?a=1" gives
            // "page.html?a=1&timestamp=" plus the stamp.
            return url + (url.Contains("?") ? "&" : "?") + "timestamp=" + TimeHelper.GetTimeStamp(false);
        }
    }

    /// <summary>
    /// 程序中的网页浏览器：只用一个浏览器，放到要显示网页的地方
    /// </summary>
    public static class WebBrowserHelper
    {
        private static CefBrowser browser;

        static WebBrowserHelper()
        {
            // 询问浏览器是否可以后退：有浏览器时回答成功
            MessengerHelper.Register(typeof(WebBrowserHelper), CommonEvents.SetWebBrowserAllowBack, msg =>
            {
                if (msg.callBack != null)
                {
                    // Answers true only after ShowSingleBrowser has created the browser; nothing
                    // in this class sets it back to null.
                    msg.callBack(browser != null);
                }
            });
        }

        /// <summary>
        /// 在host中显示网页
        /// </summary>
        public static CefBrowser ShowSingleBrowser(Panel host, string url)
        {
            if (browser == null)
            {
                // Created on first use only, and the script object is registered before the first
                // Load.
                browser = new CefBrowser();
                // 网页脚本调用程序的对象，页面中为window.dalviTra
                browser.RegisterJsObject("dalviTra", new WebScriptObject());
            }
            Panel parent = browser.Parent as Panel;
            // A WPF element can have only one parent, so it must leave its old panel before Add,
            // which would otherwise throw.
            if (parent != host)
            {
                if (parent != null)
                {
                    parent.Children.Remove(browser);
                }
                host.Children.Add(browser);
            }
            // Loads on every call, even when the host is unchanged.
            browser.Load(url);
            return browser;
        }
    }

    /// <summary>
    /// 网页脚本可调用的方法
    /// </summary>
    [ComVisible(true)]
    public class WebScriptObject
    {
        /// <summary>
        /// 大赛网页中点击课件：打开课件详情
        /// </summary>
        public void LoadWebView(int id)
        {
            MessengerHelper.Send(HomeEvents.LoadWebView, id);
        }
    }

    /// <summary>
    /// 神策埋点
    /// </summary>
    public static partial class SensorsInfoManager
    {
        /// <summary>
        /// One instance, created with the class and shared by every caller.
        /// </summary>
        public static SensorsHelp SensorsHelp { get; } = new SensorsHelp();

        /// <summary>
        /// 进入页面（停留时长）事件
        /// </summary>
        public static BaseInfo GetResidenceTime(string key, string pageName, string value, string module)
        {
            // The time property is the local time when the event object is built.
            return new BaseInfo
            {
                EventName = "ResidenceTime",
                Properties = new Dictionary<string, object>
                {
                    { "key", key },
                    { "page_name", pageName },
                    { "value", value },
                    { "module", module },
                    { "time", DateTime.Now },
                }
            };
        }
    }
}

namespace DalviTraModel.Common
{
    /// <summary>
    /// 埋点事件
    /// </summary>
    public class BaseInfo
    {
        public string EventName { get; set; }
        public Dictionary<string, object> Properties { get; set; }
    }
}
