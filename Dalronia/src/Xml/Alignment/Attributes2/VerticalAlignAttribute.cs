/*
 * Parses a vertical alignment keyword from a value buffer, matching baseline, middle, top or
 * bottom first as written and then lowercased. Only a successful match reaches OnAttach, which
 * marks the node by setting a bit in its Depth.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml.Css.Attributes2;



namespace Dalronia.Xml.Alignment.Attributes2
{
    internal class VerticalAlignAttribute : CssValueParser
    {
        public const int Baseline = 1;
        public const int Middle = 2;
        public const int Top = 7;
        public const int Bottom = 8;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateValueTable(
            Baseline, "baseline",
            Middle, "middle",
            Top, "top",
            Bottom, "bottom");

        public VerticalAlignAttribute(Tag primaryTag, Tag secondaryTag)
            : base(primaryTag, secondaryTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(buffer, node, valueTable) &&
                !TryParseKeyword(NumberReader.Create(buffer.ToLowerCase()), node, valueTable))
            {
                ReportUnknownValue(buffer, node, lineInfo, context);
                // Returning here keeps a rejected value from setting the Depth bit below.
                return;
            }

            OnAttach(node);
        }

        public override void OnAttach(IXmlNode node)
        {
            // OR-ing sets only the 128 bit and leaves other Depth bits intact, so repeated calls
            // change nothing further.
            node.Depth |= 128;
        }
    }
}
