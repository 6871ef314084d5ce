using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace DalviTra
{
    public static class StringHelper
    {
        /// <summary>
        /// 超过 maxLength 个字符时截断并加"..."
        /// </summary>
        public static string GetSubString(string s, int maxLength)
        {
            return s == null || s.Length <= maxLength ? s : s.Substring(0, maxLength) + "...";
        }
    }

    public static class CommonUtils
    {
        /// <summary>
        /// 深拷贝(JSON往返)
        /// </summary>
        public static T Clone<T>(T obj)
        {
            return obj == null ? default(T) : fastJSON.JSON.ToObject<T>(fastJSON.JSON.ToJSON(obj));
        }

        public static bool StackTryPop<T>(Stack<T> stack, out T item)
        {
            item = default(T);
            if (stack == null || stack.Count == 0)
                return false;
            item = stack.Pop();
            return true;
        }
    }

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
            var rotate = new RotateTransform();
            target.RenderTransformOrigin = new Point(0.5, 0.5);
            target.RenderTransform = rotate;
            rotate.BeginAnimation(RotateTransform.AngleProperty,
                new DoubleAnimation(0, 360, TimeSpan.FromSeconds(seconds)) { RepeatBehavior = RepeatBehavior.Forever });
        }
    }
}
