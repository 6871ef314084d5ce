/*
 * Code-behind for the exercise book list view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace DalviTra
{
    public partial class ExerciseBookListView : UserControl
    {
        public ExerciseBookListView()
        {
            InitializeComponent();
        }
    }
}
