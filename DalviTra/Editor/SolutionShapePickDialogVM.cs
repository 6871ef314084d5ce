/*
 * Drives the solution picker. Choosing a ShapeButton finds the shape manager of its type, takes
 * that manager's view and view model for the button's name, and shows that view model from its
 * first step. Hide collapses whatever was shown before, and BackCommand returns from the next
 * step.
 */
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 方案对话框：列出各元素类型的方案，选中一个时显示它的界面并调它VM的Show()
    /// </summary>
    public class SolutionShapePickDialogVM : BaseVM
    {
        private ISolutionVM solutionVM;

        /// <summary>
        /// 方案按钮：元素类型和方案名
        /// </summary>
        public ObservableCollection<ShapeButton> ShapeButtons { get; } = new ObservableCollection<ShapeButton>
        {
            new ShapeButton { ShapeType = ShapeType.ExerciseQuestion, Name = "教辅听力" },
            new ShapeButton { ShapeType = ShapeType.ExerciseQuestion, Name = "作业讲评" },
        };

        private ShapeButton selectedShapeButton;
        public ShapeButton SelectedShapeButton
        {
            get { return selectedShapeButton; }
            set
            {
                // Must run before Set, while the fields still hold the previous button and
                // solution view model, so that the old solution is collapsed.
                Hide();
                Set(ref selectedShapeButton, value);
                // Null when no button is selected, when no manager has that type, or when the
                // matching manager does not implement IShapeSolution; the view and view model then
                // become null too.
                IShapeSolution solution = value == null ? null
                    : ShapesEditParams.ShapeManagers.FirstOrDefault(m => m.ShapeType == value.ShapeType) as IShapeSolution;
                // Runs even when the same button is chosen again, so its solution is fetched and
                // restarted.
                SolutionView = solution?.GetSolutionView(value.Name);
                solutionVM = solution?.GetSolutionVM(value.Name);
                if (solutionVM != null)
                {
                    // 从第一步开始
                    solutionVM.ShowNext = false;
                    solutionVM.Show();
                }
            }
        }

        private object solutionView;
        /// <summary>
        /// 当前方案的界面
        /// </summary>
        public object SolutionView
        {
            get { return solutionView; }
            set { Set(ref solutionView, value); }
        }

        private RelayCommand backCommand;
        /// <summary>
        /// 从下一步回到第一步
        /// </summary>
        public RelayCommand BackCommand => backCommand ?? (backCommand = new RelayCommand(() =>
        {
            // Both the selected button and solutionVM are dereferenced here, so this expects a
            // solution to be open.
            SelectedShapeButton.IsNextView = false;
            solutionVM.ShowNext = false;
        }));

        /// <summary>
        /// 关闭当前方案
        /// </summary>
        public void Hide()
        {
            if (selectedShapeButton != null)
            {
                selectedShapeButton.IsNextView = false;
            }
            if (solutionVM != null)
            {
                solutionVM.IsShow = Visibility.Collapsed;
            }
        }
    }
}
