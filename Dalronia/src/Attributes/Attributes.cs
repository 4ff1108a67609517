/*
 * Defines the parsers that turn attribute text into typed values, each through its override of
 * Parse. Most classes pair a run of int constants with a keyword table built by
 * AttributeDefinition.CreateLooseValueTable. Each table entry's number matches the constant of the
 * same meaning. Parse hands that table to TryParseKeyword and calls ReportUnknownValue when it
 * returns false. Other parsers try several readers in a fixed order (keyword then hex, unitless
 * then string), read lists, or, for bookmarks, record the node under its name in the ParseContext.
 * ChangeScopeNames and BooleanNames are static and shared, while the other tables are per-instance
 * fields.
 */
using System;
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    /// <summary>
    /// Accepts one of 64 guide keywords and reports anything else; the numbers run without gaps
    /// from 0 to 63 in the alphabetical order of the keywords.
    /// </summary>
    internal class GuideNames : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Each constant equals the number its keyword gets in the table below, in the same order,
        /// so a parsed value can be compared with these names; several are spelled out here but
        /// short in the input, such as Bottom for "b", L for "l", Right for "r", Top for "t" and
        /// Width for "w".
        /// </summary>
        public const int AlignOff = 0;
        public const int Bottom = 1;
        public const int BegMarg = 2;
        public const int BegPad = 3;
        public const int BendDist = 4;
        public const int BMarg = 5;
        public const int BOff = 6;
        public const int ConnDist = 7;
        public const int CtrX = 8;
        public const int CtrXOff = 9;
        public const int CtrY = 10;
        public const int CtrYOff = 11;
        public const int Diam = 12;
        public const int EndMarg = 13;
        public const int EndPad = 14;
        public const int H = 15;
        public const int HArH = 16;
        public const int HOff = 17;
        public const int L = 18;
        public const int LMarg = 19;
        public const int LOff = 20;
        /// <summary>
        /// None is 21, not 0, because it takes its alphabetical place among the other keywords; a
        /// test for "none" must compare against 21.
        /// </summary>
        public const int None = 21;
        public const int PrimFontSz = 22;
        public const int PyraAcctRatio = 23;
        public const int Right = 24;
        public const int RMarg = 25;
        public const int ROff = 26;
        public const int SecFontSz = 27;
        public const int SecSibSp = 28;
        public const int SibSp = 29;
        public const int Sp = 30;
        public const int StemThick = 31;
        public const int Top = 32;
        public const int TMarg = 33;
        public const int TOff = 34;
        /// <summary>
        /// UserA to UserZ are the consecutive numbers 35 to 60, so the letter k places after A is
        /// UserA + k; for example, UserC is 35 + 2 = 37.
        /// </summary>
        public const int UserA = 35;
        public const int UserB = 36;
        public const int UserC = 37;
        public const int UserD = 38;
        public const int UserE = 39;
        public const int UserF = 40;
        public const int UserG = 41;
        public const int UserH = 42;
        public const int UserI = 43;
        public const int UserJ = 44;
        public const int UserK = 45;
        public const int UserL = 46;
        public const int UserM = 47;
        public const int UserN = 48;
        public const int UserO = 49;
        public const int UserP = 50;
        public const int UserQ = 51;
        public const int UserR = 52;
        public const int UserS = 53;
        public const int UserT = 54;
        public const int UserU = 55;
        public const int UserV = 56;
        public const int UserW = 57;
        public const int UserX = 58;
        public const int UserY = 59;
        public const int UserZ = 60;
        public const int Width = 61;
        public const int WArH = 62;
        public const int WOff = 63;

        /// <summary>
        /// As an instance field with an initializer, this table is built again for every GuideNames
        /// object constructed, unlike the static tables in ChangeScope and BooleanValue.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "alignOff",
            1, "b",
            2, "begMarg",
            3, "begPad",
            4, "bendDist",
            5, "bMarg",
            6, "bOff",
            7, "connDist",
            8, "ctrX",
            9, "ctrXOff",
            10, "ctrY",
            11, "ctrYOff",
            12, "diam",
            13, "endMarg",
            14, "endPad",
            15, "h",
            16, "hArH",
            17, "hOff",
            18, "l",
            19, "lMarg",
            20, "lOff",
            21, "none",
            22, "primFontSz",
            23, "pyraAcctRatio",
            24, "r",
            25, "rMarg",
            26, "rOff",
            27, "secFontSz",
            28, "secSibSp",
            29, "sibSp",
            30, "sp",
            31, "stemThick",
            32, "t",
            33, "tMarg",
            34, "tOff",
            35, "userA",
            36, "userB",
            37, "userC",
            38, "userD",
            39, "userE",
            40, "userF",
            41, "userG",
            42, "userH",
            43, "userI",
            44, "userJ",
            45, "userK",
            46, "userL",
            47, "userM",
            48, "userN",
            49, "userO",
            50, "userP",
            51, "userQ",
            52, "userR",
            53, "userS",
            54, "userT",
            55, "userU",
            56, "userV",
            57, "userW",
            58, "userX",
            59, "userY",
            60, "userZ",
            61, "w",
            62, "wArH",
            63, "wOff"
        );

        /// <summary>
        /// The parameterless constructor leaves the tags to the base class's own parameterless
        /// constructor, while the internal one passes the name and namespace tags through; every
        /// parser in this file has this same pair.
        /// </summary>
        public GuideNames() { }
        internal GuideNames(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        /// <summary>
        /// Tries the attribute text against keywords through TryParseKeyword and calls
        /// ReportUnknownValue only when that returns false, passing lineInfo and documentContext on
        /// unchanged; every keyword parser below follows this shape with its own table.
        /// </summary>
        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts one of ten change-scope keywords, numbered 0 to 9 in alphabetical order; its table
    /// is public and static so that ChangeScopeParser can reuse it.
    /// </summary>
    internal class ChangeScope : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int All = 0;
        public const int Asst = 1;
        public const int Doc = 2;
        public const int Node = 3;
        public const int NonAsst = 4;
        public const int NonNorm = 5;
        public const int Norm = 6;
        public const int ParTrans = 7;
        public const int Pres = 8;
        public const int SibTrans = 9;

        public ChangeScope() { }
        internal ChangeScope(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            // ChangeScopeNames is declared further down, but as a static readonly field it is
            // initialized with the type, before any instance's Parse can run.
            if (!TryParseKeyword(context, node, ChangeScopeNames))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }

        /// <summary>
        /// Shared by ChangeScope and ChangeScopeParser, so adding, removing or renumbering an entry
        /// changes what both accept and the numbers both produce; the constants above must be kept
        /// in step by hand.
        /// </summary>
        public static readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> ChangeScopeNames = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "all",
            1, "asst",
            2, "doc",
            3, "node",
            4, "nonAsst",
            5, "nonNorm",
            6, "norm",
            7, "parTrans",
            8, "pres",
            9, "sibTrans"
        );
    }

    /// <summary>
    /// Reads the attribute as a list through TryReadAttributeList rather than as a single keyword,
    /// drawing its words from ChangeScope's table; it defines no constants of its own, so results
    /// compare against ChangeScope's.
    /// </summary>
    internal class ChangeScopeParser : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public ChangeScopeParser() { }
        internal ChangeScopeParser(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            // When TryReadAttributeList returns false the value is reported through
            // ReportUnknownValue.
            if (!TryReadAttributeList(context, node, ChangeScope.ChangeScopeNames))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts "backwardCompatible", "edit" or "view" as 0, 1 or 2 and reports any other text.
    /// </summary>
    internal class ViewMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int BackwardCompatible = 0;
        public const int Edit = 1;
        public const int View = 2;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "backwardCompatible",
            1, "edit",
            2, "view"
        );

        public ViewMode() { }
        internal ViewMode(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Derives from the publishing AttributeValueParser rather than CssValueParser and has no
    /// keyword table; the value is accepted only if TryParseHex succeeds.
    /// </summary>
    internal class ReferenceParser : Dalronia.Publishing.AttributeValueParser
    {
        public ReferenceParser() { }
        internal ReferenceParser(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseHex(context, node))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts "center", "left" or "right" as 0, 1 or 2; the numbers follow the table's
    /// alphabetical order, so Center and not Left is 0.
    /// </summary>
    internal class Alignment2 : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Center = 0;
        public const int Left = 1;
        public const int Right = 2;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "center",
            1, "left",
            2, "right"
        );

        public Alignment2() { }
        internal Alignment2(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Reads a single name with ReadProfileName and, on success, both stores it as this attribute's
    /// value and registers the node under that name in the document context.
    /// </summary>
    internal class BookmarkParser : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public BookmarkParser() { }
        internal BookmarkParser(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            // position starts at the beginning of the text and is passed by ref, so
            // ReadProfileName moves it past the name and SkipWhitespace carries on from where the
            // name ended.
            int position = 0;
            Dalronia.Xml.Attributes.StringAttribute name = Dalronia.Xml.Css.Attributes2.CssValueParser.ReadProfileName(
                context, ref position, node
            );
            // The node is stored only when a name was read and SkipWhitespace returns false; in
            // every other case Parse returns without storing anything and, unlike the other
            // parsers here, never calls ReportUnknownValue.
            if (name != null && !context.SkipWhitespace(ref position))
            {
                // The value is keyed by this parser instance itself, so the node's attribute entry
                // is tied to this particular BookmarkParser object.
                node.Attributes[this] = name;
                // Makes the node reachable through documentContext.NodesByName under the plain
                // string of the name, so other parsing code working on the same context can look
                // the node up by that name.
                documentContext.NodesByName[name.Value] = node;
            }
        }
    }

    /// <summary>
    /// Accepts "auto" as 0 or "custom" as 1 and reports anything else.
    /// </summary>
    internal class AutoMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Auto = 0;
        public const int Custom = 1;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "auto",
            1, "custom"
        );

        public AutoMode() { }
        internal AutoMode(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Like ReferenceParser it uses the publishing base class; it reads a list through
    /// TryParseAttributeList without supplying a keyword table, unlike ChangeScopeParser.
    /// </summary>
    internal class RelationParser : Dalronia.Publishing.AttributeValueParser
    {
        public RelationParser() { }
        internal RelationParser(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseAttributeList(context, node))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts one of six screen sizes written as width and height separated by a comma.
    /// </summary>
    internal class ScreenSize : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// The numbers follow the text order of the keywords, not the screen size, so Size1024x768
        /// is 0 while the smaller Size544x376 is 2.
        /// </summary>
        public const int Size1024x768 = 0;
        public const int Size1152x862 = 1;
        public const int Size544x376 = 2;
        public const int Size640x480 = 3;
        public const int Size720x512 = 4;
        public const int Size800x600 = 5;

        /// <summary>
        /// Each size is matched as one whole keyword including its comma; for example, "800,600"
        /// yields 5, while a size not listed here, such as "1280,1024", is reported.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "1024,768",
            1, "1152,862",
            2, "544,376",
            3, "640,480",
            4, "720,512",
            5, "800,600"
        );

        public ScreenSize() { }
        internal ScreenSize(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Uses the publishing base class and accepts either a direction keyword or a hex value.
    /// </summary>
    internal class ConnectorDirection : Dalronia.Publishing.AttributeValueParser
    {
        /// <summary>
        /// Each direction has its own number, the one its keyword below maps to, so "l", "u", "r",
        /// "d" and the four two-letter words are told apart by value after parsing.
        /// </summary>
        public const int Left = 0;
        public const int Up = 1;
        public const int Right = 2;
        public const int Down = 3;
        public const int LeftUp = 4;
        public const int RightUp = 5;
        public const int LeftDown = 6;
        public const int RightDown = 7;

        /// <summary>
        /// Each keyword's number equals the constant of its direction above; changing one means
        /// changing both the constant and its entry here together.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "l",
            1, "u",
            2, "r",
            3, "d",
            4, "lu",
            5, "ru",
            6, "ld",
            7, "rd"
        );

        public ConnectorDirection() { }
        internal ConnectorDirection(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            // The keyword table is tried first and hex only when no keyword matched, so a value
            // that is both a keyword and hex-looking, such as "d", is always taken as Down (3).
            if (!TryParseKeyword(context, node, keywords)
                && !TryParseHex(context, node)
            ) {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts a unitless value or, failing that, a string; ReportUnknownValue runs only when both
    /// readers return false.
    /// </summary>
    internal class MeasureParser : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public MeasureParser() { }
        internal MeasureParser(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            // Order matters: text that TryParseUnitless accepts never reaches TryParseString, so
            // it is stored in unitless form, not as a string.
            if (!TryParseUnitless(context, node)
                && !TryParseString(context, node)
            ) {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Has the same body as MeasureParser but is a separate type, so a change to one parser's rules
    /// does not carry over to the other.
    /// </summary>
    internal class SizeParser : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public SizeParser() { }
        internal SizeParser(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            // Unitless first, then string, with a report only when both return false, exactly as
            // in MeasureParser.
            if (!TryParseUnitless(context, node)
                && !TryParseString(context, node)
            ) {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Has a single keyword, "hash", mapped to 0; any other text, including other letter cases if
    /// the table does not accept them, goes to ReportUnknownValue.
    /// </summary>
    internal class HashType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Hash = 0;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "hash"
        );

        public HashType() { }
        internal HashType(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts one of ten layout keywords numbered 0 to 9.
    /// </summary>
    internal class LayoutType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Composite = 0;
        public const int Conn = 1;
        public const int Cycle = 2;
        public const int HierChild = 3;
        public const int HierRoot = 4;
        public const int Lin = 5;
        public const int Pyra = 6;
        public const int Snake = 7;
        /// <summary>
        /// The input words for Spacing and Text are the short forms "sp" and "tx", so a search for
        /// "spacing" or "text" will not find them in the table.
        /// </summary>
        public const int Spacing = 8;
        public const int Text = 9;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "composite",
            1, "conn",
            2, "cycle",
            3, "hierChild",
            4, "hierRoot",
            5, "lin",
            6, "pyra",
            7, "snake",
            8, "sp",
            9, "tx"
        );

        public LayoutType() { }
        internal LayoutType(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts only "typeAny" as 0 and reports everything else.
    /// </summary>
    internal class TypeAnyKind : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int TypeAny = 0;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "typeAny"
        );

        public TypeAnyKind() { }
        internal TypeAnyKind(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts a fixed set of rotation settings, including four angles written as digits.
    /// </summary>
    internal class RotationAngle : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// These numbers are positions in the table, not degrees: Deg30 is 0 and Deg90 is 3, so
        /// they must not be used as angles in arithmetic.
        /// </summary>
        public const int Deg30 = 0;
        public const int Deg45 = 1;
        public const int Deg60 = 2;
        public const int Deg90 = 3;
        public const int AnyAngle = 4;
        public const int Auto = 5;

        /// <summary>
        /// The digits are matched as keywords, not read as numbers; "60" yields 2, while "75" or
        /// "45.0" is not in the table and is reported.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "30",
            1, "45",
            2, "60",
            3, "90",
            4, "any",
            5, "auto"
        );

        public RotationAngle() { }
        internal RotationAngle(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts one of five chart build keywords numbered 0 to 4 in the table's listed order, which
    /// is not alphabetical.
    /// </summary>
    internal class ChartBuildType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Series = 0;
        public const int Category = 1;
        public const int SeriesEl = 2;
        public const int CategoryEl = 3;
        /// <summary>
        /// AllAtOnce is 4 here but 3 in BuildLevel, so values from the two parsers can't be
        /// compared with each other's constants.
        /// </summary>
        public const int AllAtOnce = 4;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "series",
            1, "category",
            2, "seriesEl",
            3, "categoryEl",
            4, "allAtOnce"
        );

        public ChartBuildType() { }
        internal ChartBuildType(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts "one", "lvlOne", "lvlAtOnce" or "allAtOnce" as 0 to 3.
    /// </summary>
    internal class BuildLevel : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int One = 0;
        public const int LvlOne = 1;
        public const int LvlAtOnce = 2;
        public const int AllAtOnce = 3;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "one",
            1, "lvlOne",
            2, "lvlAtOnce",
            3, "allAtOnce"
        );

        public BuildLevel() { }
        internal BuildLevel(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts "ctr", "lvl" or "none"; None is 2 here, 1 in BranchKind and 21 in GuideNames, so
    /// each result must be checked against its own class's constants.
    /// </summary>
    internal class LevelKind : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Ctr = 0;
        public const int Lvl = 1;
        public const int None = 2;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "ctr",
            1, "lvl",
            2, "none"
        );

        public LevelKind() { }
        internal LevelKind(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts "branch", "none" or "one" as 0, 1 or 2 and reports any other text.
    /// </summary>
    internal class BranchKind : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Branch = 0;
        public const int None = 1;
        public const int One = 2;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "branch",
            1, "none",
            2, "one"
        );

        public BranchKind() { }
        internal BranchKind(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts one of 17 variant type keywords numbered 0 to 16 in alphabetical order.
    /// </summary>
    internal class VariantType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Bool = 0;
        public const int BStr = 1;
        public const int Cy = 2;
        public const int Date = 3;
        public const int Decimal = 4;
        public const int Error = 5;
        public const int I1 = 6;
        public const int I2 = 7;
        public const int I4 = 8;
        public const int Int = 9;
        public const int R4 = 10;
        public const int R8 = 11;
        public const int Ui1 = 12;
        public const int Ui2 = 13;
        public const int Ui4 = 14;
        public const int UInt = 15;
        public const int Variant = 16;

        /// <summary>
        /// All keywords are lowercase even where the constants use mixed case, such as BStr for
        /// "bstr" and UInt for "uint".
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "bool",
            1, "bstr",
            2, "cy",
            3, "date",
            4, "decimal",
            5, "error",
            6, "i1",
            7, "i2",
            8, "i4",
            9, "int",
            10, "r4",
            11, "r8",
            12, "ui1",
            13, "ui2",
            14, "ui4",
            15, "uint",
            16, "variant"
        );

        public VariantType() { }
        internal VariantType(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts one of four axis keywords numbered 0 to 3.
    /// </summary>
    internal class AxisKind : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int AxisCol = 0;
        public const int AxisPage = 1;
        public const int AxisRow = 2;
        public const int AxisValues = 3;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "axisCol",
            1, "axisPage",
            2, "axisRow",
            3, "axisValues"
        );

        public AxisKind() { }
        internal AxisKind(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts the single letters "b", "l", "r" and "t" as Bottom, Left, Right and Top.
    /// </summary>
    internal class BorderSide : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Bottom = 0;
        public const int Left = 1;
        public const int Right = 2;
        public const int Top = 3;

        /// <summary>
        /// GuideNames also has a "b" keyword but maps it to 1, so the same word yields different
        /// numbers depending on which parser read it.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "b",
            1, "l",
            2, "r",
            3, "t"
        );

        public BorderSide() { }
        internal BorderSide(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts "bar" as 0 or "col" as 1.
    /// </summary>
    internal class BarDirection : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Bar = 0;
        public const int Col = 1;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "bar",
            1, "col"
        );

        public BarDirection() { }
        internal BarDirection(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts one of four grouping keywords; Clustered is 0 and Standard is 3 because the
    /// numbering follows the alphabet.
    /// </summary>
    internal class BarGrouping : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Clustered = 0;
        public const int PercentStacked = 1;
        public const int Stacked = 2;
        public const int Standard = 3;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "clustered",
            1, "percentStacked",
            2, "stacked",
            3, "standard"
        );

        public BarGrouping() { }
        internal BarGrouping(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts one of twelve bevel keywords numbered 0 to 11 in alphabetical order.
    /// </summary>
    internal class BevelStyle : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Angle = 0;
        public const int ArtDeco = 1;
        public const int Circle = 2;
        public const int Convex = 3;
        public const int CoolSlant = 4;
        public const int Cross = 5;
        public const int Divot = 6;
        public const int HardEdge = 7;
        public const int RelaxedInset = 8;
        public const int Riblet = 9;
        public const int Slope = 10;
        public const int SoftRound = 11;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "angle",
            1, "artDeco",
            2, "circle",
            3, "convex",
            4, "coolSlant",
            5, "cross",
            6, "divot",
            7, "hardEdge",
            8, "relaxedInset",
            9, "riblet",
            10, "slope",
            11, "softRound"
        );

        public BevelStyle() { }
        internal BevelStyle(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts one of eleven color pattern keywords; Auto is 0 only because it comes first
    /// alphabetically.
    /// </summary>
    internal class ColorPattern : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Auto = 0;
        public const int Black = 1;
        public const int BlackGray = 2;
        public const int BlackWhite = 3;
        public const int Clr = 4;
        public const int Gray = 5;
        public const int GrayWhite = 6;
        public const int Hidden = 7;
        public const int InvGray = 8;
        public const int LtGray = 9;
        public const int White = 10;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "auto",
            1, "black",
            2, "blackGray",
            3, "blackWhite",
            4, "clr",
            5, "gray",
            6, "grayWhite",
            7, "hidden",
            8, "invGray",
            9, "ltGray",
            10, "white"
        );

        public ColorPattern() { }
        internal ColorPattern(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts one of five blend keywords numbered 0 to 4.
    /// </summary>
    internal class BlendMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Darken = 0;
        public const int Lighten = 1;
        public const int Mult = 2;
        public const int Over = 3;
        public const int Screen = 4;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "darken",
            1, "lighten",
            2, "mult",
            3, "over",
            4, "screen"
        );

        public BlendMode() { }
        internal BlendMode(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts one of five output targets; the keyword for HqPrint is written all in lowercase as
    /// "hqprint".
    /// </summary>
    internal class OutputTarget : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Email = 0;
        public const int HqPrint = 1;
        public const int None = 2;
        public const int Print = 3;
        public const int Screen = 4;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            0, "email",
            1, "hqprint",
            2, "none",
            3, "print",
            4, "screen"
        );

        public OutputTarget() { }
        internal OutputTarget(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }
    }

    /// <summary>
    /// Accepts any of ten spellings of true or false and can carry a per-attribute default value.
    /// </summary>
    internal class BooleanValue : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// There is no 0: True is 1 and False is 2, so a zero int matches neither constant.
        /// </summary>
        public const int False = 2;
        public const int True = 1;

        /// <summary>
        /// Assigned only by the three-argument constructor; after either of the other two
        /// constructors it keeps its default of null.
        /// </summary>
        private readonly Dalronia.Xml.Attributes.IAttributeValue defaultValue;

        public BooleanValue() { }
        internal BooleanValue(Tag nameTag, Tag namespaceTag) : base(nameTag, namespaceTag) { }
        /// <summary>
        /// Only this constructor sets defaultValue, which DefaultValue then hands back.
        /// </summary>
        internal BooleanValue(Tag nameTag, Tag namespaceTag, Dalronia.Xml.Attributes.IAttributeValue defaultValue) : base(nameTag, namespaceTag)
        {
            this.defaultValue = defaultValue;
        }

        /// <summary>
        /// Overrides the base class's default with the stored field, so a BooleanValue built
        /// without a default returns null here.
        /// </summary>
        protected override Dalronia.Xml.Attributes.IAttributeValue DefaultValue
        {
            get
            {
                return defaultValue;
            }
        }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext documentContext)
        {
            // Looks the text up in the shared static BooleanNames table rather than a per-instance
            // one.
            if (!TryParseKeyword(context, node, BooleanNames))
            {
                ReportUnknownValue(context, node, lineInfo, documentContext);
            }
        }

        /// <summary>
        /// Each number has five spellings, and the digits are words here, not values: "0" yields 2
        /// (False) and "1" yields 1 (True), while "no" and "f" also yield 2 and "yes" and "on"
        /// yield 1.
        /// </summary>
        public static readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> BooleanNames = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(
            2, "false",
            2, "off",
            2, "f",
            2, "0",
            2, "no",
            1, "true",
            1, "t",
            1, "on",
            1, "1",
            1, "yes"
        );
    }
}
