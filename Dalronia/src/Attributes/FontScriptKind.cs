namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents the script kinds a font can be selected for.
  /// </summary>
  internal class FontScriptKind : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// The complex script based font.
    /// </summary>
    public const Int32 Cs = 0;

    /// <summary>
    /// The default font.
    /// </summary>
    public const Int32 Default = 1;

    /// <summary>
    /// The East Asian font.
    /// </summary>
    public const Int32 EastAsia = 2;

    /// <summary>
    /// Font script values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Cs, "cs",
      (Int32) Default, "default",
      (Int32) EastAsia, "eastAsia"
    );

    #endregion enum(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public FontScriptKind() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal FontScriptKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// "cs" stores 0 and "default" stores 1, so 0 is not the default script. Callers must compare
    /// against the constants.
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
