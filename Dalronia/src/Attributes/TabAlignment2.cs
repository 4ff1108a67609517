/*
 * Reads a tab alignment keyword, "ctr", "dec", "l" or "r", into 0 through 3, and reports any other
 * text through ReportUnknownValue.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class TabAlignment2 : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Ctr = 0;
        public const int Dec = 1;
        public const int L = 2;
        public const int R = 3;
        /// <summary>
        /// Single-letter keywords are entries like any other: "l" is 2 and "r" is 3, equal to L and
        /// R.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"ctr", 1, 
			"dec", 2, 
			"l", 3, 
			"r"});


        public TabAlignment2() : base() { }

        internal TabAlignment2(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
