/*
 * Supplies the four-line shape's smart icon glyph and inherits everything else from ShapeBaseVM.
 */
namespace DalviTra
{
    public class FourLineShapeVM : ShapeBaseVM
    {
        public override string SmartIcon
        {
            get
            {
                return "\uE687";
            }
        }
    }

}
