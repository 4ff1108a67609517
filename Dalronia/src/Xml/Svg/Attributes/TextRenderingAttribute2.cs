/*
 * Parses a keyword-only text rendering hint from a five-entry table that maps inherit to 0, auto
 * to 1, optimizeSpeed to 2, optimizeLegibility to 3 and geometricPrecision to 4, matching the
 * constants. Here inherit is an ordinary table entry and does not go through TryParseInherit. Any
 * other text is reported as an unknown value.
 */
using Dalronia.Collections;


namespace Dalronia.Xml.Svg.Attributes {
    internal class TextRenderingAttribute2 : PresentationAttribute {
        public const int Inherit = 0;
        public const int Auto = 1;
        public const int OptimizeSpeed = 2;
        public const int OptimizeLegibility = 3;
        public const int GeometricPrecision = 4;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateValueTable(new object[] { 0, "inherit", 1, "auto", 2, "optimizeSpeed", 3, "optimizeLegibility", 4, "geometricPrecision" });

        internal TextRenderingAttribute2(Tag tag, Tag alternateTag)
            : base(tag, alternateTag)
        { }

        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
            if (!TryParseKeyword(text, node, keywords)) {
                ReportUnknownValue(text, node, lineInfo, context);
            }
        }
    }
}
