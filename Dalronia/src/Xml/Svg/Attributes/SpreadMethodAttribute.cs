/*
 * Parses one of three keywords, pad, reflect and repeat, mapped to 1, 2 and 3 to match the
 * constants. Any other text is reported as an unknown value. When no value is set, the default is
 * the table's entry for pad.
 */
using Dalronia.Collections;
using Dalronia.Xml.Attributes;


namespace Dalronia.Xml.Svg.Attributes {
    internal class SpreadMethodAttribute : PresentationAttribute {
        public const int Pad = 1;
        public const int Reflect = 2;
        public const int Repeat = 3;

        private readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(1, "pad", 2, "reflect", 3, "repeat");

        internal SpreadMethodAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag)
        { }

        protected override IAttributeValue DefaultValue {
            // Returns the existing table entry, so every request for the default yields the same
            // object.
            get { return keywords["pad"]; }
        }

        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
            if (!TryParseKeyword(text, node, keywords)) {
                ReportUnknownValue(text, node, lineInfo, context);
            }
        }
    }
}
