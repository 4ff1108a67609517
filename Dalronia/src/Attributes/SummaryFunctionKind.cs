/*
 * Parses an attribute value as one of ten keywords through the inherited matcher and reports any
 * other value as unknown. The constants and the table numbers both run 0 to 9 in alphabetical
 * keyword order.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class SummaryFunctionKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Average = 0;
    public const int Count = 1;
    public const int CountNums = 2;
    public const int Custom = 3;
    public const int Max = 4;
    public const int Min = 5;
    public const int None = 6;
    public const int StdDev = 7;
    public const int Sum = 8;
    public const int Var = 9;

    /// <summary>
    /// 'count' and 'countNums' are separate entries giving 1 and 2. 'none' gives 6, not 0, so a
    /// test for None must use the constant.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "average",
        1, "count",
        2, "countNums",
        3, "custom",
        4, "max",
        5, "min",
        6, "none",
        7, "stdDev",
        8, "sum",
        9, "var"
    ] );
    public SummaryFunctionKind()
    {
    }

    internal SummaryFunctionKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
