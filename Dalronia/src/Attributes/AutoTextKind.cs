/*
 * Maps an attribute value to one of two keyword codes, 0 for "autoText" and 1 for "text", and
 * reports any other value as unknown. No number or colour form is tried, so the value table is the
 * whole list of accepted inputs.
 */
namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents whether text is automatic or given.
  /// </summary>
  internal class AutoTextKind : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// Automatic text.
    /// </summary>
    public const Int32 AutoText = 0;

    /// <summary>
    /// Given text.
    /// </summary>
    public const Int32 Text = 1;

    /// <summary>
    /// Text kind values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) AutoText, "autoText",
      (Int32) Text, "text"
    );

    #endregion enum(s)

    #region Constructor(s)

    public AutoTextKind() {}

    /// <summary>
    /// Passes the element and attribute tags through to the base parser unchanged.
    /// </summary>
    internal AutoTextKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      if (!TryParseKeyword(context, node, valueTable))
      {
        // Reached only when the keyword lookup fails; the node, line information and parse context
        // are all forwarded with the report.
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
