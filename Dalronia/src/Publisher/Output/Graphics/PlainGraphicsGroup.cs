/*
 * Subclass of GraphicsGroup that adds no members; it is built from a style exactly as its base is.
 */
namespace Dalronia.Publisher.Output.Graphics
{
    internal class PlainGraphicsGroup : GraphicsGroup
    {
        internal PlainGraphicsGroup( GraphicsStyle style ) : base( style ) { }
    }
}
