/*
 * Hands the whole value to the inherited TryParseLength and reports it as unknown only when that
 * call returns false; this class adds no parsing of its own.
 */
using Dalronia.Publishing;

namespace Dalronia.Documents.Formatting.Attributes
{
    internal class FlagParser : AttributeValueParser
    {
        public FlagParser()
        {
        }

        internal FlagParser(Tag nameTag, Tag namespaceTag)
            : base(nameTag, namespaceTag)
        {
        }

        public override void Parse(NumberReader value, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
        {
            if (!TryParseLength(value, node))
            {
                ReportUnknownValue(value, node, lineInfo, context);
            }
        }
    }
}
