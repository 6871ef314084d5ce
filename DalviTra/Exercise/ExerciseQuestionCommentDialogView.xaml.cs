/*
 * Code-behind for the comment dialog, bound to ExerciseQuestionCommentDialogVM.Instance, the same
 * object GetSolutionVM returns for this solution. Bring-into-view requests from its StackPanel are
 * swallowed so the dialog does not scroll by itself. The serchbg search box turns darker while
 * hovered and lighter when the mouse leaves.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DalviTra
{
    /// <summary>
    /// ExerciseQuestionCommentDialogView.xaml 的交互逻辑
    /// </summary>
    public partial class ExerciseQuestionCommentDialogView : UserControl
    {
        public ExerciseQuestionCommentDialogView()
        {
            InitializeComponent();
            this.DataContext = ExerciseQuestionCommentDialogVM.Instance;
        }

        private void StackPanel_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            serchbg.Background = ColorHelper.StringToBrush("#E6E9EF");
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            serchbg.Background = ColorHelper.StringToBrush("#F4F5F9");
        }

        /// <summary>
        /// The coloured border appears only while the text box has focus; losing focus makes it
        /// transparent.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            serchbg.BorderBrush = ColorHelper.StringToBrush("#13C2C2");
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            serchbg.BorderBrush = new SolidColorBrush(Colors.Transparent);
        }
    }
}
