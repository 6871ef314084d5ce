/*
 * Enums whose values serve as message ids for MessengerHelper and BaseVM.Send.
 */
namespace DalviTra
{
    /// <summary>
    /// 通用消息
    /// </summary>
    public enum CommonEvents
    {
        /// <summary>
        /// Ids are compared with Equals on the boxed enum, which also checks the enum type. So
        /// CommonEvents.SetWebBrowserAllowBack and HomeEvents.ResumeShowShareDisk do not collide,
        /// although both have value 0.
        /// </summary>
        SetWebBrowserAllowBack,
        CancelAll,
        DownloadCollapsed,
        HideNOTInHomeAlert,
        ShowNOTInHomeAlert,
        KeyCode_Down,
        NetWorkChanged,
    }

    /// <summary>
    /// 首页消息
    /// </summary>
    public enum HomeEvents
    {
        ResumeShowShareDisk,
        CLOSE_MEGAGAME,
        CbtLoadUrl,
        Changed,
        DisplayWebBrowserDockPanel,
        DownLoadCourseware,
        EjectTeacherHomeForm,
        GalacticWebShow,
        HomeShowResourceControlDownLoad,
        Load,
        LoadWebView,
        OPEN_MEGAGAME,
        QualityCourseware,
    }

    /// <summary>
    /// 备课编辑消息
    /// </summary>
    public enum PrepareEvents
    {
        IsGuideButtonSelected,
    }

    /// <summary>
    /// 登录消息
    /// </summary>
    public enum LoginEvents
    {
        FinishLogin,
        LoginSuccess,
        UserInfoSetSuccess,
        loginEvent2,
    }

    /// <summary>
    /// 窗口消息
    /// </summary>
    public enum WindowMessageType
    {
        Close,
    }
}
