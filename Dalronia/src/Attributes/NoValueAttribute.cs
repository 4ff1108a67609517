/*
 * Accepts an attribute value first as hexadecimal, then as a string, and reports it as unknown
 * only when both attempts fail.
 */
namespace Dalronia.Attributes
{
  using System.Xml;
  using Dalronia.Xml;

  /// <summary>
  /// Represents an attribute value given as a hexadecimal number or as a string.
  /// </summary>
  internal class NoValueAttribute : Dalronia.Publishing.AttributeValueParser
  {
    #region Constructor(s)

    public NoValueAttribute() {}

    internal NoValueAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      // The || short-circuits, so a value that parses as hex is never tried as a string; swapping
      // the calls changes which parser handles it.
      if (
           !
           (
             TryParseHex(context, node)
             || TryParseString(context, node)
           )
         )
      {
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
