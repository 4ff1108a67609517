/*
 * Accepts one of six keywords as an attribute value and reports any other value as unknown through
 * the inherited reporter.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class TrendlineKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Exp = 0;
    public const int Linear = 1;
    public const int Log = 2;
    public const int MovingAvg = 3;
    public const int Poly = 4;
    public const int Power = 5;

    /// <summary>
    /// Numbers 0 to 5 follow the keyword order and equal the constants; for example, 'movingAvg'
    /// gives 3 like MovingAvg and 'power' gives 5 like Power.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "exp",
        1, "linear",
        2, "log",
        3, "movingAvg",
        4, "poly",
        5, "power"
    ] );
    public TrendlineKind()
    {
    }

    internal TrendlineKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
