/*
 * Keeps a shape view model's selection state and the show flags of its ten selection-frame
 * handles, and offers empty hooks that subclasses override for deselection and for size or scale
 * changes.
 */
using System.Linq;
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 元素VM的选中状态和选中框的拖动点
    /// </summary>
    public partial class ShapeBaseVM
    {
        // 用时才创建（字段不写Visibility类型，VM不显示界面时不需要PresentationCore）
        private object thumbVisibilities;
        /// <summary>
        /// 选中框的10个拖动点是否显示
        /// </summary>
        public Visibility[] ThumbVisibilities
        {
            // The all-Visible ten-element array is created on first read and the same array is
            // returned afterwards, so a caller hides a handle by writing an element; such writes
            // raise no change notification.
            get { return (Visibility[])(thumbVisibilities ?? (thumbVisibilities = Enumerable.Repeat(Visibility.Visible, 10).ToArray())); }
        }

        private bool ifSelect;
        public bool IfSelect
        {
            get { return ifSelect; }
            set { Set(ref ifSelect, value); }
        }

        /// <summary>
        /// 不在播放状态时可编辑
        /// </summary>
        public bool IfCanUse
        {
            get { return !IfPlayingState; }
        }

        /// <summary>
        /// 取消选中后
        /// </summary>
        public virtual void OnUnSelected()
        {
        }

        /// <summary>
        /// 大小或缩放改变后
        /// </summary>
        public virtual void SizeOrScaleChanged()
        {
        }
    }
}
