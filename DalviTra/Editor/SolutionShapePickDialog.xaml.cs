/*
 * Window that shows the shared solution-picker view model.
 */
using System;
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 方案对话框
    /// </summary>
    public partial class SolutionShapePickDialog : Window
    {
        public SolutionShapePickDialog()
        {
            InitializeComponent();
            DataContext = ShapesEditParams.SolutionShapePickDialogVM;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Clearing the selection through the setter hides the open solution, so the next time
            // the shared view model is shown it starts with nothing picked.
            ShapesEditParams.SolutionShapePickDialogVM.SelectedShapeButton = null;
        }
    }
}
