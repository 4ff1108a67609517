/*
 * Accepts one of three keywords, each mapped to a small integer code by a loose value table, and
 * hands the match to the inherited TryParseKeyword. A value that call rejects is reported as
 * unknown.
 */
using Dalronia.Collections;
using Dalronia.Publishing;

namespace Dalronia.Documents.Formatting.Attributes
{
    internal class MatchModeParser : AttributeValueParser
    {
        /// <summary>
        /// These codes are what a matched keyword carries; the table below pairs each with its
        /// name, so changing one changes what a match yields.
        /// </summary>
        public const int AtLeast = 0;
        public const int AtMost = 1;
        public const int Ignore = 2;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
            AtLeast,
            "atLeast",
            AtMost,
            "atMost",
            Ignore,
            "ignore" });

        public MatchModeParser()
        {
        }

        internal MatchModeParser(Tag nameTag, Tag namespaceTag)
            : base(nameTag, namespaceTag)
        {
        }

        public override void Parse(NumberReader value, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
        {
            if (!TryParseKeyword(value, node, keywords))
            {
                ReportUnknownValue(value, node, lineInfo, context);
            }
        }
    }
}
