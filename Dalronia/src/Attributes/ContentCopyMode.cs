/*
 * Recognises three content copy keywords, "all" as 0, "none" as 1 and "rtf" as 2, and sends any
 * other attribute value to the unknown-value report. Only keywords are accepted, and Parse has a
 * single lookup step with no number or colour fallback.
 */
namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents which content is copied.
  /// </summary>
  internal class ContentCopyMode : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// All content.
    /// </summary>
    public const Int32 All = 0;

    /// <summary>
    /// No content.
    /// </summary>
    public const Int32 None = 1;

    /// <summary>
    /// RTF content.
    /// </summary>
    public const Int32 Rtf = 2;

    /// <summary>
    /// Content copy mode values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) All, "all",
      (Int32) None, "none",
      (Int32) Rtf, "rtf"
    );

    #endregion enum(s)

    #region Constructor(s)

    public ContentCopyMode() {}

    /// <summary>
    /// Forwards both tags to the base parser.
    /// </summary>
    internal ContentCopyMode(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      // None is the code 1, not 0, so a value of zero stands for "all".
      if (!TryParseKeyword(context, node, valueTable))
      {
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
