/*
 * Four border styles numbered 0 to 3; None is the default.
 */
namespace Dalronia.Xml.Css
{
  internal enum BorderStyle { None, Solid, Dashed, Dotted }
}
