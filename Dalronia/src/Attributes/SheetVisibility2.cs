/*
 * Maps the keywords hidden, veryHidden and visible to the codes 0 to 2 through a keyword table.
 * Parse reports any other text as an unknown value.
 */
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class SheetVisibility2 : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public
        const int Hidden = 0;
        public
        const int VeryHidden = 1;
        public
        const int Visible = 2;

        /// <summary>
        /// Visible is 2, not 0, since the codes follow keyword order; "veryHidden" yields 1.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "hidden", 1, "veryHidden", 2, "visible" });

        public SheetVisibility2() { }

        internal SheetVisibility2(Tag tag, Tag ownerTag)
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
