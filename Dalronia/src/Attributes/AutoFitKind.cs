namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents a value given as "auto" or as a colour.
  /// </summary>
  internal class AutoFitKind : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// Specifies that the value is chosen automatically.
    /// </summary>
    public const Int32 Auto = 1;

    /// <summary>
    /// Automatic values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable((Int32) Auto, "auto");

    #endregion enum(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public AutoFitKind() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal AutoFitKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// The keyword is tried before colours, so "auto" always stores Auto (1) even if the colour
    /// table had such a name. Any other text falls through to the colour table.
    /// </summary>
    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      if (
           !TryParseKeyword(context, node, valueTable)
           && !TryParseColor(context, node, Dalronia.Xml.Css.ColorTable.Colors)
         )
      {
        // Reached only when the text is neither "auto" nor a known colour.
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
