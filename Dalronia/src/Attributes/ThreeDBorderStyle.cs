/*
 * Maps the keywords double, emboss, perspective and single to the codes 0 to 3 declared below.
 * Parse matches the text against the keyword table and reports the value as unknown when the match
 * fails.
 */
using System;
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class ThreeDBorderStyle : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public
        const int Double = 0;
        public
        const int Emboss = 1;
        public
        const int Perspective = 2;
        public
        const int Single = 3;

        /// <summary>
        /// Single is 3, not 0, because the codes follow keyword order; "emboss" yields 1 and
        /// "perspective" yields 2.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "double", 1, "emboss", 2, "perspective", 3, "single" });

        public ThreeDBorderStyle() { }

        internal ThreeDBorderStyle(Tag tag, Tag ownerTag)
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
