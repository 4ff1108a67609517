/*
 * Resolves the gridline axes keywords "none", "x", "xy" and "y" to 0 through 3, reporting anything
 * else through ReportUnknownValue.
 */
namespace Dalronia.Attributes {
    using System.Xml;
    using Dalronia.Xml;
    using Dalronia.Collections;
    
    //Generated code    
    internal class GridlineAxes : Dalronia.Xml.Css.Attributes2.CssValueParser {
        public const int None = 0;
        public const int X = 1;
        public const int Xy = 2;
        public const int Y = 3;
        /// <summary>
        /// "xy" is an entry of its own with the value 2, the same as Xy, and not a combination of
        /// the X and Y entries.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, 
			"none", 1, 
			"x", 2, 
			"xy", 3, 
			"y"});


        public GridlineAxes() : base() { }

        internal GridlineAxes(Tag startTag, Tag parent) : base(startTag, parent) { }

        public override void Parse(NumberReader context, IXmlNode reader, IXmlLineInfo xmlLineInfo, Dalronia.Xml.ParseContext xsiNil) {
			if (!TryParseKeyword(context, reader, keywords)){
				
				ReportUnknownValue(context, reader, xmlLineInfo, xsiNil);
			}
		}
    }
}
