/*
 * Parses an attribute value as one of six keywords through the inherited keyword matcher, and
 * reports the value as unknown when the matcher returns false.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class AnimationActionKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Emph = 0;
    public const int Entr = 1;
    public const int Exit = 2;
    public const int MediaCall = 3;
    public const int Path = 4;
    public const int Verb = 5;

    /// <summary>
    /// Numbers run 0 to 5 in the same order as the constants above; 'mediacall' is written in lower
    /// case here, while its constant is MediaCall, and it maps to 3.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "emph",
        1, "entr",
        2, "exit",
        3, "mediacall",
        4, "path",
        5, "verb"
    ] );
    public AnimationActionKind()
    {
    }

    internal AnimationActionKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
