/*
 * Holds the editor's shared state and the steps that put shapes on the page. ShapesEditParams
 * keeps one PrepareEditorVM, the registered shape managers and the solution dialog, while
 * SelectShapeVMManager keeps the selection. AddNewShape finds the manager for a shape's type,
 * builds its VM and view, inserts both at the same index in ShapeVMs and in the main window's
 * pageCanvas, then selects the shape. AddAction pushes a snapshot of the selection onto the undo
 * stack.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalviTra
{
    /// <summary>
    /// 编辑器的共用对象
    /// </summary>
    public static class ShapesEditParams
    {
        /// <summary>
        /// Created once with the class and never replaced, since the property has no setter.
        /// </summary>
        public static PrepareEditorVM PrepareEditorVM { get; } = new PrepareEditorVM();

        /// <summary>
        /// 导入的元素管理器
        /// </summary>
        public static List<IShapeManager> ShapeManagers { get; set; } = new List<IShapeManager>();

        /// <summary>
        /// 方案对话框
        /// </summary>
        public static SolutionShapePickDialogVM SolutionShapePickDialogVM { get; } = new SolutionShapePickDialogVM();
    }

    /// <summary>
    /// 当前选中的元素
    /// </summary>
    public static partial class SelectShapeVMManager
    {
        /// <summary>
        /// Order matters: CurrentSelectShapeVM is the first entry, or null when nothing is
        /// selected.
        /// </summary>
        public static ObservableCollection<IShapeBaseVM> CurrentSelectShapeVMs { get; } = new ObservableCollection<IShapeBaseVM>();

        public static IShapeBaseVM CurrentSelectShapeVM
        {
            get { return CurrentSelectShapeVMs.FirstOrDefault(); }
        }

        /// <summary>
        /// 只选中这一个元素；已是唯一选中的元素时不变（不当作取消选中）
        /// </summary>
        public static void Select(IShapeBaseVM vm)
        {
            // Skipping the clear-and-add means listeners to CurrentSelectShapeVMs get no change
            // events when the sole selection is selected again.
            if (CurrentSelectShapeVMs.Count == 1 && CurrentSelectShapeVMs[0] == vm)
            {
                return;
            }
            // Any multi-selection is dropped; afterwards vm is the only entry.
            CurrentSelectShapeVMs.Clear();
            CurrentSelectShapeVMs.Add(vm);
        }
    }

    /// <summary>
    /// 一步撤销记录：操作后各选中元素的副本
    /// </summary>
    public class UndoAction
    {
        public ActionType Type { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Pairs each live VM with a copy of its Shape taken when the action was recorded.
        /// </summary>
        public List<KeyValuePair<IShapeBaseVM, Shape>> Shapes { get; set; }
    }

    /// <summary>
    /// 备课编辑页面
    /// </summary>
    public class PrepareEditorVM : BaseVM
    {
        /// <summary>
        /// 页面上的元素
        /// </summary>
        public ObservableCollection<IShapeBaseVM> ShapeVMs { get; } = new ObservableCollection<IShapeBaseVM>();

        /// <summary>
        /// 撤销记录
        /// </summary>
        public Stack<UndoAction> UndoActions { get; } = new Stack<UndoAction>();

        /// <summary>
        /// 当前课件的学科，方案对话框按它查书
        /// </summary>
        public int SelectShapeSubjectTypeId { get; set; }

        /// <summary>
        /// 记录一步撤销：保存选中元素当前的副本；没有选中时不记录
        /// </summary>
        public UndoAction AddAction(ActionType type = ActionType.ShapeChanged, string name = null)
        {
            if (SelectShapeVMManager.CurrentSelectShapeVMs.Count == 0)
            {
                return null;
            }
            UndoAction action = new UndoAction
            {
                Type = type,
                Name = name,
                Shapes = SelectShapeVMManager.CurrentSelectShapeVMs.Select(vm => new KeyValuePair<IShapeBaseVM, Shape>(vm, vm.Shape.Clone())).ToList()
            };
            // A stack, so the newest action is the first one popped.
            UndoActions.Push(action);
            return action;
        }

        /// <summary>
        /// 把元素加到页面：由它的管理器创建VM和界面，界面以VM为DataContext。
        /// 最后两个参数照调用方所传接收，这里的页面不因它们而不同
        /// </summary>
        public IShapeBaseVM AddNewShape(Shape shape, int index = -1, bool ifSelect = true, bool flag1 = true, bool flag2 = true)
        {
            // First throws InvalidOperationException when no registered manager handles
            // shape.shapeType, so a manager must be in ShapeManagers before shapes of its type are
            // added.
            IShapeManager manager = ShapesEditParams.ShapeManagers.First(m => m.ShapeType == shape.shapeType);
            IShapeBaseVM vm = manager.CreateShapeVM();
            // The shape is assigned before OnDataLoaded runs, so that hook sees the data; VMs not
            // derived from ShapeBaseVM skip the hook.
            vm.Shape = shape;
            (vm as ShapeBaseVM)?.OnDataLoaded();
            UserControl view = manager.CreateShapeView();
            view.DataContext = vm;
            // The view follows X, Y, Width and Height, which notify; replacing the shapeStyle
            // object itself raises no notification, so edits must go to the existing object.
            view.SetBinding(Canvas.LeftProperty, new Binding("Shape.shapeStyle.X"));
            view.SetBinding(Canvas.TopProperty, new Binding("Shape.shapeStyle.Y"));
            view.SetBinding(UserControl.WidthProperty, new Binding("Shape.shapeStyle.Width"));
            view.SetBinding(UserControl.HeightProperty, new Binding("Shape.shapeStyle.Height"));
            // An index of -1 or past the end appends: with 3 shapes, index 5 becomes 3, while
            // index 0 puts the shape first.
            if (index < 0 || index > ShapeVMs.Count)
            {
                index = ShapeVMs.Count;
            }
            // The same index is used for pageCanvas.Children, which keeps the canvas children in
            // the same order as ShapeVMs; inserting into one without the other breaks that
            // alignment.
            ShapeVMs.Insert(index, vm);
            ((MainWindow)Application.Current.MainWindow).pageCanvas.Children.Insert(index, view);
            if (ifSelect)
            {
                SelectShapeVMManager.Select(vm);
            }
            return vm;
        }
    }
}
