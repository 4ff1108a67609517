/*
 * Resolves "cross", "in", "none" or "out" to 0 through 3, and reports any other value through
 * ReportUnknownValue.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class TickMarkType : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Cross = 0;
        public const int In = 1;
        public const int None = 2;
        public const int Out = 3;
        /// <summary>
        /// With "cross" first at 0, "in" becomes 1 and "out" becomes 3, as In and Out say.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"cross", 1, 
			"in", 2, 
			"none", 3, 
			"out"});


        public TickMarkType() : base() { }

        internal TickMarkType(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
