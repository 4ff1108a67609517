/*
 * Reads a compatibility version keyword into one of three codes: "v3" 0, "v3v4" 1 and "v4" 2. The
 * combined "v3v4" entry has its own code rather than being built from the other two, and any value
 * outside the table is reported as unknown.
 */
namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents a compatibility version.
  /// </summary>
  internal class SchemaVersion : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// Version 3.
    /// </summary>
    public const Int32 V3 = 0;

    /// <summary>
    /// Versions 3 and 4.
    /// </summary>
    public const Int32 V3V4 = 1;

    /// <summary>
    /// Version 4.
    /// </summary>
    public const Int32 V4 = 2;

    /// <summary>
    /// Version values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) V3, "v3",
      (Int32) V3V4, "v3v4",
      (Int32) V4, "v4"
    );

    #endregion enum(s)

    #region Constructor(s)

    public SchemaVersion() {}

    internal SchemaVersion(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      // Only keyword input is tried; a bare number such as "3" is not an entry here and falls
      // through to the report.
      if (!TryParseKeyword(context, node, valueTable))
      {
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
