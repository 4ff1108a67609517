/*
 * Accepts 'fast', 'med' or 'slow' as an attribute value and reports any other value as unknown
 * with its line information.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class SpeedKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Fast = 0;
    public const int Med = 1;
    public const int Slow = 2;

    /// <summary>
    /// Numbers follow keyword order: 'fast' 0, 'med' 1, 'slow' 2, equal to Fast, Med and Slow.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "fast",
        1, "med",
        2, "slow"
    ] );
    public SpeedKind()
    {
    }

    internal SpeedKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
