/*
 * Accepts one of four two-letter keywords as an attribute value and reports any other value as
 * unknown.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class DiagonalDirectionKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Ld = 0;
    public const int Lu = 1;
    public const int Rd = 2;
    public const int Ru = 3;

    /// <summary>
    /// The pairs sit on one line but keep the number-then-keyword order: 'ld' 0, 'lu' 1, 'rd' 2,
    /// 'ru' 3, matching the constants.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable([0, "ld", 1, "lu", 2, "rd", 3, "ru"]);
    public DiagonalDirectionKind()
    {
    }

    internal DiagonalDirectionKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
