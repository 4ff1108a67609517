/*
 * Accepts a unitless number or a percentage, trying the unitless form first, and reports the text
 * as an unknown value when neither parser accepts it.
 */
namespace Dalronia.Xml.Svg.Attributes {
    internal class FallbackAttribute2 : PresentationAttribute {
        internal FallbackAttribute2(Tag tag, Tag alternateTag)
            : base(tag, alternateTag)
        { }

        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
            if (!TryParseUnitless(text, node) && !TryParsePercentage(text, node)) {
                ReportUnknownValue(text, node, lineInfo, context);
            }
        }
    }
}
