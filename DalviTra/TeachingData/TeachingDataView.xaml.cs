/*
 * Hosts the teaching data web page in webGrid and binds to the shared TeachingDataVM instance.
 */
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 教学数据网页
    /// </summary>
    public partial class TeachingDataView : UserControl
    {
        private static TeachingDataView instance;
        /// <summary>
        /// 当前实例
        /// </summary>
        public static TeachingDataView Instance
        {
            // Created on first access; later reads return the same view, so a page loaded by
            // ShowWeb persists between uses.
            get { return instance ?? (instance = new TeachingDataView()); }
        }

        public TeachingDataView()
        {
            InitializeComponent();
            DataContext = TeachingDataVM.Instance;
        }

        /// <summary>
        /// 显示网页
        /// </summary>
        public void ShowWeb(string url)
        {
            WebBrowserHelper.ShowSingleBrowser(webGrid, url);
        }
    }
}
