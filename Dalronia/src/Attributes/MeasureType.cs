/*
 * Maps the keywords area and w to the codes 0 and 1 through a keyword table. Parse reports any
 * other text as an unknown value.
 */
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class MeasureType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public
        const int Area = 0;
        public
        const int W = 1;

        /// <summary>
        /// "w" is a single letter and yields 1, the value of W; "area" yields 0.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "area", 1, "w" });

        public MeasureType() { }

        internal MeasureType(Tag tag, Tag ownerTag)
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
