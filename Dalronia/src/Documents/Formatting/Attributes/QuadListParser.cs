/*
 * Reads a run of simple lengths into a ListAttribute and stores it on the node under this parser
 * only when their count is a multiple of four; otherwise the value is reported as unknown.
 */
using Dalronia.Publishing;

namespace Dalronia.Documents.Formatting.Attributes
{
    internal class QuadListParser : AttributeValueParser
    {
        public QuadListParser()
        {
        }

        internal QuadListParser(Tag nameTag, Tag namespaceTag)
            : base(nameTag, namespaceTag)
        {
        }

        public override void Parse(NumberReader value, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
        {
            int index = 0;

            Dalronia.Xml.Attributes.ListAttribute list = new Dalronia.Xml.Attributes.ListAttribute();

            while (value.TrySkipOptional(',', ref index))
            {
                Dalronia.Xml.Attributes.LengthAttribute length;
                if ((length = ShapeLengthAttribute.ParseSimpleLength(value, ref index)) == null)
                {
                    break;
                }

                list.Children.Add(length);
            }

            // Six lengths give 6 % 4 = 2 and are rejected, while no lengths at all give 0 and
            // store an empty list.
            if (list.Children.Count % 4 != 0)
            {
                ReportUnknownValue(value, node, lineInfo, context);
                return;
            }

            node.Attributes[this] = list;
        }
    }
}
