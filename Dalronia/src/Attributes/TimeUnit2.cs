/*
 * Maps the time unit keywords "days", "months" and "years" to 0, 1 and 2, and reports any other
 * text through ReportUnknownValue.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class TimeUnit2 : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Days = 0;
        public const int Months = 1;
        public const int Years = 2;
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"days", 1, 
			"months", 2, 
			"years"});


        public TimeUnit2() : base() { }

        internal TimeUnit2(Tag startTag, Tag parent) : base(startTag, parent) { }

        /// <summary>
        /// Parse adds nothing to the lookup itself; a failure makes exactly one call to
        /// ReportUnknownValue.
        /// </summary>
        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
