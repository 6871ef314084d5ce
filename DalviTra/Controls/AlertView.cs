/*
 * Loads a subclass's XAML at construction only when that subclass implements IComponentConnector;
 * otherwise the constructor does nothing.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace DalviTra
{
    /// <summary>
    /// 只有XAML的弹窗视图的基类: 构造时加载XAML(DataContext 在XAML中给出)
    /// </summary>
    public class AlertView : UserControl
    {
        public AlertView()
        {
            (this as IComponentConnector)?.InitializeComponent();
        }
    }
}
