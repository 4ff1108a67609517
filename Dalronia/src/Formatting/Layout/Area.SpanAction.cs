/*
 * Delegate shape of DecorationPainter.PaintSpan: a span's start and end plus a skip flag.
 */
namespace Dalronia.Formatting.Layout
{
    internal partial class Area
    {
        private delegate void SpanAction(double start, double end, bool skip);
    }
}
