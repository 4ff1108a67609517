namespace Dalronia.Xml.Css
{
  [System.Flags]
  internal enum RenderOptions
  {
    /// <summary>
    /// Bit flags for a property: how it is set (inherited, important, shorthand, computed), range
    /// limits (positive, non-negative) and the value types it accepts. A single property can
    /// combine several, for example Length | Percentage = 192.
    /// </summary>
    Inherited = 1, Important = 2, Shorthand = 4, Computed = 8, Positive = 16, NonNegative = 32,
    Percentage = 64, Length = 128, Number = 256, Integer = 512, Color = 1024, Uri = 2048,
    Keyword = 4096, String = 8192, Angle = 16384, Time = 32768, List = 65536,
    None = 0,
    /// <summary>Proportional lengths such as "2*" are accepted.</summary>
    Proportional = 131072,
    /// <summary>The node flag a border width's conditionality sets: the border reader's (Depth &amp; 2).</summary>
    BorderConditionality = 2,
    /// <summary>The node flag a space's conditionality sets: the margin reader's, which reads spaces (Depth &amp; 8).</summary>
    SpaceConditionality = 8
  }
}
