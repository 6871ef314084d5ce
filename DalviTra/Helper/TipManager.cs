/*
 * Shows a short message in a semi-transparent rounded box centred over the main window, writing it
 * to the console first; the popup is built on the dispatcher thread and closed by a delayed
 * action.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace DalviTra
{
    /// <summary>
    /// 提示信息(主窗口中央显示2秒)
    /// </summary>
    public static class TipManager
    {
        public static void Tips(string text)
        {
            Console.WriteLine("提示:" + text);
            // BeginInvoke queues the work and returns at once; when DispatcherHelper.Dispatcher is
            // null, only the console line is written.
            DispatcherHelper.Dispatcher?.BeginInvoke(new Action(() =>
            {
                var popup = new Popup
                {
                    PlacementTarget = Application.Current.MainWindow,
                    Placement = PlacementMode.Center,
                    AllowsTransparency = true,
                    Child = new Border
                    {
                        Background = new SolidColorBrush(Color.FromArgb(0xCC, 0, 0, 0)),
                        CornerRadius = new CornerRadius(4),
                        Padding = new Thickness(20, 10, 20, 10),
                        Child = new TextBlock { Text = text, Foreground = Brushes.White, FontSize = 14 }
                    },
                    IsOpen = true
                };
                // Each call makes its own popup, so tips shown close together sit at the same
                // centred spot.
                TimerHelper.Deley(2000, () => popup.IsOpen = false);
            }));
        }
    }
}
