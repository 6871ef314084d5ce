/*
 * Holds one guide line of a geometry shape as bindable data: two endpoints, the angles found where
 * it crosses the shape's edges, and display settings. Only IsSelected, LineColor, LineThickness
 * and SelectedIndexGuideType raise change notifications; replacing Start, End or Angles raises
 * none.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;

namespace DalviTra
{
    /// <summary>
    /// 几何引导线，坐标为形状内部（未旋转、未缩放）坐标
    /// </summary>
    public class GeometryGuideModel : ObservableObject
    {
        /// <summary>
        /// Starts with fresh endpoints and an empty angle list, which SetGuidAngles on the owning
        /// style fills.
        /// </summary>
        public GeometryGuideModel()
        {
            Start = new DalviTraPoint();
            End = new DalviTraPoint();
            Angles = new ObservableCollection<GeometryAngleModel>();
        }

        public DalviTraPoint Start { get; set; }

        public DalviTraPoint End { get; set; }

        // 引导线与形状各边相交处的角
        public ObservableCollection<GeometryAngleModel> Angles { get; set; }

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set { Set(ref isSelected, value); }
        }

        /// <summary>
        /// Default colour is opaque black, written in #AARRGGBB form.
        /// </summary>
        private string lineColor = "#FF000000";
        public string LineColor
        {
            get { return lineColor; }
            set { Set(ref lineColor, value); }
        }

        private double lineThickness;
        public double LineThickness
        {
            get { return lineThickness; }
            set { Set(ref lineThickness, value); }
        }

        // BorderLinesPicker.BorderStyleList中的序号，0为不画线
        private int selectedIndexGuideType;
        public int SelectedIndexGuideType
        {
            get { return selectedIndexGuideType; }
            set { Set(ref selectedIndexGuideType, value); }
        }
    }
}
