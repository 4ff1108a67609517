namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents the available configurations for stacked and 100% stacked charts.
  /// </summary>
  internal class ChartGroupingKind : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s) & constant(s)

    /// <summary>
    /// Specifies that values are arranged 100% stacked.
    /// </summary>
    public const Int32 PercentStacked = 0;

    /// <summary>
    /// Specifies that values are stacked on top of one another.
    /// </summary>
    public const Int32 Stacked = 1;

    /// <summary>
    /// Specifies that values are displayed as standard.
    /// </summary>
    public const Int32 Standard = 2;

    /// <summary>
    /// Chart grouping values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) PercentStacked, "percentStacked",
      (Int32) Stacked, "stacked",
      (Int32) Standard, "standard"
    );

    #endregion enum(s) & constant(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public ChartGroupingKind() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal ChartGroupingKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// "percentStacked" stores 0 and "standard" stores 2, so 0 is not the plain unstacked grouping.
    /// Callers must compare against the constants rather than assume 0 is the default.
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
