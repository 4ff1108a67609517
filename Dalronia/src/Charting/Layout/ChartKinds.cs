/*
 * Three chart layout enums; StyleKind starts at Unknown, the others at Default, all zero.
 */
namespace Dalronia.Charting.Layout
{
  internal enum ValueMode { Default, Clustered, Percent, Stacked, Line }
  internal enum StyleKind { Unknown, Bar, Line, Axis, Column, Area, Bar2, Dot }
  internal enum BorderKind { Default, Vertical, Horizontal }
}
