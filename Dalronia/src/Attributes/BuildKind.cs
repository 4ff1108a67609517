/*
 * Parses an attribute value as one of four keywords via the inherited matcher. A value outside the
 * table is passed to ReportUnknownValue with its node, line information and parse context.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class BuildKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int AllAtOnce = 0;
    public const int Cust = 1;
    public const int P = 2;
    public const int Whole = 3;

    /// <summary>
    /// 'allAtOnce' maps to 0 and 'whole' to 3, matching AllAtOnce and Whole.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "allAtOnce",
        1, "cust",
        2, "p",
        3, "whole"
    ] );
    public BuildKind()
    {
    }

    internal BuildKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
