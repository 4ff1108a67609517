/*
 * Accepts 'always', 'never' or 'whenNotActive' as an attribute value and reports any other value
 * as unknown, passing on the node, line information and parse context.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class ShowWhenKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Always = 0;
    public const int Never = 1;
    public const int WhenNotActive = 2;

    /// <summary>
    /// 'whenNotActive' maps to 2, the value of WhenNotActive; the other two keywords share the
    /// numbers 0 and 1 with Always and Never.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "always",
        1, "never",
        2, "whenNotActive"
    ] );
    public ShowWhenKind()
    {
    }

    internal ShowWhenKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
