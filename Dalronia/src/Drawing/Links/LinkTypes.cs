/*
 * Declares small link drawing types: holders for a navigation element and for placed content, and
 * a set of text style flags.
 */
namespace Dalronia.Drawing.Links
{
    internal interface IElementHolder
    {
        NavigationItem Element { get; }
    }

    [System.Flags]
    internal enum TextStyle : int
    {
        Normal = 0,
        Italic = 1,
        Bold = 2,
        /// <summary>
        /// BoldItalic is Italic | Bold (1 | 2 = 3), so a HasFlag test for either bit finds it.
        /// </summary>
        BoldItalic = 3,
    }

    internal interface IPlacedContent
    {
        IQuadrilateral Position { get; }

        Dalronia.Drawing.OptionalContent.IContentVisibility OptionalContent { get; }

        Dalronia.Publisher.Input.IInputTarget Target { get; }
    }
}
