namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents the types of consolidations which may be performed on data ranges.
  /// </summary>
  internal class SubtotalFunction : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// Averages values in the source ranges.
    /// </summary>
    public const Int32 Average = 0;

    /// <summary>
    /// Blank.
    /// </summary>
    public const Int32 Blank = 1;

    /// <summary>
    /// Counts values in the source ranges.
    /// </summary>
    public const Int32 Count = 2;

    /// <summary>
    /// Counts non-empty cells in the source ranges.
    /// </summary>
    public const Int32 CountA = 3;

    /// <summary>
    /// Data.
    /// </summary>
    public const Int32 Data = 4;

    /// <summary>
    /// Default function.
    /// </summary>
    public const Int32 Default = 5;

    /// <summary>
    /// Grand total.
    /// </summary>
    public const Int32 Grand = 6;

    /// <summary>
    /// Finds the greatest number (maximum) in the source ranges.
    /// </summary>
    public const Int32 Max = 7;

    /// <summary>
    /// Finds the smallest number (minimum) in the source ranges.
    /// </summary>
    public const Int32 Min = 8;

    /// <summary>
    /// Multiplies the source ranges.
    /// </summary>
    public const Int32 Product = 9;

    /// <summary>
    /// Returns a sample standard deviation from the source ranges.
    /// </summary>
    public const Int32 StdDev = 10;

    /// <summary>
    /// Returns a population standard deviation from the source ranges.
    /// </summary>
    public const Int32 StdDevP = 11;

    /// <summary>
    /// Sums the source ranges.
    /// </summary>
    public const Int32 Sum = 12;

    /// <summary>
    /// Returns a statistical variance for the source ranges.
    /// </summary>
    public const Int32 Variance = 13;

    /// <summary>
    /// Returns a statistical variance from a population for the source ranges.
    /// </summary>
    public const Int32 VarianceP = 14;

    /// <summary>
    /// Function values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Average, "avg",
      (Int32) Blank, "blank",
      (Int32) Count, "count",
      (Int32) CountA, "countA",
      (Int32) Data, "data",
      (Int32) Default, "default",
      (Int32) Grand, "grand",
      (Int32) Max, "max",
      (Int32) Min, "min",
      (Int32) Product, "product",
      (Int32) StdDev, "stdDev",
      (Int32) StdDevP, "stdDevP",
      (Int32) Sum, "sum",
      (Int32) Variance, "var",
      (Int32) VarianceP, "varP"
    );

    #endregion enum(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public SubtotalFunction() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal SubtotalFunction(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// Stores 0 to 14 in alphabetical keyword order. Average is "avg" and variance is "var";
    /// "average" and "variance" are unknown. Each keyword is matched whole, so "count" (2) and
    /// "countA" (3) stay separate, as do "stdDev" (10) and "stdDevP" (11) and "var" (13) and "varP"
    /// (14). "blank", "data", "default" and "grand" also store numbers, though they name no
    /// calculation, so callers that compute totals must handle them separately.
    /// </summary>
    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      if (!TryParseKeyword(context, node, valueTable))
      {
        // Unmatched text is reported and nothing is stored.
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
