/*
 * Maps "fixed" to 0 and "relative" to 1 by keyword lookup, and reports any other value as unknown.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class PositionMode : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Fixed = 0;
        public const int Relative = 1;
        /// <summary>
        /// The numbers before the keywords are the values of Fixed and Relative; keep them equal
        /// when editing either one.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"fixed", 1, 
			"relative"});


        public PositionMode() : base() { }

        internal PositionMode(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
