/*
 * Parses an attribute value as one of four keywords through the inherited matcher, and reports the
 * value as unknown when no keyword matches.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class FillBehaviorKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Freeze = 0;
    public const int Hold = 1;
    public const int Remove = 2;
    public const int Transition = 3;

    /// <summary>
    /// Keywords and numbers run in the same order as the constants: 'freeze' 0, 'hold' 1, 'remove'
    /// 2, 'transition' 3.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "freeze",
        1, "hold",
        2, "remove",
        3, "transition"
    ] );
    public FillBehaviorKind()
    {
    }

    internal FillBehaviorKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
