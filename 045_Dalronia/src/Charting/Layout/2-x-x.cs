namespace Dalronia.Charting.Layout
{
  internal enum PaintMode { Default, Black, Stretch, Center }
  internal enum AlignMode { Default, Filled }
  internal enum TextMode { Default, Line, Smooth, Markers }
}
