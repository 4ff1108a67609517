/*
 * Parses a list of plain numbers into a ListAttribute. It stores the list only when at least four
 * numbers were read and nothing but whitespace remains; otherwise it reports the text. Reading
 * stops at the first text that is not a number, so '0 0 100 50' stores four values while '0 0 100'
 * is rejected.
 */
using Dalronia.Collections;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css.Attributes2;

namespace Dalronia.Xml.Svg.Attributes {
    internal class ViewBoxAttribute : PresentationAttribute {
        internal ViewBoxAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag)
        { }

        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
            int position = 0;
            text.SkipWhitespace(ref position);
            ListAttribute list = new ListAttribute();
            // An optional comma may come before each number; the loop stops as soon as
            // TryParseDouble fails.
            while (text.TrySkipOptional(',', ref position)) {
                double value;
                if (!text.TryParseDouble(ref position, out value)) {
                    break;
                }
                list.Children.Add(new NumberAttribute(value));
            }
            // The check is more than three, so five or more numbers pass as well, and any leftover
            // non-whitespace text fails the value.
            if (list.Children.Count > 3 && !text.SkipWhitespace(ref position)) {
                node.Attributes[this] = list;
                return;
            }
            ReportUnknownValue(text, node, lineInfo, context);
        }
    }
}
