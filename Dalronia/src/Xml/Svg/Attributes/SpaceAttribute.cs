/*
 * Parses one of two keywords, default and preserve, mapped to 1 and 2. The default value is the
 * table's own entry for default, and Inherited reports true. Anything outside the table is
 * reported as an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Svg.Attributes {
    internal class SpaceAttribute : PresentationAttribute {
        public const int Default = 1;
        public const int Preserve = 2;

        private readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(1, "default", 2, "preserve");

        internal SpaceAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag)
        { }

        protected override IAttributeValue DefaultValue {
            get {
                // Returns the table's existing entry instead of building a new value on each call.
                return keywords["default"];
            }
        }

        public override bool Inherited {
            get {
                return true;
            }
        }

        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
            if (!TryParseKeyword(text, node, keywords)) {
                ReportUnknownValue(text, node, lineInfo, context);
            }
        }
    }
}
