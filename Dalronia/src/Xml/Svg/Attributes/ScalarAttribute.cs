/*
 * Parses the inherit form or a number, trying inherit first, and reports anything else as an
 * unknown value. The default is the number 1. It uses TryParseNumber where
 * InheritedScalarAttribute uses TryParseUnitless, and it keeps the base class lookup.
 */
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Svg.Attributes {
    internal class ScalarAttribute : PresentationAttribute {
        internal ScalarAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag)
        { }

        protected override IAttributeValue DefaultValue {
            get { return new NumberAttribute(1.0d); }
        }

        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
            if (!TryParseInherit(text, node) && !TryParseNumber(text, node)) {
                ReportUnknownValue(text, node, lineInfo, context);
            }
        }
    }
}
