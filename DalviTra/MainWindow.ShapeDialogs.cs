/*
 * Wires shape dialogs and the attribute pane into the editing page. Init adds every create dialog
 * and open dialog from the shape managers to the page panel and subscribes to selection changes;
 * each change updates IfSelect by comparing with the previous selection, then rebuilds the
 * attribute pane from a shared edit view and per-manager views created once and cached.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalviTra
{
    /// <summary>
    /// 备课编辑页面：选中元素的属性面板，盖在页面上的创建对话框和编辑对话框
    /// </summary>
    public partial class MainWindow
    {
        private readonly Dictionary<string, UserControl> attributeViews = new Dictionary<string, UserControl>();
        private List<IShapeBaseVM> lastSelectShapeVMs = new List<IShapeBaseVM>();
        private ShapeEditView shapeEditView;

        private void InitShapeDialogs()
        {
            foreach (var manager in ShapeManagers.OfType<IShapeDropShowCreateDialog>())
            {
                AddDialog(manager.ShapeCreateDialogVM, manager.ShapeCreateDialogView);
            }
            foreach (var manager in ShapeManagers.OfType<IShapeOpenDialog>())
            {
                foreach (var vm in manager.GetShapeOpenDialogVMs())
                {
                    AddDialog(vm, manager.GetShapeOpenDialogView(vm));
                }
            }
            SelectShapeVMManager.CurrentSelectShapeVMs.CollectionChanged += (s, e) => SelectShapeVMsChanged();
        }

        /// <summary>
        /// 对话框盖满页面，IsShow时显示；它的画布像页面画布一样放在页面中心，坐标与页面相同
        /// </summary>
        private void AddDialog(IShapeDialogVM vm, UserControl view)
        {
            // A null background lets clicks pass through; Transparent makes the full-page overlay
            // catch them.
            view.Background = view.Background ?? Brushes.Transparent;
            var content = (FrameworkElement)view.Content;
            content.Width = content.Height = 0;
            view.Visibility = vm.IsShow ? Visibility.Visible : Visibility.Collapsed;
            // Assignment replaces any earlier handler, so each vm drives only the last view added
            // for it.
            vm.IsShowChangedEvent = () => view.Visibility = vm.IsShow ? Visibility.Visible : Visibility.Collapsed;
            page.Children.Add(view);
        }

        private void SelectShapeVMsChanged()
        {
            var current = SelectShapeVMManager.CurrentSelectShapeVMs.ToList();
            // Only shapes that left the selection get IfSelect false and OnUnSelected; items that
            // are not ShapeBaseVM are skipped.
            foreach (var vm in lastSelectShapeVMs.Except(current).OfType<ShapeBaseVM>())
            {
                vm.IfSelect = false;
                vm.OnUnSelected();
            }
            foreach (var vm in current.OfType<ShapeBaseVM>())
            {
                vm.IfSelect = true;
            }
            // ToList made a copy, so later changes to the live collection do not alter this
            // snapshot.
            lastSelectShapeVMs = current;

            // 属性面板：通用面板和元素管理器的"format"、"function"面板
            attributePane.Children.Clear();
            var selected = SelectShapeVMManager.CurrentSelectShapeVM;
            if (selected == null)
            {
                return;
            }
            // The pane was cleared first, detaching the cached views so they can be added again
            // without a second-parent error.
            attributePane.Children.Add(shapeEditView ?? (shapeEditView = new ShapeEditView()));
            EditorInstance<ShapeEditVM>.Instance.Show();
            var manager = ShapeManagers.FirstOrDefault(m => m.ShapeType == selected.ShapeType);
            var attribute = manager as IShapeAttribute;
            if (attribute != null)
            {
                foreach (var type in new[] { "format", "function" })
                {
                    UserControl view;
                    // The key joins ShapeType and panel name, e.g. ShapeType X gives "Xformat"; a
                    // null view is cached too, so CreateAttributeView is asked only once per key.
                    if (!attributeViews.TryGetValue(manager.ShapeType + type, out view))
                    {
                        attributeViews[manager.ShapeType + type] = view = attribute.CreateAttributeView(type);
                    }
                    if (view != null)
                    {
                        attributePane.Children.Add(view);
                    }
                }
                attribute.ShowAttribute();
            }
        }
    }
}
