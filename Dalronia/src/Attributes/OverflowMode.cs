/*
 * Reads an overflow keyword, "clip" as 0 or "overflow" as 1, and reports any other text through
 * ReportUnknownValue.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class OverflowMode : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Clip = 0;
        public const int Overflow = 1;
        /// <summary>
        /// Number and keyword alternate in the array; Clip and Overflow carry the same 0 and 1, so
        /// each constant equals the number stored for its keyword.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"clip", 1, 
			"overflow"});


        public OverflowMode() : base() { }

        internal OverflowMode(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
