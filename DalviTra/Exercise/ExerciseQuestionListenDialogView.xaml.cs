/*
 * Code-behind for the listen dialog, bound to the shared ExerciseQuestionListenDialogVM.Instance.
 * Its handlers restyle the serchbg element: one background on mouse enter and another on leave,
 * plus a coloured border while the text box has focus and a transparent one after.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DalviTra;

namespace DalviTra
{
    public partial class ExerciseQuestionListenDialogView : UserControl
    {
        public ExerciseQuestionListenDialogView()
        {
            InitializeComponent();
            DataContext = ExerciseQuestionListenDialogVM.Instance;
        }

        private void StackPanel_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops it from bubbling to an enclosing ScrollViewer,
            // which would otherwise scroll to bring the panel into view.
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
