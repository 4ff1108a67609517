/*
 * Recognises the two colour model keywords, "hsl" as 0 and "rgb" as 1, through a keyword table,
 * and reports any other value.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class ColorModel : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Hsl = 0;
        public const int Rgb = 1;
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"hsl", 1, 
			"rgb"});


        public ColorModel() : base() { }

        internal ColorModel(Tag startTag, Tag parent) : base(startTag, parent) { }

        /// <summary>
        /// TryParseKeyword does the lookup; ReportUnknownValue is called with the same arguments
        /// only when it returns false.
        /// </summary>
        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
