/*
 * Observable point whose X and Y setters raise change notifications, so bound views follow it.
 */
using GalaSoft.MvvmLight;

namespace DalviTra
{
    /// <summary>
    /// 可通知的点（拖动时界面跟着刷新）
    /// </summary>
    public class DalviTraPoint : ObservableObject
    {
        public DalviTraPoint()
        {
        }

        public DalviTraPoint(double x, double y)
        {
            // Writes the fields directly, so the constructor raises no notification.
            this.x = x;
            this.y = y;
        }

        private double x;
        public double X
        {
            get { return x; }
            set { Set(ref x, value); }
        }

        private double y;
        public double Y
        {
            get { return y; }
            set { Set(ref y, value); }
        }
    }
}
