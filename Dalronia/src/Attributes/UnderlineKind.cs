/*
 * Accepts one of five keywords as an attribute value and reports any other value as unknown
 * through the inherited reporter.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class UnderlineKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    /// <summary>
    /// Double is 5 rather than 0, and no constant is 0. The table uses the same 5 for 'double', and
    /// 'doubleAccounting' is a separate entry giving 1.
    /// </summary>
    public const int Double = 5;
    public const int DoubleAccounting = 1;
    public const int None = 2;
    public const int Single = 3;
    public const int SingleAccounting = 4;

    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        5, "double",
        1, "doubleAccounting",
        2, "none",
        3, "single",
        4, "singleAccounting"
    ] );
    public UnderlineKind()
    {
    }

    internal UnderlineKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
