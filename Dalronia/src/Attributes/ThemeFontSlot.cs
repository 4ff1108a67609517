/*
 * Maps eight theme font slot keywords to 1 through 8 by table lookup, and reports anything
 * unmatched through ReportUnknownValue.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class ThemeFontSlot : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int MajorAscii = 8;
        public const int MajorBidi = 1;
        public const int MajorEastAsia = 2;
        public const int MajorHAnsi = 3;
        public const int MinorAscii = 4;
        public const int MinorBidi = 5;
        public const int MinorEastAsia = 6;
        public const int MinorHAnsi = 7;
        /// <summary>
        /// The array opens with 8 before "majorAscii", then numbers "majorBidi" through
        /// "minorHAnsi" as 1 to 7, the same values as the constants. So MajorAscii is the largest
        /// value even though it sorts first, and no keyword is 0.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			8, 
			"majorAscii", 1, 
			"majorBidi", 2, 
			"majorEastAsia", 3, 
			"majorHAnsi", 4, 
			"minorAscii", 5, 
			"minorBidi", 6, 
			"minorEastAsia", 7, 
			"minorHAnsi"});


        public ThemeFontSlot() : base() { }

        internal ThemeFontSlot(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
