/*
 * Parses the text of individual CSS and SVG-style property values into attribute values on an
 * IXmlNode, with one CssValueParser subclass per property. Each Parse tries that property's
 * accepted forms in a fixed order, such as keywords from a StringSegmentTable built by
 * AttributeDefinition.CreateValueTable, numbers, lengths, URIs or colors. When no form matches,
 * Parse ends with ReportUnknownValue, passing the line info and ParseContext along. The
 * hand-written parsers for clip rectangles, paints and dash arrays assemble a MultipleAttribute
 * and store it in node.Attributes[this] themselves. Several classes override DefaultValue and
 * Inherited, and PaintAttribute resolves its value by walking up node.Owner. The list-style
 * parsers also implement IAttributeReader so that a shorthand parser can read them at a shared
 * position.
 */
using System;
using System.Drawing;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes2
{
    /// <summary>
    /// Accepts only one of six keywords and has no number form; it overrides neither DefaultValue
    /// nor Inherited, so the base class settings apply.
    /// </summary>
    internal class IndentEdgeResetProperty : CssValueParser
    {
        /// <summary>
        /// The public constants repeat the numbers paired with each keyword in the value table
        /// below, so callers can compare a parsed value against them by name.
        /// </summary>
        public const int Inherit = 0;
        public const int None = 1;
        public const int MarginEdge = 2;
        public const int BorderEdge = 3;
        public const int PaddingEdge = 4;
        public const int ContentEdge = 5;
        /// <summary>
        /// An instance field with an initializer, so every parser object builds its own keyword
        /// table when it is constructed.
        /// </summary>
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
            0, "inherit",
            1, "none",
            2, "margin-edge",
            3, "border-edge",
            4, "padding-edge",
            5, "content-edge");
        internal IndentEdgeResetProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        /// <summary>
        /// Only a keyword from the table succeeds; any other text, including a number, is passed to
        /// ReportUnknownValue.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler) { if (!TryParseKeyword(text, node, values)) ReportUnknownValue(text, node, lineInfo, handler); }
    }
    /// <summary>
    /// Accepts a number or the keywords inherit and normal, is inherited, and marks the node
    /// through OnAttach after a successful parse.
    /// </summary>
    internal class SpacingAttribute : CssValueParser
    {
        public const int Inherit = 0;
        public const int Normal = 1;
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(0, "inherit", 1, "normal");
        public SpacingAttribute(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        /// <summary>
        /// Looks up "normal" in the table on every read, so an unset value resolves to the same
        /// table entry as an explicit "normal".
        /// </summary>
        protected override IAttributeValue DefaultValue { get { return values["normal"]; } }
        public override bool Inherited { get { return true; } }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        {
            // The number form is tried before the keywords; OnAttach runs only when one of them
            // succeeds, so a rejected value leaves node.Depth unchanged.
            if (TryParseNumber(text, node) || TryParseKeyword(text, node, values))
                OnAttach(node);
            else ReportUnknownValue(text, node, lineInfo, handler);
        }
        public override void OnAttach(IXmlNode node)
        {
            // ORs bit 256 into node.Depth and leaves the other bits as they are, so calling it
            // more than once has the same effect as calling it once.
            node.Depth |= 256;
        }
    }
    /// <summary>
    /// Like SpacingAttribute, but it takes a length rather than a plain number and keeps the base
    /// DefaultValue and Inherited.
    /// </summary>
    internal class LineHeightProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Normal = 1;
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(0, "inherit", 1, "normal");
        public LineHeightProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        {
            if (TryParseLength(text, node) || TryParseKeyword(text, node, values))
                OnAttach(node);
            else ReportUnknownValue(text, node, lineInfo, handler);
        }
        public override void OnAttach(IXmlNode node)
        {
            // Sets bit 4 rather than SpacingAttribute's bit 256, so both marks can be present on
            // the same node at once.
            node.Depth |= 4;
        }
    }
    /// <summary>
    /// Parses a shorthand value by handing the whole text and the caller-supplied readers to
    /// ReadSequence.
    /// </summary>
    internal class ListStyleShorthandProperty : CssValueParser
    {
        /// <summary>
        /// Stored exactly as given to the constructor and passed unchanged to ReadSequence on every
        /// parse.
        /// </summary>
        readonly IAttributeReader[] readers;
        internal ListStyleShorthandProperty(Tag namespaceTag, Tag localName, params IAttributeReader[] readers) : base(namespaceTag, localName)
        {
            this.readers = readers;
        }
        /// <summary>
        /// A false result from ReadSequence is the only failure path, and it reports the whole
        /// value as unknown.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler) { if (!ReadSequence(text, readers, node)) ReportUnknownValue(text, node, lineInfo, handler); }
    }
    /// <summary>
    /// Accepts inherit, none, or a URI; Read lets the same parser act as one IAttributeReader part
    /// of a shorthand.
    /// </summary>
    internal class ListStyleImageProperty : CssValueParser, IAttributeReader
    {
        public const int Inherit = 0;
        public const int None = 1;
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(0, "inherit", 1, "none");
        internal ListStyleImageProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        /// <summary>
        /// The keywords are tried first, so text that matches a table entry is stored as that
        /// keyword and the URI form is never attempted for it.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseKeyword(text, node, values) && !TryParseUri(text, node)) ReportUnknownValue(text, node, lineInfo, handler); }
        /// <summary>
        /// Both calls share pos by reference, so a successful read moves the caller's cursor. The
        /// result is null only when neither the table nor ReadUriOrToken accepts the text at pos.
        /// </summary>
        public IAttributeValue Read(NumberReader text, ref int pos, ref int state, IXmlNode node)
        {
            return ReadTableValue(text, ref pos, ref state, node, values) ??
                ReadUriOrToken(text, ref pos, false, null, node);
        }
    }
    /// <summary>
    /// Keyword-only parser for inherit, outside and inside, which can also be read as one part of a
    /// shorthand.
    /// </summary>
    internal class ListStylePositionProperty : CssValueParser, IAttributeReader
    {
        public const int Inherit = 0;
        public const int Outside = 1;
        public const int Inside = 2;
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(0, "inherit", 1, "outside", 2, "inside");
        internal ListStylePositionProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseKeyword(text, node, values)) ReportUnknownValue(text, node, lineInfo, handler); }
        /// <summary>
        /// Only a table keyword is accepted here; the result is whatever ReadTableValue returns,
        /// null included.
        /// </summary>
        public IAttributeValue Read(NumberReader text, ref int pos, ref int state, IXmlNode node)
        {
            return ReadTableValue(text, ref pos, ref state, node, values);
        }
    }
    /// <summary>
    /// Keyword-only list marker parser with 104 keywords numbered 0 through 103; each constant
    /// equals the number paired with its keyword in the table.
    /// </summary>
    internal class ListStyleTypeProperty2 : CssValueParser, IAttributeReader
    {
        public const int Inherit = 0;
        public const int Normal = 1;
        public const int None = 2;
        public const int Box = 3;
        public const int Check = 4;
        public const int Circle = 5;
        public const int Diamond = 6;
        public const int Disc = 7;
        public const int Hyphen = 8;
        public const int Square = 9;
        public const int Armenian = 10;
        public const int CjkIdeographic = 11;
        public const int EthiopicNumeric = 12;
        public const int Georgian = 13;
        public const int Hebrew = 14;
        public const int JapaneseFormal = 15;
        public const int JapaneseInformal = 16;
        public const int LowerArmenian = 17;
        public const int LowerRoman = 18;
        public const int SimpChineseFormal = 19;
        public const int SimpChineseInformal = 20;
        public const int Syriac = 21;
        public const int Tamil = 22;
        public const int TradChineseFormal = 23;
        public const int TradChineseInformal = 24;
        public const int UpperArmenian = 25;
        public const int UpperRoman = 26;
        public const int ArabicIndic = 27;
        public const int Binary = 28;
        public const int Bengali = 29;
        public const int Cambodian = 30;
        public const int Decimal = 31;
        public const int DecimalLeadingZero = 32;
        public const int Devanagari = 33;
        public const int Gujarati = 34;
        public const int Gurmukhi = 35;
        public const int Kannada = 36;
        public const int Khmer = 37;
        public const int Lao = 38;
        public const int LowerHexadecimal = 39;
        public const int Malayalam = 40;
        public const int Mongolian = 41;
        public const int Myanmar = 42;
        public const int Octal = 43;
        public const int Oriya = 44;
        public const int Persian = 45;
        public const int Telugu = 46;
        public const int Tibetan = 47;
        public const int Thai = 48;
        public const int UpperHexadecimal = 49;
        public const int Urdu = 50;
        public const int Afar = 51;
        public const int Amharic = 52;
        public const int AmharicAbegede = 53;
        public const int CjkEarthlyBranch = 54;
        public const int CjkHeavenlyStem = 55;
        public const int Ethiopic = 56;
        public const int EthiopicAbegede = 57;
        public const int EthiopicAbegedeAmEt = 58;
        public const int EthiopicAbegedeGez = 59;
        public const int EthiopicAbegedeTiEr = 60;
        public const int EthiopicAbegedeTiEt = 61;
        public const int EthiopicHalehameAaEr = 62;
        public const int EthiopicHalehameAaEt = 63;
        public const int EthiopicHalehameAmEt = 64;
        public const int EthiopicHalehameGez = 65;
        public const int EthiopicHalehameOmEt = 66;
        public const int EthiopicHalehameSidEt = 67;
        public const int EthiopicHalehameSoEt = 68;
        public const int EthiopicHalehameTiEr = 69;
        public const int EthiopicHalehameTiEt = 70;
        public const int EthiopicHalehameTig = 71;
        public const int Hangul = 72;
        public const int HangulConsonant = 73;
        public const int Hiragana = 74;
        public const int HiraganaIroha = 75;
        public const int Katakana = 76;
        public const int KatakanaIroha = 77;
        public const int LowerAlpha = 78;
        public const int LowerGreek = 79;
        public const int LowerNorwegian = 80;
        public const int LowerLatin = 81;
        public const int Oromo = 82;
        public const int Sidama = 83;
        public const int Somali = 84;
        public const int Tigre = 85;
        public const int TigrinyaEr = 86;
        public const int TigrinyaErAbegede = 87;
        public const int TigrinyaEt = 88;
        public const int TigrinyaEtAbegede = 89;
        public const int UpperAlpha = 90;
        public const int UpperGreek = 91;
        public const int UpperNorwegian = 92;
        public const int UpperLatin = 93;
        public const int Asterisks = 94;
        public const int Footnote = 95;
        public const int CircledDecimal = 96;
        public const int CircledLowerLatin = 97;
        public const int CircledUpperLatin = 98;
        public const int DottedDecimal = 99;
        public const int DoubleCircledDecimal = 100;
        public const int FilledCircledDecimal = 101;
        public const int ParenthesisedDecimal = 102;
        public const int ParenthesisedLowerLatin = 103;
        /// <summary>
        /// The entries run consecutively from 0 to 103 in the same order as the constants above, so
        /// a new keyword needs both a constant and a matching table pair.
        /// </summary>
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
            0, "inherit",
            1, "normal",
            2, "none",
            3, "box",
            4, "check",
            5, "circle",
            6, "diamond",
            7, "disc",
            8, "hyphen",
            9, "square",
            10, "armenian",
            11, "cjk-ideographic",
            12, "ethiopic-numeric",
            13, "georgian",
            14, "hebrew",
            15, "japanese-formal",
            16, "japanese-informal",
            17, "lower-armenian",
            18, "lower-roman",
            19, "simp-chinese-formal",
            20, "simp-chinese-informal",
            21, "syriac",
            22, "tamil",
            23, "trad-chinese-formal",
            24, "trad-chinese-informal",
            25, "upper-armenian",
            26, "upper-roman",
            27, "arabic-indic",
            28, "binary",
            29, "bengali",
            30, "cambodian",
            31, "decimal",
            32, "decimal-leading-zero",
            33, "devanagari",
            34, "gujarati",
            35, "gurmukhi",
            36, "kannada",
            37, "khmer",
            38, "lao",
            39, "lower-hexadecimal",
            40, "malayalam",
            41, "mongolian",
            42, "myanmar",
            43, "octal",
            44, "oriya",
            45, "persian",
            46, "telugu",
            47, "tibetan",
            48, "thai",
            49, "upper-hexadecimal",
            50, "urdu",
            51, "afar",
            52, "amharic",
            53, "amharic-abegede",
            54, "cjk-earthly-branch",
            55, "cjk-heavenly-stem",
            56, "ethiopic",
            57, "ethiopic-abegede",
            58, "ethiopic-abegede-am-et",
            59, "ethiopic-abegede-gez",
            60, "ethiopic-abegede-ti-er",
            61, "ethiopic-abegede-ti-et",
            62, "ethiopic-halehame-aa-er",
            63, "ethiopic-halehame-aa-et",
            64, "ethiopic-halehame-am-et",
            65, "ethiopic-halehame-gez",
            66, "ethiopic-halehame-om-et",
            67, "ethiopic-halehame-sid-et",
            68, "ethiopic-halehame-so-et",
            69, "ethiopic-halehame-ti-er",
            70, "ethiopic-halehame-ti-et",
            71, "ethiopic-halehame-tig",
            72, "hangul",
            73, "hangul-consonant",
            74, "hiragana",
            75, "hiragana-iroha",
            76, "katakana",
            77, "katakana-iroha",
            78, "lower-alpha",
            79, "lower-greek",
            80, "lower-norwegian",
            81, "lower-latin",
            82, "oromo",
            83, "sidama",
            84, "somali",
            85, "tigre",
            86, "tigrinya-er",
            87, "tigrinya-er-abegede",
            88, "tigrinya-et",
            89, "tigrinya-et-abegede",
            90, "upper-alpha",
            91, "upper-greek",
            92, "upper-norwegian",
            93, "upper-latin",
            94, "asterisks",
            95, "footnote",
            96, "circled-decimal",
            97, "circled-lower-latin",
            98, "circled-upper-latin",
            99, "dotted-decimal",
            100, "double-circled-decimal",
            101, "filled-circled-decimal",
            102, "parenthesised-decimal",
            103, "parenthesised-lower-latin");
        internal ListStyleTypeProperty2(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseKeyword(text, node, values)) ReportUnknownValue(text, node, lineInfo, handler); }
        /// <summary>
        /// Gives shorthand parsing the same keyword set through the shared pos and state cursor.
        /// </summary>
        public IAttributeValue Read(NumberReader text, ref int pos, ref int state, IXmlNode node)
        {
            return ReadTableValue(text, ref pos, ref state, node, values);
        }
    }
    /// <summary>
    /// A smaller list marker parser with sixteen keywords whose default is disc.
    /// </summary>
    internal class ListStyleTypeProperty : CssValueParser, IAttributeReader
    {
        public const int Inherit = 0;
        public const int None = 2;
        public const int Disc = 3;
        public const int Circle = 4;
        public const int Square = 5;
        public const int Decimal = 6;
        public const int DecimalLeadingZero = 7;
        public const int LowerRoman = 8;
        public const int UpperRoman = 9;
        public const int Georgian = 10;
        public const int Armenian = 11;
        public const int LowerLatin = 12;
        public const int LowerAlpha = 13;
        public const int UpperLatin = 14;
        public const int UpperAlpha = 15;
        public const int LowerGreek = 16;
        /// <summary>
        /// Caches the "disc" entry so DefaultValue returns one shared instance without a table
        /// lookup on each call.
        /// </summary>
        readonly IAttributeValue discValue;
        /// <summary>
        /// The pairs are not in numeric order, but each number stays next to its keyword and equals
        /// the constant of the same name, e.g. 3 with "disc" and Disc = 3.
        /// </summary>
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
            0, "inherit",
            2, "none",
            4, "circle",
            3, "disc",
            5, "square",
            11, "armenian",
            10, "georgian",
            8, "lower-roman",
            9, "upper-roman",
            6, "decimal",
            7, "decimal-leading-zero",
            13, "lower-alpha",
            16, "lower-greek",
            12, "lower-latin",
            15, "upper-alpha",
            14, "upper-latin");
        internal ListStyleTypeProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName)
        {
            // Field initializers run before the constructor body, so values is already built when
            // "disc" is looked up here.
            discValue = values["disc"];
        }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseKeyword(text, node, values)) ReportUnknownValue(text, node, lineInfo, handler); }
        protected override IAttributeValue DefaultValue { get { return discValue; } }
        /// <summary>
        /// Reads a keyword at pos for shorthand use; no default is substituted when nothing
        /// matches.
        /// </summary>
        public IAttributeValue Read(NumberReader text, ref int pos, ref int state, IXmlNode node)
        {
            return ReadTableValue(text, ref pos, ref state, node, values);
        }
    }
    /// <summary>
    /// Accepts an integer or inherit. It is inherited and defaults to 2.
    /// </summary>
    internal class OrphansProperty : CssValueParser
    {
        /// <summary>
        /// One IntegerAttribute(2) is created per parser and returned by every DefaultValue read.
        /// </summary>
        readonly IntegerAttribute defaultValue = new IntegerAttribute(2);
        public OrphansProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        public override bool Inherited { get { return true; } }
        protected override IAttributeValue DefaultValue { get { return defaultValue; } }
        /// <summary>
        /// The integer form is tried before inherit, and a value that fails both is reported.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseInteger(text, node) && !TryParseInherit(text, node)) ReportUnknownValue(text, node, lineInfo, handler); }
    }
    /// <summary>
    /// Keyword-only parser for inherit, visible, hidden, scroll and auto, using the base default
    /// and inheritance.
    /// </summary>
    internal class OverflowAttribute : CssValueParser
    {
        public const int Inherit = 0;
        public const int Visible = 1;
        public const int Hidden = 2;
        public const int Scroll = 3;
        public const int Auto = 4;
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
            0, "inherit",
            1, "visible",
            2, "hidden",
            3, "scroll",
            4, "auto");
        public OverflowAttribute(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseKeyword(text, node, values)) ReportUnknownValue(text, node, lineInfo, handler); }
    }
    /// <summary>
    /// Accepts inherit or a unitless number. Inherit is tried first, and any limit on the number is
    /// left to TryParseUnitless.
    /// </summary>
    internal class OpacityProperty : CssValueParser
    {
        internal OpacityProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseInherit(text, node) && !TryParseUnitless(text, node)) ReportUnknownValue(text, node, lineInfo, handler); }
    }
    /// <summary>
    /// Accepts a keyword, or a rect( or inset-rect( form with four edges, and stores the latter as
    /// a five-child MultipleAttribute whose first child records which form was used.
    /// </summary>
    internal class OverflowClipProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Auto = 1;
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto");
        public OverflowClipProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        {
            // A bare keyword such as auto is handled entirely by TryParseKeyword, and the
            // rectangle parsing below is skipped.
            if (TryParseKeyword(text, node, values))
                return;
            // pos is a local cursor into text, which the reads below advance past whatever they
            // accept.
            int pos = 0;
            // A false return from SkipWhitespace is treated as nothing left to read, so an empty
            // or all-whitespace value is reported here.
            if (!text.SkipWhitespace(ref pos))
            {
                ReportUnknownValue(text, node, lineInfo, handler);
                return;
            }

            // Capacity 5 covers the form marker plus the four edges that the final check requires.
            MultipleAttribute attr = new MultipleAttribute(5, text);
            if (text.StartsWith("rect(", pos))
            {
                // 5 is the length of "rect(", so pos moves to the first edge; the marker child 0
                // records the plain rect form.
                pos += 5;
                attr.Children.Add(new IntegerAttribute(0));
            }
            else if (text.StartsWith("inset-rect(", pos))
            {
                // 11 is the length of "inset-rect(", and marker child 1 records this form.
                pos += 11;
                attr.Children.Add(new IntegerAttribute(1));
            }
            else
            {
                ReportUnknownValue(text, node, lineInfo, handler);
                return;
            }

            IAttributeValue sattr;
            // <top> || <right> || <bottom> || <left>
            while (pos < text.Length)
            {
                // At each position a number is tried before a keyword, so an edge can be a number
                // or one of inherit and auto from the same table.
                if ((sattr = ReadNumber(text, ref pos, node)) != null)
                {
                    attr.Children.Add(sattr);
                    continue;
                }

                if ((sattr = ReadTableValue(text, ref pos, node, values)) != null)
                {
                    attr.Children.Add(sattr);
                    continue;
                }

                // Reading stops at the first text that is neither form, which is where the closing
                // parenthesis is expected.
                break;
            }

            // Exactly five children are required. For example, rect( with four numbers and ')'
            // gives [0, n1, n2, n3, n4], while three edges give four children and five edges give
            // six, and both of those are reported.
            if (attr.Children.Count == 5 && text[pos] == ')')
            {
                pos++;
                // Only whitespace may follow ')'. Only then is the MultipleAttribute stored
                // directly as this property's value.
                if (!text.SkipWhitespace(ref pos))
                {
                    node.Attributes[this] = attr;
                    return;
                }
            }

            // Reached for a wrong edge count, a missing ')', or trailing text after it.
            ReportUnknownValue(text, node, lineInfo, handler);
        }
    }
    /// <summary>
    /// Accepts auto or a single token, is inherited, and defaults to auto.
    /// </summary>
    internal class PageProperty : CssValueParser
    {
        public const int Auto = 1;
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(1, "auto");
        internal PageProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        protected override IAttributeValue DefaultValue { get { return values["auto"]; } }
        public override bool Inherited { get { return true; } }
        /// <summary>
        /// auto is matched as a keyword first; any other value goes through TryParseToken.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseKeyword(text, node, values) && !TryParseToken(text, node)) ReportUnknownValue(text, node, lineInfo, handler); }
    }
    /// <summary>
    /// Paint value parser that accepts a keyword, a color, a URI or token, or a URI or token
    /// followed by a keyword or color fallback. currentColor is resolved against a separate color
    /// property.
    /// </summary>
    internal class PaintAttribute : CssValueParser
    {
        public const int Inherit = 0;
        public const int None = 1;
        public const int CurrentColor = 2;
        /// <summary>
        /// The property that a currentColor paint reads its color from in GetAttribute.
        /// </summary>
        AttributeDefinition colorProperty;
        readonly StringSegmentTable<IAttributeValue> values =
            AttributeDefinition.CreateValueTable(
                0, "inherit",
                1, "none",
                2, "currentColor");
        readonly IAttributeValue defaultValue;
        public PaintAttribute(Tag namespaceTag, Tag localName, IAttributeValue defaultValue, AttributeDefinition colorProperty) : base(namespaceTag, localName)
        {
            // With no default passed in, the table's "none" entry is used.
            if (defaultValue == null)
                this.defaultValue = values["none"];
            else
                this.defaultValue = defaultValue;
            this.colorProperty = colorProperty;
        }
        public override bool Inherited { get { return true; } }
        protected override IAttributeValue DefaultValue { get { return defaultValue; } }
        /// <summary>
        /// Walks from node up through node.Owner until it finds a value to return, falling back to
        /// DefaultValue when it runs past the root.
        /// </summary>
        public override IAttributeValue GetAttribute(IXmlNode node)
        {
            do
            {
                IAttributeValue s = node.Attributes.Get(this);
                bool b;
                if (s != null)
                {
                    // A Type equal to Inherit's value 0 is treated like a missing value and sends
                    // the search on to the owner.
                    if (s.Type == 0)
                        b = true;
                    else if (s.Type == 2)
                        return (IAttributeValue)node.Attributes[colorProperty];
                    else return s;
                }
                else b = Inherited;

                if (!b)
                    break;

                // For example, a child set to inherit under a parent with nothing set and a root
                // set to none returns the root's none value. If no node on the chain has a value,
                // DefaultValue is returned.
                node = node.Owner;
            } while (node != null);

            return DefaultValue;
        }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        {
            // Handles the bare keywords inherit, none and currentColor, so the color and URI forms
            // below are only tried for other text.
            if (TryParseKeyword(text, node, values)) return;
            int pos = 0;
            // A color, possibly with an ICC part, is tried before the URI form.
            IAttributeValue x = ReadColorWithIcc(text, ref pos, node);
            if (x != null)
            {
                // A color is stored only when nothing follows it. A color with trailing text skips
                // the else branch and is reported.
                if (!text.SkipWhitespace(ref pos))
                {
                    node.Attributes[this] = x;
                    return;
                }
            }
            else if ((x = ReadUriOrToken(text, ref pos, true, null, node)) != null)
            {
                // A URI or token on its own is stored as a single value.
                if (!text.SkipWhitespace(ref pos))
                {
                    node.Attributes[this] = x;
                    return;
                }

                // When text follows the URI, the value becomes a pair whose first child is the URI
                // or token and whose second child is the fallback.
                MultipleAttribute a = new MultipleAttribute(2, text);
                a.Children.Add(x);
                // Reserves slot 1 so each of the two fallback attempts below can assign it by
                // index.
                a.Children.Add(null);
                // A keyword fallback followed by nothing succeeds. For example, a URI followed by
                // none stores [uri, none].
                if ((a.Children[1] = ReadTableValue(text, ref pos, node, values)) != null && !text.SkipWhitespace(ref pos))
                {
                    node.Attributes[this] = a;
                    return;
                }
                // If the keyword attempt fails, a color fallback followed by nothing is stored as
                // [uri, color] instead.
                if ((a.Children[1] = ReadColorWithIcc(text, ref pos, node)) != null && !text.SkipWhitespace(ref pos))
                {
                    node.Attributes[this] = a;
                    return;
                }
            }
            // Reached for a trailing color, a failed fallback, or text that matches no form at
            // all.
            ReportUnknownValue(text, node, lineInfo, handler);
        }
    }
    /// <summary>
    /// Keyword-only parser for inherit, none and start.
    /// </summary>
    internal class PunctuationTrimProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int None = 1;
        public const int Start = 2;
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
            0, "inherit",
            1, "none",
            2, "start");
        internal PunctuationTrimProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseKeyword(text, node, values)) ReportUnknownValue(text, node, lineInfo, handler); }
    }
    /// <summary>
    /// Keyword-only parser for the six rendering intent keywords, with the base default and
    /// inheritance.
    /// </summary>
    internal class RenderingIntentAttribute : CssValueParser
    {
        public const int Inherit = 0;
        public const int Auto = 1;
        public const int Perceptual = 2;
        public const int RelativeColorimetric = 3;
        public const int Saturation = 4;
        public const int AbsoluteColorimetric = 5;
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
            0, "inherit",
            1, "auto",
            2, "perceptual",
            3, "relative-colorimetric",
            4, "saturation",
            5, "absolute-colorimetric");
        public RenderingIntentAttribute(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseKeyword(text, node, values)) ReportUnknownValue(text, node, lineInfo, handler); }
    }
    /// <summary>
    /// Accepts inherit, none, or a comma-separated list of numbers. It is inherited and defaults to
    /// none.
    /// </summary>
    internal class DashArrayProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int None = 1;
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(0, "inherit", 1, "none");
        public DashArrayProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        protected override IAttributeValue DefaultValue { get { return values["none"]; } }
        public override bool Inherited { get { return true; } }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        {
            if (TryParseKeyword(text, node, values))
                return;

            // The list holds one child per number read, plus copies added below when the count is
            // odd.
            MultipleAttribute a = new MultipleAttribute();
            int pos = 0;

            // The first number is optional here. A value that yields no numbers ends with a count
            // of 0 and is reported.
            IAttributeValue larg = ReadNumberValue(text, ref pos);
            if (larg != null)
                a.Children.Add(larg);

            // The list grows only while a comma can be skipped. A comma with no number after it
            // ends the loop, and the trailing-text check below then decides the outcome.
            while (text.TrySkipOptional(',', ref pos))
            {
                LengthAttribute carg;
                if ((carg = ReadNumberValue(text, ref pos)) != null)
                    a.Children.Add(carg);
                else break;
            }
            int count = a.Children.Count;
            // At least one number must have been read, and nothing may follow the list.
            if ((count > 0) && !text.SkipWhitespace(ref pos))
            {
                // An odd-length list is repeated once so the result has an even length. For
                // example, 5,3,2 becomes 5,3,2,5,3,2. The loop bound uses count taken before the
                // additions, so it adds one copy and stops.
                if (count % 2 == 1)
                    for (int i = 0; i < count; i++)
                        a.Children.Add(a.Children[i]);

                node.Attributes[this] = a;
                return;
            }

            ReportUnknownValue(text, node, lineInfo, handler);
        }
    }
    /// <summary>
    /// Accepts inherit or a number. It is inherited, and DefaultValue builds a new
    /// NumberAttribute(0) on every read instead of sharing one instance.
    /// </summary>
    internal class DashOffsetProperty : CssValueParser
    {
        public DashOffsetProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        protected override IAttributeValue DefaultValue { get { return new NumberAttribute(0d); } }
        public override bool Inherited { get { return true; } }
        /// <summary>
        /// inherit is tried before the number form.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseInherit(text, node) && !TryParseNumber(text, node)) ReportUnknownValue(text, node, lineInfo, handler); }
    }
    /// <summary>
    /// Keyword-only stroke cap parser. It is inherited, and defaults to the table's butt entry.
    /// </summary>
    internal class LineCapProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Butt = 1;
        public const int Round = 2;
        public const int Square = 3;
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
            0, "inherit",
            1, "butt",
            2, "round",
            3, "square");
        public LineCapProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        protected override IAttributeValue DefaultValue { get { return values["butt"]; } }
        public override bool Inherited { get { return true; } }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseKeyword(text, node, values)) ReportUnknownValue(text, node, lineInfo, handler); }
    }
    /// <summary>
    /// Keyword-only stroke join parser. It is inherited, and defaults to the table's miter entry.
    /// </summary>
    internal class LineJoinProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Miter = 1;
        public const int Round = 2;
        public const int Bevel = 3;
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
            0, "inherit",
            1, "miter",
            2, "round",
            3, "bevel");
        public LineJoinProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        protected override IAttributeValue DefaultValue { get { return values["miter"]; } }
        public override bool Inherited { get { return true; } }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseKeyword(text, node, values)) ReportUnknownValue(text, node, lineInfo, handler); }
    }
    /// <summary>
    /// Accepts inherit or a unitless number. It is inherited, and each DefaultValue read returns a
    /// new NumberAttribute(4).
    /// </summary>
    internal class MiterLimitProperty : CssValueParser
    {
        public MiterLimitProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        protected override IAttributeValue DefaultValue { get { return new NumberAttribute(4d); } }
        public override bool Inherited { get { return true; } }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseInherit(text, node) && !TryParseUnitless(text, node)) ReportUnknownValue(text, node, lineInfo, handler); }
    }
    /// <summary>
    /// Accepts a number or inherit. It is inherited, and each DefaultValue read returns a new
    /// NumberAttribute(1).
    /// </summary>
    internal class StrokeWidthAttribute : CssValueParser
    {
        public StrokeWidthAttribute(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        protected override IAttributeValue DefaultValue { get { return new NumberAttribute(1d); } }
        public override bool Inherited { get { return true; } }
        /// <summary>
        /// Unlike DashOffsetProperty, the number form is tried before inherit.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseNumber(text, node) && !TryParseInherit(text, node)) ReportUnknownValue(text, node, lineInfo, handler); }
    }
    /// <summary>
    /// Accepts one of seven keywords or a string. It is inherited, unlike TextAlignLastProperty.
    /// </summary>
    internal class TextAlignProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Start = 1;
        public const int Center = 2;
        public const int End = 3;
        public const int Justify = 4;
        public const int Left = 5;
        public const int Right = 6;
        readonly StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(0, "inherit", 1, "start", 2, "center", 3, "end", 4, "justify", 5, "left", 6, "right");
        internal TextAlignProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        /// <summary>
        /// A value matching a keyword is stored as that keyword, and TryParseString is reached only
        /// when no keyword matches.
        /// </summary>
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseKeyword(text, node, values) && !TryParseString(text, node)) ReportUnknownValue(text, node, lineInfo, handler); }
        public override bool Inherited { get { return true; } }
    }
    /// <summary>
    /// Keyword-only parser for seven values. It keeps the base DefaultValue and Inherited, and it
    /// has no string form.
    /// </summary>
    internal class TextAlignLastProperty : CssValueParser
    {
        public const int Inherit = 0;
        public const int Relative = 1;
        public const int Start = 2;
        public const int End = 3;
        public const int Center = 4;
        public const int Justify = 5;
        public const int Size = 6;
        readonly StringSegmentTable<IAttributeValue> values =
            AttributeDefinition.CreateValueTable(0, "inherit", 1, "relative", 2, "start", 3, "end", 4, "center", 5, "justify", 6, "size");
        internal TextAlignLastProperty(Tag namespaceTag, Tag localName) : base(namespaceTag, localName) { }
        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext handler)
        { if (!TryParseKeyword(text, node, values)) ReportUnknownValue(text, node, lineInfo, handler); }
    }
}
