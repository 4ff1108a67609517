/*
 * Parses an attribute value as one of eleven keywords through the inherited matcher and reports
 * any value outside the table as unknown. The constants and the table numbers both run 0 to 10 in
 * keyword order.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class TriggerEventKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Begin = 0;
    public const int End = 1;
    public const int OnBegin = 2;
    public const int OnClick = 3;
    public const int OnDblClick = 4;
    public const int OnEnd = 5;
    public const int OnMouseOut = 6;
    public const int OnMouseOver = 7;
    public const int OnNext = 8;
    public const int OnPrev = 9;
    public const int OnStopAudio = 10;

    /// <summary>
    /// 'begin' and 'onBegin' are distinct entries giving 0 and 2, as are 'end' and 'onEnd' giving 1
    /// and 5, so each spelling keeps its own number.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "begin",
        1, "end",
        2, "onBegin",
        3, "onClick",
        4, "onDblClick",
        5, "onEnd",
        6, "onMouseOut",
        7, "onMouseOver",
        8, "onNext",
        9, "onPrev",
        10, "onStopAudio"
    ] );
    public TriggerEventKind()
    {
    }

    internal TriggerEventKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
