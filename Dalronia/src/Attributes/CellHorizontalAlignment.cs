namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents the type of horizontal alignment for the cell.
  /// </summary>
  internal class CellHorizontalAlignment : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// The contents will be centered horizontally within the cell.
    /// </summary>
    public const Int32 Center = 8;

    /// <summary>
    /// Center across selection.
    /// </summary>
    public const Int32 CenterContinuous = 1;

    /// <summary>
    /// Evenly distributed across the column.
    /// </summary>
    public const Int32 Distributed = 2;

    /// <summary>
    /// Repeat the contents to fill the column completely, or left aligned as in General in
    /// case of text.
    /// </summary>
    public const Int32 Fill = 3;

    /// <summary>
    /// The alignment is a default alignment style based on the data type. Text values are
    /// aligned left and numbers are aligned right by default.
    /// </summary>
    public const Int32 General = 4;

    /// <summary>
    /// For values containing multiple lines (including during rendering), the contents will
    /// fill the cell vertically and justified horizontally.
    /// </summary>
    public const Int32 Justify = 5;

    /// <summary>
    /// The contents will be aligned at the left border of the cell.
    /// </summary>
    public const Int32 Left = 6;

    /// <summary>
    /// The contents will be aligned at the right border of the cell.
    /// </summary>
    public const Int32 Right = 7;

    /// <summary>
    /// Table alignment values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Center, "center",
      (Int32) CenterContinuous, "centerContinuous",
      (Int32) Distributed, "distributed",
      (Int32) Fill, "fill",
      (Int32) General, "general",
      (Int32) Justify, "justify",
      (Int32) Left, "left",
      (Int32) Right, "right"
    );

    #endregion enum(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public CellHorizontalAlignment() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal CellHorizontalAlignment(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// Center is 8, not 0, and 0 is never stored; the other seven keywords take 1 to 7 in
    /// alphabetical order. "center" and "centerContinuous" are separate whole keywords, so
    /// "centerContinuous" stores 1, not 8. These numbers differ from TextAnchorAlignment and
    /// JustificationMode for the same words, so "left" gives 6 here but 2 and 4 there.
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
