/*
 * Selector types: a matcher interface exposing its token kind, match flags, token kinds, and
 * string match modes.
 */
namespace Dalronia.Xml.Css
{
  internal interface IContentMatcher
  {
    TokenKind Kind { get; }
    bool Matches(IXmlNode node);
  }
  /// <summary>
  /// None is the bit 0x1, not zero, so a value of 0 carries none of these named flags.
  /// </summary>
  [System.Flags]
  internal enum MatchFlags { None = 0x1, FirstLine = 0x2, After = 0x4, Before = 0x8, FirstLetter = 0x10, Dynamic = 0x20 }
  internal enum TokenKind
  {
    Universal, Type, Attribute, Class, Id, PseudoClass, Lang, AltLink,
    NthPseudoClass, PseudoElement, Negation, Combinator, Sequence
  }
  internal enum RangeKind { None, Tag, Any }
  internal enum StringMatch { Exists, Exact, Includes, DashMatch, StartsWith, EndsWith, Contains }
}
