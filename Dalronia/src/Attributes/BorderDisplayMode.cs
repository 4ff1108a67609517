/*
 * Reads one of five border display keywords, from "allLines" to "none", and maps it to 0 through 4
 * through the keywords table; anything else goes to ReportUnknownValue.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class BorderDisplayMode : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int AllLines = 0;
        public const int FirstAndLastLine = 1;
        public const int FirstLineOnly = 2;
        public const int LastLineOnly = 3;
        public const int None = 4;
        /// <summary>
        /// Each number precedes its keyword and matches the constant with the same name; for
        /// example, "lastLineOnly" pairs with 3, as LastLineOnly does.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"allLines", 1, 
			"firstAndLastLine", 2, 
			"firstLineOnly", 3, 
			"lastLineOnly", 4, 
			"none"});


        public BorderDisplayMode() : base() { }

        internal BorderDisplayMode(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
