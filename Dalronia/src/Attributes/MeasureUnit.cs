/*
 * Maps three short measure unit keywords to codes: "el" to 0, "lt" to 1 and "wd" to 2. Parse tries
 * no numeric form, so any value outside these keys is reported as unknown.
 */
namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents the unit a measure refers to.
  /// </summary>
  internal class MeasureUnit : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// Element.
    /// </summary>
    public const Int32 Element = 0;

    /// <summary>
    /// Line.
    /// </summary>
    public const Int32 Line = 1;

    /// <summary>
    /// Width.
    /// </summary>
    public const Int32 Width = 2;

    /// <summary>
    /// Measure unit values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Element, "el",
      (Int32) Line, "lt",
      (Int32) Width, "wd"
    );

    #endregion enum(s)

    #region Constructor(s)

    public MeasureUnit() {}

    /// <summary>
    /// Forwards the element and attribute tags to the base parser.
    /// </summary>
    internal MeasureUnit(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      // The Line constant is keyed as "lt", not "line"; keep the key and the constant in step when
      // either changes.
      if (!TryParseKeyword(context, node, valueTable))
      {
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
