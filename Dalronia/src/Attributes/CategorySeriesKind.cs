/*
 * Reads an attribute value as one of five keywords and reports unmatched values as unknown,
 * passing the node, line information and parse context to the reporter.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class CategorySeriesKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int AllAtOnce = 0;
    public const int Category = 1;
    public const int CategoryEl = 2;
    public const int Series = 3;
    public const int SeriesEl = 4;

    /// <summary>
    /// 'category' and 'categoryEl' are distinct entries, as are 'series' and 'seriesEl':
    /// 'categoryEl' gives 2 while 'category' gives 1, and 'seriesEl' gives 4 while 'series' gives
    /// 3.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "allAtOnce",
        1, "category",
        2, "categoryEl",
        3, "series",
        4, "seriesEl"
    ] );
    public CategorySeriesKind()
    {
    }

    internal CategorySeriesKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
