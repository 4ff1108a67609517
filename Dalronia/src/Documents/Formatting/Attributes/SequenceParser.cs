/*
 * Delegates the whole value to VmlPathAttribute.Parse starting at index 0. The returned
 * MultipleAttribute is stored on the node under this parser, and a null return reports the value
 * as unknown.
 */
using Dalronia.Publishing;

namespace Dalronia.Documents.Formatting.Attributes
{
    internal class SequenceParser : AttributeValueParser
    {
        public SequenceParser()
        {
        }

        internal SequenceParser(Tag nameTag, Tag namespaceTag)
            : base(nameTag, namespaceTag)
        {
        }

        public override void Parse(NumberReader value, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
        {
            int index = 0;

            Dalronia.Xml.Attributes.MultipleAttribute list = VmlPathAttribute.Parse(value, ref index);
            if (list != null)
            {
                node.Attributes[this] = list;
                return;
            }

            ReportUnknownValue(value, node, lineInfo, context);
        }
    }
}
