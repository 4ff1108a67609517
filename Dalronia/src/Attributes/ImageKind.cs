/*
 * Accepts 'img' or 'pt' as an attribute value and passes any other value to the inherited
 * unknown-value report, along with its line information and parse context.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class ImageKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Img = 0;
    public const int Pt = 1;

    /// <summary>
    /// 'img' maps to 0 and 'pt' to 1, the values of Img and Pt.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "img",
        1, "pt"
    ] );
    public ImageKind()
    {
    }

    internal ImageKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
