/*
 * Accepts 'all', 'column', 'none' or 'row' as an attribute value and reports any other value as
 * unknown.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class GridBandKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int All = 0;
    public const int Column = 1;
    public const int None = 2;
    public const int Row = 3;

    /// <summary>
    /// 'none' maps to 2, not 0, so a test for None must compare with the constant rather than
    /// assume zero. 'all' is the 0 entry.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "all",
        1, "column",
        2, "none",
        3, "row"
    ] );
    public GridBandKind()
    {
    }

    internal GridBandKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
