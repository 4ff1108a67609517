/*
 * Nested enum with four edge names: Begin, Inner, End and Trailing.
 */
namespace Dalronia.Formatting.Layout
{
    internal partial class Area
    {
        public enum Edge
        {
            Begin,
            Inner,
            End,
            Trailing,
        }
    }
}
