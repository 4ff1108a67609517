/*
 * Turns attribute keywords into integer codes. There is one parser class per attribute kind, and
 * each pairs a set of int constants with the text keywords that stand for them. Every class fills
 * a keyword table from its field initializer when an instance is created. Its Parse override then
 * passes the reader, the node and that table to TryParseKeyword. When that call returns false,
 * Parse passes the line info and parse context on to ReportUnknownValue. ShapeGeometry is the one
 * class built on Dalronia.Publishing.AttributeValueParser instead of CssValueParser, and it tries
 * TryParseHex before its keyword table. The constants are plain ints scoped to their class, so the
 * same keyword can mean different numbers in different classes.
 */
namespace Dalronia.Attributes
{
    #region Element attributes

    /// <summary>
    /// Preset shape definitions
    /// </summary>
    internal class ShapeGeometry : Dalronia.Publishing.AttributeValueParser
    {
        /// <summary>
        /// The constants count up from 0 in the same order as the keyword table below, which is
        /// sorted by keyword text. The number a keyword yields is the constant written here.
        /// Renumbering an existing constant therefore changes what that keyword parses to, and any
        /// new shape needs a number no other constant uses.
        /// </summary>
        public const int AccentBorderCallout1 = 0;
        public const int AccentBorderCallout2 = 1;
        public const int AccentBorderCallout3 = 2;
        public const int AccentCallout1 = 3;
        public const int AccentCallout2 = 4;
        public const int AccentCallout3 = 5;
        /// <summary>
        /// The actionButton keywords take the twelve values 6 through 17, one for each button kind,
        /// in the sorted order of their keyword text.
        /// </summary>
        public const int ActionButtonBackPrevious = 6;
        public const int ActionButtonBeginning = 7;
        public const int ActionButtonBlank = 8;
        public const int ActionButtonDocument = 9;
        public const int ActionButtonEnd = 10;
        public const int ActionButtonForwardNext = 11;
        public const int ActionButtonHelp = 12;
        public const int ActionButtonHome = 13;
        public const int ActionButtonInformation = 14;
        public const int ActionButtonMovie = 15;
        public const int ActionButtonReturn = 16;
        public const int ActionButtonSound = 17;
        public const int Arc = 18;
        public const int BentArrow = 19;
        /// <summary>
        /// The numbers follow the sorted keyword order, not the digit in the name. bentConnector2
        /// is 20 and bentConnector3 is 21, and the same holds for the curvedConnector run at 47 to
        /// 50.
        /// </summary>
        public const int BentConnector2 = 20;
        public const int BentConnector3 = 21;
        public const int BentConnector4 = 22;
        public const int BentConnector5 = 23;
        public const int BentUpArrow = 24;
        public const int Bevel = 25;
        public const int BlockArc = 26;
        public const int BorderCallout1 = 27;
        public const int BorderCallout2 = 28;
        public const int BorderCallout3 = 29;
        public const int BracePair = 30;
        public const int BracketPair = 31;
        public const int Callout1 = 32;
        public const int Callout2 = 33;
        public const int Callout3 = 34;
        public const int Can = 35;
        public const int ChartPlus = 36;
        public const int ChartStar = 37;
        public const int ChartX = 38;
        public const int Chevron = 39;
        public const int Chord = 40;
        public const int CircularArrow = 41;
        public const int Cloud = 42;
        public const int CloudCallout = 43;
        public const int Corner = 44;
        public const int CornerTabs = 45;
        public const int Cube = 46;
        public const int CurvedConnector2 = 47;
        public const int CurvedConnector3 = 48;
        public const int CurvedConnector4 = 49;
        public const int CurvedConnector5 = 50;
        public const int CurvedDownArrow = 51;
        public const int CurvedLeftArrow = 52;
        public const int CurvedRightArrow = 53;
        public const int CurvedUpArrow = 54;
        public const int Decagon = 55;
        public const int DiagStripe = 56;
        public const int Diamond = 57;
        public const int Dodecagon = 58;
        public const int Donut = 59;
        public const int DoubleWave = 60;
        public const int DownArrow = 61;
        public const int DownArrowCallout = 62;
        public const int Ellipse = 63;
        public const int EllipseRibbon = 64;
        public const int EllipseRibbon2 = 65;
        /// <summary>
        /// The flowChart keywords fill the twenty-nine consecutive values 66 through 94, so every
        /// shape declared after them starts at 95.
        /// </summary>
        public const int FlowChartAlternateProcess = 66;
        public const int FlowChartCollate = 67;
        public const int FlowChartConnector = 68;
        public const int FlowChartDecision = 69;
        public const int FlowChartDelay = 70;
        public const int FlowChartDisplay = 71;
        public const int FlowChartDocument = 72;
        public const int FlowChartExtract = 73;
        public const int FlowChartInputOutput = 74;
        public const int FlowChartInternalStorage = 75;
        public const int FlowChartMagneticDisk = 76;
        public const int FlowChartMagneticDrum = 77;
        public const int FlowChartMagneticTape = 78;
        public const int FlowChartManualInput = 79;
        public const int FlowChartManualOperation = 80;
        public const int FlowChartMerge = 81;
        public const int FlowChartMultidocument = 82;
        public const int FlowChartOfflineStorage = 83;
        public const int FlowChartOffpageConnector = 84;
        public const int FlowChartOnlineStorage = 85;
        public const int FlowChartOr = 86;
        public const int FlowChartPredefinedProcess = 87;
        public const int FlowChartPreparation = 88;
        public const int FlowChartProcess = 89;
        public const int FlowChartPunchedCard = 90;
        public const int FlowChartPunchedTape = 91;
        public const int FlowChartSort = 92;
        public const int FlowChartSummingJunction = 93;
        public const int FlowChartTerminator = 94;
        public const int FoldedCorner = 95;
        public const int Frame = 96;
        public const int Funnel = 97;
        public const int Gear6 = 98;
        public const int Gear9 = 99;
        public const int HalfFrame = 100;
        public const int Heart = 101;
        public const int Heptagon = 102;
        public const int Hexagon = 103;
        public const int HomePlate = 104;
        public const int HorizontalScroll = 105;
        public const int IrregularSeal1 = 106;
        public const int IrregularSeal2 = 107;
        public const int LeftArrow = 108;
        public const int LeftArrowCallout = 109;
        public const int LeftBrace = 110;
        public const int LeftBracket = 111;
        public const int LeftCircularArrow = 112;
        public const int LeftRightArrow = 113;
        public const int LeftRightArrowCallout = 114;
        public const int LeftRightCircularArrow = 115;
        public const int LeftRightRibbon = 116;
        public const int LeftRightUpArrow = 117;
        public const int LeftUpArrow = 118;
        public const int LightningBolt = 119;
        /// <summary>
        /// Line (120) and LineInv (121) are separate codes. Comparing against Line alone will not
        /// match the inverted form.
        /// </summary>
        public const int Line = 120;
        public const int LineInv = 121;
        public const int MathDivide = 122;
        public const int MathEqual = 123;
        public const int MathMinus = 124;
        public const int MathMultiply = 125;
        public const int MathNotEqual = 126;
        public const int MathPlus = 127;
        public const int Moon = 128;
        public const int NonIsoscelesTrapezoid = 129;
        public const int NoSmoking = 130;
        public const int NotchedRightArrow = 131;
        public const int Octagon = 132;
        public const int Parallelogram = 133;
        public const int Pentagon = 134;
        public const int Pie = 135;
        public const int PieWedge = 136;
        public const int Plaque = 137;
        public const int PlaqueTabs = 138;
        public const int Plus = 139;
        public const int QuadArrow = 140;
        public const int QuadArrowCallout = 141;
        /// <summary>
        /// Rect is 142, and the keyword "rect" parses to that value. RoundRect, Round1Rect and the
        /// snip variants each have their own code further down.
        /// </summary>
        public const int Rect = 142;
        public const int Ribbon = 143;
        public const int Ribbon2 = 144;
        public const int RightArrow = 145;
        public const int RightArrowCallout = 146;
        public const int RightBrace = 147;
        public const int RightBracket = 148;
        public const int Round1Rect = 149;
        public const int Round2DiagRect = 150;
        public const int Round2SameRect = 151;
        public const int RoundRect = 152;
        public const int RtTriangle = 153;
        public const int SmileyFace = 154;
        public const int Snip1Rect = 155;
        public const int Snip2DiagRect = 156;
        public const int Snip2SameRect = 157;
        public const int SnipRoundRect = 158;
        public const int SquareTabs = 159;
        /// <summary>
        /// The star constants follow string order of their keywords, so the digit in a name is not
        /// its value or its rank. star32 is 164, star4 comes after it at 165, and star5 parses to
        /// 166.
        /// </summary>
        public const int Star10 = 160;
        public const int Star12 = 161;
        public const int Star16 = 162;
        public const int Star24 = 163;
        public const int Star32 = 164;
        public const int Star4 = 165;
        public const int Star5 = 166;
        public const int Star6 = 167;
        public const int Star7 = 168;
        public const int Star8 = 169;
        public const int StraightConnector1 = 170;
        public const int StripedRightArrow = 171;
        public const int Sun = 172;
        public const int SwooshArrow = 173;
        public const int Teardrop = 174;
        public const int Trapezoid = 175;
        public const int Triangle = 176;
        public const int UpArrow = 177;
        public const int UpArrowCallout = 178;
        public const int UpDownArrow = 179;
        public const int UpDownArrowCallout = 180;
        public const int UturnArrow = 181;
        public const int VerticalScroll = 182;
        public const int Wave = 183;
        public const int WedgeEllipseCallout = 184;
        public const int WedgeRectCallout = 185;
        public const int WedgeRoundRectCallout = 186;
        /// <summary>
        /// None and Conn come after the sorted run as 187 and 188. A value meaning "no shape" is
        /// 187 here, not 0, and 0 is accentBorderCallout1.
        /// </summary>
        public const int None = 187;
        public const int Conn = 188;

