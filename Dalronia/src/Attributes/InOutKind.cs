/*
 * Accepts 'in' or 'out' as an attribute value and reports any other value as unknown, with its
 * node, line information and parse context.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class InOutKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int In = 0;
    public const int Out = 1;

    /// <summary>
    /// 'in' maps to 0 and 'out' to 1, the values of In and Out.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "in",
        1, "out"
    ] );
    public InOutKind()
    {
    }

    internal InOutKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
