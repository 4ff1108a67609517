/*
 * Accepts 'canSlip' or 'locked' as an attribute value and reports any other value as unknown via
 * the inherited reporter.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class SlipModeKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int CanSlip = 0;
    public const int Locked = 1;

    /// <summary>
    /// 'canSlip' maps to 0 and 'locked' to 1, the values of CanSlip and Locked.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "canSlip",
        1, "locked"
    ] );
    public SlipModeKind()
    {
    }

    internal SlipModeKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
