/*
 * Code-behind for the four-line shape's view, which manages an embedded text box. The text box is
 * made focusable only on a left click, or on a delayed double-click while playing, and then
 * selects all its text. Leaving it records an UpdateSelected action only if the text changed. Its
 * font size follows its height.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalviTra
{
    /// <summary>
    /// FourLineShapeView.xaml 的交互逻辑
    /// </summary>
    public partial class FourLineShapeView : UserControl
    {
        public FourLineShapeView()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Holds the text captured when focus arrives, so that losing focus can tell whether an
        /// edit happened.
        /// </summary>
        private string lastFocusText = "";
        private void TextBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // During a left-button drag, the event is consumed only while the text box has
                // focus; otherwise the move keeps routing.
                e.Handled = textBox.IsFocused;
            }
        }

        private void TextBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.textBox.Focusable = true;
                this.textBox.Focus();
                this.textBox.SelectionStart = 0;
                this.textBox.SelectionLength = this.textBox.Text.Length;

            }
        }

        private void textBox_GotFocus(object sender, RoutedEventArgs e)
        {
            lastFocusText = this.textBox.Text;
        }

        private void textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Turning focus off again means a new click is needed to re-enter editing.
            this.textBox.Focusable = false;

            if (this.textBox.Text != lastFocusText)
            {
                ShapesEditParams.PrepareEditorVM.AddAction(ActionType.UpdateSelected);
            }
        }

        private void textBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (textBox.ActualHeight > 0)
            {
                // For example, a height of 40 gives a font size of 34, and any height below about
                // 1.18 is clamped to 1.
                var fs = textBox.ActualHeight * 0.85;
                if (fs < 1) { fs = 1; }
                this.textBox.FontSize = fs;
            }
        }

        private void textBox_PreviewDragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.All;
            // Marking the event handled stops the text box's own drag-over handling from replacing
            // the allowed effects.
            e.Handled = true;
        }

        private void textBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var vm = this.DataContext as IShapeBaseVM;
            if (vm != null && vm.IfPlayingState)
            {
                // The focus and select-all run after a 100 ms delay, and only when the view model
                // reports a playing state.
                TimerHelper.Deley(100, () =>
                {
                    this.textBox.Focusable = true;
                    this.textBox.Focus();
                    this.textBox.SelectionStart = 0;
                    this.textBox.SelectionLength = this.textBox.Text.Length;
                });
            }
        }
    }
}
