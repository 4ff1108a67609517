/*
 * Turns one of 18 underline style keywords into 0 through 17 using a keyword table, and reports
 * any value outside it through ReportUnknownValue. Variants such as "dash", "dashHeavy",
 * "dashLong" and "dashLongHeavy" are separate entries with their own numbers.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class UnderlineType : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Dash = 0;
        public const int DashHeavy = 1;
        public const int DashLong = 2;
        public const int DashLongHeavy = 3;
        public const int Dbl = 4;
        public const int DotDash = 5;
        public const int DotDashHeavy = 6;
        public const int DotDotDash = 7;
        public const int DotDotDashHeavy = 8;
        public const int Dotted = 9;
        public const int DottedHeavy = 10;
        public const int Heavy = 11;
        public const int None = 12;
        public const int Sng = 13;
        public const int Wavy = 14;
        public const int WavyDbl = 15;
        public const int WavyHeavy = 16;
        public const int Words = 17;
        /// <summary>
        /// Pairs go number then keyword, in alphabetical order: "dbl" is 4, "none" is 12, "sng" is
        /// 13 and "words" is 17, each equal to the constant of that name. A new style needs a pair
        /// here and a matching constant, with any later numbers shifted in both places.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"dash", 1, 
			"dashHeavy", 2, 
			"dashLong", 3, 
			"dashLongHeavy", 4, 
			"dbl", 5, 
			"dotDash", 6, 
			"dotDashHeavy", 7, 
			"dotDotDash", 8, 
			"dotDotDashHeavy", 9, 
			"dotted", 10, 
			"dottedHeavy", 11, 
			"heavy", 12, 
			"none", 13, 
			"sng", 14, 
			"wavy", 15, 
			"wavyDbl", 16, 
			"wavyHeavy", 17, 
			"words"});


        public UnderlineType() : base() { }

        internal UnderlineType(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
