/*
 * Parses CSS property values for XML nodes. Each CssValueParser subclass owns one or more keyword
 * tables built by AttributeDefinition.CreateValueTable, which pair a number or a prebuilt value
 * with keyword text. Its Parse override tries keywords, numbers or structured forms in a fixed
 * order and falls back to ReportUnknownValue. Classes that also implement IAttributeReader offer a
 * position-based Read, which composite parsers such as SystemFontProperty and ValuePairProperty
 * call through their reader arrays, passing one shared position and state through every call.
 * Several parsers set bits in node.Depth after a successful parse, and NumericListValue pairs a
 * name with a list of numbers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalronia.Xml.Attributes;
using System.Xml;

namespace Dalronia.Xml.Css.Attributes2
{
    /// <summary>
    /// Accepts the keywords inherit and auto or a number; the public constants equal the numbers
    /// given to CreateValueTable, so the two must change together.
    /// </summary>
    internal class InheritOrAutoProperty : CssValueParser, IAttributeReader
    {
        public const int Inherit = 0;
        public const int Auto = 1;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto");
 
        internal InheritOrAutoProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        /// <summary>
        /// The keyword is tried before the number, so text that both would accept ends up as the
        /// keyword; when neither matches, the value is reported and nothing is set by this method.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords) && !TryParseNumber(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }

        /// <summary>
        /// Reader form for composite parsers: it tries the keyword table at the current position
        /// first and then a number, and returns null when neither matches.
        /// </summary>
        public IAttributeValue Read(NumberReader text, ref int position, ref int state, IXmlNode node)
        {
            IAttributeValue value =
                CssValueParser.ReadTableValue(text, ref position, ref state, node, this.keywords);
            if (value != null)
                return value;
            return
                ReadNumber(text, ref position, node);

        }
    }

    /// <summary>
    /// Accepts inherit or none, or a whitespace-separated list of identifiers, each optionally
    /// followed by an integer, stored flat in one ListAttribute.
    /// </summary>
    internal class NoneOrListProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int None = 1;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(0, "inherit", 1, "none");

        internal NoneOrListProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {

        }

        /// <summary>
        /// Example: "chapter 2 section" gives the children [chapter, 2, section]; a name with no
        /// integer after it adds a single child. The keyword table is tried first, so none or
        /// inherit never becomes a one-name list.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context)
        {
            if (TryParseKeyword(text, node, keywords))
                return;
            // count is the read position within text, shared by SkipWhitespace, ReadName and
            // ReadInteger as they advance it.
            int count = 0;
            ListAttribute list = new ListAttribute();
            // The loop runs while text remains and ends at the first token that ReadName cannot
            // take as an identifier.
            while (text.SkipWhitespace(ref count))
            {
                StringAttribute name = ReadName(text, ref count);
                IAttributeValue value = name;
                if (name == null)
                    break;
                list.Children.Add(value);
                // The integer is optional; when ReadInteger returns null the next pass looks for
                // another name.
                if ((value = ReadInteger(text, ref count, node)) != null)
                    list.Children.Add(value);
            }
            // The list is stored only if it holds at least one name and no text is left, so a
            // stray token that stopped the loop causes a report instead of a partial list.
            if (list.Children.Count > 0 && !text.SkipWhitespace(ref count))
            {
                node.Attributes[this] = list;
                // The 8192 bit is set only for a stored list, not on the keyword path, which
                // returns earlier.
                node.Depth |= 8192;
            }
            else
                ReportUnknownValue(text, node, lineInfo, context);
        }

        /// <summary>
        /// Skips whitespace, then takes the run of identifier characters that CountIdentifierChars
        /// reports. Position moves past the run even when it is empty, and a zero-length run
        /// returns null, which ends the loop in Parse.
        /// </summary>
        private static StringAttribute ReadName(NumberReader text, ref int position)
        {
            text.SkipWhitespace(ref position);
            int length =
                text.CountIdentifierChars(position);
            int start = position;
            position =
                position + length;
            if (length > 0)
                return
                    new StringAttribute(text.ToString(start, length));
            return
                null;
        }
    }

    /// <summary>
    /// Keyword-only display values; the constants equal the table numbers, from 0 for inherit up to
    /// 17 for none.
    /// </summary>
    internal class DisplayProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Inline = 1;
        public const int Block = 2;
        public const int ListItem = 3;
        public const int RunIn = 4;
        public const int Compact = 5;
        public const int Marker = 6;
        public const int Table = 7;
        public const int InlineTable = 8;
        public const int TableRowGroup = 9;
        public const int TableHeaderGroup = 10;
        public const int TableFooterGroup = 11;
        public const int TableRow = 12;
        public const int TableColumnGroup = 13;
        public const int TableColumn = 14;
        public const int TableCell = 15;
        public const int TableCaption = 16;
        public const int None = 17;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(new object[]
            {
                0, "inherit",
                1, "inline",
                2, "block",
                3, "list-item",
                4, "run-in",
                5, "compact",
                6, "marker",
                7, "table",
                8, "inline-table",
                9, "table-row-group",
                10, "table-header-group",
                11, "table-footer-group",
                12, "table-row",
                13, "table-column-group",
                14, "table-column",
                15, "table-cell",
                16, "table-caption",
                17, "none"
            });

        public DisplayProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        /// <summary>
        /// A matched keyword also sets the 0x10000 bit in node.Depth; a reported value leaves that
        /// bit as it was.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (TryParseKeyword(text, node, keywords))
            {
                node.Depth |= 0x10000;
                return;
            }
            ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Keyword-only parser for inherit, inline-inside, block-inside, table and ruby, numbered 0 to
    /// 4 like the constants.
    /// </summary>
    internal class DisplayInsideProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int InlineInside = 1;
        public const int BlockInside = 2;
        public const int Table = 3;
        public const int Ruby = 4;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(new object[] { 0, "inherit", 1, "inline-inside", 2, "block-inside", 3, "table", 4, "ruby" });

        internal DisplayInsideProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Keyword-only parser whose numbering differs from DisplayProperty: inline is 3 here but 1
    /// there, and none is 1 here but 17 there, so the two constant sets cannot be swapped.
    /// </summary>
    internal class DisplayInternalProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int None = 1;
        public const int Block = 2;
        public const int Inline = 3;
        public const int ListItem = 4;
        public const int RunIn = 5;
        public const int Compact = 6;
        public const int TableRow = 7;
        public const int TableCell = 8;
        public const int TableRowGroup = 9;
        public const int TableHeaderGroup = 10;
        public const int TableFooterGroup = 11;
        public const int TableColumn = 12;
        public const int TableColumnGroup = 13;
        public const int TableCaption = 14;
        public const int RubyText = 15;
        public const int RubyBase = 16;
        public const int RubyBaseGroup = 17;
        public const int RubyTextGroup = 18;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(new object[]
            {
                0, "inherit",
                1, "none",
                2, "block",
                3, "inline",
                4, "list-item",
                5, "run-in",
                6, "compact",
                7, "table-row",
                8, "table-cell",
                9, "table-row-group",
                10, "table-header-group",
                11, "table-footer-group",
                12, "table-column",
                13, "table-column-group",
                14, "table-caption",
                15, "ruby-text",
                16, "ruby-base",
                17, "ruby-base-group",
                18, "ruby-text-group"
            });

        internal DisplayInternalProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Keyword-only parser for inherit, nonzero and evenodd that reports itself as Inherited and
    /// uses nonzero as its DefaultValue.
    /// </summary>
    internal class FillRuleProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int NonZero = 1;
        public const int EvenOdd = 2;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(0, "inherit", 1, "nonzero", 2, "evenodd");

        public FillRuleProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
        }

        /// <summary>
        /// The default is the table's own entry for the keyword nonzero, looked up by its text each
        /// time the property is read.
        /// </summary>
        protected override IAttributeValue DefaultValue { get { return keywords["nonzero"]; } }

        public override bool Inherited
        {
            get
            {
                return true;
            }
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Keyword-only parser; a whole value must be one of inherit, fill, none, meet or slice,
    /// numbered 0 to 4 as in the constants.
    /// </summary>
    internal class AspectRatioProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Fill = 1;
        public const int None = 2;
        public const int Meet = 3;
        public const int Slice = 4;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(new object[]
            {
                0, "inherit",
                1, "fill",
                2, "none",
                3, "meet",
                4, "slice"
            });

        internal AspectRatioProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parses a position of one or two parts, each a percentage or one of top, center, bottom, left
    /// and right, or else the whole-value keywords inherit or auto. These sit in a separate table,
    /// so they cannot appear as one part of a pair.
    /// </summary>
    internal class PositionProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Top = 1;
        public const int Center = 2;
        public const int Bottom = 3;
        public const int Left = 4;
        public const int Right = 5;
        public const int Auto = 6;

        /// <summary>
        /// Only these five keywords can serve as parts; their numbers 1 to 5 match the constants
        /// Top to Right.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> positionKeywords =
            AttributeDefinition.CreateValueTable(new object[] { 1, "top", 2, "center", 3, "bottom",
                4, "left", 5, "right" });

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(0, "inherit", 6, "auto");
 
        internal PositionProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {

        }

        /// <summary>
        /// Read starts at position 0 with state -1. Its result is stored only when SkipWhitespace
        /// finds no text after the parts, so a third part or stray text is reported.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords))
            {
                int position = 0;
                int state = -1;
                var value = Read(text, ref position, ref state, node);
                if (value != null && !text.SkipWhitespace(ref position))
                {
                    node.Attributes[this] = value;
                    return;
                }
                ReportUnknownValue(text, node, lineInfo, context);
            }
        }

        /// <summary>
        /// Reads up to two parts and folds their Type values into code: each part shifts code left
        /// by three bits and adds Type + 2. Example: parts with Type 4 and then Type 1 give ((0
        /// &lt;&lt; 3 | 6) &lt;&lt; 3) | 3 = 51, and a single part with Type 1 gives 3. The switch
        /// then keeps the order, reverses it, appends 50% or puts 50% in front, and any code not
        /// listed returns null.
        /// </summary>
        public IAttributeValue Read(NumberReader text, ref int position, ref int state, IXmlNode node)
        {
            // Despite its name, count holds the parts read so far; its capacity of 2 matches the
            // loop limit.
            List<IAttributeValue> count = new List<IAttributeValue>(2);
            int code = 0;
            text.SkipWhitespace(ref position);
            // start marks where the parts begin, so the stored list keeps the exact source text
            // from there to the final position.
            int start = position;
            IAttributeValue value;
            while (position < text.Length && count.Count < 2)
            {
                // The percentage is tried before the keyword table; if both fail the loop stops,
                // and the parts already read decide the result.
                if ((value = ReadPercentage(text, ref position, node)) == null)
                    if ((value = CssValueParser.ReadTableValue(text, ref position, ref state, node, positionKeywords)) == null)
                        break;
                count.Add(value);
                code = ((code << 3) | (value.Type + 2));
            }
            // Codes below 8 come from one part and codes of 8 or more from two, since the first
            // part is shifted by three bits; 0 means nothing was read and falls to the default.
            switch (code)
            {
                // Two-part codes kept in the order read, e.g. 9 is 1 * 8 + 1 and 51 is 6 * 8 + 3.
                case 9:
                case 11:
                case 12:
                case 13:
                case 33:
                case 35:
                case 36:
                case 37:
                case 49:
                case 51:
                case 52:
                case 53:
                case 57:
                case 59:
                case 60:
                case 61:
                    return
                        new ListAttribute(count, text.Substring(start, position - start));

                // Two-part codes whose parts are swapped before storing, e.g. 25 is 3 * 8 + 1, so
                // the part with code 1 ends up first.
                case 25:
                case 28:
                case 30:
                case 31:
                case 38:
                case 39:
                case 41:
                case 44:
                case 46:
                case 47:
                    count.Reverse();
                    return
                        new ListAttribute(count, text.Substring(start, position - start));
                // One part, kept first, with a 50% percentage added as the second part; e.g. code
                // 6 gives [part, 50%].
                case 1:
                case 4:
                case 6:
                case 7:
                    count.Add(new NumberAttribute(50d, AttributeKind.Percent2));
                    return
                        new ListAttribute(count, text.Substring(start, position - start));
                // One part that moves to second place behind a 50% percentage; e.g. code 3 gives
                // [50%, part].
                case 3:
                case 5:
                    // The part is copied to the end before slot 0 is overwritten, so it is not
                    // lost.
                    count.Add(count[0]);
                    count[0] = new NumberAttribute(50d, AttributeKind.Percent2);
                    return
                        new ListAttribute(count, text.Substring(start, position - start));
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Keyword-only parser. The table lists top before right, but each keyword takes the number
    /// written beside it, so right is 2 and top is 3, as in the constants.
    /// </summary>
    internal class PageSideProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Left = 1;
        public const int Right = 2;
        public const int Top = 3;
        public const int Bottom = 4;
        public const int Inside = 5;
        public const int Outside = 6;
        public const int Start = 7;
        public const int End = 8;
        public const int None = 9;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(new object[]
            {
                0, "inherit",
                1, "left",
                3, "top",
                2, "right",
                4, "bottom",
                5, "inside",
                6, "outside",
                7, "start",
                8, "end",
                9, "none"
            });

        internal PageSideProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Keyword-only parser for inherit, line, indent, block and block-within-page, numbered 0 to 4.
    /// </summary>
    internal class LinePlacementProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Line = 1;
        public const int Indent = 2;
        public const int Block = 3;
        public const int BlockWithinPage = 4;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(new object[]
            {
                0, "inherit",
                1, "line",
                2, "indent",
                3, "block",
                4, "block-within-page"
            });

        internal LinePlacementProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parses one of the keywords (inherit and six system font names) or a shorthand. The shorthand
    /// has up to three optional parts in any order, one required part, an optional '/' and number,
    /// and a final part, each read by the readers given at construction. Like the other font
    /// parsers, it sets bit 4 of node.Depth.
    /// </summary>
    internal class SystemFontProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Caption = 1;
        public const int Icon = 2;
        public const int Menu = 3;
        public const int MessageBox = 4;
        public const int SmallCaption = 5;
        public const int StatusBar = 6;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(new object[]
            {
                0, "inherit",
                1, "caption",
                2, "icon",
                3, "menu",
                4, "message-box",
                5, "small-caption",
                6, "status-bar"
            });

        /// <summary>
        /// Parse uses indices 0 to 4, so the array must hold at least five readers; their order
        /// fixes which slot each part fills.
        /// </summary>
        private IAttributeReader[] readers;

        public SystemFontProperty(Tag tag, Tag parentTag, params IAttributeReader[] readers)
            : base(tag, parentTag)
        {
            this.readers = readers;
        }

        public override bool Inherited
        {
            get
            {
                return true;
            }
        }
        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords))
            {
                // Six slots start as null so each index can be assigned directly: 0 to 2 for
                // optional parts, 3 for the required part, 4 for the number after '/', 5 for the
                // final part.
                ListAttribute font =
                    new ListAttribute(6, text);
                for (int i = 0; i < 6; i++)
                    font.Children.Add(null);
                int position = 0;
                int state =
                    -1;
                while (text.SkipWhitespace(ref position))
                {
                    // Until slot 3 is set, each token is offered in turn to readers 0, 1 and 2
                    // whose slots are still empty, then to reader 3. A reader that returns null
                    // stores null, so its slot stays open. Example: if reader 2 takes the first
                    // token and reader 0 the second, the third must be taken by reader 1 or reader
                    // 3.
                    if (font.Children[3] == null)
                    {
                        if (font.Children[0] == null)
                            if ((font.Children[0] = readers[0].Read(text, ref position, ref state, node)) != null)
                                continue;
                        if (font.Children[1] == null)
                            if ((font.Children[1] = readers[1].Read(text, ref position, ref state, node)) != null)
                                continue;
                        if (font.Children[2] == null)
                            if ((font.Children[2] = readers[2].Read(text, ref position, ref state, node)) != null)
                                continue;
                        // A token that no optional reader takes must be read by reader 3; if not,
                        // the value is reported and nothing is stored.
                        if ((font.Children[3] = readers[3].Read(text, ref position, ref state, node)) == null)
                        {
                            ReportUnknownValue(text, node, lineInfo, context);
                            return;
                        }
                        // After the required part, a '/' that follows (whitespace allowed before
                        // it) introduces a number, which is parsed into slot 4.
                        if (text.SkipWhitespace(ref position) && text[position] == '/')
                        {
                            position++;
                            font.Children[4] =
                                ParseNumber(text, ref position);
                        }
                    }
                    else if ((font.Children[5] = readers[4].Read(text, ref position, ref state, node)) == null)
                    {
                        // Once slot 3 is filled, each later token goes to reader 4 for slot 5, and
                        // a token that reader cannot take is reported.
                        ReportUnknownValue(text, node, lineInfo, context);
                        return;
                    }
                }
                // The list is stored only when all text is used and both required slots, 3 and 5,
                // are set; otherwise this path stores no value.
                if (!text.SkipWhitespace(ref position) && font.Children[3] != null && font.Children[5] != null)
                    node.Attributes[this] = font;
            }
            // Reached after a keyword match and after the shorthand path whether or not the list
            // was stored, so the flag is set in both cases; only reported values return before it.
            OnAttach(node);
        }

        /// <summary>
        /// Sets bit 4 of node.Depth, the same bit that the font family, style and weight parsers
        /// set.
        /// </summary>
        public override void OnAttach(IXmlNode node)
        {
            node.Depth |= 4;
        }
    }

    /// <summary>
    /// Keyword-only parser for inherit, none, engrave, emboss and outline, numbered 0 to 4.
    /// </summary>
    internal class TextEffectProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int None = 1;
        public const int Engrave = 2;
        public const int Emboss = 3;
        public const int Outline = 4;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(new object[]
            {
                0, "inherit",
                1, "none",
                2, "engrave",
                3, "emboss",
                4, "outline"
            });
 
        internal TextEffectProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Parses inherit or two values read by the two readers given at construction, stored with
    /// reader 0's value first and reader 1's second.
    /// </summary>
    internal class ValuePairProperty : CssValueParser
    {
        private readonly IAttributeReader[] readers;

        internal ValuePairProperty(Tag tag, Tag parentTag, params IAttributeReader[] readers)
            : base(tag, parentTag)
        {
            this.readers = readers;
        }

        /// <summary>
        /// Reader 0 is tried, then reader 1, and if reader 0 failed it gets a second try after
        /// reader 1, so the two values may come in either order. Example: if only reader 1 accepts
        /// B in "B A" and a failed read leaves count unchanged, reader 1 takes B, reader 0 then
        /// takes A, and the pair is stored as [A, B].
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (TryParseInherit(text, node))
                return;
            // count is the shared read position, and state starts at -1 for the first reader call.
            int count = 0;
            int state = -1;
            ListAttribute pair = new ListAttribute(2, text);
            IAttributeValue first =
                readers[0].Read(text, ref count, ref state, node);
            IAttributeValue second =
                readers[1].Read(text, ref count, ref state, node);
            if (first == null)
                first =
                    readers[0].Read(text, ref count, ref state, node);
            // Both values are required; if either is missing after the retry, the value is
            // reported.
            if (first == null || second == null)
            {
                ReportUnknownValue(text, node, lineInfo, context);
                return;
            }
            pair.Children.Add(first);
            pair.Children.Add(second);
            // The pair is stored only if no text follows the second value; otherwise the whole
            // value is reported.
            if (!text.SkipWhitespace(ref count))
                node.Attributes[this] = pair;
            else
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Keyword-only parser for inherit, before and after, which also offers a Read for use inside
    /// composite values.
    /// </summary>
    internal class PlacementProperty : CssValueParser, IAttributeReader
    {
        public const int Inherit = 0;
        public const int Before = 1;
        public const int After = 2;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(0, "inherit", 1, "before", 2, "after");
 
        internal PlacementProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords))
                ReportUnknownValue(text, node, lineInfo, context);
        }

        /// <summary>
        /// Looks up a keyword from the table at the current position for composite parsers,
        /// returning null when none matches.
        /// </summary>
        public IAttributeValue Read(NumberReader text, ref int position, ref int state, IXmlNode node)
        {
            return
                CssValueParser.ReadTableValue(text, ref position, ref state, node, this.keywords);
        }
    }

    /// <summary>
    /// Keyword-only parser for inherit, none, accent, dot, circle and disc, with a Read for
    /// composite use.
    /// </summary>
    internal class TextEmphasisMarkProperty : CssValueParser, IAttributeReader
    {
        public const int Inherit = 0;
        public const int None = 1;
        public const int Accent = 2;
        public const int Dot = 3;
        public const int Circle = 4;
        public const int Disc = 5;
 
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(new object[]
            {
                0, "inherit",
                1, "none",
                2, "accent",
                3, "dot",
                4, "circle",
                5, "disc"
            });

        internal TextEmphasisMarkProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords))
                ReportUnknownValue(text, node, lineInfo, context);
        }

        /// <summary>
        /// Table lookup at the current position, returning null when no keyword matches so the
        /// caller can try another reader.
        /// </summary>
        public IAttributeValue Read(NumberReader text, ref int position, ref int state, IXmlNode node)
        {
            return
                CssValueParser.ReadTableValue(text, ref position, ref state, node, this.keywords);
        }
    }

    /// <summary>
    /// Parses a comma-separated list of font family names, either in single quotes or unquoted,
    /// into a ListAttribute. The names serif, sans-serif, cursive, fantasy and monospace give the
    /// table's values, and any other name becomes a StringAttribute.
    /// </summary>
    internal class FontFamilyProperty : CssValueParser, IAttributeReader
    {
        public const int Inherit = 0;
        public const int Serif = 1;
        public const int SansSerif = 2;
        public const int Cursive = 3;
        public const int Fantasy = 4;
        public const int Monospace = 5;

        /// <summary>
        /// Unlike the other tables, this one has no inherit; Parse checks for it with
        /// TryParseInherit, and Read on its own turns inherit into a plain string.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(new object[]
            {
                1, "serif",
                2, "sans-serif",
                3, "cursive",
                4, "fantasy",
                5, "monospace"
            });

        public FontFamilyProperty()
        {
            
        }

        public FontFamilyProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
        }

        public override bool Inherited
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Inherit is tried first; otherwise the whole text must form the family list, because Read
        /// returns null on any name it cannot take. Only a stored list goes through OnAttach, so
        /// the inherit path leaves the Depth flag unchanged.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseInherit(text, node))
            {
                int count = 0;
                int state = -1;
                IAttributeValue value = Read(text, ref count,
                    ref state, node);
                if (value == null)
                {
                    ReportUnknownValue(text, node, lineInfo, context);
                    return;
                }
                node.Attributes[this] = value;
                OnAttach(node);
            }
        }

        /// <summary>
        /// Reads names until position reaches the end, accepting one optional comma after each; a
        /// single name that ReadFamilyName rejects makes the whole result null rather than a
        /// partial list.
        /// </summary>
        public IAttributeValue Read(NumberReader text, ref int position, ref int state, IXmlNode node)
        {
            int length =
                text.Length;
            ListAttribute families = new ListAttribute();
            while (position < length)
            {
                IAttributeValue value;
                if ((value = ReadFamilyName(text, ref position)) == null)
                    return null;
                families.Children.Add(value);
                text.TryExpectChar(',', ref position);
            }
            // Empty input reads no names and so returns null.
            if (families.Children.Count == 0)
                return null;
            return families;
        }

        /// <summary>
        /// Returns null when only whitespace remains. A name that starts with a single quote runs
        /// to the next single quote and must be followed by the end of the text or a comma;
        /// otherwise position goes back to start and null is returned. Other names go to
        /// ReadUnquotedName with the same builder and start.
        /// </summary>
        private IAttributeValue ReadFamilyName(NumberReader text, ref int position)
        {
            if (!text.SkipWhitespace(ref position))
                return null;
            StringBuilder builder = new StringBuilder();
            int length = text.Length;
            int start = position;
            if (text[position] == '\'')
            {
                position++;
                // Characters inside the quotes are copied as they are, whitespace included, and
                // the closing quote is not part of the name.
                while (text[position] != '\'')
                {
                    if (position < length)
                        builder.Append(text[position++]);
                    else
                    {
                        position = start;
                        return null;
                    }
                }
                position++;
                // Example: "'Gill Sans', serif" gives Gill Sans and leaves position at the comma,
                // while "'A' B" is rejected because B follows the closing quote.
                if (!text.SkipWhitespace(ref position) || text[position] == ',')
                    return new StringAttribute(builder.ToString());
                position = start;
                return null;
            }
            else
                return
                    this.ReadUnquotedName(text, ref position, builder, start);
        }

        /// <summary>
        /// Copies characters up to the next comma or the end of the text, keeping only the first
        /// whitespace character of each run and dropping a trailing one, so "Times   New Roman "
        /// becomes "Times New Roman". An empty result resets position to start and returns null.
        /// </summary>
        private IAttributeValue ReadUnquotedName(NumberReader text, ref int position, StringBuilder builder, int start)
        {
            bool lastWasSpace = false;
            int length = text.Length;
            char c;
            while (position < length && (c = text[position]) != ',')
            {
                if (Char.IsWhiteSpace(c))
                {
                    if (!lastWasSpace)
                        builder.Append(c);
                    lastWasSpace = true;
                }
                else
                {
                    builder.Append(c);
                    lastWasSpace = false;
                }
                position++;
            }
            if (builder.Length == 0)
            {
                position = start;
                return null;
            }
            // Because runs are already reduced to one character, removing a single trailing
            // character is enough to trim the end.
            if (lastWasSpace)
                builder.Length--;
            // The reduced name is looked up in the keyword table by hash and index, straight from
            // the builder; a match returns the table's value for that generic family instead of a
            // new string.
            int hash = keywords.GetHashCode(builder, 0, builder.Length);
            int index =
                keywords.FindIndex(builder, 0, builder.Length, hash);
            if (index != -1)
                return
                    keywords.Entries[index].value;
            return
                new StringAttribute(builder.ToString());
        }

        /// <summary>
        /// Sets the same bit 4 of node.Depth as the other font parsers, called only after a family
        /// list is stored.
        /// </summary>
        public override void OnAttach(IXmlNode node)
        {
            node.Depth |= 4;
        }
    }

    /// <summary>
    /// Accepts a number or inherit, auto, never or always; the number is tried first here, while
    /// InheritOrAutoProperty tries keywords first.
    /// </summary>
    internal class PageBreakProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Auto = 1;
        public const int Never = 2;
        public const int Always = 3;
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto", 2, "never", 3, "always");

        internal PageBreakProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseNumber(text, node) && !TryParseKeyword(text, node, keywords))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Keyword-only font style parser that is Inherited, defaults to the table's normal entry and
    /// sets bit 4 of node.Depth after a match; Read serves composite parsers.
    /// </summary>
    internal class FontStyleProperty : CssValueParser, IAttributeReader
    {
        public const int Inherit = 0;
        public const int Normal = 1;
        public const int Oblique = 2;
        public const int Italic = 3;
        public const int Backslant = 4;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(new object[]
            {
                0, "inherit",
                1, "normal",
                2, "oblique",
                3, "italic",
                4, "backslant"
            });

        public FontStyleProperty()
        {
            
        }

        public FontStyleProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
        }

        public override bool Inherited
        {
            get
            {
                return true;
            }
        }

        protected override IAttributeValue DefaultValue { get { return keywords["normal"]; } }

        /// <summary>
        /// A reported value returns before OnAttach, so the flag is set only for a matched keyword.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords))
            {
                ReportUnknownValue(text, node, lineInfo, context);
                return;
            }

            OnAttach(node);
        }

        public IAttributeValue Read(NumberReader text, ref int position, ref int state, IXmlNode node)
        {
            return
                CssValueParser.ReadTableValue(text, ref position, ref state, node, this.keywords);
        }

        public override void OnAttach(IXmlNode node)
        {
            node.Depth |= 4;
        }
    }

    /// <summary>
    /// Parses font weights from one table that holds both the named weights and the nine numeric
    /// strings 100 to 900, each tied to an IntegerAttribute. Parse tries only this table, so a
    /// number such as 150 is reported.
    /// </summary>
    internal class FontWeightProperty : CssValueParser, IAttributeReader
    {
        public const int Inherit = 0;
        public const int Normal = 1;
        public const int Bold = 2;
        public const int Bolder = 3;
        public const int Lighter = 4;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(new object[] {
                0, "inherit",
                1, "normal",
                2, "bold",
                3, "bolder",
                4, "lighter",
                new IntegerAttribute(100), "100", new IntegerAttribute(200), "200",
                new IntegerAttribute(300), "300", new IntegerAttribute(400), "400",
                new IntegerAttribute(500), "500", new IntegerAttribute(600), "600",
                new IntegerAttribute(700), "700", new IntegerAttribute(800), "800",
                new IntegerAttribute(900), "900" });

        public FontWeightProperty()
        {
            
        }

        public FontWeightProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
        }

        public override bool Inherited
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// As in FontStyleProperty, OnAttach runs only after a keyword or listed weight matched,
        /// setting bit 4 of node.Depth.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords))
            {
                ReportUnknownValue(text, node, lineInfo, context);
                return;
            }

            OnAttach(node);
        }

        /// <summary>
        /// Composite parsers read named and numeric weights through the same table, so both forms
        /// need no separate number parsing.
        /// </summary>
        public IAttributeValue Read(NumberReader text, ref int position, ref int state, IXmlNode node)
        {
            return
                CssValueParser.ReadTableValue(text, ref position, ref state, node, this.keywords);
        }

        public override void OnAttach(IXmlNode node)
        {
            node.Depth |= 4;
        }
    }

    /// <summary>
    /// Accepts only a number or inherit, with the number tried first; there is no keyword table.
    /// </summary>
    internal class FallbackProperty : CssValueParser
    {
        public FallbackProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseNumber(text, node) && !TryParseInherit(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Accepts a number, or inherit or auto, with the number tried first; it is Inherited and its
    /// DefaultValue is the table's auto entry.
    /// </summary>
    internal class AutoInheritedProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Auto = 1;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto");
 
        public AutoInheritedProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        public override bool Inherited
        {
            get
            {
                return true;
            }
        }

        protected override IAttributeValue DefaultValue { get { return keywords["auto"]; } }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseNumber(text, node) && !TryParseKeyword(text, node, keywords))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Accepts inherit or none as whole values, or one or more of start, end and end-edge separated
    /// by whitespace, stored as a ListAttribute. Two tables keep the whole-value keywords out of
    /// the list.
    /// </summary>
    internal class EdgeListProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int None = 1;
        public const int Start = 2;
        public const int End = 3;
        public const int EndEdge = 4;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(0, "inherit", 1, "none");
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> edgeKeywords =
            AttributeDefinition.CreateValueTable(2, "start", 3, "end", 4, "end-edge");

        internal EdgeListProperty(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords))
            {
                ListAttribute edges = new ListAttribute();
                IAttributeValue value;
                int position = 0;
                // Reading stops at the first token that is not an edge keyword; this
                // ReadTableValue overload takes no state argument.
                while (text.SkipWhitespace(ref position))
                {
                    if ((value = CssValueParser.ReadTableValue(text, ref position, node, edgeKeywords)) == null)
                        break;
                    edges.Children.Add(value);
                }
                // An empty list, from whitespace-only text or a first token that is not an edge
                // keyword, is reported and nothing is stored.
                if (edges.Children.Count == 0)
                {
                    ReportUnknownValue(text, node, lineInfo, context);
                    return;
                }
                node.Attributes[this] = edges;
            }
        }
    }

    /// <summary>
    /// Value holding a name and a list of doubles, with Type -5; Equals compares by reference, so
    /// two instances with equal contents are not equal.
    /// </summary>
    internal class NumericListValue : IAttributeValue, IEquatable<IAttributeValue>
    {
        private StringAttribute name;
        private List<double> numbers;

        /// <summary>
        /// Keeps the given list itself, so later changes through the caller's reference show up in
        /// Numbers.
        /// </summary>
        internal NumericListValue(StringAttribute name, List<double> numbers)
        {
            this.name = name;
            this.numbers = numbers;
        }

        public StringAttribute Name { get { return this.name; } }

        public List<double> Numbers { get { return this.numbers; } }

        public int Type { get { return -5; } }

        public void ToString(TextBuilder builder)
        {
        }

        public bool Equals(IAttributeValue other)
        {
            return ReferenceEquals(this, other);
        }
    }

    /// <summary>
    /// Same keywords and order as InheritOrAutoProperty, keyword before number, but without the
    /// IAttributeReader form for composite use.
    /// </summary>
    internal class AutoValueProperty2 : CssValueParser
    {
        public const int Inherit = 0;
        public const int Auto = 1;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords =
            AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto");

        internal AutoValueProperty2(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
            
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(text, node, keywords) && !TryParseNumber(text, node))
                ReportUnknownValue(text, node, lineInfo, context);
        }
    }
}
