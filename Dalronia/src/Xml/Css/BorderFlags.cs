namespace Dalronia.Xml.Css
{
  /// <summary>
  /// Bits 8 to 11 hold a category code, not independent flags, so Margin | Padding gives 0x300,
  /// which equals Border. Test a category with (value &amp; Mask) == code. A length's percentage
  /// base is passed as such a code OR-ed with a Side (FormattingNode.ResolveUnitLength).
  /// </summary>
  [System.Flags]
  internal enum BorderFlags
  {
    Unknown, Margin = 0x100, Padding = 0x200, Border = 0x300, Indent = 0x400, Background = 0x500,
    Font = 0x600, Text = 0x700, Color = 0x800, List = 0x900, Table = 0xA00, Page = 0xB00,
    /// <summary>
    /// Inherited sits above Mask, so it can be OR-ed onto any category code without changing it.
    /// </summary>
    Position = 0xC00, Mask = 0xF00, Inherited = 0x1000,
    /// <summary>Line height, under the name a baseline shift passes as its percentage base.</summary>
    LineHeight = Color
  }
}
