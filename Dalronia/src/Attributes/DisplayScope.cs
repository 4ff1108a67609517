/*
 * Reads "all", "none" or "small" into 0, 1 or 2 using the keywords table, and passes any other
 * value to ReportUnknownValue.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class DisplayScope : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int All = 0;
        public const int None = 1;
        public const int Small = 2;
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"all", 1, 
			"none", 2, 
			"small"});


        public DisplayScope() : base() { }

        internal DisplayScope(Tag startTag, Tag parent) : base(startTag, parent) { }

        /// <summary>
        /// Beyond the call to TryParseKeyword, a successful lookup leaves nothing more for this
        /// method to do; only the failure branch has work.
        /// </summary>
        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
