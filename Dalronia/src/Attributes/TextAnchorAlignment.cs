namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents the alignment of an object.
  /// </summary>
  internal class TextAnchorAlignment : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// Align to the bottom.
    /// </summary>
    public const Int32 Bottom = 0;

    /// <summary>
    /// Align to the center.
    /// </summary>
    public const Int32 Center = 1;

    /// <summary>
    /// Align to the left.
    /// </summary>
    public const Int32 Left = 2;

    /// <summary>
    /// Align to the middle.
    /// </summary>
    public const Int32 Middle = 3;

    /// <summary>
    /// Align to the right.
    /// </summary>
    public const Int32 Right = 4;

    /// <summary>
    /// Align to the top.
    /// </summary>
    public const Int32 Top = 5;

    /// <summary>
    /// Alignment values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Bottom, "bottom",
      (Int32) Center, "center",
      (Int32) Left, "left",
      (Int32) Middle, "middle",
      (Int32) Right, "right",
      (Int32) Top, "top"
    );

    #endregion enum(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public TextAnchorAlignment() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal TextAnchorAlignment(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// Both "center" (1) and "middle" (3) are accepted and stored as different numbers, so code
    /// checking for centring must test both. Values 0 to 5 follow alphabetical keyword order, so
    /// they do not group into horizontal and vertical ranges.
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
