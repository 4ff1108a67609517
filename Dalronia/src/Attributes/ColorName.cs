namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents the HTML color names supported by most major HTML user agents (browsers,
  /// mail clients, etc). Colors and their exact color values are defined on http://www.w3.org/TR/REC-html40/types.html#h-6.5.2
  /// </summary>
  internal class ColorName : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s) & constant(s)

    /// <summary>
    /// Specifies the color black. Represented by the RGB hex color value: 000000.
    /// </summary>
    public const Int32 Black = 17;

    /// <summary>
    /// Specifies the color blue. Represented by the RGB hex color value: 0000FF.
    /// </summary>
    public const Int32 Blue = 1;

    /// <summary>
    /// Specifies the color cyan. Represented by the RGB hex color value: 00FFFF.
    /// </summary>
    public const Int32 Cyan = 2;

    /// <summary>
    /// Specifies the color dark blue. Represented by the RGB hex color value: 000080.
    /// </summary>
    public const Int32 DarkBlue = 3;

    /// <summary>
    /// Specifies the color dark cyan. Represented by the RGB hex color value: 008080.
    /// </summary>
    public const Int32 DarkCyan = 4;

    /// <summary>
    /// Specifies the color dark gray. Represented by the RGB hex color value: 808080.
    /// </summary>
    public const Int32 DarkGray = 5;

    /// <summary>
    /// Specifies the color dark green. Represented by the RGB hex color value: 008000.
    /// </summary>
    public const Int32 DarkGreen = 6;

    /// <summary>
    /// Specifies the color dark magenta. Represented by the RGB hex color value: 800080.
    /// </summary>
    public const Int32 DarkMagenta = 7;

    /// <summary>
    /// Specifies the color dark red. Represented by the RGB hex color value: 800000.
    /// </summary>
    public const Int32 DarkRed = 8;

    /// <summary>
    /// Specifies the color dark yellow. Represented by the RGB hex color value: 808000.
    /// </summary>
    public const Int32 DarkYellow = 9;

    /// <summary>
    /// Specifies the color green. Represented by the RGB hex color value: 00FF00.
    /// </summary>
    public const Int32 Green = 10;

    /// <summary>
    /// Specifies the color light gray. Represented by the RGB hex color value: C0C0C0.
    /// </summary>
    public const Int32 LightGray = 11;

    /// <summary>
    /// Specifies the color  magenta. Represented by the RGB hex color value: FF00FF.
    /// </summary>
    public const Int32 Magenta = 12;

    /// <summary>
    /// Specifies that this color is not defined.
    /// </summary>
    public const Int32 None = 13;

    /// <summary>
    /// Specifies the color red. Represented by the RGB hex color value: FF0000.
    /// </summary>
    public const Int32 Red = 14;

    /// <summary>
    /// Specifies the color white. Represented by the RGB hex color value: FFFFFF.
    /// </summary>
    public const Int32 White = 15;

    /// <summary>
    /// Specifes the color yellow. Represented by the RGB hex color value: FFFF00.
    /// </summary>
    public const Int32 Yellow = 16;

    /// <summary>
    /// Colour values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) Black, "black",
      (Int32) Blue, "blue",
      (Int32) Cyan, "cyan",
      (Int32) DarkBlue, "darkBlue",
      (Int32) DarkCyan, "darkCyan",
      (Int32) DarkGray, "darkGray",
      (Int32) DarkGreen, "darkGreen",
      (Int32) DarkMagenta, "darkMagenta",
      (Int32) DarkRed, "darkRed",
      (Int32) DarkYellow, "darkYellow",
      (Int32) Green, "green",
      (Int32) LightGray, "lightGray",
      (Int32) Magenta, "magenta",
      (Int32) None, "none",
      (Int32) Red, "red",
      (Int32) White, "white",
      (Int32) Yellow, "yellow"
    );

    #endregion enum(s) & constant(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public ColorName() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal ColorName(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// Stores 1 to 17 and never 0. Black is 17, placed after Yellow rather than first, so the
    /// numbers are not alphabetical from 0. "none" stores 13, a number that names no colour, and
    /// callers must treat it as the absence of a colour rather than as an index into any colour
    /// list. Keywords are camel case, as in "darkBlue", and only the seventeen listed names are
    /// accepted; hexadecimal colour values are not read by this parser and are reported as unknown.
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
