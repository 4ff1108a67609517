/*
 * Accepts either a number or the single keyword auto for a presentation attribute. It tries the
 * base class number parser first and then a one-entry keyword table that maps auto to 1. If
 * neither accepts the text, it is reported as an unknown value. When no value is set, the default
 * is the number 0.
 */
using Dalronia.Collections;
using Dalronia.Xml.Attributes;


namespace Dalronia.Xml.Svg.Attributes {
    internal class AutoOrNumberAttribute : PresentationAttribute {
        public const int Auto = 1;

        private NumberAttribute defaultValue = new NumberAttribute(0.0d);

        private readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(1, "auto");

        internal AutoOrNumberAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag)
        { }

        protected override IAttributeValue DefaultValue {
            get { return defaultValue; }
        }

        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
            // The number parser runs first, so numeric text never reaches the keyword table; a
            // value is reported only after both parsers reject it.
            if (!TryParseNumber(text, node) && !TryParseKeyword(text, node, keywords)) {
                ReportUnknownValue(text, node, lineInfo, context);
            }
        }
    }
}
