/*
 * Exported through MEF under the "IShapeManager" contract so a host can discover it at runtime. It
 * supplies the four-line shape's type tag, a fresh view model and view, and a starting shape for
 * drop creation.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace DalviTra
{
    [System.ComponentModel.Composition.Export("IShapeManager", typeof(IShapeManager))]
    public class FourLineShapeManager : IShapeManager, IShapeDropCreate
    {
        #region 生成和释放
        public ShapeType ShapeType
        {
            get
            {
                return ShapeType.FourLine;
            }
        }

        public List<string> GetUsedResources(Shape shape)
        {
            // Returns null rather than an empty list, so callers get no resource list for this
            // shape.
            return null;
        }
        public IShapeBaseVM CreateShapeVM()
        {
            return new FourLineShapeVM();
        }

        public UserControl CreateShapeView()
        {
            return new FourLineShapeView();
        }
        public bool IfSetLocation {  get { return true; } }

        #endregion

        public Shape CreateDefaultShape(ShapeButton shapeButton)
        {
            Shape master = Shape.BlankShape(ShapeType.FourLine);
            // The arguments evaluate to -150, -75, 300 and 150, so the first two are the negated
            // halves of the last two.
            master.shapeStyle.SetRect(-200 * 0.75, -100 * 0.75, 200 * 1.5, 100 * 1.5);


            return master;
        }
    }
}
