/*
 * Accepts "clr", "num" or "str" and resolves it to 0, 1 or 2 from the keywords table; other text
 * is passed to ReportUnknownValue.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class CategoryDataType : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Clr = 0;
        public const int Num = 1;
        public const int Str = 2;
        /// <summary>
        /// The integer before each keyword equals that keyword's constant, so "num" gives 1, the
        /// value of Num.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"clr", 1, 
			"num", 2, 
			"str"});


        public CategoryDataType() : base() { }

        internal CategoryDataType(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
