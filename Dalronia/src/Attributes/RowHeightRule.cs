namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents the rule on how the height of a row is specified.
  /// </summary>
  internal class RowHeightRule : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s) & constant(s)

    /// <summary>
    /// The height of the row should be at least the specified value.
    /// </summary>
    public const Int32 AtLeast = 1;

    /// <summary>
    /// Automatically determine the height of the row.
    /// </summary>
    public const Int32 Auto = 2;

    /// <summary>
    /// The height of the row is exactly the specified value.
    /// </summary>
    public const Int32 Exact = 3;

    /// <summary>
    /// Table row height values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) AtLeast, "atLeast",
      (Int32) Auto, "auto",
      (Int32) Exact, "exact"
    );

    #endregion enum(s) & constant(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public RowHeightRule() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal RowHeightRule(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// Stores 1 to 3 and never 0, so a zero value cannot mean any rule read from this attribute.
    /// "atLeast" gives 1, "auto" 2 and "exact" 3.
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
