/*
 * Parses an aspect-ratio value into a three-slot ListAttribute. Slot 0 holds the defer marker or
 * null, slot 1 an alignment keyword, and slot 2 meet or slice. Parse fills the slots left to right
 * and stores the list on the node only when an alignment was found and nothing but whitespace
 * follows; otherwise it reports the text. GetAttribute returns the stored list, or a shared
 * default of no defer, xMidYMid and meet.
 */
using System;
using Dalronia.Collections;
using Dalronia.Xml.Attributes;


namespace Dalronia.Xml.Svg.Attributes {
    internal class PreserveAspectRatioAttribute : PresentationAttribute {
        public const int None = 1;
        public const int XMinYMin = 2;
        public const int XMidYMin = 3;
        public const int XMaxYMin = 4;
        public const int XMinYMid = 5;
        public const int XMidYMid = 6;
        public const int XMaxYMid = 7;
        public const int XMinYMax = 8;
        public const int XMidYMax = 9;
        public const int XMaxYMax = 10;
        public const int Meet = 11;
        public const int Slice = 12;
        public const int Defer = 13;

        /// <summary>
        /// Built once in the constructor; GetAttribute returns this same list for every node that
        /// has no value of its own.
        /// </summary>
        protected ListAttribute defaultValue;

        /// <summary>
        /// Alignments map to 1 through 10 and meet/slice to 11 and 12, matching the constants.
        /// Defer (13) is in neither table and is created directly by Parse.
        /// </summary>
        private readonly StringSegmentTable<IAttributeValue> alignKeywords = AttributeDefinition.CreateValueTable(new object[] {
            1, "none",
            2, "xMinYMin",
            3, "xMidYMin",
            4, "xMaxYMin",
            5, "xMinYMid",
            6, "xMidYMid",
            7, "xMaxYMid",
            8, "xMinYMax",
            9, "xMidYMax",
            10, "xMaxYMax"
        });

        private readonly StringSegmentTable<IAttributeValue> meetOrSliceKeywords = AttributeDefinition.CreateValueTable(
            11, "meet",
            12, "slice"
        );

        internal PreserveAspectRatioAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag)
        {
            defaultValue = new ListAttribute(3);
            // Slot 0 is null because the default has no defer; the slot order matches the lists
            // Parse builds.
            defaultValue.Children.Add(null);
            defaultValue.Children.Add(alignKeywords["xMidYMid"]);
            defaultValue.Children.Add(meetOrSliceKeywords["meet"]);
        }

        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
            int position = 0;
            ListAttribute list = new ListAttribute(3, text);
            // The capacity is 3, so three null slots are added first, which gives the indexed
            // assignments below slots to write into.
            for (int i = 0; i < list.Children.Capacity; i++) {
                list.Children.Add(null);
            }
            // The match includes the single space after defer, and position moves past all six
            // characters before the alignment is read.
            if (text.SkipWhitespace(ref position) && text.StartsWith("defer ", position)) {
                list.Children[0] = new IdentifierAttribute(Defer, "defer");
                position += 6;
            } else {
                list.Children[0] = null;
            }
            // An alignment is required, while meet or slice is optional and falls back to the
            // table's meet entry. For example, 'xMinYMax' stores [null, xMinYMax, meet].
            if ((list.Children[1] = Xml.Css.Attributes2.CssValueParser.ReadTableValue(text, ref position, node, alignKeywords)) != null) {
                list.Children[2] = Xml.Css.Attributes2.CssValueParser.ReadTableValue(text, ref position, node, meetOrSliceKeywords);
                if (list.Children[2] == null) {
                    list.Children[2] = meetOrSliceKeywords["meet"];
                }
                // Any non-whitespace text left after the keywords means the list is not stored.
                if (!text.SkipWhitespace(ref position)) {
                    node.Attributes[this] = list;
                    return;
                }
            }
            // Reached when no alignment keyword was read or when extra text follows it.
            ReportUnknownValue(text, node, lineInfo, context);
        }

        public override IAttributeValue GetAttribute(IXmlNode node) {
            IAttributeValue value = node.Attributes.Get(this);
            if (value == null) {
                value = defaultValue;
            }
            return value;
        }
    }
}
