/*
 * Holds a unitless number whose lookup climbs the node tree. GetAttribute starts at the given node
 * and follows Owner links until it finds a stored value whose Type is not 1. A stored value of
 * Type 1, or a missing one, moves the search to the owner. The default number 1.0 is returned when
 * the chain runs out.
 */
using Dalronia.Xml.Attributes;


namespace Dalronia.Xml.Svg.Attributes {
    internal class InheritedScalarAttribute : PresentationAttribute {
        internal InheritedScalarAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag)
        { }

        protected override IAttributeValue DefaultValue {
            get { return new NumberAttribute(1.0d); }
        }

        public override bool Inherited {
            get { return true; }
        }

        /// <summary>
        /// A fresh NumberAttribute(1.0) is returned whenever no node settles the value; the walk
        /// stops early only if Inherited returns false.
        /// </summary>
        public override IAttributeValue GetAttribute(IXmlNode node) {
            do {
                IAttributeValue value = node.Attributes.Get(this);
                bool inherit;
                if (value != null) {
                    if (value.Type == 1) {
                        inherit = true;
                    } else {
                        return value;
                    }
                } else {
                    // Inherited returns true here, so a missing value never ends the loop; only a
                    // non-null Owner keeps it going.
                    inherit = Inherited;
                }
                if (!inherit) {
                    break;
                }
                node = node.Owner;
            } while (node != null);
            return DefaultValue;
        }

        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
            if (!TryParseInherit(text, node) && !TryParseUnitless(text, node)) {
                ReportUnknownValue(text, node, lineInfo, context);
            }
        }
    }
}
