/*
 * Small static shortcuts for the running WPF application: its dispatcher, the main window's
 * content and an endless spin animation. The first two return null when there is no current
 * application or main window.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace DalviTra
{
    public static class DispatcherHelper
    {
        public static Dispatcher Dispatcher => Application.Current?.Dispatcher;
    }

    public static class ToolsGlobalParams
    {
        /// <summary>
        /// 主窗口内容
        /// </summary>
        public static FrameworkElement MainWindowContent => Application.Current?.MainWindow?.Content as FrameworkElement;
    }

    public static class AnimationHelper
    {
        /// <summary>
        /// 无限旋转, 每圈 seconds 秒
        /// </summary>
        public static void SetRotateAnim(UIElement target, double seconds)
        {
            // Replaces any existing RenderTransform. The centre origin makes the element spin in
            // place from 0 to 360 degrees, repeating forever.
            var rotate = new RotateTransform();
            target.RenderTransformOrigin = new Point(0.5, 0.5);
            target.RenderTransform = rotate;
            rotate.BeginAnimation(RotateTransform.AngleProperty,
                new DoubleAnimation(0, 360, TimeSpan.FromSeconds(seconds)) { RepeatBehavior = RepeatBehavior.Forever });
        }
    }
}
