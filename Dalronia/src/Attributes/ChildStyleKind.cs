/*
 * Accepts 'childStyle' or 'normal' as an attribute value and reports any other value as unknown.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class ChildStyleKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int ChildStyle = 0;
    public const int Normal = 1;

    /// <summary>
    /// 'childStyle' maps to 0 and 'normal' to 1, matching ChildStyle and Normal; these numbers are
    /// what the table stores for each keyword.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "childStyle",
        1, "normal"
    ] );
    public ChildStyleKind()
    {
    }

    internal ChildStyleKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
