/*
 * Routes input on ContentCanvas to the shared PolygonCreateVM: presses add vertices and moves
 * update the preview. Ctrl+Z sends WindowMessageType.Close, which the VM treats as removing its
 * last vertex. A press focuses and captures the canvas so key events reach it and moves keep
 * arriving outside it; any visibility change releases the capture.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalviTra
{
    /// <summary>
    /// PolygonCreateView.xaml 的交互逻辑
    /// </summary>
    public partial class PolygonCreateView : UserControl
    {
        private PolygonCreateVM vm;

        public PolygonCreateView()
        {
            InitializeComponent();
            this.DataContext = PolygonCreateVM.Instance;
            this.Loaded += (object sender, RoutedEventArgs e) =>
            {
                // vm is assigned only on Loaded, so the mouse handlers depend on Loaded having
                // run.
                this.vm = this.DataContext as PolygonCreateVM;
                this.Cursor = BitmapCursor.CreateBmpCursor("pack://application:,,,/DalviTra.Resource;component/Resource/Image/Prepare/Attribute/GeometryPolygon/guidePen.png");
            };
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Focus is needed for ContentCanvas_PreviewKeyDown to receive Ctrl+Z.
            this.ContentCanvas.Focus();
            if (!this.ContentCanvas.IsMouseCaptured)
            {
                this.ContentCanvas.CaptureMouse();
            }
            vm.AddPoint();
            e.Handled = true;
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            vm.MovePoint(Mouse.GetPosition(this.ContentCanvas));
            e.Handled = true;
        }

        private void ContentCanvas_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift+Z does not count as undo.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control && e.Key == Key.Z)
            {
                global::MessengerHelper.Send(WindowMessageType.Close, null);
                e.Handled = true;
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsVisibleChanged fires both when the view is shown and when it is hidden, so capture
            // is dropped either way.
            if (this.ContentCanvas.IsMouseCaptured)
            {
                this.ContentCanvas.ReleaseMouseCapture();
            }
        }
    }
}
