/*
 * Parses an attribute value as one of three click keywords through the inherited matcher, and
 * falls back to the unknown-value report when none matches.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class ClickTargetKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int LastClick = 0;
    public const int NextClick = 1;
    public const int SameClick = 2;

    /// <summary>
    /// Numbers follow the constants: 'lastClick' 0, 'nextClick' 1, 'sameClick' 2.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "lastClick",
        1, "nextClick",
        2, "sameClick"
    ] );
    public ClickTargetKind()
    {
    }

    internal ClickTargetKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
    {
    }

    public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
    {
        // The report runs only after a failed lookup, never after a match.
        if (!TryParseKeyword(context, node, keywords))
        {
            ReportUnknownValue(context, node, lineInfo, xmlContext);
        }
    }
}
