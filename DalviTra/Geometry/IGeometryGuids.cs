/*
 * Contract through which callers work with any guide-bearing shape style: the guide list, the
 * selected guide, snapping, adding guides, and rebuilding or clearing a guide's crossing angles.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 带引导线的几何形状扩展样式
    /// </summary>
    public interface IGeometryGuids
    {
        ObservableCollection<GeometryGuideModel> Guides { get; }

        GeometryGuideModel currentSelectGuide { get; set; }

        // 吸附到形状的顶点或边上
        Point Attach(Point point);

        void AddGuide(GeometryGuideModel guide);

        void SetGuidAngles(GeometryGuideModel guide);

        void ClearAnglesReletedToGuides(GeometryGuideModel guide);
    }
}
