/*
 * Parses an attribute value as one of seventeen keywords through the inherited matcher and reports
 * any value outside the table as unknown. The constants and the table numbers both run 0 to 16 in
 * alphabetical keyword order, so each keyword's number equals its constant.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class LayoutTraversalKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int AllAtOnce = 0;
    public const int BreadthByLvl = 1;
    public const int BreadthByNode = 2;
    public const int Ccw = 3;
    public const int CcwIn = 4;
    public const int CcwOut = 5;
    public const int Cust = 6;
    public const int Cw = 7;
    public const int CwIn = 8;
    public const int CwOut = 9;
    public const int DepthByBranch = 10;
    public const int DepthByNode = 11;
    public const int Down = 12;
    public const int InByRing = 13;
    public const int OutByRing = 14;
    public const int Up = 15;
    public const int Whole = 16;

    /// <summary>
    /// Related variants are separate entries: 'cw', 'cwIn' and 'cwOut' give 7, 8 and 9, and 'ccw',
    /// 'ccwIn' and 'ccwOut' give 3, 4 and 5. A keyword inserted mid-list needs its constant and its
    /// pair added together.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "allAtOnce",
        1, "breadthByLvl",
        2, "breadthByNode",
        3, "ccw",
        4, "ccwIn",
        5, "ccwOut",
        6, "cust",
        7, "cw",
        8, "cwIn",
        9, "cwOut",
        10, "depthByBranch",
        11, "depthByNode",
        12, "down",
        13, "inByRing",
        14, "outByRing",
        15, "up",
        16, "whole"
    ] );
    public LayoutTraversalKind()
    {
    }

    internal LayoutTraversalKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
