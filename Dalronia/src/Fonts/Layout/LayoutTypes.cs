/*
 * Declares a per-font callback delegate and the font loading modes.
 */
namespace Dalronia.Fonts.Layout
{
    internal delegate bool FontVisitor(Font info);

    internal enum LoadMode : int
    {
        OnDemand = 0,
        Full = 1,
        Default = 2,
        Strict = 3,
    }
}
