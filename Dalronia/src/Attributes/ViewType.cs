/*
 * Maps the keywords normal, pageBreakPreview and pageLayout to the codes 0 to 2 through a keyword
 * table. Parse reports any other text as an unknown value.
 */
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class ViewType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public
        const int Normal = 0;
        public
        const int PageBreakPreview = 1;
        public
        const int PageLayout = 2;

        /// <summary>
        /// Three pairs, with the numbers equal to the constants above, so "pageLayout" yields 2.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "normal", 1, "pageBreakPreview", 2, "pageLayout" });

        public ViewType() { }

        internal ViewType(Tag tag, Tag ownerTag)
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
