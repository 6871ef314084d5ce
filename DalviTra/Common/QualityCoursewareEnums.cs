/*
 * Message keys and small option sets for the quality courseware pages and the upload flow; none of
 * these enums gives its members explicit values.
 */
namespace DalviTra
{
    /// <summary>
    /// 优质课件页面的消息
    /// </summary>
    public enum QualityCoursewareEvents
    {
        /// <summary>
        /// Values run from 0 in declared order, so adding or moving a member shifts the number of
        /// every member after it.
        /// </summary>
        CloseFilterPicker,
        DirectorSelected,
        LeavePage,
        MainWindowScrollChanged,
        NavigatePageChange,
        NavigateToTarget,
        RecommendedExcellent,
        RefreshMainVM,
        ReturnPrevious,
        ScrollQualityCourseware,
        SearchCourseware,
        SearchReset,
        SearchSelected,
        Show_WebBrowser,
        TargetSelected,
        UnfoldClassify,
        切换子分类
    }

    /// <summary>
    /// 上传课件步骤的消息
    /// </summary>
    public enum UploadFileEvents
    {
        /// <summary>
        /// Also numbered from 0 in declared order.
        /// </summary>
        FillInformation,
        GoToBaseInfo,
        Switch,
        UploadCompleted,
        UploadFailed,
        Uploading
    }

    /// <summary>
    /// 上传课件数据的消息
    /// </summary>
    public enum UploadFileVmDataEvents
    {
        ClearUploadData,
        DeleteCoursewareData,
        InitUploadData,
        Input_消息_获得可编辑的课件数据,
        RefreshDisplayCount,
        ShowMulitUploadListView
    }

    /// <summary>
    /// 滚动条位置
    /// </summary>
    public enum ScrollLocationEnum
    {
        Top,
        Middle,
        Bottom
    }

    /// <summary>
    /// 课件上传的操作类型
    /// </summary>
    public enum OperationType
    {
        /// <summary>
        /// 新增 is 0 and 更新 is 1.
        /// </summary>
        新增,
        更新
    }

    /// <summary>
    /// 对话框的点击结果
    /// </summary>
    public enum ClickResult
    {
        /// <summary>
        /// OK is 0 and Cancel is 1, so default(ClickResult) is OK.
        /// </summary>
        OK,
        Cancel
    }
}
