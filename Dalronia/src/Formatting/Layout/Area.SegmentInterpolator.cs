/*
 * Declares a private delegate that combines two border segments and their bounds, given an index,
 * into a per-side segment set.
 */
namespace Dalronia.Formatting.Layout
{
    internal partial class Area
    {
        private delegate SideSet<BorderDrawing.BorderSegment> SegmentInterpolator(BorderDrawing.BorderSegment first, BorderDrawing.BorderSegment second, Bounds firstBounds, Bounds secondBounds, int index);
    }
}
