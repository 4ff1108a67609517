/*
 * Turns one of 17 theme colour slot keywords into 0 through 16 through a keyword table, and passes
 * any other value to ReportUnknownValue. The numbers follow the alphabetical order of the
 * keywords, which is also the order of the constants.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class ThemeColorSlot2 : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Accent1 = 0;
        public const int Accent2 = 1;
        public const int Accent3 = 2;
        public const int Accent4 = 3;
        public const int Accent5 = 4;
        public const int Accent6 = 5;
        public const int Background1 = 6;
        public const int Background2 = 7;
        public const int Dark1 = 8;
        public const int Dark2 = 9;
        public const int FollowedHyperlink = 10;
        public const int Hyperlink = 11;
        public const int Light1 = 12;
        public const int Light2 = 13;
        public const int None = 14;
        public const int Text1 = 15;
        public const int Text2 = 16;
        /// <summary>
        /// Examples from the pairs: "accent1" is 0, "dark1" is 8, "none" is 14 and "text2" is 16,
        /// the values of Accent1, Dark1, None and Text2. Because the numbers are consecutive in
        /// alphabetical order, an entry slotted into the middle means renumbering the later
        /// keywords and their constants together.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"accent1", 1, 
			"accent2", 2, 
			"accent3", 3, 
			"accent4", 4, 
			"accent5", 5, 
			"accent6", 6, 
			"background1", 7, 
			"background2", 8, 
			"dark1", 9, 
			"dark2", 10, 
			"followedHyperlink", 11, 
			"hyperlink", 12, 
			"light1", 13, 
			"light2", 14, 
			"none", 15, 
			"text1", 16, 
			"text2"});


        public ThemeColorSlot2() : base() { }

        internal ThemeColorSlot2(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
