/*
 * Parses an attribute value that must be one of 41 fixed keywords and turns it into the integer
 * given for that keyword. The keywords field holds the name-to-number table, and the public
 * constants repeat the same numbers under matching names. Parse hands the table to TryParseKeyword
 * from CssValueParser and falls back to ReportUnknownValue when no keyword matches. Unlike most
 * tables of this kind, the numbers run from 1 to 41 and no keyword is given 0.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class AutoNumberScheme : Dalronia.Xml.Css.Attributes2.CssValueParser {
        /// <summary>
        /// AlphaLcParenBoth is 41 rather than 0 because the table below opens with 41 before
        /// "alphaLcParenBoth"; the rest follow in order from 1.
        /// </summary>
        public const int AlphaLcParenBoth = 41;
        public const int AlphaLcParenR = 1;
        public const int AlphaLcPeriod = 2;
        public const int AlphaUcParenBoth = 3;
        public const int AlphaUcParenR = 4;
        public const int AlphaUcPeriod = 5;
        public const int Arabic1Minus = 6;
        public const int Arabic2Minus = 7;
        public const int ArabicDbPeriod = 8;
        public const int ArabicDbPlain = 9;
        public const int ArabicParenBoth = 10;
        public const int ArabicParenR = 11;
        public const int ArabicPeriod = 12;
        public const int ArabicPlain = 13;
        public const int CircleNumDbPlain = 14;
        public const int CircleNumWdBlackPlain = 15;
        public const int CircleNumWdWhitePlain = 16;
        public const int Ea1ChsPeriod = 17;
        public const int Ea1ChsPlain = 18;
        public const int Ea1ChtPeriod = 19;
        public const int Ea1ChtPlain = 20;
        public const int Ea1JpnChsDbPeriod = 21;
        public const int Ea1JpnKorPeriod = 22;
        public const int Ea1JpnKorPlain = 23;
        public const int Hebrew2Minus = 24;
        public const int HindiAlpha1Period = 25;
        public const int HindiAlphaPeriod = 26;
        public const int HindiNumParenR = 27;
        public const int HindiNumPeriod = 28;
        public const int RomanLcParenBoth = 29;
        public const int RomanLcParenR = 30;
        public const int RomanLcPeriod = 31;
        public const int RomanUcParenBoth = 32;
        public const int RomanUcParenR = 33;
        public const int RomanUcPeriod = 34;
        public const int ThaiAlphaParenBoth = 35;
        public const int ThaiAlphaParenR = 36;
        public const int ThaiAlphaPeriod = 37;
        public const int ThaiNumParenBoth = 38;
        public const int ThaiNumParenR = 39;
        public const int ThaiNumPeriod = 40;
        /// <summary>
        /// Each integer stands just before the keyword it belongs to, so the array reads 41 with
        /// "alphaLcParenBoth", 1 with "alphaLcParenR", and so on up to 40 with "thaiNumPeriod".
        /// Each integer equals the constant of the same name above, and changing one without the
        /// other makes them disagree. CreateLooseValueTable is called once per instance, in either
        /// constructor.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			41,
			"alphaLcParenBoth", 1, 
			"alphaLcParenR", 2, 
			"alphaLcPeriod", 3, 
			"alphaUcParenBoth", 4, 
			"alphaUcParenR", 5, 
			"alphaUcPeriod", 6, 
			"arabic1Minus", 7, 
			"arabic2Minus", 8, 
			"arabicDbPeriod", 9, 
			"arabicDbPlain", 10, 
			"arabicParenBoth", 11, 
			"arabicParenR", 12, 
			"arabicPeriod", 13, 
			"arabicPlain", 14, 
			"circleNumDbPlain", 15, 
			"circleNumWdBlackPlain", 16, 
			"circleNumWdWhitePlain", 17, 
			"ea1ChsPeriod", 18, 
			"ea1ChsPlain", 19, 
			"ea1ChtPeriod", 20, 
			"ea1ChtPlain", 21, 
			"ea1JpnChsDbPeriod", 22, 
			"ea1JpnKorPeriod", 23, 
			"ea1JpnKorPlain", 24, 
			"hebrew2Minus", 25, 
			"hindiAlpha1Period", 26, 
			"hindiAlphaPeriod", 27, 
			"hindiNumParenR", 28, 
			"hindiNumPeriod", 29, 
			"romanLcParenBoth", 30, 
			"romanLcParenR", 31, 
			"romanLcPeriod", 32, 
			"romanUcParenBoth", 33, 
			"romanUcParenR", 34, 
			"romanUcPeriod", 35, 
			"thaiAlphaParenBoth", 36, 
			"thaiAlphaParenR", 37, 
			"thaiAlphaPeriod", 38, 
			"thaiNumParenBoth", 39, 
			"thaiNumParenR", 40, 
			"thaiNumPeriod"});


        public AutoNumberScheme() : base() { }

        internal AutoNumberScheme(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				// Reached only when TryParseKeyword returns false; the table is not passed here,
				// only the arguments Parse received.
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
