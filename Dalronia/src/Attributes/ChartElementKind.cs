/*
 * Parses an attribute value as one of five keywords. When the inherited keyword matcher returns
 * false, the value is reported as unknown with its line information.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class ChartElementKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Category = 0;
    public const int GridLegend = 1;
    public const int PtInCategory = 2;
    public const int PtInSeries = 3;
    public const int Series = 4;

    /// <summary>
    /// Each number equals the constant of the same name; for example, 'ptInSeries' yields 3 like
    /// PtInSeries. Adding a keyword needs both a constant and a pair here.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "category",
        1, "gridLegend",
        2, "ptInCategory",
        3, "ptInSeries",
        4, "series"
    ] );
    public ChartElementKind()
    {
    }

    internal ChartElementKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
