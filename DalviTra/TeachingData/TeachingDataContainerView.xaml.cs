/*
 * Code-behind for the teaching-data container view; it only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace DalviTra
{
    /// <summary>
    /// TeachingDataContainerView.xaml 的交互逻辑
    /// </summary>
    public partial class TeachingDataContainerView : UserControl
    {
        public TeachingDataContainerView()
        {
            InitializeComponent();
        }
    }
}
