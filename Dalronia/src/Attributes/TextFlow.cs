/*
 * Resolves one of seven text flow keywords, from "eaVert" to "wordArtVertRtl", to 0 through 6, and
 * reports anything unmatched through ReportUnknownValue.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class TextFlow : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int EaVert = 0;
        public const int Horz = 1;
        public const int MongolianVert = 2;
        public const int Vert = 3;
        public const int Vert270 = 4;
        public const int WordArtVert = 5;
        public const int WordArtVertRtl = 6;
        /// <summary>
        /// "vert" and "vert270" are separate entries, 3 and 4, as are "wordArtVert" and
        /// "wordArtVertRtl", 5 and 6; each number equals the constant named after its keyword.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"eaVert", 1, 
			"horz", 2, 
			"mongolianVert", 3, 
			"vert", 4, 
			"vert270", 5, 
			"wordArtVert", 6, 
			"wordArtVertRtl"});


        public TextFlow() : base() { }

        internal TextFlow(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
