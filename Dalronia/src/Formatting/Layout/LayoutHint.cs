/*
 * Wraps one int count in a class, so code can share and update it by reference.
 */
namespace Dalronia.Formatting.Layout
{
    internal class LayoutHint
    {
        internal int count;
    }
}
