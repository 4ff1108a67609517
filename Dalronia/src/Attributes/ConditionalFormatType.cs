/*
 * Parses an attribute value that must be one of four keywords and turns it into one of the integer
 * codes declared as constants here. Parse looks the text up in the instance's keyword table and
 * reports the value as unknown when the lookup fails.
 */
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class ConditionalFormatType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public
        const int CellColor = 0;
        public
        const int FontColor = 1;
        public
        const int Icon = 2;
        public
        const int Value = 3;

        /// <summary>
        /// Each number in this list is paired with the keyword after it and equals the public
        /// constant of the same name, so "icon" yields 2, the value of Icon.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "cellColor", 1, "fontColor", 2, "icon", 3, "value" });

        public ConditionalFormatType() { }

        internal ConditionalFormatType(Tag tag, Tag ownerTag)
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
