/*
 * Three border modes numbered 0 to 2; None is the default.
 */
namespace Dalronia.Xml.Css
{
  internal enum BorderMode { None, Border, Padding }
}
