/*
 * Stacks the alert views of home tabs in one Grid and shows or hides each view as its view-model's
 * IsShow changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 主窗口上的弹窗层: 首页选项登记的弹窗(IHomeTabItemNeedAlert)各有一个视图, 在其 IsShow 为 true 时显示
    /// </summary>
    public class HomeAlertLayer : Grid
    {
        public void AddAlerts(IEnumerable<IHomeTabItem> tabs)
        {
            // Tabs that do not implement IHomeTabItemNeedAlert are skipped; each call adds new
            // views and handlers without removing earlier ones.
            foreach (var tab in tabs.OfType<IHomeTabItemNeedAlert>())
            {
                foreach (var vm in tab.GetHomeAlertVMs())
                {
                    var view = tab.GetHomeAlertView(vm);
                    if (view == null)
                        continue;
                    view.Visibility = vm.IsShow ? Visibility.Visible : Visibility.Collapsed;
                    // Keeps the view in step with later IsShow changes, which the alert reports
                    // through IsShowChangedEvent.
                    vm.IsShowChangedEvent += () => view.Visibility = vm.IsShow ? Visibility.Visible : Visibility.Collapsed;
                    Children.Add(view);
                }
            }
        }
    }
}
