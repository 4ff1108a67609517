/*
 * Accepts 'bot' or 'top' as an attribute value and reports any other value as unknown, with its
 * node, line information and parse context.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class VerticalAlignKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Bot = 0;
    public const int Top = 1;

    /// <summary>
    /// 'bot' maps to 0 and 'top' to 1, the values of Bot and Top.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable([0, "bot", 1, "top"]);
    public VerticalAlignKind()
    {
    }

    internal VerticalAlignKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
