/*
 * Code-behind for the course selection page that only loads its XAML and binds the shared
 * QualityCourseSelectVM instance.
 */
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// QualityCourseSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class QualityCourseSelectView : Page
    {
        public QualityCourseSelectView()
        {
            InitializeComponent();
            this.DataContext = QualityCourseSelectVM.Instance;
        }
    }
}
