/*
 * Reads a true/false attribute value written in full or as a single letter, and reports anything
 * else as unknown.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class BooleanFlagAKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int False = 1;
    public const int True = 2;

    /// <summary>
    /// Short and long spellings share a number: 'f' and 'false' both give 1 (False), and 't' and
    /// 'true' both give 2 (True). No keyword maps to 0.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        1, "f",
        1, "false",
        2, "t",
        2, "true"
    ] );
    public BooleanFlagAKind()
    {
    }

    internal BooleanFlagAKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
