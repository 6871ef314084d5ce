/*
 * Hosts the exercise attribute editor, bound to EditorInstance<ExerciseEditorVM>.Instance, the
 * object both shape managers' ShowAttribute opens.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// ExerciseEditorView.xaml 的交互逻辑
    /// </summary>
    public partial class ExerciseEditorView : UserControl
    {
        public ExerciseEditorView()
        {
            InitializeComponent();
            this.DataContext = EditorInstance<ExerciseEditorVM>.Instance;
        }
    }
}
