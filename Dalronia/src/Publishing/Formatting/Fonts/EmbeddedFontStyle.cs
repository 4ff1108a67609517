/*
 * Style flags where BoldItalic, 3, equals Bold | Italic; Normal is zero.
 */
namespace Dalronia.Publishing.Formatting.Fonts
{
  [System.Flags]
  internal enum EmbeddedFontStyle
  {
    Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3
  }
}
