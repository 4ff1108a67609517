/*
 * Declares a public delegate that maps an area, a position and a writing orientation to a new
 * position.
 */
namespace Dalronia.Formatting.Layout
{
    internal partial class Area
    {
        public delegate Vector2D PositionDelegate(Area area, Vector2D position, WritingOrientation current);
    }
}
