/*
 * Reads an indent kind keyword and stores one of five codes: "hang" 0, "init" 1, "l" 2, "r" 3 and
 * "std" 4. Parse has one path, a keyword lookup in valueTable, and reports the value as unknown
 * when that lookup fails.
 */
namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents an indent kind.
  /// </summary>
  internal class IndentKind : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s) & constant(s)

    /// <summary>
    /// Hanging.
    /// </summary>
    public const Int32 Hang = 0;

    /// <summary>
    /// Initial.
    /// </summary>
    public const Int32 Init = 1;

    /// <summary>
    /// Left.
    /// </summary>
    public const Int32 Left = 2;

    /// <summary>
    /// Right.
    /// </summary>
    public const Int32 Right = 3;

    /// <summary>
    /// Standard.
    /// </summary>
    public const Int32 Std = 4;

    /// <summary>
    /// Indent values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Hang, "hang",
      (Int32) Init, "init",
      (Int32) Left, "l",
      (Int32) Right, "r",
      (Int32) Std, "std"
    );

    #endregion enum(s) & constant(s)

    #region Constructor(s)

    public IndentKind() {}

    /// <summary>
    /// Passes the tags on to the base parser unchanged.
    /// </summary>
    internal IndentKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      // Left and Right are keyed by the single letters "l" and "r", so the words "left" and
      // "right" are not entries of this table.
      if (!TryParseKeyword(context, node, valueTable))
      {
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
