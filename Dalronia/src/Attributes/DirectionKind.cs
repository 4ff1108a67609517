/*
 * Accepts one of four single-letter keywords as an attribute value and reports any other value as
 * unknown with its line information.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class DirectionKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int D = 0;
    public const int L = 1;
    public const int R = 2;
    public const int U = 3;

    /// <summary>
    /// The letters map in alphabetical order to 0 through 3: 'd' 0, 'l' 1, 'r' 2, 'u' 3. These are
    /// the same values as D, L, R and U.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "d",
        1, "l",
        2, "r",
        3, "u"
    ] );
    public DirectionKind()
    {
    }

    internal DirectionKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
