/*
 * Reads an attribute value as the keyword 'infinite' or, when the table lookup fails, through
 * TryParseHex. The unknown-value report runs only after both return false.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class RepeatIndefiniteKind : Dalronia.Publishing.AttributeValueParser
{
    public const int Infinite = 0;

    /// <summary>
    /// The table has one entry: 'infinite' maps to 0, the value of Infinite.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable([0, "infinite"]);
    public RepeatIndefiniteKind()
    {
    }

    internal RepeatIndefiniteKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
    {
    }

    public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
    {
        // Short-circuit evaluation keeps the hex parse from running after a keyword match.
        if (!TryParseKeyword(context, node, keywords) && !TryParseHex(context, node))
        {
            ReportUnknownValue(context, node, lineInfo, xmlContext);
        }
    }
}
