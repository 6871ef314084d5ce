/*
 * Builds the main window and fills it with plugins that MEF finds in this assembly and in any
 * DalviTra*.dll next to the program. The imported home tab items become tabs on the home page. The
 * imported shape managers become toolbar buttons that create a shape on click or on a drag onto
 * the page canvas. Both paths go through CreateShape. Selection handlers tell home tabs and the
 * editor's shape view models when they are shown or hidden. Key presses and restoring from
 * minimized are passed on as messenger events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalviTra
{
    /// <summary>
    /// 主窗口：首页选项和备课编辑页面
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Stays null until ComposeParts runs in the constructor; the loops below it rely on this
        /// list having been filled first.
        /// </summary>
        [ImportMany("IHomeTabItem", typeof(IHomeTabItem))]
        public List<IHomeTabItem> HomeTabItems { get; set; }

        [ImportMany("IShapeManager", typeof(IShapeManager))]
        public List<IShapeManager> ShapeManagers { get; set; }

        /// <summary>
        /// Starts as WindowState.Normal, the enum default, and holds the state seen at the previous
        /// StateChanged so a restore from minimized can be detected.
        /// </summary>
        private WindowState lastState;

        public MainWindow()
        {
            InitializeComponent();
            // 登录用户(读自设置)的园丁币：原由登录取得
            UserInfoManager.RefreshGoldCount();

            // 导入程序各程序集中的首页选项和元素管理器
            var catalog = new AggregateCatalog(new AssemblyCatalog(typeof(MainWindow).Assembly),
                new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "DalviTra*.dll"));
            // Fills both ImportMany lists from the catalog; it must run before the loops below
            // that enumerate them.
            new CompositionContainer(catalog).ComposeParts(this);

            foreach (var tab in HomeTabItems.OrderBy(t => t.TabType))
            {
                // Tag keeps the plugin object so HomeTabs_SelectionChanged can cast it back from
                // the TabItem.
                homeTabs.Items.Add(new TabItem { Header = tab.TabType.ToString(), Content = tab.TabView, Tag = tab });
            }
            alertLayer.AddAlerts(HomeTabItems);

            ShapesEditParams.ShapeManagers = ShapeManagers;
            // 只为能创建元素或打开创建对话框的管理器加按钮；练习题由"方案"加入
            foreach (var manager in ShapeManagers.Where(m => m is IShapeDropCreate || m is IShapeDropShowCreateDialog))
            {
                var button = new Button { Content = manager.ShapeType.ToString(), Tag = manager };
                // 工具栏创建放在页面中心，即页面坐标(0,0)
                button.Click += (s, e) => CreateShape(manager, new Point());
                button.PreviewMouseMove += (s, e) =>
                {
                    // Any mouse move with the left button held starts a copy drag, and the data
                    // format key matches the one PageCanvas_Drop reads back.
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        DragDrop.DoDragDrop(button, new DataObject("IShapeManager", manager), DragDropEffects.Copy);
                    }
                };
                shapeToolBar.Items.Add(button);
            }
            InitShapeDialogs();
            var solutionButton = new Button { Content = "方案" };
            // The dialog is shown modeless; Owner keeps it above the main window and minimizes it
            // along with the window.
            solutionButton.Click += (s, e) => new SolutionShapePickDialog { Owner = this }.Show();
            shapeToolBar.Items.Add(solutionButton);

        }

        /// <summary>
        /// 离开编辑页面时页面上的元素不再显示，回来时重新载入
        /// </summary>
        private void MainTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from selectors nested inside the tabs, such as lists and
            // combo boxes, so only changes raised by this tab control itself are handled.
            if (e.OriginalSource != sender)
            {
                return;
            }
            // For each shape view model, OnUnUsed runs when the editor tab is deselected and
            // OnDataLoaded runs when it is selected; switching between two other tabs touches none
            // of them.
            foreach (ShapeBaseVM vm in ShapesEditParams.PrepareEditorVM.ShapeVMs.OfType<ShapeBaseVM>())
            {
                if (e.RemovedItems.Contains(editorTab))
                {
                    vm.OnUnUsed();
                }
                else if (e.AddedItems.Contains(editorTab))
                {
                    vm.OnDataLoaded();
                }
            }
        }

        private void HomeTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selection changes bubbling up from controls inside the home tabs.
            if (e.OriginalSource != homeTabs)
            {
                return;
            }
            // Removed tabs are handled before added ones, so the outgoing tab is marked hidden
            // before the incoming tab refreshes and is marked showing.
            foreach (TabItem item in e.RemovedItems)
            {
                var tab = (IHomeTabItem)item.Tag;
                tab.IsShowing = false;
                // 离开时刷新，只有定义了RefreshHide的选项才有
                var refreshHide = tab.GetType().GetMethod("RefreshHide", Type.EmptyTypes);
                if (refreshHide != null)
                {
                    refreshHide.Invoke(tab, null);
                }
            }
            foreach (TabItem item in e.AddedItems)
            {
                var tab = (IHomeTabItem)item.Tag;
                tab.RefreshShow();
                tab.IsShowing = true;
            }
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            // 从最小化恢复显示
            if (lastState == WindowState.Minimized && WindowState != WindowState.Minimized)
            {
                MessengerHelper.Send(HomeEvents.ResumeShowShareDisk);
            }
            lastState = WindowState;
        }

        /// <summary>
        /// 按键交给页面（课件预览翻页）；Esc取消正在进行的操作（如逐点创建多边形）
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key goes to the messenger first; Escape additionally sends CancelAll after it.
            MessengerHelper.Send(CommonEvents.KeyCode_Down, e);
            if (e.Key == Key.Escape)
            {
                MessengerHelper.Send(CommonEvents.CancelAll);
            }
        }

        /// <summary>
        /// 由管理器创建默认元素，需要时移到放下的位置，加到页面并选中；
        /// 有创建对话框的先弹出对话框，从放下的位置开始（工具栏为(0,0)）
        /// </summary>
        private void CreateShape(IShapeManager manager, Point location)
        {
            // The dialog check comes first, so a manager that implements both interfaces always
            // opens its dialog and never creates a default shape directly.
            var createDialog = manager as IShapeDropShowCreateDialog;
            if (createDialog != null)
            {
                createDialog.ShowShapeCreateDialog(new ShapeButton { ShapeType = manager.ShapeType }, location, location);
                return;
            }
            var dropCreate = manager as IShapeDropCreate;
            if (dropCreate == null)
            {
                return;
            }
            Shape shape = dropCreate.CreateDefaultShape(new ShapeButton { ShapeType = manager.ShapeType });
            // The drop point is added to the default position, e.g. default X 10 with a drop at
            // (200, 50) gives X 210; toolbar clicks pass (0,0) and leave the default unchanged.
            if (dropCreate.IfSetLocation)
            {
                shape.shapeStyle.X += location.X;
                shape.shapeStyle.Y += location.Y;
            }
            ShapesEditParams.PrepareEditorVM.AddNewShape(shape, -1, true);
        }

        private void PageCanvas_Drop(object sender, DragEventArgs e)
        {
            // The cast gives null when the dragged data is not a shape manager, so drops from
            // elsewhere are ignored.
            var manager = e.Data.GetData("IShapeManager") as IShapeManager;
            if (manager != null)
            {
                // The position is taken relative to pageCanvas, the same coordinates CreateShape
                // adds to the shape style.
                CreateShape(manager, e.GetPosition(pageCanvas));
            }
        }

        private void PageCanvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DataContext is inherited by child elements, so a click on any part inside a shape's
            // template yields that shape's view model; the preview event lets this run before the
            // children handle the click.
            var vm = (e.OriginalSource as FrameworkElement)?.DataContext as IShapeBaseVM;
            if (vm != null)
            {
                SelectShapeVMManager.Select(vm);
            }
            else if (e.OriginalSource == page)
            {
                // 点在页面空白处取消选中
                SelectShapeVMManager.CurrentSelectShapeVMs.Clear();
            }
        }
    }
}
