namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents the available paragraph alignment options, which rule how text aligns
  /// between the document's margins.
  /// </summary>
  internal class JustificationMode : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// All lines of this paragraph (except the last line) shall be expanded so that both
    /// the left and right edges of the text touch the current text margins.
    /// </summary>
    public const Int32 Both = 10;

    /// <summary>
    /// All lines of this paragraph shall be centered between the current text margins.
    /// </summary>
    public const Int32 Center = 1;

    /// <summary>
    /// The lines of this paragraph (except the last line) shall be spaced out such that both
    /// the left and right edges of the text extents touch the current left and right text
    /// margins.
    /// </summary>
    public const Int32 Distribute = 2;

    /// <summary>
    /// This value specifies that the lines shall be justified based on the highest character
    /// compression allotted.
    /// </summary>
    public const Int32 HighKashida = 3;

    /// <summary>
    /// All lines of this paragraph shall be aligned to the left text margin.
    /// </summary>
    public const Int32 Left = 4;

    /// <summary>
    /// This value specifies that the lines shall be justified based on the lowest
    /// compression allotted.
    /// </summary>
    public const Int32 LowKashida = 5;

    /// <summary>
    /// This value specifies that the lines shall be justified based on the medium character
    /// compression allotted.
    /// </summary>
    public const Int32 MediumKashida = 6;

    /// <summary>
    /// Alignment to a numeric tab.
    /// </summary>
    public const Int32 NumTab = 7;

    /// <summary>
    /// All lines of this paragraph shall be aligned to the right text margin.
    /// </summary>
    public const Int32 Right = 8;

    /// <summary>
    /// All lines of this paragraph (except the last line) shall be distributed using Thai
    /// distribution.
    /// </summary>
    public const Int32 ThaiDistribute = 9;

    /// <summary>
    /// Paragraph justification values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Both, "both",
      (Int32) Center, "center",
      (Int32) Distribute, "distribute",
      (Int32) HighKashida, "highKashida",
      (Int32) Left, "left",
      (Int32) LowKashida, "lowKashida",
      (Int32) MediumKashida, "mediumKashida",
      (Int32) NumTab, "numTab",
      (Int32) Right, "right",
      (Int32) ThaiDistribute, "thaiDistribute"
    );

    #endregion enum(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public JustificationMode() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal JustificationMode(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// Both is 10 rather than 0, and 0 is never stored; the other nine keywords take 1 to 9 in
    /// alphabetical order. A zero value therefore never means any alignment read here. The three
    /// kashida levels are separate keywords storing 3, 5 and 6, which are not adjacent, so they
    /// cannot be tested as one range. "left" stores 4 here but 6 in CellHorizontalAlignment and 2
    /// in TextAnchorAlignment.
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
