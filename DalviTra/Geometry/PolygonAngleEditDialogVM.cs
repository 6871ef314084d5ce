/*
 * Runs a single shared popup for editing a polygon's vertex angles. Show stores the callback,
 * captures the currently selected shape's polygon style and fills numbered items. The OK or Cancel
 * command then closes the popup and hands the edited angles (or null) plus that captured style to
 * the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using GalaSoft.MvvmLight.Command;

namespace DalviTra
{
    /// <summary>
    /// 多边形角度编辑：在anchor下方弹出各角的输入框，确定后回调新角度与当前多边形的扩展样式
    /// </summary>
    public class PolygonAngleEditDialogVM : BaseVM
    {
        private static PolygonAngleEditDialogVM instance;
        /// <summary>
        /// Created lazily on first use; all callers share this one instance and therefore one
        /// popup.
        /// </summary>
        public static PolygonAngleEditDialogVM Instance => instance ?? (instance = new PolygonAngleEditDialogVM());

        public class AngleItem
        {
            public int Index { get; set; }

            public int Angle { get; set; }
        }

        private Popup popup;
        private Action<bool, List<int>, GeometryPolygonExtStyle> doneAction;
        private GeometryPolygonExtStyle extStyle;

        private List<AngleItem> angles;
        public List<AngleItem> Angles
        {
            get { return angles; }
            set { Set(ref angles, value); }
        }

        RelayCommand okCommand;
        public RelayCommand OkCommand
        {
            get { return okCommand ?? (okCommand = new RelayCommand(() => Close(true))); }
        }

        RelayCommand cancelCommand;
        public RelayCommand CancelCommand
        {
            get { return cancelCommand ?? (cancelCommand = new RelayCommand(() => Close(false))); }
        }

        public void Show(List<int> angleList, FrameworkElement anchor, Action<bool, List<int>, GeometryPolygonExtStyle> done)
        {
            doneAction = done;
            // The as cast leaves extStyle null when the selected shape is not a polygon, and that
            // null is passed on to the callback.
            extStyle = SelectShapeVMManager.CurrentSelectShapeVM.Shape.extensionStyle as GeometryPolygonExtStyle;
            // Items are numbered from 1 for display; for example, [90, 45, 45] becomes items 1:90,
            // 2:45, 3:45.
            Angles = angleList.Select((a, i) => new AngleItem { Index = i + 1, Angle = a }).ToList();
            // The popup and its view are built once and reused; only the anchor changes per call.
            popup = popup ?? new Popup { StaysOpen = false, Placement = PlacementMode.Bottom, Child = new PolygonAngleEditDialogView { DataContext = this } };
            popup.PlacementTarget = anchor;
            popup.IsOpen = true;
        }

        private void Close(bool success)
        {
            popup.IsOpen = false;
            var done = doneAction;
            // The callback is cleared before it runs, so a second Close, or a Show started from
            // inside the callback, cannot trigger the old one again.
            doneAction = null;
            // On cancel the angle list is null.
            done?.Invoke(success, success ? Angles.Select(a => a.Angle).ToList() : null, extStyle);
        }
    }

    /// <summary>
    /// 编辑页面打开多边形角度编辑对话框
    /// </summary>
    public static class PolygonAngleEditDialogExtensions
    {
        public static void PolygonAngleEditDialogVMShow(this PrepareEditorVM prepareEditorVM, List<int> angles, FrameworkElement anchor, Action<bool, List<int>, GeometryPolygonExtStyle> done)
        {
            PolygonAngleEditDialogVM.Instance.Show(angles, anchor, done);
        }
    }
}