        /// <summary>
        /// The field initializer runs for every instance, whichever constructor is used, so each
        /// ShapeGeometry object builds and holds its own table. The array alternates a constant and
        /// its keyword, and each keyword must stay directly after the constant it maps to. A
        /// swapped or dropped element would shift every later pair against its partner. Example:
        /// the pair Rect, "rect" makes the keyword "rect" stand for 142.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                AccentBorderCallout1, "accentBorderCallout1",
                AccentBorderCallout2, "accentBorderCallout2",
                AccentBorderCallout3, "accentBorderCallout3",
                AccentCallout1, "accentCallout1",
                AccentCallout2, "accentCallout2",
                AccentCallout3, "accentCallout3",
                ActionButtonBackPrevious, "actionButtonBackPrevious",
                ActionButtonBeginning, "actionButtonBeginning",
                ActionButtonBlank, "actionButtonBlank",
                ActionButtonDocument, "actionButtonDocument",
                ActionButtonEnd, "actionButtonEnd",
                ActionButtonForwardNext, "actionButtonForwardNext",
                ActionButtonHelp, "actionButtonHelp",
                ActionButtonHome, "actionButtonHome",
                ActionButtonInformation, "actionButtonInformation",
                ActionButtonMovie, "actionButtonMovie",
                ActionButtonReturn, "actionButtonReturn",
                ActionButtonSound, "actionButtonSound",
                Arc, "arc",
                BentArrow, "bentArrow",
                BentConnector2, "bentConnector2",
                BentConnector3, "bentConnector3",
                BentConnector4, "bentConnector4",
                BentConnector5, "bentConnector5",
                BentUpArrow, "bentUpArrow",
                Bevel, "bevel",
                BlockArc, "blockArc",
                BorderCallout1, "borderCallout1",
                BorderCallout2, "borderCallout2",
                BorderCallout3, "borderCallout3",
                BracePair, "bracePair",
                BracketPair, "bracketPair",
                Callout1, "callout1",
                Callout2, "callout2",
                Callout3, "callout3",
                Can, "can",
                ChartPlus, "chartPlus",
                ChartStar, "chartStar",
                ChartX, "chartX",
                Chevron, "chevron",
                Chord, "chord",
                CircularArrow, "circularArrow",
                Cloud, "cloud",
                CloudCallout, "cloudCallout",
                Corner, "corner",
                CornerTabs, "cornerTabs",
                Cube, "cube",
                CurvedConnector2, "curvedConnector2",
                CurvedConnector3, "curvedConnector3",
                CurvedConnector4, "curvedConnector4",
                CurvedConnector5, "curvedConnector5",
                CurvedDownArrow, "curvedDownArrow",
                CurvedLeftArrow, "curvedLeftArrow",
                CurvedRightArrow, "curvedRightArrow",
                CurvedUpArrow, "curvedUpArrow",
                Decagon, "decagon",
                DiagStripe, "diagStripe",
                Diamond, "diamond",
                Dodecagon, "dodecagon",
                Donut, "donut",
                DoubleWave, "doubleWave",
                DownArrow, "downArrow",
                DownArrowCallout, "downArrowCallout",
                Ellipse, "ellipse",
                EllipseRibbon, "ellipseRibbon",
                EllipseRibbon2, "ellipseRibbon2",
                FlowChartAlternateProcess, "flowChartAlternateProcess",
                FlowChartCollate, "flowChartCollate",
                FlowChartConnector, "flowChartConnector",
                FlowChartDecision, "flowChartDecision",
                FlowChartDelay, "flowChartDelay",
                FlowChartDisplay, "flowChartDisplay",
                FlowChartDocument, "flowChartDocument",
                FlowChartExtract, "flowChartExtract",
                FlowChartInputOutput, "flowChartInputOutput",
                FlowChartInternalStorage, "flowChartInternalStorage",
                FlowChartMagneticDisk, "flowChartMagneticDisk",
                FlowChartMagneticDrum, "flowChartMagneticDrum",
                FlowChartMagneticTape, "flowChartMagneticTape",
                FlowChartManualInput, "flowChartManualInput",
                FlowChartManualOperation, "flowChartManualOperation",
                FlowChartMerge, "flowChartMerge",
                FlowChartMultidocument, "flowChartMultidocument",
                FlowChartOfflineStorage, "flowChartOfflineStorage",
                FlowChartOffpageConnector, "flowChartOffpageConnector",
                FlowChartOnlineStorage, "flowChartOnlineStorage",
                FlowChartOr, "flowChartOr",
                FlowChartPredefinedProcess, "flowChartPredefinedProcess",
                FlowChartPreparation, "flowChartPreparation",
                FlowChartProcess, "flowChartProcess",
                FlowChartPunchedCard, "flowChartPunchedCard",
                FlowChartPunchedTape, "flowChartPunchedTape",
                FlowChartSort, "flowChartSort",
                FlowChartSummingJunction, "flowChartSummingJunction",
                FlowChartTerminator, "flowChartTerminator",
                FoldedCorner, "foldedCorner",
                Frame, "frame",
                Funnel, "funnel",
                Gear6, "gear6",
                Gear9, "gear9",
                HalfFrame, "halfFrame",
                Heart, "heart",
                Heptagon, "heptagon",
                Hexagon, "hexagon",
                HomePlate, "homePlate",
                HorizontalScroll, "horizontalScroll",
                IrregularSeal1, "irregularSeal1",
                IrregularSeal2, "irregularSeal2",
                LeftArrow, "leftArrow",
                LeftArrowCallout, "leftArrowCallout",
                LeftBrace, "leftBrace",
                LeftBracket, "leftBracket",
                LeftCircularArrow, "leftCircularArrow",
                LeftRightArrow, "leftRightArrow",
                LeftRightArrowCallout, "leftRightArrowCallout",
                LeftRightCircularArrow, "leftRightCircularArrow",
                LeftRightRibbon, "leftRightRibbon",
                LeftRightUpArrow, "leftRightUpArrow",
                LeftUpArrow, "leftUpArrow",
                LightningBolt, "lightningBolt",
                Line, "line",
                LineInv, "lineInv",
                MathDivide, "mathDivide",
                MathEqual, "mathEqual",
                MathMinus, "mathMinus",
                MathMultiply, "mathMultiply",
                MathNotEqual, "mathNotEqual",
                MathPlus, "mathPlus",
                Moon, "moon",
                NonIsoscelesTrapezoid, "nonIsoscelesTrapezoid",
                NoSmoking, "noSmoking",
                NotchedRightArrow, "notchedRightArrow",
                Octagon, "octagon",
                Parallelogram, "parallelogram",
                Pentagon, "pentagon",
                Pie, "pie",
                PieWedge, "pieWedge",
                Plaque, "plaque",
                PlaqueTabs, "plaqueTabs",
                Plus, "plus",
                QuadArrow, "quadArrow",
                QuadArrowCallout, "quadArrowCallout",
                Rect, "rect",
                Ribbon, "ribbon",
                Ribbon2, "ribbon2",
                RightArrow, "rightArrow",
                RightArrowCallout, "rightArrowCallout",
                RightBrace, "rightBrace",
                RightBracket, "rightBracket",
                Round1Rect, "round1Rect",
                Round2DiagRect, "round2DiagRect",
                Round2SameRect, "round2SameRect",
                RoundRect, "roundRect",
                RtTriangle, "rtTriangle",
                SmileyFace, "smileyFace",
                Snip1Rect, "snip1Rect",
                Snip2DiagRect, "snip2DiagRect",
                Snip2SameRect, "snip2SameRect",
                SnipRoundRect, "snipRoundRect",
                SquareTabs, "squareTabs",
                Star10, "star10",
                Star12, "star12",
                Star16, "star16",
                Star24, "star24",
                Star32, "star32",
                Star4, "star4",
                Star5, "star5",
                Star6, "star6",
                Star7, "star7",
                Star8, "star8",
                StraightConnector1, "straightConnector1",
                StripedRightArrow, "stripedRightArrow",
                Sun, "sun",
                SwooshArrow, "swooshArrow",
                Teardrop, "teardrop",
                Trapezoid, "trapezoid",
                Triangle, "triangle",
                UpArrow, "upArrow",
                UpArrowCallout, "upArrowCallout",
                UpDownArrow, "upDownArrow",
                UpDownArrowCallout, "upDownArrowCallout",
                UturnArrow, "uturnArrow",
                VerticalScroll, "verticalScroll",
                Wave, "wave",
                WedgeEllipseCallout, "wedgeEllipseCallout",
                WedgeRectCallout, "wedgeRectCallout",
                WedgeRoundRectCallout, "wedgeRoundRectCallout",
                None, "none",
                Conn, "conn" });

        /// <summary>
        /// Only the base class's parameterless constructor runs here. _values is still filled,
        /// because C# runs instance field initializers before any constructor, including the base
        /// one.
        /// </summary>
        public ShapeGeometry()
        {
        }

        /// <summary>
        /// Hands both tags to the base constructor and adds no work of its own. By the time the
        /// base constructor runs, the keyword table for this instance already exists.
        /// </summary>
        internal ShapeGeometry(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Reads the shape kind. A hex form is tried first, then the shape keywords, and the value
        /// is reported as unknown only when both fail.
        /// </summary>
        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            // The && short-circuits, so when the hex form succeeds the keywords are never tried
            // and nothing is reported.
            if (!TryParseHex(context, node) && !TryParseKeyword(context, node, _values))
            {
                // This call is reached only when TryParseHex and TryParseKeyword have both
                // returned false. lineInfo and xmlContext go only to this call. The two parsing
                // attempts see just the reader and the node, plus the table in the keyword case.
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Parses a two-keyword attribute, either "inner" or "outer". It uses the plain keyword path:
    /// no hex attempt, only a table lookup followed by a report when the lookup fails.
    /// </summary>
    internal class InnerOuterPosition : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Inner is 0 and Outer is 1. The table below holds only these two keywords, so any other
        /// text falls through to ReportUnknownValue.
        /// </summary>
        public const int Inner = 0;
        public const int Outer = 1;

        /// <summary>
        /// Each instance gets its own two-entry table. The entries are constant-then-keyword pairs,
        /// read in the order written.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Inner, "inner",
                Outer, "outer" });

        /// <summary>
        /// Both constructors leave the table to the field initializer. This one relies on the base
        /// class's parameterless constructor.
        /// </summary>
        public InnerOuterPosition()
        {
        }

        internal InnerOuterPosition(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Unlike ShapeGeometry.Parse, this override tries no hex form, so a keyword in the table
        /// is the only input that avoids ReportUnknownValue.
        /// </summary>
        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            // The result of TryParseKeyword alone decides whether an unknown value is reported.
            // Nothing else in this method inspects the node.
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Reads a horizontal alignment written as an abbreviation. The keywords are "ctr", "l" and
    /// "r", not full words.
    /// </summary>
    internal class HorizontalAlignment : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// The numbers follow sorted keyword order, not left-to-right position. Center ("ctr") is
        /// 0, Left ("l") is 1 and Right ("r") is 2.
        /// </summary>
        public const int Center = 0;
        public const int Left = 1;
        public const int Right = 2;

        /// <summary>
        /// The full word "center" is not in this table. Only the three abbreviations are keys, so
        /// "center" would reach ReportUnknownValue.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Center, "ctr",
                Left, "l",
                Right, "r" });

        public HorizontalAlignment()
        {
        }

        internal HorizontalAlignment(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Same flow as the other keyword parsers. The outcome depends only on whether the node's
        /// text matches one of the three abbreviations.
        /// </summary>
        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Reads a side given as a one- or two-letter code. TopRight ("tr") is the only two-letter code
    /// in the set.
    /// </summary>
    internal class EdgeSide : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// These values are local to EdgeSide. "l" is 1 here but 3 in CompassDirection, and "t" is
        /// 3 here but 5 there, so a number from one class must not be compared against the other's
        /// constants.
        /// </summary>
        public const int Bottom = 0;
        public const int Left = 1;
        public const int Right = 2;
        public const int Top = 3;
        public const int TopRight = 4;

        /// <summary>
        /// Five pairs: "b" 0, "l" 1, "r" 2, "t" 3, "tr" 4. "tl", "bl" and "br" are absent and would
        /// be reported as unknown.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Bottom, "b",
                Left, "l",
                Right, "r",
                Top, "t",
                TopRight, "tr" });

        public EdgeSide()
        {
        }

        internal EdgeSide(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// The keyword table is the only accepted form. An input such as "tl", which
        /// CompassDirection accepts, fails here.
        /// </summary>
        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Parses a three-keyword attribute whose numbers do not start at zero.
    /// </summary>
    internal class WhitespaceHandling : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Nothing is 3 while Space and Tab are 1 and 2. The declaration order does not match the
        /// numbers, and 0 is no keyword's value, so a zero result cannot stand for any of these.
        /// </summary>
        public const int Nothing = 3;
        public const int Space = 1;
        public const int Tab = 2;

        /// <summary>
        /// Pairs are listed by keyword text ("nothing", "space", "tab"), so the table order here
        /// differs from numeric order. The lookup uses the pairs, not positions.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Nothing, "nothing",
                Space, "space",
                Tab, "tab" });

        public WhitespaceHandling()
        {
        }

        internal WhitespaceHandling(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// No default is supplied when the keyword is missing or unmatched. The method only calls
        /// ReportUnknownValue and leaves any fallback to the caller.
        /// </summary>
        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Reads one of eight directions coded by one or two letters: the four sides plus the four
    /// corners.
    /// </summary>
    internal class CompassDirection : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Numbered in string order of the codes: "b" 0, "bl" 1, "br" 2, "l" 3, "r" 4, "t" 5, "tl"
        /// 6, "tr" 7. Sides and corners are interleaved rather than grouped.
        /// </summary>
        public const int Bottom = 0;
        public const int BottomLeft = 1;
        public const int BottomRight = 2;
        public const int Left = 3;
        public const int Right = 4;
        public const int Top = 5;
        public const int TopLeft = 6;
        public const int TopRight = 7;

        /// <summary>
        /// Holds all eight codes, a superset of the codes EdgeSide accepts. Each one maps to a
        /// different number from EdgeSide's.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Bottom, "b",
                BottomLeft, "bl",
                BottomRight, "br",
                Left, "l",
                Right, "r",
                Top, "t",
                TopLeft, "tl",
                TopRight, "tr" });

        public CompassDirection()
        {
        }

        internal CompassDirection(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Same keyword-only flow as the other classes in this file. An input of "tl" yields 6
        /// here, and EdgeSide would report the same input as unknown.
        /// </summary>
        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Lighting preset rigs
    /// </summary>
    internal class LightRigPreset : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Numbered 0 to 26 in string order of the keywords. The legacy group occupies 9 to 20 as
        /// four variants each of flat, harsh and normal, in that order.
        /// </summary>
        public const int Balanced = 0;
        public const int BrightRoom = 1;
        public const int Chilly = 2;
        public const int Contrasting = 3;
        public const int Flat = 4;
        public const int Flood = 5;
        public const int Freezing = 6;
        public const int Glow = 7;
        public const int Harsh = 8;
        /// <summary>
        /// Within each legacy family the trailing digit counts from the family's first value.
        /// legacyFlat1 is 9, legacyHarsh1 is 13 and legacyNormal1 is 17.
        /// </summary>
        public const int LegacyFlat1 = 9;
        public const int LegacyFlat2 = 10;
        public const int LegacyFlat3 = 11;
        public const int LegacyFlat4 = 12;
        public const int LegacyHarsh1 = 13;
        public const int LegacyHarsh2 = 14;
        public const int LegacyHarsh3 = 15;
        public const int LegacyHarsh4 = 16;
        public const int LegacyNormal1 = 17;
        public const int LegacyNormal2 = 18;
        public const int LegacyNormal3 = 19;
        public const int LegacyNormal4 = 20;
        public const int Morning = 21;
        public const int Soft = 22;
        public const int Sunrise = 23;
        public const int Sunset = 24;
        /// <summary>
        /// ThreePoint and TwoPoint are the only constants here whose keyword is not their own name
        /// in lower camel case. They parse from "threePt" and "twoPt", so the text "threePoint" is
        /// reported as unknown.
        /// </summary>
        public const int ThreePoint = 25;
        public const int TwoPoint = 26;

        /// <summary>
        /// The table binds each preset to the text a document carries. For example, the pair
        /// Sunset, "sunset" makes that keyword yield 24.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Balanced, "balanced",
                BrightRoom, "brightRoom",
                Chilly, "chilly",
                Contrasting, "contrasting",
                Flat, "flat",
                Flood, "flood",
                Freezing, "freezing",
                Glow, "glow",
                Harsh, "harsh",
                LegacyFlat1, "legacyFlat1",
                LegacyFlat2, "legacyFlat2",
                LegacyFlat3, "legacyFlat3",
                LegacyFlat4, "legacyFlat4",
                LegacyHarsh1, "legacyHarsh1",
                LegacyHarsh2, "legacyHarsh2",
                LegacyHarsh3, "legacyHarsh3",
                LegacyHarsh4, "legacyHarsh4",
                LegacyNormal1, "legacyNormal1",
                LegacyNormal2, "legacyNormal2",
                LegacyNormal3, "legacyNormal3",
                LegacyNormal4, "legacyNormal4",
                Morning, "morning",
                Soft, "soft",
                Sunrise, "sunrise",
                Sunset, "sunset",
                ThreePoint, "threePt",
                TwoPoint, "twoPt" });

        public LightRigPreset()
        {
        }

        internal LightRigPreset(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Lookup only. A preset not in the twenty-seven pairs above always ends in
        /// ReportUnknownValue.
        /// </summary>
        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Parses a two-value attribute whose keywords are compound abbreviations, "subSup" and
    /// "undOvr".
    /// </summary>
    internal class OverlapMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// SubSup is 0 and UndOvr is 1. The constant names keep the keyword spelling.
        /// </summary>
        public const int SubSup = 0;
        public const int UndOvr = 1;

        /// <summary>
        /// Only these two keywords are keys. A spelled-out form of either would be reported as
        /// unknown.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                SubSup, "subSup",
                UndOvr, "undOvr" });

        public OverlapMode()
        {
        }

        internal OverlapMode(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Different end caps for the line
    /// </summary>
    internal class LineCap2 : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Flat is 0, Round is 1 and Square is 2, but only Flat's keyword is the word itself. Round
        /// reads from "rnd" and Square from "sq".
        /// </summary>
        public const int Flat = 0;
        public const int Round = 1;
        public const int Square = 2;

        /// <summary>
        /// A document saying "round" or "square" would fail the lookup, because only "flat", "rnd"
        /// and "sq" are keys.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Flat, "flat",
                Round, "rnd",
                Square, "sq" });

        public LineCap2()
        {
        }

        internal LineCap2(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Reads one of three size codes: "lg", "med" and "sm".
    /// </summary>
    internal class ArrowLength : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Large is 0, Medium is 1 and Small is 2. The largest size has the smallest number because
        /// the values follow sorted keyword text.
        /// </summary>
        public const int Large = 0;
        public const int Medium = 1;
        public const int Small = 2;

        /// <summary>
        /// Same three pairs as ArrowWidth. The two tables are separate, so changing one class's
        /// keywords or numbers leaves the other as it is.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Large, "lg",
                Medium, "med",
                Small, "sm" });

        public ArrowLength()
        {
        }

        internal ArrowLength(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Reads the kind of marker at a line end. Six keywords, numbered in string order.
    /// </summary>
    internal class LineEndType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Arrow = 0;
        public const int Diamond = 1;
        /// <summary>
        /// None is 2 here. Zero means Arrow, so a zero result is a real end marker, not an absent
        /// one.
        /// </summary>
        public const int None = 2;
        public const int Oval = 3;
        public const int Stealth = 4;
        public const int Triangle = 5;

        /// <summary>
        /// Each keyword is the lower-case form of its constant name. For example, "stealth" yields
        /// 4 and "oval" yields 3.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Arrow, "arrow",
                Diamond, "diamond",
                None, "none",
                Oval, "oval",
                Stealth, "stealth",
                Triangle, "triangle" });

        public LineEndType()
        {
        }

        internal LineEndType(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Same three size codes and numbers as ArrowLength, kept as a separate class so each attribute
    /// can be parsed and changed on its own.
    /// </summary>
    internal class ArrowWidth : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Large = 0;
        public const int Medium = 1;
        public const int Small = 2;

        /// <summary>
        /// The pairs match ArrowLength's: "lg" 0, "med" 1, "sm" 2.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Large, "lg",
                Medium, "med",
                Small, "sm" });

        public ArrowWidth()
        {
        }

        internal ArrowWidth(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Section Breaks
    /// </summary>
    internal class SectionBreakType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Continuous is 0, NewPage is 1 and NewSection is 2, following the sorted keywords
        /// "continuous", "newPage" and "newSection".
        /// </summary>
        public const int Continuous = 0;
        public const int NewPage = 1;
        public const int NewSection = 2;

        /// <summary>
        /// Three keys only. Any other break name ends in ReportUnknownValue.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Continuous, "continuous",
                NewPage, "newPage",
                NewSection, "newSection" });

        public SectionBreakType()
        {
        }

        internal SectionBreakType(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Line spacing rule
    /// </summary>
    internal class LineSpacingRule : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Values start at 1, not 0: AtLeast is 1, Auto is 2 and Exact is 3. No keyword produces 0.
        /// </summary>
        public const int AtLeast = 1;
        public const int Auto = 2;
        public const int Exact = 3;

        /// <summary>
        /// "auto" maps to 2. It sits between "atLeast" and "exact" because the table follows
        /// keyword string order.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                AtLeast, "atLeast",
                Auto, "auto",
                Exact, "exact" });

        public LineSpacingRule()
        {
        }

        internal LineSpacingRule(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Parse has no special handling of "auto". It is matched like any other key.
        /// </summary>
        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Content control locking
    /// </summary>
    internal class LockMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Four lock states numbered in keyword string order. Unlocked comes last at 3, so 0 means
        /// ContentLocked, not an unlocked state.
        /// </summary>
        public const int ContentLocked = 0;
        public const int SdtContentLocked = 1;
        public const int SdtLocked = 2;
        public const int Unlocked = 3;

        /// <summary>
        /// Each keyword is its constant name in lower camel case. For example, "sdtLocked" yields
        /// 2.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                ContentLocked, "contentLocked",
                SdtContentLocked, "sdtContentLocked",
                SdtLocked, "sdtLocked",
                Unlocked, "unlocked" });

        public LockMode()
        {
        }

        internal LockMode(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Lookup only. An input outside the four states is reported, not mapped to Unlocked.
        /// </summary>
        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Source of the Data for the mail merge recipient list
    /// </summary>
    internal class DataSourceType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Six source kinds numbered 0 to 5 by sorted keyword: database, native, odbc, query,
        /// spreadsheet, textFile.
        /// </summary>
        public const int Database = 0;
        public const int Native = 1;
        public const int Odbc = 2;
        public const int Query = 3;
        public const int Spreadsheet = 4;
        public const int TextFile = 5;

        /// <summary>
        /// The pair TextFile, "textFile" is the only multi-word keyword here. "textfile" in lower
        /// case differs from that key by one letter's case.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Database, "database",
                Native, "native",
                Odbc, "odbc",
                Query, "query",
                Spreadsheet, "spreadsheet",
                TextFile, "textFile" });

        public DataSourceType()
        {
        }

        internal DataSourceType(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Four destinations numbered 0 to 3 in keyword order.
    /// </summary>
    internal class MailDestination : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// These numbers are separate from MailMergeType's even where names repeat. Email is 0 here
        /// but 1 there, and Fax is 1 here but 3 there.
        /// </summary>
        public const int Email = 0;
        public const int Fax = 1;
        public const int NewDocument = 2;
        public const int Printer = 3;

        /// <summary>
        /// Pairs are "email" 0, "fax" 1, "newDocument" 2, "printer" 3.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Email, "email",
                Fax, "fax",
                NewDocument, "newDocument",
                Printer, "printer" });

        public MailDestination()
        {
        }

        internal MailDestination(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Mail merge document type
    /// </summary>
    internal class MailMergeType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Six document kinds numbered 0 to 5. Catalog is first only because its keyword sorts
        /// first.
        /// </summary>
        public const int Catalog = 0;
        public const int Email = 1;
        public const int Envelopes = 2;
        public const int Fax = 3;
        public const int FormLetters = 4;
        public const int MailingLabels = 5;

        /// <summary>
        /// "formLetters" yields 4 and "mailingLabels" yields 5. Both are camel-case keys, matched
        /// as written here.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Catalog, "catalog",
                Email, "email",
                Envelopes, "envelopes",
                Fax, "fax",
                FormLetters, "formLetters",
                MailingLabels, "mailingLabels" });

        public MailMergeType()
        {
        }

        internal MailMergeType(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Field mapping type used in a Mail Merge
    /// </summary>
    internal class MailMergeDataType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// DbColumn is 0 and Null is 1. Null is an ordinary int constant named Null, not a null
        /// reference.
        /// </summary>
        public const int DbColumn = 0;
        public const int Null = 1;

        /// <summary>
        /// The second key is the four-letter text "null", which maps to the constant 1. It does not
        /// stand for a missing attribute.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                DbColumn, "dbColumn",
                Null, "null" });

        public MailMergeDataType()
        {
        }

        internal MailMergeDataType(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// The text "null" is parsed like any other keyword. It matches the table entry and is not
        /// treated as an absent value.
        /// </summary>
        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Nine recipient data kinds numbered 0 to 8 in keyword string order, from addressBook through
    /// text.
    /// </summary>
    internal class RecipientDataType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int AddressBook = 0;
        public const int Database = 1;
        /// <summary>
        /// Document1 and Document2 are separate values, 2 and 3, read from "document1" and
        /// "document2".
        /// </summary>
        public const int Document1 = 2;
        public const int Document2 = 3;
        public const int Email = 4;
        public const int Legacy = 5;
        public const int Master = 6;
        public const int Native = 7;
        public const int Text = 8;

        /// <summary>
        /// Database and Native reuse keywords from DataSourceType but have different numbers:
        /// "database" is 1 here and 0 there, and "native" is 7 here and 1 there.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                AddressBook, "addressBook",
                Database, "database",
                Document1, "document1",
                Document2, "document2",
                Email, "email",
                Legacy, "legacy",
                Master, "master",
                Native, "native",
                Text, "text" });

        public RecipientDataType()
        {
        }

        internal RecipientDataType(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Same keyword-only flow. The result of a successful parse is one of the nine values
        /// above, taken from this class's own table.
        /// </summary>
        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    /// <summary>
    /// Eleven marker symbols numbered 0 to 10 in keyword string order. X is the last at 10.
    /// </summary>
    internal class MarkerSymbol : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Circle = 0;
        public const int Dash = 1;
        public const int Diamond = 2;
        public const int Dot = 3;
        /// <summary>
        /// None is 4 here, between Dot and Picture, so neither 0 nor the last value marks an absent
        /// symbol.
        /// </summary>
        public const int None = 4;
        public const int Picture = 5;
        public const int Plus = 6;
        public const int Square = 7;
        public const int Star = 8;
        public const int Triangle = 9;
        public const int X = 10;

        /// <summary>
        /// "x" is the only one-letter keyword. Each of the other ten is its constant name in lower
        /// case, for example "triangle" yields 9.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> _values =
            Xml.AttributeDefinition.CreateLooseValueTable(new object[] {
                Circle, "circle",
                Dash, "dash",
                Diamond, "diamond",
                Dot, "dot",
                None, "none",
                Picture, "picture",
                Plus, "plus",
                Square, "square",
                Star, "star",
                Triangle, "triangle",
                X, "x" });

        public MarkerSymbol()
        {
        }

        internal MarkerSymbol(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// The same table-then-report pattern closes out the file. A symbol name outside the eleven
        /// keys ends in ReportUnknownValue.
        /// </summary>
        public override void Parse(NumberReader context, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, _values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }

    #endregion
}
