/*
 * Looks up one of four label position keywords, "high", "low", "nextTo" or "none", and yields 0
 * through 3 in that order; other text goes to ReportUnknownValue.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class LabelPosition3 : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int High = 0;
        public const int Low = 1;
        public const int NextTo = 2;
        public const int None = 3;
        /// <summary>
        /// Each keyword follows its integer, so "nextTo" is 2 as NextTo is; the two lists must stay
        /// aligned.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"high", 1, 
			"low", 2, 
			"nextTo", 3, 
			"none"});


        public LabelPosition3() : base() { }

        internal LabelPosition3(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
