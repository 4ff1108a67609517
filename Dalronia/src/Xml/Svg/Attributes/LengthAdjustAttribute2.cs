/*
 * Parses a keyword-only attribute whose table maps auto to 1 and exact to 2, matching the public
 * constants. Any other text is reported as an unknown value. No default is defined here, so
 * whatever the base class supplies applies.
 */
using Dalronia.Collections;


namespace Dalronia.Xml.Svg.Attributes {
    internal class LengthAdjustAttribute2 : PresentationAttribute {
        public const int Auto = 1;
        public const int Exact = 2;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateValueTable(1, "auto", 2, "exact");

        internal LengthAdjustAttribute2(Tag tag, Tag alternateTag)
            : base(tag, alternateTag)
        { }

        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
            if (!TryParseKeyword(text, node, keywords)) {
                ReportUnknownValue(text, node, lineInfo, context);
            }
        }
    }
}
