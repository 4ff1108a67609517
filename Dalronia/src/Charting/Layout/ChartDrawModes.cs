/*
 * Three chart layout enums, each starting at Default, numbered 0.
 */
namespace Dalronia.Charting.Layout
{
  internal enum PaintMode { Default, Black, Stretch, Center }
  internal enum AlignMode { Default, Filled, Lines }
  internal enum TextMode { Default, Line, Smooth, Markers, Filled }
}
