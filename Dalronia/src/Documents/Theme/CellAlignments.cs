namespace Dalronia.Documents.Theme
{
  /// <summary>
  /// Both is 10, the highest value, even though it is listed first. Values 1 to 9 follow the order
  /// of the names.
  /// </summary>
  internal enum CellAlign { Both = 10, Center = 1, Distribute = 2, HighKashida = 3, Left = 4, LowKashida = 5, MediumKashida = 6, NumTab = 7, Right = 8, ThaiDistribute = 9 }
  /// <summary>
  /// A cell's text direction (Keys.Overflow). The Word style reader casts the value code, which for a
  /// text direction is that of Attributes.TextDirection (btLr 1, lrTb 2, tbRl 5); the workbook sets it
  /// from the cell's rotation. Rotate90 reads bottom to top, RotateMinus90 top to bottom. No reader in
  /// the files gives Exact.
  /// </summary>
  internal enum CellPadding { Top = 1, Left = 2, Bottom = 3, Right = 4, Start = 5, End = 6, Horizontal = 2, Rotate90 = 1, RotateMinus90 = 5, Exact = 7 }
  internal enum VerticalAlign { Both = 4, Bottom = 1, Center = 2, Top = 3 }
}
