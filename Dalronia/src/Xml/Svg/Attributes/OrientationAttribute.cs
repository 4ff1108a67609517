/*
 * Parses a keyword-only attribute whose table maps h to 1 and v to 2, matching the constants
 * Horizontal and V. Any other text is reported as an unknown value, and the base class default is
 * kept.
 */
using Dalronia.Collections;


namespace Dalronia.Xml.Svg.Attributes {
    internal class OrientationAttribute : PresentationAttribute {
        public const int Horizontal = 1;
        public const int V = 2;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateValueTable(1, "h", 2, "v");

        internal OrientationAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag)
        { }

        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
            if (!TryParseKeyword(text, node, keywords)) {
                ReportUnknownValue(text, node, lineInfo, context);
            }
        }
    }
}
