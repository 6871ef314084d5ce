/*
 * Reads and writes the fill colour of the current selection. The getter looks only at the first
 * selected shape, while the setter changes all of them and records a single BackgroundChange
 * action.
 */
using System.Linq;

namespace DalviTra
{
    /// <summary>
    /// 修改当前选中形状的样式
    /// </summary>
    public static class ShapeStyleChangeManager
    {
        // 第一个选中形状的填充色
        public static string GetBackground()
        {
            var shapeVM = SelectShapeVMManager.CurrentSelectShapeVMs.FirstOrDefault();
            // Null when nothing is selected.
            return shapeVM == null ? null : shapeVM.Shape.shapeStyle.Background;
        }

        public static void SetBackground(string background)
        {
            foreach (var shapeVM in SelectShapeVMManager.CurrentSelectShapeVMs)
            {
                shapeVM.Shape.shapeStyle.Background = background;
            }
            ShapesEditParams.PrepareEditorVM.AddAction(ActionType.ShapeChanged, "BackgroundChange");
        }
    }
}
