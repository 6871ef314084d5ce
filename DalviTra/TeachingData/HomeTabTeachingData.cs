/*
 * Plugs the teaching-data page into the home tabs as a MEF export under the contract name
 * "IHomeTabItem", routing its show and hide hooks to the shared TeachingDataContainerVM singleton,
 * which in turn holds TeachingDataVM as its child menu.
 */
using DalviTraTools.Common;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 主页选项_教学数据
    /// </summary>
    [Export("IHomeTabItem", typeof(IHomeTabItem))]
    public class HomeTabTeachingData : IHomeTabItem
    {
        public HomeTabTeachingData()
        {
            // Reading Instance here creates the container singleton, whose constructor links
            // TeachingDataVM to it as parent, before any show happens.
            TeachingDataContainerVM.Instance.TabType = TabType;
        }

        #region 基本信息
        /// <summary>
        /// 首页区域类型
        /// </summary>
        public HomeTabType TabType
        {
            get { return HomeTabType.MenuTeachingData; }
        }

        /// <summary>
        /// 获取请求界面
        /// </summary>
        public UserControl TabView
        {
            // Each read builds a fresh view instance.
            get { return new TeachingDataContainerView(); }
        }

        /// <summary>
        /// 当前状态
        /// </summary>
        public bool IsShowing { get; set; }

        /// <summary>
        /// 显示前刷新
        /// </summary>
        public void RefreshShow()
        {
            // The action menu is set up only on the first show.
            if (!TeachingDataContainerVM.Instance.IsInitAction)
            {
                TeachingDataContainerVM.Instance.InitActionMenu();
            }
            if (TeachingDataContainerVM.Instance.CurrentMenu != null)
            {
                TeachingDataContainerVM.Instance.CurrentMenu.SetPageCheck();
                // Re-shows the last selected menu, passing false as its ifRecord flag.
                TeachingDataContainerVM.Instance.CurrentMenu.Show(false);
            }
            else
            {
                // With no menu chosen yet, the teaching-data page is shown by default.
                TeachingDataVM.Instance.Show();
            }
        }

        /// <summary>
        /// 最小化的时候刷新
        /// </summary>
        public void RefreshHide()
        {
            TeachingDataContainerVM.Instance.HideAll();
        }

        /// <summary>
        /// 获取界面
        /// </summary>
        /// <param name="viewName">界面名称</param>
        /// <returns></returns>
        public UserControl GetSubView(string viewName)
        {
            return null;
        }
        #endregion
    }
}
