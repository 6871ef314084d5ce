/*
 * Adds rotation, scale, border and fill settings to ShapeStyle, and derives centre coordinates
 * from the box position and size. Every setter goes through Set, and CopyStyleTo carries these
 * values over to a copy.
 */
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 元素的旋转、缩放、边框和填充（几何元素用）
    /// </summary>
    public partial class ShapeStyle
    {
        private double rotation;
        /// <summary>
        /// 绕中心旋转的角度
        /// </summary>
        public double Rotation { get { return rotation; } set { Set(ref rotation, value); } }

        /// <summary>
        /// Starts at 1, so a new style is unscaled; rotation starts at 0.
        /// </summary>
        private double scaleRatio = 1;
        /// <summary>
        /// 绕中心缩放的比例
        /// </summary>
        public double ScaleRatio { get { return scaleRatio; } set { Set(ref scaleRatio, value); } }

        /// <summary>
        /// 中心在页面上的位置
        /// </summary>
        public double CenterX { get { return X + Width / 2; } }
        /// <summary>
        /// Example: Y = 40 and Height = 30 give CenterY = 55.
        /// </summary>
        public double CenterY { get { return Y + Height / 2; } }

        private bool isUseBorder = true;
        public bool IsUseBorder { get { return isUseBorder; } set { Set(ref isUseBorder, value); } }

        private double borderThickness = 1;
        public double BorderThickness { get { return borderThickness; } set { Set(ref borderThickness, value); } }

        private string borderColor = "#FF000000";
        public string BorderColor { get { return borderColor; } set { Set(ref borderColor, value); } }

        private string background = "#01FFFFFF";
        public string Background { get { return background; } set { Set(ref background, value); } }

        // 副本（撤销记录）也带上这些值
        private void CopyStyleTo(ShapeStyle copy)
        {
            // Each value is assigned through the copy's property setter rather than its field.
            copy.Rotation = Rotation;
            copy.ScaleRatio = ScaleRatio;
            copy.IsUseBorder = IsUseBorder;
            copy.BorderThickness = BorderThickness;
            copy.BorderColor = BorderColor;
            copy.Background = Background;
        }

        public void SetRect(Rect rect)
        {
            // Unpacks the Rect into the four-value SetRect overload as X, Y, Width and Height.
            SetRect(rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}
