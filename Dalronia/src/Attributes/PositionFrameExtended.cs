namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents the frame that text is aligned relative to, including character extents.
  /// </summary>
  internal class PositionFrameExtended : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s) & constant(s)

    /// <summary>
    /// Shape text will be aligned relative to the character extents.
    /// </summary>
    public const Int32 Char = 0;

    /// <summary>
    /// Shape text will be aligned relative to the available height within the margin.
    /// </summary>
    public const Int32 Margin = 1;

    /// <summary>
    /// Shape text will be aligned relative to the physical page.
    /// </summary>
    public const Int32 Page = 2;

    /// <summary>
    /// Shape text will be aligned relative to the text extents.
    /// </summary>
    public const Int32 Text = 3;

    /// <summary>
    /// Position frame values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Char, "char",
      (Int32) Margin, "margin",
      (Int32) Page, "page",
      (Int32) Text, "text"
    );

    #endregion enum(s) & constant(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public PositionFrameExtended() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal PositionFrameExtended(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// Adds "char" as 0, which shifts the others: "margin" is 1, "page" 2 and "text" 3.
    /// PositionFrame gives 3, 1 and 2 for the same keywords, so a stored number must be read with
    /// the parser that produced it.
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
