/*
 * Nested enum naming three positions along an axis: Start, Middle and Finish.
 */
namespace Dalronia.Formatting.Layout
{
    internal partial class Area
    {
        public enum AxisAlignment
        {
            Start,
            Middle,
            Finish,
        }
    }
}
