/*
 * Parses an attribute value as an attribute list through the inherited TryParseAttributeList, with
 * no keyword table, and reports the value as unknown when that parse returns false.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class DefaultSwitchKind : Dalronia.Publishing.AttributeValueParser
{
    public DefaultSwitchKind()
    {
    }

    internal DefaultSwitchKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
    {
    }

    public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
    {
        if (!TryParseAttributeList(context, node))
        {
            ReportUnknownValue(context, node, lineInfo, xmlContext);
        }
    }
}
