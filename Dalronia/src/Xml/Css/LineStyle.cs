/*
 * Content = 5 restates what implicit numbering already gives after Margin.
 */
namespace Dalronia.Xml.Css
{
  internal enum LineStyle { None, Border, Padding, Outline, Margin, Content = 5 }
}
