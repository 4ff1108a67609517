namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents the icon style of a conditional format.
  /// </summary>
  internal class IconSetName : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// Icon style of 3 arrows filled with three different colors.
    /// </summary>
    public const Int32 ThreeArrows = 0;

    /// <summary>
    /// Icon style of 3 gray arrows.
    /// </summary>
    public const Int32 ThreeArrowsGray = 1;

    /// <summary>
    /// Icon style of 3 flags.
    /// </summary>
    public const Int32 ThreeFlags = 2;

    /// <summary>
    /// Icon style of 3 tiered signs.
    /// </summary>
    public const Int32 ThreeSigns = 3;

    /// <summary>
    /// Icon style of 3 symbols.
    /// </summary>
    public const Int32 ThreeSymbols = 4;

    /// <summary>
    /// Icon style of 3 symbols, the circle is circled.
    /// </summary>
    public const Int32 ThreeSymbols2 = 5;

    /// <summary>
    /// Icon style of 3 traffic lights.
    /// </summary>
    public const Int32 ThreeTrafficLights1 = 6;

    /// <summary>
    /// Icon style of 3 dotted traffic lights.
    /// </summary>
    public const Int32 ThreeTrafficLights2 = 7;

    /// <summary>
    /// Icon style of 4 arrows.
    /// </summary>
    public const Int32 FourArrows = 8;

    /// <summary>
    /// Icon style of 4 gray arrows.
    /// </summary>
    public const Int32 FourArrowsGray = 9;

    /// <summary>
    /// Icon style of 4 rating bars.
    /// </summary>
    public const Int32 FourRating = 10;

    /// <summary>
    /// Icon style of 4 red to black.
    /// </summary>
    public const Int32 FourRedToBlack = 11;

    /// <summary>
    /// Icon style of 4 traffic lights.
    /// </summary>
    public const Int32 FourTrafficLights = 12;

    /// <summary>
    /// Icon style of 5 arrows.
    /// </summary>
    public const Int32 FiveArrows = 13;

    /// <summary>
    /// Icon style of 5 gray arrows.
    /// </summary>
    public const Int32 FiveArrowsGray = 14;

    /// <summary>
    /// Icon style of 5 quarters.
    /// </summary>
    public const Int32 FiveQuarters = 15;

    /// <summary>
    /// Icon style of 5 rating bars.
    /// </summary>
    public const Int32 FiveRating = 16;

    /// <summary>
    /// Icon set values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) ThreeArrows, "3Arrows",
      (Int32) ThreeArrowsGray, "3ArrowsGray",
      (Int32) ThreeFlags, "3Flags",
      (Int32) ThreeSigns, "3Signs",
      (Int32) ThreeSymbols, "3Symbols",
      (Int32) ThreeSymbols2, "3Symbols2",
      (Int32) ThreeTrafficLights1, "3TrafficLights1",
      (Int32) ThreeTrafficLights2, "3TrafficLights2",
      (Int32) FourArrows, "4Arrows",
      (Int32) FourArrowsGray, "4ArrowsGray",
      (Int32) FourRating, "4Rating",
      (Int32) FourRedToBlack, "4RedToBlack",
      (Int32) FourTrafficLights, "4TrafficLights",
      (Int32) FiveArrows, "5Arrows",
      (Int32) FiveArrowsGray, "5ArrowsGray",
      (Int32) FiveQuarters, "5Quarters",
      (Int32) FiveRating, "5Rating"
    );

    #endregion enum(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public IconSetName() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal IconSetName(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// Keywords begin with a digit, such as "3Arrows", and each is matched as a whole, so "3Arrows"
    /// and "3ArrowsGray" stay distinct. The icon count can be read from the range of the number: 0
    /// to 7 are three-icon sets, 8 to 12 four-icon sets and 13 to 16 five-icon sets. For example,
    /// "4Rating" gives 10, which is inside the 8 to 12 range. New sets must keep these ranges
    /// contiguous or that grouping stops holding. Numbered variants such as "3Symbols2" and
    /// "3TrafficLights1" must be spelled with their digit; "3TrafficLights" alone is unknown.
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
