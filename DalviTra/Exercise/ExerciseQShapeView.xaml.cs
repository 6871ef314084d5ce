/*
 * Code-behind for the exercise-question shape. It keeps each AnswerList item's IsChecked, the
 * answer shown on the exerciseQ element and the ShowAllAnswer switch consistent, and it manages a
 * popup opened from the showPopup toggle.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace DalviTra
{
    /// <summary>
    /// ExerciseQShapeView.xaml 的交互逻辑
    /// </summary>
    public partial class ExerciseQShapeView : UserControl
    {
        public ExerciseQShapeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// AnswerList.ItemsSource must be a List&lt;ExerciseSubQModel&gt;, or the cast throws.
        /// Every item is set to the switch value, and its area answer is shown or hidden by name.
        /// </summary>
        private void ShowAllAnswer_OnIsCheckedChanged(object sender, bool value)
        {
            foreach (var item in (List<ExerciseSubQModel>)AnswerList.ItemsSource) 
            {
                item.IsChecked = value;
                exerciseQ.ShowAreaAnswer(item.name, value);
            }
        }

        private RelayCommand<ExerciseSubQModel> _toggleAnswerCommand;
        public RelayCommand<ExerciseSubQModel> ToggleAnswerCommand
        {
            get
            {
                // The command is created on first access and reused after that. Each run flips the
                // item and then updates the display.
                return _toggleAnswerCommand ?? (_toggleAnswerCommand = new RelayCommand<ExerciseSubQModel>((model) =>
                {
                    model.IsChecked = !model.IsChecked;
                    ShowSubQuestionAnswer(model.name, model.IsChecked);
                },false));
            }
        }

        /// <summary>
        /// The master switch turns on only when every item is checked, and off only when none is.
        /// Mixed states leave it unchanged; for example, 2 of 3 checked keeps its current value.
        /// </summary>
        private void ShowSubQuestionAnswer(string name,bool value)
        {
            List<ExerciseSubQModel> items = (List<ExerciseSubQModel>)AnswerList.ItemsSource;
            exerciseQ.ShowAreaAnswer(name, value);
            int count = items.Count(t => t.IsChecked);
            if (count == items.Count)
            {
                ShowAllAnswer.IsChecked = true;
            }
            else if (count == 0)
            {
                ShowAllAnswer.IsChecked = false;
            }

        }

        /// <summary>
        /// Marking the event handled stops mouse moves over this part from bubbling to parent
        /// elements.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            e.Handled = true;
        }

        private void OnPopupClose(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = false;
            showPopup.IsChecked = false;
        }

        private void ShowPopup_OnChecked(object sender, RoutedEventArgs e)
        {
            // The popup's vertical offset is -285 plus the current height of toolsRow, and the
            // popup is toggled rather than always opened.
            popup.VerticalOffset = -285 + toolsRow.Height.Value;
            popup.IsOpen = !popup.IsOpen;
        }

        /// <summary>
        /// After the delay, the toggle is cleared only if the popup is still closed, so a reopen
        /// within that time keeps it checked.
        /// </summary>
        private void Popup_OnClosed(object sender, EventArgs e)
        {
            TimerHelper.Deley(100, () =>
            {
                if (showPopup.IsChecked == true && popup.IsOpen == false)
                {
                    showPopup.IsChecked = false;
                }
            });
        }
    }
}
