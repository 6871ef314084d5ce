/*
 * Turns ToggleButton's Checked and Unchecked into a single IsCheckedChanged event that carries the
 * new state as a bool, raised after the base class has handled the change.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace QComponent
{
    /// <summary>
    /// 开关；开或关时发出 IsCheckedChanged，参数为新状态
    /// </summary>
    public class QSwitch : ToggleButton
    {
        /// <summary>
        /// Fires true on check and false on uncheck; the indeterminate state raises nothing.
        /// </summary>
        public event EventHandler<bool> IsCheckedChanged;

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            IsCheckedChanged?.Invoke(this, true);
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            IsCheckedChanged?.Invoke(this, false);
        }
    }
}
