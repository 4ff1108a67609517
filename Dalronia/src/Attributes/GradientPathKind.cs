/*
 * Parses the kind of a gradient path from two keywords, "linear" giving 0 and "path" giving 1. Any
 * value outside the table is handed to ReportUnknownValue together with its node, line information
 * and XML context.
 */
namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents the kind of a gradient path.
  /// </summary>
  internal class GradientPathKind : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s) & constant(s)

    /// <summary>
    /// Linear gradient.
    /// </summary>
    public const Int32 Linear = 0;

    /// <summary>
    /// Path gradient.
    /// </summary>
    public const Int32 Path = 1;

    /// <summary>
    /// Gradient path values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Linear, "linear",
      (Int32) Path, "path"
    );

    #endregion enum(s) & constant(s)

    #region Constructor(s)

    public GradientPathKind() {}

    internal GradientPathKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      // The table holds exactly two entries, so adding a gradient kind means adding both a
      // constant and a matching keyword pair there.
      if (!TryParseKeyword(context, node, valueTable))
      {
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
