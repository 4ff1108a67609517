namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents a comparison operator.
  /// </summary>
  internal class ComparisonOperator4 : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s) & constant(s)

    /// <summary>
    /// Equal to the specified compare value.
    /// </summary>
    public const Int32 Equal = 0;

    /// <summary>
    /// Greater than the specified compare value.
    /// </summary>
    public const Int32 GreaterThan = 1;

    /// <summary>
    /// Greater than or equal to the specified compare value.
    /// </summary>
    public const Int32 GreaterThanOrEqual = 2;

    /// <summary>
    /// Less than the specified compare value.
    /// </summary>
    public const Int32 LessThan = 3;

    /// <summary>
    /// Less than or equal to the specified compare value.
    /// </summary>
    public const Int32 LessThanOrEqual = 4;

    /// <summary>
    /// Not equal to the specified compare value.
    /// </summary>
    public const Int32 NotEqual = 5;

    /// <summary>
    /// Comparison values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Equal, "equ",
      (Int32) GreaterThan, "gt",
      (Int32) GreaterThanOrEqual, "gte",
      (Int32) LessThan, "lt",
      (Int32) LessThanOrEqual, "lte",
      (Int32) NotEqual, "neq"
    );

    #endregion enum(s) & constant(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public ComparisonOperator4() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal ComparisonOperator4(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// Maps the six short operator keywords to 0 to 5. Equal is "equ", not "eq", and not-equal is
    /// "neq", so "eq" or "ne" are unknown values. The stored number is an operator code, not a
    /// comparison result.
    /// </summary>
    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      if (!TryParseKeyword(context, node, valueTable))
      {
        // Unmatched text is reported and no operator is stored.
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
