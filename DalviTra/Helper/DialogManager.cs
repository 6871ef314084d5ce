/*
 * Shows confirmation messages with the standard MessageBox, which blocks until closed, then
 * reports the result through the callback.
 */
using System;
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 确认对话框
    /// </summary>
    public static class DialogManager
    {
        /// <summary>
        /// 询问对话框: 确定按钮为 okText, 取消按钮为 cancelText(showCancel 为 false 时只有确定)
        /// </summary>
        public static void Show(string content, string okText, string cancelText, bool showCancel, Action<ClickResult> callBack)
        {
            // Standard buttons cannot be relabelled, so the intended labels are written into the
            // message text.
            var result = MessageBox.Show(content + Environment.NewLine + Environment.NewLine + "[确定] " + okText + (showCancel ? "    [取消] " + cancelText : ""),
                "", showCancel ? MessageBoxButton.OKCancel : MessageBoxButton.OK);
            // Any result other than OK is reported as Cancel.
            callBack?.Invoke(result == MessageBoxResult.OK ? ClickResult.OK : ClickResult.Cancel);
        }

        /// <summary>
        /// 提示对话框, 只有确定按钮
        /// </summary>
        public static void ShowConfirm(string content, Action<ClickResult> callBack)
        {
            MessageBox.Show(content);
            callBack?.Invoke(ClickResult.OK);
        }
    }
}
