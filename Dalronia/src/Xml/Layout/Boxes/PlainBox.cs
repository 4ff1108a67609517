/*
 * Layout box with no behavior of its own; it keeps LayoutBox's empty Format and Draw.
 */
namespace Dalronia.Xml.Layout.Boxes
{
    internal class PlainBox : LayoutBox
    {
        public PlainBox(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }
    }
}
