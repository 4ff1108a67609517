/*
 * Parses an attribute value as one of three keywords and hands any unmatched value to the
 * inherited unknown-value report.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class ShowPolicyKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Always = 0;
    public const int Never = 1;
    public const int UserSet = 2;

    /// <summary>
    /// 'always' gives 0, 'never' 1 and 'userSet' 2, matching Always, Never and UserSet.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "always",
        1, "never",
        2, "userSet"
    ] );
    public ShowPolicyKind()
    {
    }

    internal ShowPolicyKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
    {
    }

    public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
    {
        // The node, line information and parse context reach the reporter only on failure.
        if (!TryParseKeyword(context, node, keywords))
        {
            ReportUnknownValue(context, node, lineInfo, xmlContext);
        }
    }
}
