/*
 * Accepts one of three keywords as an attribute value and reports any other value as unknown
 * through the inherited reporter.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class CallEventKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Call = 0;
    public const int Evt = 1;
    public const int Verb = 2;

    /// <summary>
    /// Pairs read number first, then keyword: 'call' 0, 'evt' 1, 'verb' 2. These are the same
    /// numbers as the constants Call, Evt and Verb.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "call",
        1, "evt",
        2, "verb"
    ] );
    public CallEventKind()
    {
    }

    internal CallEventKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
    {
    }

    public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
    {
        if (!TryParseKeyword(context, node, keywords))
        {
            ReportUnknownValue(context, node, lineInfo, xmlContext);
        }
    }
}
