using System.Xml;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Css.Attributes2
{
    /// <summary>
    /// Parser of Box offsets and sizes (width, height, top, left, min-/max- sizes, stroke-width): a length or percentage, or "auto"/"none". Every keyword also accepts "inherit".
    /// </summary>
    internal class ClearAttribute : CssValueParser
    {
        public const int Auto = 1;
        public const int None = 2;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Auto, "auto", None, "none");

        public ClearAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseLength(text, node) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
            else
                OnAttach(node);
        }

        // the size readers (FO FormatNode, HTML TableBox) read a node's sizes only when it carries this flag;
        // the .minimum/.optimum/.maximum parts hand their node to this OnAttach
        public override void OnAttach(IXmlNode node)
        {
            node.Depth |= 4096;
        }
    }

    /// <summary>
    /// Parser of Padding and its .length/.conditionality parts: a length, or "discard"/"retain" for the conditionality. Every keyword also accepts "inherit".
    /// </summary>
    internal class PaddingAttribute : CssValueParser
    {
        public const int Discard = 1;
        public const int Retain = 2;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Discard, "discard", Retain, "retain");

        public PaddingAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseLength(text, node) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
            else
                OnAttach(node);
        }

        // the padding reader (Border2.BorderParser) reads only nodes that carry this flag
        public override void OnAttach(IXmlNode node)
        {
            node.Depth |= 0x10;
        }
    }

    /// <summary>
    /// Parser of Margins: a length or percentage, or "auto". Every keyword also accepts "inherit".
    /// </summary>
    internal class ZIndexAttribute : CssValueParser
    {
        public const int Auto = 1;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Auto, "auto");

        public ZIndexAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseLength(text, node) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
            else
                OnAttach(node);
        }

        // the margin reader (LengthValue.MarginParser) reads only nodes that carry this flag
        public override void OnAttach(IXmlNode node)
        {
            node.Depth |= 0x08;
        }
    }

    /// <summary>
    /// Parser of Text flow direction of a layout box (layout-flow). Every keyword also accepts "inherit".
    /// </summary>
    internal class TextOrientationAttribute : CssValueParser
    {
        public const int Horizontal = 1;
        public const int Vertical = 2;
        public const int VerticalIdeographic = 3;
        public const int HorizontalIdeographic = 4;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Horizontal, "horizontal", Vertical, "vertical", VerticalIdeographic, "vertical-ideographic", HorizontalIdeographic, "horizontal-ideographic");

        public TextOrientationAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of font-variant. Every keyword also accepts "inherit".
    /// </summary>
    internal class FontVariantAttribute : CssValueParser, IAttributeReader
    {
        public const int Normal = 1;
        public const int SmallCaps = 2;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Normal, "normal", SmallCaps, "small-caps");

        public FontVariantAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }

        public IAttributeValue Read(NumberReader text, ref int position, ref int state, IXmlNode node)
        {
            return ReadTableValue(text, ref position, ref state, node, values);
        }
    }

    /// <summary>
    /// Parser of alignment-baseline. Every keyword also accepts "inherit".
    /// </summary>
    internal class DominantBaselineAttribute : CssValueParser
    {
        public const int Auto = 1;
        public const int Baseline = 2;
        public const int BeforeEdge = 3;
        public const int TextBeforeEdge = 4;
        public const int Middle = 5;
        public const int Central = 6;
        public const int AfterEdge = 7;
        public const int TextAfterEdge = 8;
        public const int Ideographic = 9;
        public const int Alphabetic = 10;
        public const int Hanging = 11;
        public const int Mathematical = 12;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Auto, "auto", Baseline, "baseline", BeforeEdge, "before-edge", TextBeforeEdge, "text-before-edge", Middle, "middle", Central, "central", AfterEdge, "after-edge", TextAfterEdge, "text-after-edge", Ideographic, "ideographic", Alphabetic, "alphabetic", Hanging, "hanging", Mathematical, "mathematical");

        public DominantBaselineAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        // starts as auto; the inline boxes read its type unchecked
        protected override IAttributeValue DefaultValue { get { return values["auto"]; } }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of baseline-shift: "baseline", "sub", "super" or a length or percentage. Every keyword also accepts "inherit".
    /// </summary>
    internal class BaselineShiftAttribute : CssValueParser
    {
        public const int Baseline = 1;
        public const int Sub = 2;
        public const int Super = 3;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Baseline, "baseline", Sub, "sub", Super, "super");

        public BaselineShiftAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        // baseline-shift starts at the baseline; the inline boxes read its type unchecked
        protected override IAttributeValue DefaultValue { get { return values["baseline"]; } }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseLength(text, node) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of word-wrap. Every keyword also accepts "inherit".
    /// </summary>
    internal class WordWrapAttribute : CssValueParser
    {
        public const int Normal = 1;
        public const int BreakWord = 2;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Normal, "normal", BreakWord, "break-word");

        public WordWrapAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of white-space-collapse. Every keyword also accepts "inherit".
    /// </summary>
    internal class WhiteSpaceAttribute : CssValueParser
    {
        public const int False = 1;
        public const int True = 2;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(False, "false", True, "true");

        public WhiteSpaceAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of unicode-bidi. Every keyword also accepts "inherit".
    /// </summary>
    internal class UnicodeBidiAttribute : CssValueParser
    {
        public const int Normal = 1;
        public const int Embed = 2;
        public const int BidiOverride = 3;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Normal, "normal", Embed, "embed", BidiOverride, "bidi-override");

        public UnicodeBidiAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of text-transform. Every keyword also accepts "inherit".
    /// </summary>
    internal class TextTransformAttribute : CssValueParser
    {
        public const int None = 1;
        public const int Capitalize = 2;
        public const int Uppercase = 3;
        public const int Lowercase = 4;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(None, "none", Capitalize, "capitalize", Uppercase, "uppercase", Lowercase, "lowercase");

        public TextTransformAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of text-justify. Every keyword also accepts "inherit".
    /// </summary>
    internal class TextJustifyAttribute : CssValueParser
    {
        public const int Auto = 1;
        public const int None = 2;
        public const int InterWord = 3;
        public const int InterIdeograph = 4;
        public const int InterCluster = 5;
        public const int Distribute = 6;
        public const int Kashida = 7;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Auto, "auto", None, "none", InterWord, "inter-word", InterIdeograph, "inter-ideograph", InterCluster, "inter-cluster", Distribute, "distribute", Kashida, "kashida");

        public TextJustifyAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of font-size-adjust: "none" or a number. Every keyword also accepts "inherit".
    /// </summary>
    internal class TextDecorationSkipAttribute : CssValueParser
    {
        public const int None = 1;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(None, "none");

        public TextDecorationSkipAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseNumber(text, node) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of text-anchor. Every keyword also accepts "inherit".
    /// </summary>
    internal class TextAnchorAttribute : CssValueParser
    {
        public const int Start = 1;
        public const int Middle = 2;
        public const int End = 3;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Start, "start", Middle, "middle", End, "end");

        public TextAnchorAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of text-shadow: "none" or the shadow text as written. Every keyword also accepts "inherit".
    /// </summary>
    internal class QuotesAttribute2 : CssValueParser
    {
        public const int None = 1;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(None, "none");

        public QuotesAttribute2(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseString(text, node) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of quotes: "none" or the quote strings as written. Every keyword also accepts "inherit".
    /// </summary>
    internal class QuotesAttribute : CssValueParser
    {
        public const int None = 1;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(None, "none");

        public QuotesAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseString(text, node) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of size of a page: "auto", "portrait", "landscape" or lengths. Every keyword also accepts "inherit".
    /// </summary>
    internal class PageSizeAttribute : CssValueParser
    {
        public const int Auto = 1;
        public const int Portrait = 2;
        public const int Landscape = 3;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Auto, "auto", Portrait, "portrait", Landscape, "landscape");

        public PageSizeAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseString(text, node) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of text-outline: "none" or the outline as written. Every keyword also accepts "inherit".
    /// </summary>
    internal class OutlineAttribute : CssValueParser
    {
        public const int None = 1;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(None, "none");

        public OutlineAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseString(text, node) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of text-emphasis: "none" or the emphasis mark as written. Every keyword also accepts "inherit".
    /// </summary>
    internal class ListStyleTypeAttribute : CssValueParser
    {
        public const int None = 1;
        public const int Accent = 2;
        public const int Dot = 3;
        public const int Circle = 4;
        public const int Disc = 5;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(None, "none", Accent, "accent", Dot, "dot", Circle, "circle", Disc, "disc");

        public ListStyleTypeAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseString(text, node) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of text-indent: a length or percentage. Every keyword also accepts "inherit".
    /// </summary>
    internal class ListStylePositionAttribute : CssValueParser
    {
        public ListStylePositionAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseLength(text, node) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of font-stretch. Every keyword also accepts "inherit".
    /// </summary>
    internal class FontStretchAttribute : CssValueParser
    {
        public const int Normal = 1;
        public const int Wider = 2;
        public const int Narrower = 3;
        public const int UltraCondensed = 4;
        public const int ExtraCondensed = 5;
        public const int Condensed = 6;
        public const int SemiCondensed = 7;
        public const int SemiExpanded = 8;
        public const int Expanded = 9;
        public const int ExtraExpanded = 10;
        public const int UltraExpanded = 11;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Normal, "normal", Wider, "wider", Narrower, "narrower", UltraCondensed, "ultra-condensed", ExtraCondensed, "extra-condensed", Condensed, "condensed", SemiCondensed, "semi-condensed", SemiExpanded, "semi-expanded", Expanded, "expanded", ExtraExpanded, "extra-expanded", UltraExpanded, "ultra-expanded");

        public FontStretchAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of table-layout. Every keyword also accepts "inherit".
    /// </summary>
    internal class FloatAttribute2 : CssValueParser
    {
        public const int Auto = 1;
        public const int Fixed = 2;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Auto, "auto", Fixed, "fixed");

        public FloatAttribute2(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        // table-layout starts as auto; the table builders read its type unchecked
        protected override IAttributeValue DefaultValue { get { return values["auto"]; } }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of background-position-vertical: "top", "center", "bottom" or a length or percentage.
    /// </summary>
    internal class DisplayAlignAttribute : CssValueParser2
    {
        public const int Top = 1;
        public const int Center = 2;
        public const int Bottom = 3;
        private readonly Dalronia.Xml.Collections.AttributeTable values = new Dalronia.Xml.Collections.AttributeTable();

        public DisplayAlignAttribute(Tag tag, Tag altTag) : base(tag, altTag, false, 0)
        {
            // The middle keyword is the value an absent axis takes.
            values.Add("top", Top);
            ParsedValue = values.Add("center", Center);
            values.Add("bottom", Bottom);
        }

        protected internal override bool Read(NumberReader text, ref int pos, ref int tokenLength, bool inList, IXmlNode node, out IAttributeValue value)
        {
            return ReadKeyword(text, ref pos, ref tokenLength, inList, out value, values) || ReadLength(text, ref pos, ref tokenLength, inList, out value);
        }
    }

    /// <summary>
    /// Parser of background-position-horizontal: "left", "center", "right" or a length or percentage.
    /// </summary>
    internal class TextAlignAttribute : CssValueParser2
    {
        public const int Left = 1;
        public const int Center = 2;
        public const int Right = 3;
        private readonly Dalronia.Xml.Collections.AttributeTable values = new Dalronia.Xml.Collections.AttributeTable();

        public TextAlignAttribute(Tag tag, Tag altTag) : base(tag, altTag, false, 0)
        {
            // The middle keyword is the value an absent axis takes.
            values.Add("left", Left);
            ParsedValue = values.Add("center", Center);
            values.Add("right", Right);
        }

        protected internal override bool Read(NumberReader text, ref int pos, ref int tokenLength, bool inList, IXmlNode node, out IAttributeValue value)
        {
            return ReadKeyword(text, ref pos, ref tokenLength, inList, out value, values) || ReadLength(text, ref pos, ref tokenLength, inList, out value);
        }
    }

    /// <summary>
    /// Parser of direction. Every keyword also accepts "inherit".
    /// </summary>
    internal class DirectionAttribute : CssValueParser
    {
        public const int Ltr = 1;
        public const int Rtl = 2;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Ltr, "ltr", Rtl, "rtl");

        public DirectionAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of widows: an integer. Every keyword also accepts "inherit".
    /// </summary>
    internal class CounterAttribute2 : CssValueParser
    {
        public CounterAttribute2(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseInteger(text, node) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of page-break-inside. Every keyword also accepts "inherit".
    /// </summary>
    internal class BreakInsideAttribute2 : CssValueParser
    {
        public const int Auto = 1;
        public const int Avoid = 2;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Auto, "auto", Avoid, "avoid");

        public BreakInsideAttribute2(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of the margin and padding shorthands: one to four lengths or percentages (or
    /// "auto"), kept in the order written as a space-separated list.
    /// </summary>
    internal class BorderSpacingAttribute : CssValueParser
    {
        public const int Auto = 1;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Auto, "auto");

        public BorderSpacingAttribute(Tag tag, Tag altTag, PropertyTable properties) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (TryParseInherit(text, node))
                return;
            ListAttribute sides = new ListAttribute(4, text);
            int position = 0;
            while (sides.Children.Count < 4 && text.SkipWhitespace(ref position))
            {
                IAttributeValue side = ReadTableValue(text, ref position, node, values);
                if (side == null)
                    side = ReadNumber(text, ref position, node);
                if (side == null)
                    break;
                sides.Children.Add(side);
            }
            if (sides.Children.Count == 0 || text.SkipWhitespace(ref position))
                ReportUnknownValue(text, node, lineInfo, context);
            else
            {
                // the margin and padding readers take four slots, the unwritten ones null
                while (sides.Children.Count < 4)
                    sides.Children.Add(null);
                node.Attributes[this] = sides;
                OnAttach(node);
            }
        }

        // the margin reader (LengthValue.MarginParser) reads only nodes that carry this flag
        public override void OnAttach(IXmlNode node)
        {
            node.Depth |= 0x08;
        }
    }

    /// <summary>
    /// Parser of the space-before/-after/-start/-end lengths and their parts: a number or length, as
    /// Css.Attributes.OffsetAttribute reads it, flagging the node for the margin reader, which reads the spaces.
    /// </summary>
    internal class OffsetAttribute : Dalronia.Xml.Css.Attributes.OffsetAttribute
    {
        public OffsetAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseNumber(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
            else
                OnAttach(node);
        }

        public override void OnAttach(IXmlNode node)
        {
            node.Depth |= 0x08;
        }
    }

    /// <summary>
    /// Parser of the padding shorthand: as the margin shorthand, flagging the node for the padding reader.
    /// </summary>
    internal class MarginAttribute : BorderSpacingAttribute
    {
        public MarginAttribute(Tag tag, Tag altTag, PropertyTable properties) : base(tag, altTag, properties)
        {
        }

        public override void OnAttach(IXmlNode node)
        {
            node.Depth |= 0x10;
        }
    }

    /// <summary>
    /// Parser of dominant-baseline. Every keyword also accepts "inherit".
    /// </summary>
    internal class BaselineResetAttribute : CssValueParser
    {
        public const int Auto = 1;
        public const int UseScript = 2;
        public const int NoChange = 3;
        public const int ResetSize = 4;
        public const int Ideographic = 5;
        public const int Alphabetic = 6;
        public const int Hanging = 7;
        public const int Mathematical = 8;
        public const int Central = 9;
        public const int Middle = 10;
        public const int TextAfterEdge = 11;
        public const int TextBeforeEdge = 12;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Auto, "auto", UseScript, "use-script", NoChange, "no-change", ResetSize, "reset-size", Ideographic, "ideographic", Alphabetic, "alphabetic", Hanging, "hanging", Mathematical, "mathematical", Central, "central", Middle, "middle", TextAfterEdge, "text-after-edge", TextBeforeEdge, "text-before-edge");

        public BaselineResetAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        // starts as auto; the inline boxes read its type unchecked
        protected override IAttributeValue DefaultValue { get { return values["auto"]; } }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parser of flip: the axes an image is mirrored on. Every keyword also accepts "inherit".
    /// </summary>
    internal class AxisAttribute : CssValueParser
    {
        public const int None = 1;
        public const int Horizontal = 2;
        public const int Vertical = 3;
        public const int Both = 4;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(None, "none", Horizontal, "horizontal", Vertical, "vertical", Both, "both");

        public AxisAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, values) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Conditionality of a border width or space: "discard" or "retain".
    /// </summary>
    internal class DiscardAttribute : CssValueParser2
    {
        public const int Discard = 1;
        public const int Retain = 2;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = CreateValueTable(Discard, "discard", Retain, "retain");

        public DiscardAttribute(Tag tag, Tag altTag, bool isRequired, RenderOptions flags) : base(tag, altTag, isRequired, flags)
        {
        }

        protected internal override bool Read(NumberReader text, ref int pos, ref int tokenLength, bool inList, IXmlNode node, out IAttributeValue value)
        {
            value = ReadTableValue(text, ref pos, ref tokenLength, node, values);
            return value != null;
        }
    }
}
