/*
 * Holds the visibility of the uploading view for binding. Show and Hide switch IsShow between
 * Visible and Collapsed and raise property change. Refresh has an empty body.
 */
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 文件上传中视图模型
    /// </summary>
    public class FileUploadingVM : BaseVM, IShowVM
    {
        private static FileUploadingVM _instance;

        /// <summary>
        /// 响应用户业务单例
        /// </summary>
        public static FileUploadingVM Instance => _instance ?? (_instance = new FileUploadingVM());

        /// <summary>
        /// Starts collapsed, so the view stays hidden until Show is called.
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
