/*
 * Code-behind for the exercise question list view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace DalviTra
{
    public partial class ExerciseQuestionListView : UserControl
    {
        public ExerciseQuestionListView()
        {
            InitializeComponent();
        }
    }
}
