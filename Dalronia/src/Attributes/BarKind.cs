/*
 * Turns a bar kind keyword into one of four codes: "bar" 0, "lin" 1, "noBar" 2 and "skw" 3. Parse
 * consults only this table, and a value that matches none of the entries is passed to
 * ReportUnknownValue.
 */
namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents a bar kind attribute value.
  /// </summary>
  internal class BarKind : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s) & constant(s)

    /// <summary>
    /// Bar.
    /// </summary>
    public const Int32 Bar = 0;

    /// <summary>
    /// Line.
    /// </summary>
    public const Int32 Line = 1;

    /// <summary>
    /// No bar.
    /// </summary>
    public const Int32 NoBar = 2;

    /// <summary>
    /// Skewed.
    /// </summary>
    public const Int32 Skew = 3;

    /// <summary>
    /// Bar kind values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Bar, "bar",
      (Int32) Line, "lin",
      (Int32) NoBar, "noBar",
      (Int32) Skew, "skw"
    );

    #endregion enum(s) & constant(s)

    #region Constructor(s)

    public BarKind() {}

    internal BarKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      // The keys are the shortened spellings "lin" and "skw", not the constant names; editing a
      // key changes which input is accepted without changing the code stored for it.
      if (!TryParseKeyword(context, node, valueTable))
      {
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
