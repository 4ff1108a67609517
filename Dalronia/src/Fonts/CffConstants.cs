namespace Dalronia.Fonts
{
    /// <summary>
    /// Numbers and names fixed by the CFF and Type 1/Type 2 charstring formats. Operators are kept
    /// as the reader forms them: first byte times 256, plus the second byte after the escape 12.
    /// </summary>
    internal static class CffConstants
    {
        /// <summary>
        /// Escape is 3072, and a two-byte operator 12 n becomes 3072 | n: 12 7 gives 3079. A
        /// one-byte operator n becomes n &lt;&lt; 8: 17 gives 4352.
        /// </summary>
        private const int Escape = 12 << 8;

        /// <summary>Operators of a CFF DICT (Top, Private and Font DICTs).</summary>
        internal enum DictKey
        {
            /// <summary>
            /// Operator 0 shifted by 8 is still 0.
            /// </summary>
            Version = 0,
            Notice = 1 << 8,
            FullName = 2 << 8,
            FamilyName = 3 << 8,
            Weight = 4 << 8,
            FontBBox = 5 << 8,
            BlueValues = 6 << 8,
            OtherBlues = 7 << 8,
            FamilyBlues = 8 << 8,
            FamilyOtherBlues = 9 << 8,
            StdHW = 10 << 8,
            StdVW = 11 << 8,
            UniqueId = 13 << 8,
            Xuid = 14 << 8,
            Charset = 15 << 8,
            Encoding = 16 << 8,
            CharStrings = 17 << 8,
            Private = 18 << 8,
            Subrs = 19 << 8,
            DefaultWidthX = 20 << 8,
            NominalWidthX = 21 << 8,
            /// <summary>
            /// Two-byte keys keep the second byte in the low eight bits, so they never collide with
            /// one-byte keys, whose low byte is zero.
            /// </summary>
            Copyright = Escape | 0,
            IsFixedPitch = Escape | 1,
            ItalicAngle = Escape | 2,
            UnderlinePosition = Escape | 3,
            UnderlineThickness = Escape | 4,
            PaintType = Escape | 5,
            /// <summary>
            /// Keys with no member here, such as 12 15 and 12 16, still cast to this enum; they
            /// just match no name.
            /// </summary>
            CharstringType = Escape | 6,
            FontMatrix = Escape | 7,
            StrokeWidth = Escape | 8,
            BlueScale = Escape | 9,
            BlueShift = Escape | 10,
            BlueFuzz = Escape | 11,
            StemSnapH = Escape | 12,
            StemSnapV = Escape | 13,
            ForceBold = Escape | 14,
            LanguageGroup = Escape | 17,
            ExpansionFactor = Escape | 18,
            InitialRandomSeed = Escape | 19,
            SyntheticBase = Escape | 20,
            PostScript = Escape | 21,
            BaseFontName = Escape | 22,
            /// <summary>
            /// From this key on, entries belong to CID-keyed top DICTs. FDArray and FdSelect point
            /// to the per-font DICT list and its glyph-to-DICT map.
            /// </summary>
            Ros = Escape | 30,
            CidFontVersion = Escape | 31,
            CidFontRevision = Escape | 32,
            CidFontType = Escape | 33,
            CidCount = Escape | 34,
            UidBase = Escape | 35,
            FDArray = Escape | 36,
            FdSelect = Escape | 37,
            /// <summary>
            /// The same number can name a DICT key here and a charstring operator below: 5 &lt;&lt;
            /// 8 is FontBBox here and rlineto there. Which one applies depends on what is being
            /// read.
            /// </summary>
            FontName = Escape | 38,
            /// <summary>Not a key of the CFF specification (12 39 is reserved); CffFont reads it when a font has it.</summary>
            FontScale = Escape | 39,
        }

        /// <summary>Charstring operators, named by what the interpreter does for them.</summary>
        internal enum PathSegmentKind
        {
            /// <summary>hstem</summary>
            HorizontalStem = 1 << 8,
            /// <summary>vstem</summary>
            VerticalStem = 3 << 8,
            /// <summary>vmoveto</summary>
            VerticalMoveTo = 4 << 8,
            /// <summary>rlineto</summary>
            LineSegment = 5 << 8,
            /// <summary>hlineto</summary>
            HorizontalLineTo = 6 << 8,
            /// <summary>vlineto</summary>
            VerticalLineTo = 7 << 8,
            /// <summary>rrcurveto</summary>
            CurveSegment = 8 << 8,
            /// <summary>closepath (Type 1)</summary>
            CloseSegment = 9 << 8,
            /// <summary>callsubr</summary>
            CallSubr = 10 << 8,
            /// <summary>return</summary>
            CommitStemCount = 11 << 8,
            /// <summary>hsbw (Type 1)</summary>
            StartOfGlyph = 13 << 8,
            /// <summary>endchar</summary>
            EndOfGlyph = 14 << 8,
            /// <summary>hstemhm</summary>
            HintMaskOperator = 18 << 8,
            /// <summary>hintmask</summary>
            HintMask = 19 << 8,
            /// <summary>cntrmask</summary>
            HintMaskImplicit = 20 << 8,
            /// <summary>rmoveto</summary>
            MoveSegment = 21 << 8,
            /// <summary>hmoveto</summary>
            VerticalMoveToFirst = 22 << 8,
            /// <summary>vstemhm</summary>
            CounterMask = 23 << 8,
            /// <summary>rcurveline</summary>
            RelativeCurveLine = 24 << 8,
            /// <summary>rlinecurve</summary>
            RelativeLineCurve = 25 << 8,
            /// <summary>vvcurveto</summary>
            HorizontalVerticalCurves = 26 << 8,
            /// <summary>hhcurveto</summary>
            VerticalHorizontalCurves = 27 << 8,
            /// <summary>callgsubr</summary>
            CallGlobalSubr = 29 << 8,
            /// <summary>vhcurveto</summary>
            VerticalHorizontalCurve = 30 << 8,
            /// <summary>hvcurveto</summary>
            HorizontalVerticalCurve = 31 << 8,
            /// <summary>reserved</summary>
            NoOperation = 0,
            /// <summary>reserved</summary>
            NoOperation2 = 2 << 8,
            /// <summary>reserved</summary>
            NoOperation3 = 15 << 8,
            /// <summary>dotsection (Type 1)</summary>
            ClearStack = Escape | 0,
            /// <summary>vstem3 (Type 1)</summary>
            ConsumeHintXArgs = Escape | 1,
            /// <summary>hstem3 (Type 1)</summary>
            ConsumeHintYArgs = Escape | 2,
            /// <summary>and</summary>
            And = Escape | 3,
            /// <summary>or</summary>
            Or = Escape | 4,
            /// <summary>not</summary>
            Not = Escape | 5,
            /// <summary>seac (Type 1)</summary>
            SplitCurve = Escape | 6,
            /// <summary>sbw (Type 1)</summary>
            MoveToWithWidth = Escape | 7,
            /// <summary>abs</summary>
            Abs = Escape | 9,
            /// <summary>add</summary>
            Add = Escape | 10,
            /// <summary>sub</summary>
            Sub = Escape | 11,
            /// <summary>div</summary>
            Div = Escape | 12,
            /// <summary>neg</summary>
            Neg = Escape | 14,
            /// <summary>eq</summary>
            Eq = Escape | 15,
            /// <summary>callothersubr (Type 1)</summary>
            CallOtherSubr = Escape | 16,
            /// <summary>pop (Type 1): result of an othersubr</summary>
            LoadTransient = Escape | 17,
            /// <summary>drop</summary>
            Pop = Escape | 18,
            /// <summary>put</summary>
            StoreTransient = Escape | 20,
            /// <summary>get</summary>
            GetTransient = Escape | 21,
            /// <summary>ifelse</summary>
            IfElse = Escape | 22,
            /// <summary>random</summary>
            Random = Escape | 23,
            /// <summary>mul</summary>
            Mul = Escape | 24,
            /// <summary>sqrt</summary>
            Sqrt = Escape | 26,
            /// <summary>dup</summary>
            Dup = Escape | 27,
            /// <summary>exch</summary>
            Exch = Escape | 28,
            /// <summary>index</summary>
            Index = Escape | 29,
            /// <summary>roll</summary>
            Roll = Escape | 30,
            /// <summary>setcurrentpoint (Type 1)</summary>
            SetCurrentPoint = Escape | 33,
            /// <summary>hflex</summary>
            HFlex = Escape | 34,
            /// <summary>flex</summary>
            Flex = Escape | 35,
            /// <summary>hflex1</summary>
            HFlex1 = Escape | 36,
            /// <summary>flex1</summary>
            Flex1 = Escape | 37,
        }

        /// <summary>The 391 predefined CFF strings; string ids below 391 index this list.</summary>
        public static readonly string[] StandardStrings = (
            ".notdef space exclam quotedbl numbersign dollar percent ampersand quoteright parenleft " +
            "parenright asterisk plus comma hyphen period slash zero one two three four five six seven eight " +
            "nine colon semicolon less equal greater question at A B C D E F G H I J K L M N O P Q R S T U V " +
            "W X Y Z bracketleft backslash bracketright asciicircum underscore quoteleft a b c d e f g h i j " +
            "k l m n o p q r s t u v w x y z braceleft bar braceright asciitilde exclamdown cent sterling " +
            "fraction yen florin section currency quotesingle quotedblleft guillemotleft guilsinglleft " +
            "guilsinglright fi fl endash dagger daggerdbl periodcentered paragraph bullet quotesinglbase " +
            "quotedblbase quotedblright guillemotright ellipsis perthousand questiondown grave acute " +
            "circumflex tilde macron breve dotaccent dieresis ring cedilla hungarumlaut ogonek caron emdash " +
            "AE ordfeminine Lslash Oslash OE ordmasculine ae dotlessi lslash oslash oe germandbls onesuperior " +
            "logicalnot mu trademark Eth onehalf plusminus Thorn onequarter divide brokenbar degree thorn " +
            "threequarters twosuperior registered minus eth multiply threesuperior copyright Aacute " +
            "Acircumflex Adieresis Agrave Aring Atilde Ccedilla Eacute Ecircumflex Edieresis Egrave Iacute " +
            "Icircumflex Idieresis Igrave Ntilde Oacute Ocircumflex Odieresis Ograve Otilde Scaron Uacute " +
            "Ucircumflex Udieresis Ugrave Yacute Ydieresis Zcaron aacute acircumflex adieresis agrave aring " +
            "atilde ccedilla eacute ecircumflex edieresis egrave iacute icircumflex idieresis igrave ntilde " +
            "oacute ocircumflex odieresis ograve otilde scaron uacute ucircumflex udieresis ugrave yacute " +
            "ydieresis zcaron exclamsmall Hungarumlautsmall dollaroldstyle dollarsuperior ampersandsmall " +
            "Acutesmall parenleftsuperior parenrightsuperior twodotenleader onedotenleader zerooldstyle " +
            "oneoldstyle twooldstyle threeoldstyle fouroldstyle fiveoldstyle sixoldstyle sevenoldstyle " +
            "eightoldstyle nineoldstyle commasuperior threequartersemdash periodsuperior questionsmall " +
            "asuperior bsuperior centsuperior dsuperior esuperior isuperior lsuperior msuperior nsuperior " +
            "osuperior rsuperior ssuperior tsuperior ff ffi ffl parenleftinferior parenrightinferior " +
            "Circumflexsmall hyphensuperior Gravesmall Asmall Bsmall Csmall Dsmall Esmall Fsmall Gsmall " +
            "Hsmall Ismall Jsmall Ksmall Lsmall Msmall Nsmall Osmall Psmall Qsmall Rsmall Ssmall Tsmall " +
            "Usmall Vsmall Wsmall Xsmall Ysmall Zsmall colonmonetary onefitted rupiah Tildesmall " +
            "exclamdownsmall centoldstyle Lslashsmall Scaronsmall Zcaronsmall Dieresissmall Brevesmall " +
            "Caronsmall Dotaccentsmall Macronsmall figuredash hypheninferior Ogoneksmall Ringsmall " +
            "Cedillasmall questiondownsmall oneeighth threeeighths fiveeighths seveneighths onethird " +
            "twothirds zerosuperior foursuperior fivesuperior sixsuperior sevensuperior eightsuperior " +
            "ninesuperior zeroinferior oneinferior twoinferior threeinferior fourinferior fiveinferior " +
            "sixinferior seveninferior eightinferior nineinferior centinferior dollarinferior periodinferior " +
            "commainferior Agravesmall Aacutesmall Acircumflexsmall Atildesmall Adieresissmall Aringsmall " +
            "AEsmall Ccedillasmall Egravesmall Eacutesmall Ecircumflexsmall Edieresissmall Igravesmall " +
            "Iacutesmall Icircumflexsmall Idieresissmall Ethsmall Ntildesmall Ogravesmall Oacutesmall " +
            "Ocircumflexsmall Otildesmall Odieresissmall OEsmall Oslashsmall Ugravesmall Uacutesmall " +
            "Ucircumflexsmall Udieresissmall Yacutesmall Thornsmall Ydieresissmall 001.000 001.001 001.002 " +
            "001.003 Black Bold Book Light Medium Regular Roman Semibold").Split(' ');
    }
}
