/*
 * Parses a comma-separated list of numbers into a ListAttribute stored on the node under this
 * parser. A slot left empty between two commas is filled with 0, and the whole value is reported
 * as unknown when the text does not parse to its end.
 */
using Dalronia.Publishing;

namespace Dalronia.Documents.Formatting.Attributes
{
    internal class CommaListParser : AttributeValueParser
    {
        public CommaListParser()
        {
        }

        internal CommaListParser(Tag nameTag, Tag namespaceTag)
            : base(nameTag, namespaceTag)
        {
        }

        public override void Parse(NumberReader value, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
        {
            int index = 0;

            Dalronia.Xml.Attributes.ListAttribute list = new Dalronia.Xml.Attributes.ListAttribute();

            while (value.SkipWhitespace(ref index))
            {
                Dalronia.Xml.Attributes.NumberAttribute number;
                // A slot with no number is accepted only when a comma sits there, so "1,,3"
                // becomes 1, 0, 3; any other character ends the loop.
                if ((number = ParseNumber(value, ref index)) == null)
                {
                    if (!value.TryExpectChar(',', ref index))
                    {
                        break;
                    }
                    number = new Dalronia.Xml.Attributes.NumberAttribute(0);
                }
                else
                {
                    value.TrySkipOptional(',', ref index);
                }

                list.Children.Add(number);
            }

            // Leftover text or an empty result rejects the whole value, and no attribute is
            // stored.
            if (index != value.Length || list.Children.Count == 0)
            {
                ReportUnknownValue(value, node, lineInfo, context);
                return;
            }

            node.Attributes[this] = list;
        }
    }
}
