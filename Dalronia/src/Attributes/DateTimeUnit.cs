namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents a date and time unit.
  /// </summary>
  internal class DateTimeUnit : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// Days.
    /// </summary>
    public const Int32 Days = 0;

    /// <summary>
    /// Hours.
    /// </summary>
    public const Int32 Hours = 1;

    /// <summary>
    /// Minutes.
    /// </summary>
    public const Int32 Minutes = 2;

    /// <summary>
    /// Months.
    /// </summary>
    public const Int32 Months = 3;

    /// <summary>
    /// Quarters.
    /// </summary>
    public const Int32 Quarters = 4;

    /// <summary>
    /// Range.
    /// </summary>
    public const Int32 Range = 5;

    /// <summary>
    /// Seconds.
    /// </summary>
    public const Int32 Seconds = 6;

    /// <summary>
    /// Years.
    /// </summary>
    public const Int32 Years = 7;

    /// <summary>
    /// Date and time unit values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Days, "days",
      (Int32) Hours, "hours",
      (Int32) Minutes, "minutes",
      (Int32) Months, "months",
      (Int32) Quarters, "quarters",
      (Int32) Range, "range",
      (Int32) Seconds, "seconds",
      (Int32) Years, "years"
    );

    #endregion enum(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public DateTimeUnit() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal DateTimeUnit(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// Keywords are plural, so "days" gives 0 but "day" is unknown. Values 0 to 7 follow the
    /// alphabetical keyword order, which puts "range" (5) between quarters and seconds; the number
    /// says nothing about unit size.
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
