/*
 * Code-behind for the exercise shape. It links each area answer button to the exerciseQ element
 * and keeps those buttons in step with the AllAnswerBtn master toggle.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace DalviTra
{
    /// <summary>
    /// ExerciseShapeView.xaml 的交互逻辑
    /// </summary>
    public partial class ExerciseShapeView : UserControl
    {
        public List<CustomCheckButton> answerBtns = new List<CustomCheckButton>();

        public ExerciseShapeView()
        {
            InitializeComponent();

            // The button list is filled once the view has loaded and its child buttons can be
            // found.
            this.Loaded += (_, __) =>
            {
                answerBtns = UIFindHelper.FindChildList<CustomCheckButton>(AnswerBtnScroll);
            };
        }

        private void AreaAnswer_CheckedChanged(object sender, RoutedEventArgs e)
        {
            CustomCheckButton btn = sender as CustomCheckButton;

            exerciseQ.ShowAnswer(btn.Tag as string, btn.IsChecked == true);
            // Unchecking one button while the master is on turns the master off only when no
            // button under AnswerBtnScroll is still checked. The list is searched again first, so
            // changes since loading are seen.
            if (btn.IsChecked == false && AllAnswerBtn.IsChecked == true)
            {
                bool ifchange = true;
                answerBtns = UIFindHelper.FindChildList<CustomCheckButton>(AnswerBtnScroll);
                foreach (var item in answerBtns)
                {
                    if (item.IsChecked == true)
                    {
                        ifchange = false;
                        break;
                    }
                }
                if (ifchange)
                {
                    AllAnswerBtn.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Every button found under AreaAnswerBtnList is given the master's current state.
        /// </summary>
        private void AllAnswer_CheckedChanged(object sender, RoutedEventArgs e)
        {
            CustomCheckButton btn = sender as CustomCheckButton;

            var btns = UIFindHelper.FindChildList<CustomCheckButton>(AreaAnswerBtnList);
            foreach (var item in btns)
            {
                item.IsChecked = btn.IsChecked;
            }
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            e.Handled = true;
        }
    }
}
