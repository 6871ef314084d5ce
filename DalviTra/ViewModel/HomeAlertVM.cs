/*
 * Provides a base view model for home page pop-ups whose IsShow flag tells the home page to show
 * or hide them, plus several single-instance pop-ups built on it. Show, Hide and CloseCommand all
 * go through the IsShow setter, which raises property change and then the IsShowChangedEvent
 * callback. SubmitQualityCoursewareDialogVM adds the submit form and enables its upload button
 * only when both title and content are filled.
 */
using GalaSoft.MvvmLight.Command;

namespace DalviTra
{
    /// <summary>
    /// 主页弹窗VM: IsShow 为 true 时主页显示其视图
    /// </summary>
    public class HomeAlertVM : BaseVM, IHomeAlert
    {
        private bool isShow;

        public IsShowChangedDelegate IsShowChangedEvent { get; set; }

        public bool IsShow
        {
            get { return isShow; }
            set
            {
                // Raises change and the callback on every set, even when the value is unchanged,
                // so listeners are told again on repeated Show calls.
                isShow = value;
                RaisePropertyChanged("IsShow");
                // Runs after the property change, so the callback already sees the new value.
                IsShowChangedEvent?.Invoke();
            }
        }

        private RelayCommand closeCommand;

        /// <summary>
        /// Created on first use and bound to Hide, so the close button goes through the virtual
        /// Hide and any override.
        /// </summary>
        public RelayCommand CloseCommand => closeCommand ?? (closeCommand = new RelayCommand(Hide));

        public virtual void Show()
        {
            IsShow = true;
        }

        public virtual void Hide()
        {
            IsShow = false;
        }
    }

    /// <summary>
    /// 上传说明
    /// </summary>
    public class UploadTopDetailVM : HomeAlertVM
    {
        private static UploadTopDetailVM _instance;

        /// <summary>
        /// One shared instance per dialog type, created on first access.
        /// </summary>
        public static UploadTopDetailVM Instance => _instance ?? (_instance = new UploadTopDetailVM());
    }

    /// <summary>
    /// 用户上传协议
    /// </summary>
    public class UserAgreementDialogVM : HomeAlertVM
    {
        private static UserAgreementDialogVM _instance;

        public static UserAgreementDialogVM Instance => _instance ?? (_instance = new UserAgreementDialogVM());
    }

    /// <summary>
    /// 课件大赛上传
    /// </summary>
    public class CoursewareMegagameVM : HomeAlertVM
    {
        private static CoursewareMegagameVM _instance;

        public static CoursewareMegagameVM Instance => _instance ?? (_instance = new CoursewareMegagameVM());
    }

    /// <summary>
    /// 提交优质课件(单个)
    /// </summary>
    public class SubmitQualityCoursewareDialogVM : HomeAlertVM
    {
        private static SubmitQualityCoursewareDialogVM _instance;

        public static SubmitQualityCoursewareDialogVM Instance => _instance ?? (_instance = new SubmitQualityCoursewareDialogVM());

        public SubmitQualityCourseWareInfoModel SubmitInfo { get; } = new SubmitQualityCourseWareInfoModel();

        private bool isEnableUploadCoursewareButton;

        public bool IsEnableUploadCoursewareButton
        {
            get { return isEnableUploadCoursewareButton; }
            set { Set(ref isEnableUploadCoursewareButton, value); }
        }

        /// <summary>
        /// 标题和简介都填写后才能上传
        /// </summary>
        public void SetIsEnableUploadCoursewareButtonVisible()
        {
            // Null or empty fails but whitespace counts as filled; e.g. Title "a" with Content ""
            // disables the button.
            IsEnableUploadCoursewareButton = !string.IsNullOrEmpty(SubmitInfo.Title) && !string.IsNullOrEmpty(SubmitInfo.Content);
        }
    }
}
