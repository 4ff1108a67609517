/*
 * Accepts the keyword 'infinite' or, failing that, a value read by the inherited hex parser. The
 * value is reported as unknown only when both attempts fail.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

namespace Dalronia.Attributes;

internal class RepeatCountKind : Dalronia.Publishing.AttributeValueParser
{
    public const int Infinite = 0;

    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "infinite"
    ] );
    public RepeatCountKind()
    {
    }

    internal RepeatCountKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
    {
    }

    public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
    {
        // The keyword lookup runs first, so a matched 'infinite' never reaches TryParseHex.
        if (!TryParseKeyword(context, node, keywords) && !TryParseHex(context, node))
        {
            ReportUnknownValue(context, node, lineInfo, xmlContext);
        }
    }
}
