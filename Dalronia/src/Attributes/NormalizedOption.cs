namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents an option given as a number or as a keyword.
  /// </summary>
  internal class NormalizedOption : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s) & constant(s)

    /// <summary>
    /// Normal.
    /// </summary>
    public const Int32 Norm = 0;

    /// <summary>
    /// Reversed.
    /// </summary>
    public const Int32 Rev = 1;

    /// <summary>
    /// Left.
    /// </summary>
    public const Int32 Left = 2;

    /// <summary>
    /// Right.
    /// </summary>
    public const Int32 Right = 3;

    /// <summary>
    /// Hanging.
    /// </summary>
    public const Int32 Hang = 4;

    /// <summary>
    /// Standard.
    /// </summary>
    public const Int32 Std = 5;

    /// <summary>
    /// Initial.
    /// </summary>
    public const Int32 Init = 6;

    /// <summary>
    /// None.
    /// </summary>
    public const Int32 None = 7;

    /// <summary>
    /// One.
    /// </summary>
    public const Int32 One = 8;

    /// <summary>
    /// Branch.
    /// </summary>
    public const Int32 Branch = 9;

    /// <summary>
    /// Level.
    /// </summary>
    public const Int32 Level = 10;

    /// <summary>
    /// Center.
    /// </summary>
    public const Int32 Center = 11;

    /// <summary>
    /// Exact.
    /// </summary>
    public const Int32 Exact = 12;

    /// <summary>
    /// Relative.
    /// </summary>
    public const Int32 Relative = 13;

    /// <summary>
    /// True.
    /// </summary>
    public const Int32 True = 14;

    /// <summary>
    /// False.
    /// </summary>
    public const Int32 False = 15;

    /// <summary>
    /// Option values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Norm, "norm",
      (Int32) Rev, "rev",
      (Int32) Left, "l",
      (Int32) Right, "r",
      (Int32) Hang, "hang",
      (Int32) Std, "std",
      (Int32) Init, "init",
      (Int32) None, "none",
      (Int32) One, "one",
      (Int32) Branch, "branch",
      (Int32) Level, "lvl",
      (Int32) Center, "ctr",
      (Int32) Exact, "exact",
      (Int32) Relative, "rel",
      (Int32) False, "false", (Int32) False, "off", (Int32) False, "f", (Int32) False, "0",
      (Int32) False, "no",
      (Int32) True, "true", (Int32) True, "t", (Int32) True, "on", (Int32) True, "1",
      (Int32) True, "yes"
    );

    #endregion enum(s) & constant(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public NormalizedOption() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal NormalizedOption(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// Several spellings share one number: "false", "off", "f", "0" and "no" all store 15, while
    /// "true", "t", "on", "1" and "yes" all store 14.
    /// </summary>
    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      // Order matters. A plain number is tried first, so text such as "0" or "1" is taken as a
      // unitless number before the keyword table is reached, and the table's "0" and "1" entries
      // only apply if that first attempt declines them. Swapping the two calls would make "1"
      // store True (14) instead of a number.
      if (!
        (
          TryParseUnitless(context, node)
          || TryParseKeyword(context, node, valueTable)
        ))
      {
        // Reached only when the text is neither a unitless number nor any listed keyword; nothing
        // is stored.
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
