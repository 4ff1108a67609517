/*
 * Maps "clip", "ellipsis" and "overflow" to 0, 1 and 2, and reports any other value as unknown.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class TextOverflow : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Clip = 0;
        public const int Ellipsis = 1;
        public const int Overflow = 2;
        /// <summary>
        /// With "ellipsis" between the other two keywords, "overflow" is 2 here, while OverflowMode
        /// gives the same word 1, so each class's results go with its own constants.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"clip", 1, 
			"ellipsis", 2, 
			"overflow"});


        public TextOverflow() : base() { }

        internal TextOverflow(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
