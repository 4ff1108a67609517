/*
 * Matches an attribute value against five keywords and reports any other value as unknown, passing
 * along the node, its line information and the parse context.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes;

internal class AggregateKind : Dalronia.Xml.Css.Attributes2.CssValueParser
{
    public const int Base = 0;
    public const int Mult = 1;
    public const int None = 2;
    public const int Repl = 3;
    public const int Sum = 4;

    /// <summary>
    /// Entries alternate number then keyword, and each number equals the constant of the same name,
    /// so 'repl' yields 3 like Repl. The table is built for each instance.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable( [
        0, "base",
        1, "mult",
        2, "none",
        3, "repl",
        4, "sum"
    ] );
    public AggregateKind()
    {
    }

    internal AggregateKind(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
