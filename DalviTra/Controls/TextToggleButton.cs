/*
 * A ToggleButton whose Content follows ShowText.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace DalviTra
{
    /// <summary>
    /// 显示 ShowText 的切换按钮
    /// </summary>
    public class TextToggleButton : ToggleButton
    {
        /// <summary>
        /// The callback copies each new ShowText into Content; a value set on Content directly
        /// afterwards stays until ShowText changes again.
        /// </summary>
        public static readonly DependencyProperty ShowTextProperty = DependencyProperty.Register("ShowText", typeof(string), typeof(TextToggleButton),
            new PropertyMetadata(null, (d, e) => ((TextToggleButton)d).Content = e.NewValue));

        public string ShowText
        {
            get { return (string)GetValue(ShowTextProperty); }
            set { SetValue(ShowTextProperty, value); }
        }
    }
}
