/*
 * Parses a rotation direction from "ccw", stored as 0, or "cw", stored as 1, and reports every
 * other attribute value as unknown. Only the abbreviated keywords are in the table, and Parse does
 * nothing beyond that single lookup.
 */
namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents a rotation direction.
  /// </summary>
  internal class RotationDirection : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// Counter clockwise.
    /// </summary>
    public const Int32 CounterClockwise = 0;

    /// <summary>
    /// Clockwise.
    /// </summary>
    public const Int32 Clockwise = 1;

    /// <summary>
    /// Rotation direction values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) CounterClockwise, "ccw",
      (Int32) Clockwise, "cw"
    );

    #endregion enum(s)

    #region Constructor(s)

    public RotationDirection() {}

    /// <summary>
    /// Forwards both tags to the base parser unchanged.
    /// </summary>
    internal RotationDirection(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      // CounterClockwise is 0, so a rotation direction code of zero means "ccw", not the clockwise
      // case.
      if (!TryParseKeyword(context, node, valueTable))
      {
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
