namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents how a value is scaled.
  /// </summary>
  internal class ScaleMode : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s) & constant(s)

    /// <summary>
    /// Scale to the edge.
    /// </summary>
    public const Int32 Edge = 0;

    /// <summary>
    /// Scale by a factor.
    /// </summary>
    public const Int32 Factor = 1;

    /// <summary>
    /// Scale mode values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Edge, "edge",
      (Int32) Factor, "factor"
    );

    #endregion enum(s) & constant(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public ScaleMode() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal ScaleMode(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// Accepts only "edge" (0) and "factor" (1); the scale amount itself is not read by this
    /// parser.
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
