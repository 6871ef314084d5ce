/*
 * Lays out its items in a WrapPanel and shows each one as a QualityCourseItem whose properties
 * bind to the item's fields by name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalviTra
{
    /// <summary>
    /// 课件列表: 每个 CoursewareModel 显示为一个 QualityCourseItem, 自动换行
    /// </summary>
    public class CoursewareList : ItemsControl
    {
        public CoursewareList()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
            var item = new FrameworkElementFactory(typeof(QualityCourseItem));
            // Each tile takes 220 plus 8 on every side, 236 in all, so an 800-wide panel holds
            // three per row (708) before wrapping.
            item.SetValue(WidthProperty, 220.0);
            item.SetValue(MarginProperty, new Thickness(8));
            // Paths are resolved on each item's DataContext; a missing field leaves that property
            // at its default.
            item.SetBinding(QualityCourseItem.PreviewUrlProperty, new Binding("image_url"));
            item.SetBinding(QualityCourseItem.CoursewareIdProperty, new Binding("courseware_id"));
            item.SetBinding(QualityCourseItem.CoursewareNameProperty, new Binding("courseware_name"));
            item.SetBinding(QualityCourseItem.UserHeadUrlProperty, new Binding("user_head_url"));
            item.SetBinding(QualityCourseItem.UserNameProperty, new Binding("user_name"));
            item.SetBinding(QualityCourseItem.DownloadNumProperty, new Binding("download_num"));
            ItemTemplate = new DataTemplate { VisualTree = item };
        }
    }
}
