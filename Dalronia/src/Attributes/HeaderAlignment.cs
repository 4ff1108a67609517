/*
 * Accepts one of two keywords, centered or match, and maps it to 0 or 1 through the keyword table.
 * Parse reports any other text as an unknown value.
 */
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class HeaderAlignment : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public
        const int Centered = 0;
        public
        const int Match = 1;

        /// <summary>
        /// Two pairs only, so Centered is 0 and Match is 1; the numbers here must stay equal to
        /// those constants.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "centered", 1, "match" });

        public HeaderAlignment() { }

        internal HeaderAlignment(Tag tag, Tag ownerTag)
            : base(tag, ownerTag)
        { }

        public
        override
        void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
