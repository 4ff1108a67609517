/*
 * Parses an attribute value as one of nine keywords through the inherited matcher and reports any
 * value outside the table as unknown, passing on its node, line information and parse context.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class TimingNodeKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int AfterEffect = 0;
    public const int AfterGroup = 1;
    public const int ClickEffect = 2;
    public const int ClickPar = 3;
    public const int InteractiveSeq = 4;
    public const int MainSeq = 5;
    public const int TmRoot = 6;
    public const int WithEffect = 7;
    public const int WithGroup = 8;

    /// <summary>
    /// Numbers 0 to 8 follow alphabetical keyword order and match the constants. Paired names stay
    /// distinct: 'afterEffect' 0 versus 'afterGroup' 1, and 'withEffect' 7 versus 'withGroup' 8.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "afterEffect",
        1, "afterGroup",
        2, "clickEffect",
        3, "clickPar",
        4, "interactiveSeq",
        5, "mainSeq",
        6, "tmRoot",
        7, "withEffect",
        8, "withGroup"
    ] );
    public TimingNodeKind()
    {
    }

    internal TimingNodeKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
