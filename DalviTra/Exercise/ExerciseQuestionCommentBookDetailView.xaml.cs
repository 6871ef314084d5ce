/*
 * Detail view bound to ExerciseQuestionCommentBookDetailVM.Instance. Marking RequestBringIntoView
 * handled stops items inside from scrolling the enclosing scroll area when they take focus or are
 * selected.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// ExerciseQuestionCommentBookDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ExerciseQuestionCommentBookDetailView : UserControl
    {
        public ExerciseQuestionCommentBookDetailView()
        {
            InitializeComponent();
            this.DataContext = ExerciseQuestionCommentBookDetailVM.Instance;
        }

        private void ItemsControl_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }
    }
}
