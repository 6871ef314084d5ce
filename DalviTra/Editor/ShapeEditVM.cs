/*
 * Property panel view model for the size and border of the selected shapes. Its getters read the
 * style of SelectShapeVMManager.CurrentSelectShapeVM, while its border setters write every shape
 * in CurrentSelectShapeVMs and then record a ShapeChanged action and notify.
 */
namespace DalviTra
{
    /// <summary>
    /// 通用形状属性面板：当前选中形状的大小与边框
    /// </summary>
    public sealed class ShapeEditVM : EditorInstance<ShapeEditVM>
    {
        public ShapeEditVM()
        {
            // Makes the most recently constructed ShapeEditVM the object that
            // EditorInstance<ShapeEditVM>.Instance returns.
            instance = this;
        }

        private ShapeStyle CurrentStyle
        {
            // Null when nothing is selected; the getters below then report 0 or false.
            get { return SelectShapeVMManager.CurrentSelectShapeVM == null ? null : SelectShapeVMManager.CurrentSelectShapeVM.Shape.shapeStyle; }
        }

        public double Width
        {
            get { return CurrentStyle == null ? 0 : CurrentStyle.Width; }
        }

        public double Height
        {
            get { return CurrentStyle == null ? 0 : CurrentStyle.Height; }
        }

        public bool IsUseBorder
        {
            get { return CurrentStyle != null && CurrentStyle.IsUseBorder; }
            set
            {
                // Runs even with an empty selection, so the action is still recorded and the
                // notification still raised.
                foreach (var shapeVM in SelectShapeVMManager.CurrentSelectShapeVMs)
                {
                    shapeVM.Shape.shapeStyle.IsUseBorder = value;
                }
                ShapesEditParams.PrepareEditorVM.AddAction(ActionType.ShapeChanged, "BorderChange");
                RaisePropertyChanged("IsUseBorder");
            }
        }

        public double BorderThickness
        {
            get { return CurrentStyle == null ? 0 : CurrentStyle.BorderThickness; }
            set
            {
                foreach (var shapeVM in SelectShapeVMManager.CurrentSelectShapeVMs)
                {
                    shapeVM.Shape.shapeStyle.BorderThickness = value;
                }
                ShapesEditParams.PrepareEditorVM.AddAction(ActionType.ShapeChanged, "BorderChange");
                RaisePropertyChanged("BorderThickness");
            }
        }
    }
}
