namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents the frame that text is aligned relative to.
  /// </summary>
  internal class PositionFrame : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// This setting specifies that the shape text should be aligned relative to the
    /// margins of the shape.
    /// </summary>
    public const Int32 Margin = 3;

    /// <summary>
    /// This setting specifies that the shape text will be aligned relative to the physical
    /// page, disregarding the text body margins of the shape and using the page edges
    /// instead.
    /// </summary>
    public const Int32 Page = 1;

    /// <summary>
    /// This setting specifies that the shape text should be aligned relative to the actual
    /// text extents.
    /// </summary>
    public const Int32 Text = 2;

    /// <summary>
    /// Text alignment values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Margin, "margin",
      (Int32) Page, "page",
      (Int32) Text, "text"
    );

    #endregion enum(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public PositionFrame() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal PositionFrame(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// The stored numbers do not follow declaration order: "margin" is 3, "page" 1 and "text" 2,
    /// and 0 is never stored. These differ from the numbers in PositionFrameExtended for the same
    /// keywords, so values from the two parsers must not be mixed.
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
