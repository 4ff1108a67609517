/*
 * Recognises the rotation direction keywords "ccw" and "cw", returning 0 and 1 respectively, and
 * reports any other value.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class RotationDirection2 : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Ccw = 0;
        public const int Cw = 1;
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"ccw", 1, 
			"cw"});


        public RotationDirection2() : base() { }

        internal RotationDirection2(Tag startTag, Tag parent) : base(startTag, parent) { }

        /// <summary>
        /// Only a failed TryParseKeyword call reaches the report; a matching keyword needs nothing
        /// further in this method.
        /// </summary>
        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
