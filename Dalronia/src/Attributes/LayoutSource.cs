/*
 * Accepts "layout" or "parent", giving 0 or 1 from the keywords table, and reports any other
 * value.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class LayoutSource : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Layout = 0;
        public const int Parent = 1;
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"layout", 1, 
			"parent"});


        public LayoutSource() : base() { }

        internal LayoutSource(Tag startTag, Tag parent) : base(startTag, parent) { }

        /// <summary>
        /// Parse passes its first two arguments and the table to TryParseKeyword, and passes all
        /// four arguments to ReportUnknownValue when the lookup fails.
        /// </summary>
        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
