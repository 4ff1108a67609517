/*
 * Three CSS property parsers share one pattern: each keeps a keyword table from
 * AttributeDefinition.CreateValueTable, whose arguments alternate an integer code with its
 * keyword, and takes its default from that table in the constructor. Parse first tries
 * TryParseKeyword against the table and calls ReportUnknownValue only when nothing else accepted
 * the text. AutoValueProperty also tries TryParseInteger between those two steps.
 * WhiteSpaceProperty additionally calls OnAttach after a keyword match, which sets a bit on the
 * style sheet node's Depth.
 */
using Dalronia.Collections;
using Dalronia.Drawing.Colors;

namespace Dalronia.Xml.Css.Attributes2
{
    /// <summary>
    /// 'visibility' css attribute handler. Support: "visible", "hidden" and "collapse".
    /// </summary>
    class VisibilityProperty : CssValueParser
    {
        /// <summary>
        /// Each constant equals the code paired with the same keyword in the table below, so
        /// changing one requires changing the other.
        /// </summary>
        public const int Inherit = 0;
        public const int Visible = 1;
        public const int Hidden = 2;
        public const int Collapse = 3;

        /// <summary>
        /// Pairs are code then keyword, so 2 is matched with "hidden"; the table is keyed by the
        /// keyword text.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> value = AttributeDefinition.CreateValueTable(0, "inherit", 1, "visible", 2, "hidden", 3, "collapse");
        Dalronia.Xml.Attributes.IAttributeValue defaultValue;

        public VisibilityProperty(Tag propertyStyleTag, Tag parentStyleTag) : base(propertyStyleTag, parentStyleTag)
        {
            // Field initializers run before the constructor body, so the table is already built
            // when the "visible" entry is looked up here.
            this.defaultValue = value["visible"];
        }

        public override bool Inherited
        {
            get { return true; }
        }

        protected override Dalronia.Xml.Attributes.IAttributeValue DefaultValue
        {
            get
            {
                return defaultValue;
            }
        }

        public override void Parse(NumberReader propValue, IXmlNode styleSheet, System.Xml.IXmlLineInfo xml, ParseContext styleId)
        {
            // deal with predefined property values
            if (TryParseKeyword(propValue, styleSheet, value)) return;
            // Reached only when the text matched none of the four keywords.
            ReportUnknownValue(propValue, styleSheet, xml, styleId);
        }
    }

    /// <summary>
    /// Css class 'white-space' attribute. Supported: "normal", "pre", "nowrap", "pre-wrap", "pre-line".
    /// </summary>
    class WhiteSpaceProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Normal = 1;
        public const int Pre = 2;
        public const int NoWrap = 3;
        public const int PreWrap = 4;
        public const int PreLine = 5;

        readonly Dalronia.Xml.Attributes.IAttributeValue normalValue;
        /// <summary>
        /// The same alternating code/keyword layout as the other tables, passed here as an explicit
        /// object array.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> value = AttributeDefinition.CreateValueTable(new object[] { 0, "inherit", 1, "normal", 2, "pre", 3, "nowrap", 4, "pre-wrap", 5, "pre-line" });

        public WhiteSpaceProperty(Tag propertyStyleTag, Tag parentStyleTag) : base(propertyStyleTag, parentStyleTag)
        {
            this.normalValue = value["normal"];
        }

        public override void Parse(NumberReader propValue, IXmlNode styleSheet, System.Xml.IXmlLineInfo xml, ParseContext styleId)
        {
            // deal with predefined property values
            if (TryParseKeyword(propValue, styleSheet, value))
            {
                // Called only on a successful keyword match, so an unrecognised value leaves Depth
                // untouched.
                OnAttach(styleSheet);
                return;
            }
            ReportUnknownValue(propValue, styleSheet, xml, styleId);
        }

        public override void OnAttach(IXmlNode styleSheet)
        {
            // OR sets the bit with value 4 and keeps every other bit, so repeated calls leave
            // Depth the same.
            styleSheet.Depth |= 4;
        }

        protected override Dalronia.Xml.Attributes.IAttributeValue DefaultValue
        {
            get
            {
                return normalValue;
            }
        }
    }

    class AutoValueProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Auto = 1;

        readonly Dalronia.Xml.Attributes.IAttributeValue defaultValue;
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> value = AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto");

        public AutoValueProperty(Tag propertyStyleTag, Tag parentStyleTag)
            : base(propertyStyleTag, parentStyleTag)
        {
            // Looked up after the field initializer has filled the table, giving the "auto" entry.
            defaultValue = value["auto"];
        }

        protected override Dalronia.Xml.Attributes.IAttributeValue DefaultValue
        {
            get { return defaultValue; }
        }

        /// <summary>
        /// Keywords are tried before integers, so "inherit" and "auto" are matched as keywords
        /// rather than passed to the integer parser.
        /// </summary>
        public override void Parse(NumberReader propValue, IXmlNode styleSheet, System.Xml.IXmlLineInfo xml, ParseContext styleId)
        {
            // deal with predefined property values
            if (TryParseKeyword(propValue, styleSheet, value)) return;

            // parse as integer
            if (TryParseInteger(propValue, styleSheet)) return;

            // Reached only when the text is neither a keyword nor an integer accepted by
            // TryParseInteger.
            ReportUnknownValue(propValue, styleSheet, xml, styleId);
        }
    }
}
