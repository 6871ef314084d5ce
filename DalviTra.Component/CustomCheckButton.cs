/*
 * Raises one CheckedChanged event for both directions of a toggle, after ToggleButton has handled
 * Checked or Unchecked, so handlers read IsChecked to learn the new state.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace DalviTra
{
    /// <summary>
    /// 可选中的按钮；选中或取消时发出 CheckedChanged
    /// </summary>
    public class CustomCheckButton : ToggleButton
    {
        /// <summary>
        /// Not raised on entering the indeterminate state, because OnIndeterminate is not
        /// overridden.
        /// </summary>
        public event RoutedEventHandler CheckedChanged;

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            CheckedChanged?.Invoke(this, e);
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            CheckedChanged?.Invoke(this, e);
        }
    }
}
