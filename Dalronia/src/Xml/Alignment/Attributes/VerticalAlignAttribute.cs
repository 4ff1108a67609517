/*
 * Parses a vertical alignment value for a node, which is either one of five keywords on its own or
 * a keyword followed by an integer. A keyword followed by an integer is stored as a two-item
 * MultipleAttribute. A parsed value is stored in node.Attributes under this parser, and any other
 * input goes to ReportUnknownValue. When the attribute is absent, DefaultValue yields the axis
 * keyword. GridLayout compares against these constants and reads the keyword-plus-integer pair to
 * place a table vertically.
 */
using System.ComponentModel;

namespace Dalronia.Xml.Alignment.Attributes
{
    internal class VerticalAlignAttribute : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Type codes of the keyword values; they match the ids given to namedValues, and
        /// GridLayout compares value Type against them.
        /// </summary>
        public const int
            Top = 1,
            Bottom = 2,
            Center = 3,
            Baseline = 4,
            Axis = 5;

        /// <summary>
        /// .Set of available table named values
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> namedValues =
            AttributeDefinition.CreateValueTable
            (
                new object[]
                {
                    1, "top",
                    2, "bottom",
                    3, "center",
                    4, "baseline",
                    5, "axis"
                }
            );

        /// <summary>
        /// new instance
        /// </summary>
        public VerticalAlignAttribute()
        {
        }

        /// <summary>
        /// new instance
        /// </summary>
        public VerticalAlignAttribute(Tag primaryTag, Tag secondaryTag)
            : base(primaryTag, secondaryTag)
        {
        }

        /// <summary>
        /// .default attribute value
        /// </summary>
        protected override Dalronia.Xml.Attributes.IAttributeValue DefaultValue
        {
            get
            {
                return namedValues["axis"];
            }
        }

        public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext parseContext)
        {
            int position = 0;
            Dalronia.Xml.Attributes.IAttributeValue foundedAttribute = Dalronia.Xml.Css.Attributes2.CssValueParser.ReadTableValue(buffer, ref position, node, namedValues);

            if (foundedAttribute == null) {
                ReportUnknownValue(buffer, node, lineInfo, parseContext);

                return;
            }

            // SkipWhitespace returning false is taken as the end of input, so a lone keyword such
            // as "center" is stored directly.
            if (!buffer.SkipWhitespace(ref position)) {
                node.Attributes[this] = foundedAttribute;

                return;
            }

            // Something follows the keyword, so it must be an integer; for "center 2" the group
            // holds the center keyword first and 2 second, the order GridLayout reads as
            // Children[0] and item 1.
            Dalronia.Xml.Attributes.MultipleAttribute group = new Dalronia.Xml.Attributes.MultipleAttribute(2);

            group.Children.Add(foundedAttribute);

            Dalronia.Xml.Attributes.IAttributeValue foundedAttribute2 = ReadInteger(buffer, ref position, node);

            if (foundedAttribute2 == null) {
                ReportUnknownValue(buffer, node, lineInfo, parseContext);

                return;
            }

            group.Children.Add(foundedAttribute2);

            // Any text left after the integer rejects the whole value, and nothing is stored.
            if (!buffer.SkipWhitespace(ref position)) {
                node.Attributes[this] = group;

                return;
            }

            ReportUnknownValue(buffer, node, lineInfo, parseContext);
        }
    }
}
