/*
 * Two enums; FontSize has no zero, so an unset value matches no name.
 */
namespace Dalronia.Layout.Formatting
{
  internal enum ColorMode { Break, Column, Section, Page }
  internal enum FontSize { Document2 = 3, Paragraph = 1, Run = 2 }
}
