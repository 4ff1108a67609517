/*
 * Resolves the scaling keywords "discrete", "fmla" and "lin" to 0, 1 and 2 from the keywords
 * table; other text goes to ReportUnknownValue.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class ScalingType : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int Discrete = 0;
        public const int Fmla = 1;
        public const int Lin = 2;
        /// <summary>
        /// Pairs are listed number first and in the same order as the constants, so "lin" follows
        /// 2, just as Lin is 2.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"discrete", 1, 
			"fmla", 2, 
			"lin"});


        public ScalingType() : base() { }

        internal ScalingType(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
