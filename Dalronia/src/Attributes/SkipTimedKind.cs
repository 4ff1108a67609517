/*
 * Accepts 'none' or 'skipTimed' as an attribute value and reports any other value as unknown.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class SkipTimedKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int None = 0;
    public const int SkipTimed = 1;

    /// <summary>
    /// This single-line table uses the usual number-then-keyword pairs: 'none' 0 and 'skipTimed' 1,
    /// matching None and SkipTimed.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable([0, "none", 1, "skipTimed"]);
    public SkipTimedKind()
    {
    }

    internal SkipTimedKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
