/*
 * Holds the visibility of the upload-failed view and offers a retry command bound to it. Show and
 * Hide switch IsShow between Visible and Collapsed and raise property change for binding. The
 * retry command hands control back to FillCourseWareInformationVM.Instance.UploadCoursewareData,
 * which rechecks the catalog units and starts the whole upload again. Refresh has an empty body.
 */
using GalaSoft.MvvmLight.Command;
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 文件上传失败视图模型
    /// </summary>
    public class FileUploadFailedVM : BaseVM, IShowVM
    {
        private static FileUploadFailedVM _instance;

        /// <summary>
        /// 响应用户业务单例
        /// </summary>
        public static FileUploadFailedVM Instance => _instance ?? (_instance = new FileUploadFailedVM());

        /// <summary>
        /// Starts collapsed and stays hidden until Show is called.
        /// </summary>
        private Visibility isShow = Visibility.Collapsed;

        /// <summary>
        /// 窗体是否显示
        /// </summary>
        public Visibility IsShow
        {
            get => isShow;
            set
            {
                isShow = value;
                RaisePropertyChanged("IsShow");
            }
        }

        private RelayCommand nextStepToUploadEndCommand;

        /// <summary>
        /// 重新上传
        /// </summary>
        public RelayCommand NextStepToUploadEndCommand
        {
            get
            {
                // The command is built on the first read and the same instance is returned
                // afterwards.
                return nextStepToUploadEndCommand ?? (nextStepToUploadEndCommand = new RelayCommand(
                    () =>
                    {
                        // Retry processes every item in the current list again, so each type 1
                        // file is put again under a new random name.
                        FillCourseWareInformationVM.Instance.UploadCoursewareData();
                    }
                    ));
            }
        }

        /// <summary>
        /// 设置不可见
        /// </summary>
        public void Hide()
        {
            IsShow = Visibility.Collapsed;
        }

        /// <summary>
        /// 设置可见
        /// </summary>
        public void Show()
        {
            IsShow = Visibility.Visible;
        }

        public void Refresh(string content)
        {
        }
    }
}
