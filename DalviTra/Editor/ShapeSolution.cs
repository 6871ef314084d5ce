using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 以"方案"对话框添加元素的元素类型：按名称给出对话框的 VM 和界面
    /// </summary>
    public interface IShapeSolution
    {
        ISolutionVM GetSolutionVM(string name);
        UserControl GetSolutionView(string name);
    }

    /// <summary>
    /// 方案对话框的 VM。ShowNext 为 true 时对话框在下一步（如书籍详情）
    /// </summary>
    public interface ISolutionVM
    {
        IsShowChangedDelegate IsShowChangedEvent { get; set; }
        Visibility IsShow { get; set; }
        bool ShowNext { get; set; }
        void Show();
    }
}
