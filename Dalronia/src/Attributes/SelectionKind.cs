/*
 * Accepts 'all', 'first' or 'last' as an attribute value and reports any other value as unknown
 * with its line information.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class SelectionKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int All = 0;
    public const int First = 1;
    public const int Last = 2;

    /// <summary>
    /// Numbers 0 to 2 follow the keyword order and equal All, First and Last.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "all",
        1, "first",
        2, "last"
    ] );
    public SelectionKind()
    {
    }

    internal SelectionKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
    {
    }

    public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
    {
        // A failed lookup is the only path to the report.
        if (!TryParseKeyword(context, node, keywords))
        {
            ReportUnknownValue(context, node, lineInfo, xmlContext);
        }
    }
}
