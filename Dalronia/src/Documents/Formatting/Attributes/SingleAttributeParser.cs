/*
 * Reads one color by passing the value and the CSS color table to ReadColorValue, then stores the
 * result on the node under this parser; a null result reports the value as unknown.
 */
using Dalronia.Publishing;

namespace Dalronia.Documents.Formatting.Attributes
{
    internal class SingleAttributeParser : AttributeValueParser
    {
        public SingleAttributeParser()
        {
        }

        public SingleAttributeParser(Tag nameTag, Tag namespaceTag)
            : base(nameTag, namespaceTag)
        {
        }

        public override void Parse(NumberReader value, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
        {
            // start begins at -1 and, like index, is handed by reference to ReadColorValue.
            int index = 0,
                start = -1;
            Dalronia.Xml.Attributes.IAttributeValue color = ReadColorValue(value, ref index, ref start, node, Dalronia.Xml.Css.ColorTable.Colors);
            if (color != null)
            {
                node.Attributes[this] = color;
                return;
            }

            ReportUnknownValue(value, node, lineInfo, context);
        }
    }
}
