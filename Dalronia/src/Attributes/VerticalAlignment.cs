/*
 * Reads a vertical alignment keyword, "auto", "b", "base", "ctr" or "t", into 0 through 4, and
 * reports any other value.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class VerticalAlignment : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Auto = 0;
        public const int B = 1;
        public const int Base = 2;
        public const int Ctr = 3;
        public const int T = 4;
        /// <summary>
        /// "b" and "base" are distinct entries, 1 and 2, matching B and Base; "ctr" here is 3,
        /// while TabAlignment2 gives the same word 0.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"auto", 1, 
			"b", 2, 
			"base", 3, 
			"ctr", 4, 
			"t"});


        public VerticalAlignment() : base() { }

        internal VerticalAlignment(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
