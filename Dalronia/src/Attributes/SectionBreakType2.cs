/*
 * Maps the keywords continuous, evenPage, nextColumn, nextPage and oddPage to integer codes. Codes
 * 1 to 4 follow keyword order from evenPage on, while continuous takes 5. Parse reports any other
 * text as an unknown value.
 */
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class SectionBreakType2 : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Continuous is 5, and the table pairs "continuous" with 5 too, so the codes run 1 to 5
        /// and no keyword in this table yields 0.
        /// </summary>
        public
        const int Continuous = 5;
        public
        const int EvenPage = 1;
        public
        const int NextColumn = 2;
        public
        const int NextPage = 3;
        public
        const int OddPage = 4;

        /// <summary>
        /// Five pairs; each number must stay equal to its constant, so "nextPage" yields 3.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 5, "continuous", 1, "evenPage", 2, "nextColumn", 3, "nextPage", 4, "oddPage" });

        public SectionBreakType2() { }

        internal SectionBreakType2(Tag tag, Tag ownerTag)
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
