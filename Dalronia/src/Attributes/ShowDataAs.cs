/*
 * Parses a data display keyword into one of nine codes, 0 to 8, declared as constants below. Parse
 * matches the attribute text against the keyword table and reports anything else as an unknown
 * value.
 */
using System;
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class ShowDataAs : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public
        const int Difference = 0;
        public
        const int Index = 1;
        /// <summary>
        /// Normal is 2, not 0, because the codes follow keyword order: "difference" and "index"
        /// come first.
        /// </summary>
        public
        const int Normal = 2;
        public
        const int Percent = 3;
        public
        const int PercentDiff = 4;
        public
        const int PercentOfCol = 5;
        public
        const int PercentOfRow = 6;
        public
        const int PercentOfTotal = 7;
        public
        const int RunTotal = 8;

        /// <summary>
        /// Nine pairs; the three percentOf keywords yield 5 to 7, and "runTotal" yields 8.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "difference", 1, "index", 2, "normal", 3, "percent", 4, "percentDiff", 5, "percentOfCol", 6, "percentOfRow", 7, "percentOfTotal", 8, "runTotal" });

        public ShowDataAs() { }

        internal ShowDataAs(Tag tag, Tag ownerTag)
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
