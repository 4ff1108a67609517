/*
 * Maps the keywords all, noIndicator and none to the codes 0 to 2 held in the constants below.
 * Parse consults the keyword table and falls back to reporting an unknown value when no keyword
 * matches.
 */
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class ErrorIndicatorMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public
        const int All = 0;
        public
        const int NoIndicator = 1;
        public
        const int None = 2;

        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "all", 1, "noIndicator", 2, "none" });

        public ErrorIndicatorMode() { }

        internal ErrorIndicatorMode(Tag tag, Tag ownerTag)
            : base(tag, ownerTag)
        { }

        public
        override
        void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            // The lookup comes first; the report runs only when TryParseKeyword returns false, and
            // it gets the line information and parse context along with the node.
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
