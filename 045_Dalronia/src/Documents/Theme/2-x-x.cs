namespace Dalronia.Documents.Theme
{
  /// <summary>
  /// Both is 10, the highest value, even though it is listed first. Values 1 to 9 follow the order
  /// of the names.
  /// </summary>
  internal enum CellAlign { Both = 10, Center = 1, Distribute = 2, HighKashida = 3, Left = 4, LowKashida = 5, MediumKashida = 6, NumTab = 7, Right = 8, ThaiDistribute = 9 }
  internal enum CellPadding { Top = 1, Left = 2, Bottom = 3, Right = 4, Start = 5, End = 6 }
  internal enum VerticalAlign { Both = 4, Bottom = 1, Center = 2, Top = 3 }
}
