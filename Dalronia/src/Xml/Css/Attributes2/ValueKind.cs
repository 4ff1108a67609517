/*
 * Values start at 2 (None), so 0 and 1 match no member.
 */
namespace Dalronia.Xml.Css.Attributes2
{
  internal enum ValueKind
  {
    None = 2, Disc, Circle, Square, Decimal, DecimalLeadingZero,
    LowerRoman, UpperRoman, LowerGreek, LowerLatin, UpperLatin, Armenian, Georgian, LowerAlpha, UpperAlpha
  }
}
