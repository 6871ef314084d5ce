/*
 * Container view model for the teaching-data tab, kept as a lazily created singleton.
 */
using DalviTraTools.TabControl;

namespace DalviTra
{
    /// <summary>
    /// 导航界面的容器界面的VM
    /// </summary>
    public class TeachingDataContainerVM : HomeMenuBaseVM
    {
        #region Instance

        protected static TeachingDataContainerVM _instance;
        /// <summary>
        /// 当前实例
        /// </summary>
        public static TeachingDataContainerVM Instance
        {
            get { return _instance ?? (_instance = new TeachingDataContainerVM()); }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public TeachingDataContainerVM()
        {
            // Any direct construction replaces the stored singleton and makes itself
            // TeachingDataVM's parent menu.
            _instance = this;
            TeachingDataVM.Instance.ParentMenu = this;
        }
        #endregion
    }
}
