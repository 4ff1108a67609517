/*
 * Maps the seven border effect keywords to 0 through 6 by keyword lookup, and reports any other
 * text through ReportUnknownValue.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class BorderEffect : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int AntsBlack = 0;
        public const int AntsRed = 1;
        public const int BlinkBackground = 2;
        public const int Lights = 3;
        public const int None = 4;
        public const int Shimmer = 5;
        public const int Sparkle = 6;
        /// <summary>
        /// Pairs run number first, from 0 with "antsBlack" up to 6 with "sparkle", the same values
        /// as the constants; keep both lists in step when adding an effect.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"antsBlack", 1, 
			"antsRed", 2, 
			"blinkBackground", 3, 
			"lights", 4, 
			"none", 5, 
			"shimmer", 6, 
			"sparkle"});


        public BorderEffect() : base() { }

        internal BorderEffect(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			// A false result means no keyword in the table matched.
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
