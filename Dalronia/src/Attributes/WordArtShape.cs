/*
 * Parses a text shape keyword into an integer from 0 to 40 using a table of 41 keywords, each
 * beginning with "text", and reports any value outside the table through ReportUnknownValue. The
 * public constants carry the same numbers, one per keyword, in the table's alphabetical order, so
 * a result can be compared with a named constant. Parse does no work of its own beyond choosing
 * between the lookup and the report.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class WordArtShape : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int TextArchDown = 0;
        public const int TextArchDownPour = 1;
        public const int TextArchUp = 2;
        public const int TextArchUpPour = 3;
        public const int TextButton = 4;
        public const int TextButtonPour = 5;
        public const int TextCanDown = 6;
        public const int TextCanUp = 7;
        public const int TextCascadeDown = 8;
        public const int TextCascadeUp = 9;
        public const int TextChevron = 10;
        public const int TextChevronInverted = 11;
        public const int TextCircle = 12;
        public const int TextCirclePour = 13;
        public const int TextCurveDown = 14;
        public const int TextCurveUp = 15;
        public const int TextDeflate = 16;
        public const int TextDeflateBottom = 17;
        public const int TextDeflateInflate = 18;
        public const int TextDeflateInflateDeflate = 19;
        public const int TextDeflateTop = 20;
        public const int TextDoubleWave1 = 21;
        public const int TextFadeDown = 22;
        public const int TextFadeLeft = 23;
        public const int TextFadeRight = 24;
        public const int TextFadeUp = 25;
        public const int TextInflate = 26;
        public const int TextInflateBottom = 27;
        public const int TextInflateTop = 28;
        public const int TextNoShape = 29;
        public const int TextPlain = 30;
        public const int TextRingInside = 31;
        public const int TextRingOutside = 32;
        public const int TextSlantDown = 33;
        public const int TextSlantUp = 34;
        public const int TextStop = 35;
        public const int TextTriangle = 36;
        public const int TextTriangleInverted = 37;
        public const int TextWave1 = 38;
        public const int TextWave2 = 39;
        public const int TextWave4 = 40;
        /// <summary>
        /// Every integer is followed by its keyword: 0 with "textArchDown", 29 with "textNoShape"
        /// and 40 with "textWave4". Names that share a stem, such as "textDeflate",
        /// "textDeflateBottom", "textDeflateInflate" and "textDeflateInflateDeflate", are four
        /// separate entries numbered 16 to 19.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"textArchDown", 1, 
			"textArchDownPour", 2, 
			"textArchUp", 3, 
			"textArchUpPour", 4, 
			"textButton", 5, 
			"textButtonPour", 6, 
			"textCanDown", 7, 
			"textCanUp", 8, 
			"textCascadeDown", 9, 
			"textCascadeUp", 10, 
			"textChevron", 11, 
			"textChevronInverted", 12, 
			"textCircle", 13, 
			"textCirclePour", 14, 
			"textCurveDown", 15, 
			"textCurveUp", 16, 
			"textDeflate", 17, 
			"textDeflateBottom", 18, 
			"textDeflateInflate", 19, 
			"textDeflateInflateDeflate", 20, 
			"textDeflateTop", 21, 
			"textDoubleWave1", 22, 
			"textFadeDown", 23, 
			"textFadeLeft", 24, 
			"textFadeRight", 25, 
			"textFadeUp", 26, 
			"textInflate", 27, 
			"textInflateBottom", 28, 
			"textInflateTop", 29, 
			"textNoShape", 30, 
			"textPlain", 31, 
			"textRingInside", 32, 
			"textRingOutside", 33, 
			"textSlantDown", 34, 
			"textSlantUp", 35, 
			"textStop", 36, 
			"textTriangle", 37, 
			"textTriangleInverted", 38, 
			"textWave1", 39, 
			"textWave2", 40, 
			"textWave4"});


        public WordArtShape() : base() { }

        /// <summary>
        /// Both constructors get their own keywords table through the field initializer, which C#
        /// runs before the base constructor.
        /// </summary>
        internal WordArtShape(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				// The failure branch forwards all four Parse arguments unchanged; the keyword
				// table plays no part in the report.
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
