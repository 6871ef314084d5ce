/*
 * Forwards mouse input over ContentCanvas to the shared GeometryGuideAddVM: moves update the
 * snapped preview point and presses add the first or the closing point.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace DalviTra
{
    /// <summary>
    /// GeometryGuideAddView.xaml 的交互逻辑
    /// </summary>
    public partial class GeometryGuideAddView : UserControl
    {
        private GeometryGuideAddVM vm;

        public GeometryGuideAddView()
        {
            InitializeComponent();
            // Both the binding and the handlers use the instance that exists at construction time;
            // a VM constructed later would replace Instance without being picked up here.
            this.DataContext = GeometryGuideAddVM.Instance;
            this.vm = GeometryGuideAddVM.Instance;
            this.Loaded += (object sender, System.Windows.RoutedEventArgs e) =>
            {
                this.Cursor = BitmapCursor.CreateBmpCursor("pack://application:,,,/DalviTra.Resource;component/Resource/Image/Prepare/Attribute/GeometryPolygon/guidePen.png");
            };
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            vm.AddPoint();
            // Marking the press handled stops parent handlers that ignore handled events from also
            // reacting to it.
            e.Handled = true;
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Positions are taken relative to ContentCanvas, the same space in which MovePoint
            // subtracts shapeStyle.X/Y.
            vm.MovePoint(Mouse.GetPosition(this.ContentCanvas));
            e.Handled = true;
        }
    }
}
