/*
 * Four alignment values; None is 0, the unset default.
 */
namespace Dalronia.Xml.Css
{
  internal enum Alignment2 { None, Start, End, Center }
}
