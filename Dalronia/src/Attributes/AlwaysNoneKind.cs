/*
 * Accepts only 'always' or 'none' as an attribute value; any other value goes to the inherited
 * unknown-value report with its node, line information and parse context.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class AlwaysNoneKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Always = 0;
    public const int None = 1;

    /// <summary>
    /// Keeps the numbers in step with the constants: 'always' maps to 0 (Always) and 'none' to 1
    /// (None).
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable([
        0, "always",
        1, "none"
    ]);
    public AlwaysNoneKind()
    {
    }

    internal AlwaysNoneKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
