/*
 * Detail view bound to ExerciseQuestionListenBookDetailVM.Instance. Marking RequestBringIntoView
 * handled stops items inside from scrolling the enclosing scroll area when they take focus or are
 * selected.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// ExerciseQuestionListenBookDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ExerciseQuestionListenBookDetailView : UserControl
    {
        public ExerciseQuestionListenBookDetailView()
        {
            InitializeComponent();
            this.DataContext = ExerciseQuestionListenBookDetailVM.Instance;
        }

        private void ItemsControl_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }
    }
}
