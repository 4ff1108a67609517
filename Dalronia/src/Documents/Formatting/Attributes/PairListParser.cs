/*
 * Reads repeated number-and-color pairs, optionally separated by semicolons, into one flat
 * ListAttribute that alternates number then color. The list is stored on the node under this
 * parser only when nothing but whitespace is left; otherwise the value is reported as unknown.
 */
using Dalronia.Publishing;

namespace Dalronia.Documents.Formatting.Attributes
{
    internal class PairListParser : AttributeValueParser
    {
        public PairListParser()
        {
        }

        public PairListParser(Tag nameTag, Tag namespaceTag)
            : base(nameTag, namespaceTag)
        {
        }

        public override void Parse(NumberReader value, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
        {
            int index = 0,
                start = -1;
            Dalronia.Xml.Attributes.NumberAttribute position;
            Dalronia.Xml.Attributes.ColorAttribute color;

            Dalronia.Xml.Attributes.ListAttribute pairs = new Dalronia.Xml.Attributes.ListAttribute();

            // A color read that fails, or yields something other than a ColorAttribute, ends the
            // loop after its number was already added. A partly read pair therefore stays in the
            // list, and acceptance rests on the trailing check.
            while (value.TrySkipOptional(',', ref index))
            {
                position = ParseNumber(value, ref index);
                if (position == null)
                {
                    break;
                }
                pairs.Children.Add(position);

                color = ReadColorValue(value, ref index, ref start, node, Dalronia.Xml.Css.ColorTable.Colors) as Dalronia.Xml.Attributes.ColorAttribute;
                if (color == null)
                {
                    break;
                }
                pairs.Children.Add(color);

                value.TrySkipOptional(';', ref index);
            }

            if (!value.SkipWhitespace(ref index))
            {
                node.Attributes[this] = pairs;
                return;
            }

            ReportUnknownValue(value, node, lineInfo, context);
        }
    }
}
