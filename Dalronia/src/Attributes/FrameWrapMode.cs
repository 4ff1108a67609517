/*
 * Maps the frame wrap keywords "none" and "square" to 0 and 1, and reports any other value as
 * unknown.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class FrameWrapMode : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int None = 0;
        public const int Square = 1;
        /// <summary>
        /// The table is built once per instance from number-keyword pairs whose numbers, 0 and 1,
        /// match None and Square.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"none", 1, 
			"square"});


        public FrameWrapMode() : base() { }

        internal FrameWrapMode(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
