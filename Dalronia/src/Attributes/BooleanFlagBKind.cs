/*
 * Reads a true/false attribute value from four spellings, keeping the short and long forms apart,
 * and reports any other value as unknown.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class BooleanFlagBKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int F = 0;
    public const int False = 1;
    public const int T = 2;
    public const int True = 3;

    /// <summary>
    /// Each spelling has its own number: 'f' gives 0 and 'false' gives 1, so a test for false alone
    /// has to accept both F and False, and likewise T and True.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "f",
        1, "false",
        2, "t",
        3, "true"
    ] );
    public BooleanFlagBKind()
    {
    }

    internal BooleanFlagBKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
