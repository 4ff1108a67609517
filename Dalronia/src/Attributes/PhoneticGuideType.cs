/*
 * Maps the keywords none, pinYin and stroke to the codes 0 to 2 through a keyword table. Parse
 * reports any other text as an unknown value.
 */
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class PhoneticGuideType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public
        const int None = 0;
        public
        const int PinYin = 1;
        public
        const int Stroke = 2;

        /// <summary>
        /// "pinYin" has an upper-case Y in the middle; the table string is what input is matched
        /// against, and it yields 1, the value of PinYin.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "none", 1, "pinYin", 2, "stroke" });

        public PhoneticGuideType() { }

        internal PhoneticGuideType(Tag tag, Tag ownerTag) : base(tag, ownerTag) { }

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
