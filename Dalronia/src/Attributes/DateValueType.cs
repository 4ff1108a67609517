/*
 * Recognizes the keywords date, dateTime and text in an attribute value and maps them to the codes
 * 0, 1 and 2 declared as constants. Parse tries the keyword table first and reports any other text
 * as an unknown value.
 */
using System;
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class DateValueType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public
        const int Date = 0;
        public
        const int DateTime = 1;
        public
        const int Text = 2;

        /// <summary>
        /// A field initializer, which in C# runs before the base constructor, so the table exists
        /// on both constructor paths; "dateTime" maps to 1, matching DateTime.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "date", 1, "dateTime", 2, "text" });

        public DateValueType() { }

        internal DateValueType(Tag tag, Tag ownerTag)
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
