/*
 * Adds nothing to LayoutBox, so formatting leaves its bounds and offset at their defaults.
 */
namespace Dalronia.Xml.Layout.Boxes
{
    internal class SpacerBox : LayoutBox
    {
        public SpacerBox(LayoutElement source, LayoutBox parent, HorizontalRowLayout context) : base(source, parent, context)
        {
        }
    }
}
