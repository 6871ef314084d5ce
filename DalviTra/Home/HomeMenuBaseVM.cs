/*
 * Models the home screen's menu pages as a tree. A page joins a container by setting ParentMenu,
 * which adds it to the container's child list; Show then hides every sibling subtree, marks the
 * container visible and, by default, records the page as the container's CurrentMenu. HideAll
 * walks down from any page to hide it and all its descendants.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 首页区域类型
    /// </summary>
    public enum HomeTabType
    {
        MenuTeachingData,
        QualityVideo,
    }

    /// <summary>
    /// 首页选项，以"IHomeTabItem"为契约名导出
    /// </summary>
    public interface IHomeTabItem
    {
        HomeTabType TabType { get; }
        UserControl TabView { get; }
        bool IsShowing { get; set; }
        void RefreshShow();
    }

    /// <summary>
    /// 首页菜单页面的VM基类；容器页面通过ParentMenu连着它的子页面
    /// </summary>
    public partial class HomeMenuBaseVM : BaseVM
    {
        /// <summary>
        /// Filled only by the ParentMenu setter; nothing removes entries, so a page whose
        /// ParentMenu changes stays in the old container's list.
        /// </summary>
        private readonly List<HomeMenuBaseVM> childMenus = new List<HomeMenuBaseVM>();

        private HomeMenuBaseVM parentMenu;
        /// <summary>
        /// 所在的容器页面；设置时把本页面加入容器
        /// </summary>
        public HomeMenuBaseVM ParentMenu
        {
            get { return parentMenu; }
            set
            {
                parentMenu = value;
                // The Contains check keeps repeated assignments from adding the page twice.
                if (value != null && !value.childMenus.Contains(this))
                {
                    value.childMenus.Add(this);
                }
            }
        }

        /// <summary>
        /// 所属的首页区域
        /// </summary>
        public HomeTabType TabType { get; set; }

        private bool ifShow;
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IfShow
        {
            get { return ifShow; }
            set { Set(ref ifShow, value); }
        }

        /// <summary>
        /// 菜单是否已初始化
        /// </summary>
        public bool IsInitAction { get; private set; }

        /// <summary>
        /// 容器中当前选中的页面
        /// </summary>
        public HomeMenuBaseVM CurrentMenu { get; private set; }

        /// <summary>
        /// 初始化菜单，只做一次
        /// </summary>
        public virtual void InitActionMenu()
        {
            IsInitAction = true;
        }

        /// <summary>
        /// 在容器中选中本页面
        /// </summary>
        public void SetPageCheck()
        {
            if (ParentMenu != null)
            {
                ParentMenu.CurrentMenu = this;
            }
        }

        /// <summary>
        /// 隐藏本页面和所有子页面
        /// </summary>
        public void HideAll()
        {
            foreach (var menu in childMenus)
            {
                // Children are hidden before the page itself, depth first.
                menu.HideAll();
            }
            IfShow = false;
        }

        /// <summary>
        /// 显示本页面，隐藏容器中的其他页面
        /// </summary>
        /// <param name="ifRecord">是否记为容器的当前页面</param>
        public virtual void Show(bool ifRecord = true)
        {
            // Example: container C holds A and B; A.Show() runs B.HideAll(), sets C.IfShow, makes
            // A the CurrentMenu of C and sets A.IfShow. Only one level up is shown; the container
            // of C is not touched.
            if (ParentMenu != null)
            {
                foreach (var menu in ParentMenu.childMenus)
                {
                    if (menu != this)
                    {
                        menu.HideAll();
                    }
                }
                ParentMenu.IfShow = true;
                if (ifRecord)
                {
                    SetPageCheck();
                }
            }
            IfShow = true;
        }
    }
}
