/*
 * Maps six text direction keywords to 1 through 6, with no keyword given 0, and reports any other
 * value as unknown.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class TextDirection : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int BtLr = 1;
        public const int LrTb = 2;
        public const int LrTbV = 3;
        public const int TbLrV = 4;
        public const int TbRl = 5;
        public const int TbRlV = 6;
        /// <summary>
        /// The table opens with 1 before "btLr", so numbering starts at 1 here, matching BtLr = 1,
        /// and "tbRlV" ends it at 6.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			1, 
			"btLr", 2, 
			"lrTb", 3, 
			"lrTbV", 4, 
			"tbLrV", 5, 
			"tbRl", 6, 
			"tbRlV"});


        public TextDirection() : base() { }

        internal TextDirection(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
