namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents a position or count function kind.
  /// </summary>
  internal class PositionKind : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// Count.
    /// </summary>
    public const Int32 Count = 0;

    /// <summary>
    /// Depth.
    /// </summary>
    public const Int32 Depth = 1;

    /// <summary>
    /// Maximum depth.
    /// </summary>
    public const Int32 MaxDepth = 2;

    /// <summary>
    /// Position.
    /// </summary>
    public const Int32 Position = 3;

    /// <summary>
    /// Even position.
    /// </summary>
    public const Int32 PositionEven = 4;

    /// <summary>
    /// Odd position.
    /// </summary>
    public const Int32 PositionOdd = 5;

    /// <summary>
    /// Position in reverse order.
    /// </summary>
    public const Int32 ReversePosition = 6;

    /// <summary>
    /// Variable.
    /// </summary>
    public const Int32 Variable = 7;

    /// <summary>
    /// Position kind values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Count, "cnt",
      (Int32) Depth, "depth",
      (Int32) MaxDepth, "maxDepth",
      (Int32) Position, "pos",
      (Int32) PositionEven, "posEven",
      (Int32) PositionOdd, "posOdd",
      (Int32) ReversePosition, "revPos",
      (Int32) Variable, "var"
    );

    #endregion enum(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public PositionKind() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal PositionKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// Maps eight keywords to 0 to 7. "pos", "posEven" and "posOdd" are separate entries, each
    /// whole keyword being looked up on its own, so "posEven" gives 4 and not 3. Count is "cnt",
    /// not "count".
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
