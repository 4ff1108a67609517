/*
 * Maps the three strike keywords "dblStrike", "noStrike" and "sngStrike" to 0, 1 and 2, and
 * reports any unmatched value.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class StrikeType : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int DblStrike = 0;
        public const int NoStrike = 1;
        public const int SngStrike = 2;
        /// <summary>
        /// The value for "noStrike" is 1, not 0, because entries are numbered in alphabetical
        /// order; compare results with the NoStrike constant rather than a literal.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"dblStrike", 1, 
			"noStrike", 2, 
			"sngStrike"});


        public StrikeType() : base() { }

        internal StrikeType(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
