/*
 * Matches an attribute value against a table of style keywords, several of which have a hyphenated
 * alias, and reports any value outside the table as unknown through the inherited reporter.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class DashStyleKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    /// <summary>
    /// Numbering starts at 1 and runs in keyword order, except Dash, which is 18; no constant is 0.
    /// </summary>
    public const int Dash = 18;
    public const int DashDotDotHeavy = 1;
    public const int DashDotHeavy = 2;
    public const int DashedHeavy = 3;
    public const int DashLong = 4;
    public const int DashLongHeavy = 5;
    public const int DotDash = 6;
    public const int DotDotDash = 7;
    public const int Dotted = 8;
    public const int DottedHeavy = 9;
    public const int Double = 10;
    public const int None = 11;
    public const int Single = 12;
    public const int Thick = 13;
    public const int Wave = 14;
    public const int WavyDouble = 15;
    public const int WavyHeavy = 16;
    public const int Words = 17;

    /// <summary>
    /// Aliases share a number: 'dash-dot-dot-heavy' and 'dashDotDotHeavy' both give 1,
    /// 'dotted-heavy' and 'dottedHeavy' give 9, and 'wavy-double' and 'wavyDouble' give 15. 'dash'
    /// gives 18, so code comparing against Dash must use 18, not 0.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        18, "dash",
        1, "dashDotDotHeavy",
        1, "dash-dot-dot-heavy",
        2, "dashDotHeavy",
        3, "dashedHeavy",
        4, "dashLong",
        5, "dashLongHeavy",
        6, "dotDash",
        7, "dotDotDash",
        8, "dotted",
        9, "dotted-heavy",
        9, "dottedHeavy",
        10, "double",
        11, "none",
        12, "single",
        13, "thick",
        14, "wave",
        15, "wavy-double",
        15, "wavyDouble",
        16, "wavyHeavy",
        17, "words"
    ] );
    public DashStyleKind()
    {
    }

    internal DashStyleKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
