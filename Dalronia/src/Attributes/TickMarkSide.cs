/*
 * Reads "in", "none" or "out" into 0, 1 or 2 from the keywords table, and reports any other value.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class TickMarkSide : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int In = 0;
        public const int None = 1;
        public const int Out = 2;
        /// <summary>
        /// These same three keywords are 1, 2 and 3 in TickMarkType, where "cross" takes 0, so a
        /// result here is only matched against this class's constants.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"in", 1, 
			"none", 2, 
			"out"});


        public TickMarkSide() : base() { }

        internal TickMarkSide(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
