/*
 * Parses an attribute value with no keyword table, trying two inherited parsers in turn.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

namespace Dalronia.Attributes;

internal class EitherOrKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public EitherOrKind()
    {
    }

    internal EitherOrKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
    {
    }

    public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
    {
        // The string parse runs only after the unitless parse fails, so the unitless reading wins
        // when both would match. The report follows only when both fail.
        if (!TryParseUnitless(context, node) && !TryParseString(context, node))
        {
            ReportUnknownValue(context, node, lineInfo, xmlContext);
        }
    }
}
