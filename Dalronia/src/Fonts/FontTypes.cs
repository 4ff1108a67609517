/*
 * Declares the value types and contracts that the font code shares: enums for styles, hinting,
 * smoothing, table tags, font kinds, encodings, charstring path commands and CFF table sections, a
 * ten-slot header metric struct, and interfaces for writing fonts, describing them, looking up
 * subroutines and cloning object items. Most enums start at zero, so a default field takes the
 * first member. WeightClass and FontTableFlags have no zero member, and TableKind puts None at 12.
 * The two flag enums give names to some bit combinations, so such a combined value prints as its
 * own name.
 */
namespace Dalronia.Fonts
{
    /// <summary>
    /// Italic and Bold are separate bits and BoldItalic is their union (1 | 2 = 3). Oblique and
    /// ReverseOblique are bits 4 and 8, so a style can carry Bold together with either of them.
    /// </summary>
    [System.Flags]
    internal enum FontStyle : int
    {
        Normal = 0,
        Italic = 1,
        Bold = 2,
        BoldItalic = 3,
        Oblique = 4,
        ReverseOblique = 8,
    }

    internal enum Hinting : int
    {
        Normal = 0,
        Strong = 1,
        Enabled = 2,
        SmallCaps = 3,
        Full = 4,
    }

    internal enum Smoothing : int
    {
        Normal = 0,
        Light = 1,
        Full = 2,
        Enabled = 3,
        Disabled = 4,
        Superscript = 5,
        Subscript = 6,
    }

    /// <summary>
    /// As a struct it is copied whole on assignment or when passed by value, and a default value
    /// has all ten metrics at zero.
    /// </summary>
    internal struct FontHeaderData
    {
        public int Metric1;
        public int Metric2;
        public int Metric3;
        public int Metric4;
        public int Metric5;
        public int Metric6;
        public int Metric7;
        public int Metric8;
        public int Metric9;
        public int Metric10;

        // The ten values are read from the OS/2 table in its order (FontHeader, offsets 0x0A to
        // 0x1C): subscript x size, y size, x offset, y offset, then the same four for
        // superscript, then strikeout size and position; StandardFont fills the same slots.
        public int SubscriptScale => Metric2;
        /// <summary>
        /// SubscriptScale and the accessors that follow read only the even slots, Metric2, 4, 6 and
        /// 8, which in the order given above are each script's y size and y offset. The x values
        /// and the strikeout pair (Metric9, Metric10) have no accessor.
        /// </summary>
        public int SubscriptOffset => Metric4;
        public int SuperscriptScale => Metric6;
        public int SuperscriptOffset => Metric8;
    }

    internal interface IFontHolder
    {
        FontFile Font2 { get; }
    }

    /// <summary>
    /// Table tags of an sfnt font file (FontFile.tagMap gives the four-letter tag of each);
    /// Unknown is the default for a tag not in the map.
    /// </summary>
    internal enum CffOperator : int
    {
        Unknown = 0,
        Acnt = 1,
        Avar = 2,
        BASE = 3,
        Bdat = 4,
        Bhed = 5,
        Bloc = 6,
        CFF = 7,
        Bsln = 8,
        Cmap = 9,
        Cvar = 10,
        Cvt = 11,
        DSIG = 12,
        EBDT = 13,
        EBLC = 14,
        EBSC = 15,
        Fdsc = 16,
        Feat = 17,
        Fmtx = 18,
        Fpgm = 19,
        Fvar = 20,
        Gasp = 21,
        GDEF = 22,
        Glyf = 23,
        GPOS = 24,
        GSUB = 25,
        Gvar = 26,
        HDMX = 27,
        Head = 28,
        HHEA = 29,
        HMTX = 30,
        Hsty = 31,
        JSTF = 32,
        Just = 33,
        Kern = 34,
        Lcar = 35,
        Loca = 36,
        LTSH = 37,
        Maxp = 38,
        MMFX = 39,
        MMSD = 40,
        Mort = 41,
        Name = 42,
        Opbd = 43,
        Os_2 = 44,
        PCLT = 45,
        Post = 46,
        Prep = 47,
        Prop = 48,
        Trak = 49,
        VDMX = 50,
        VHEA = 51,
        VMTX = 52,
    }

    /// <summary>
    /// Save receives the target stream and an IFontInfo, which supplies a font name and a creation
    /// time. Version is reported as a double.
    /// </summary>
    internal interface IFontWriter
    {
        void Save(System.IO.Stream stream, IFontInfo info);

        double Version { get; }
    }

    /// <summary>
    /// None is zero, so an unset kind reads as None. The other 27 members run from 1 to 27 with no
    /// gaps.
    /// </summary>
    internal enum CidFontKind : int
    {
        None = 0,
        Type1Font = 1,
        CompactFontFormatFont = 2,
        Type1PfaFont = 3,
        TrueTypeFont = 4,
        OpenTypeFont = 5,
        CIDFontType0 = 6,
        Type3Font = 7,
        CIDFontType2 = 8,
        Type42Font = 9,
        Type2Font = 10,
        CffFontParser = 11,
        PSMultipleMasterFont = 12,
        CFFMultipleMasterFont = 13,
        OpenTypeCffFont = 14,
        CidType0Cff = 15,
        FontCollectionReader = 16,
        CFFFontCollection = 17,
        Type0Font = 18,
        OriginalCompositeFont = 19,
        SyntheticFont = 20,
        StandardFont = 21,
        CIDFontType1 = 22,
        CIDFontType4 = 23,
        Type14Font = 24,
        Type4Font = 25,
        Type5Font = 26,
        OpenTypeTT = 27,
    }

    internal enum EncodingKind : int
    {
        // The standard PDF fonts, then the standard sans faces.
        Courier = 0,
        CourierBold = 1,
        CourierBoldOblique = 2,
        CourierOblique = 3,
        Helvetica = 4,
        HelveticaBold = 5,
        HelveticaBoldOblique = 6,
        HelveticaOblique = 7,
        Symbol = 8,
        TimesBold = 9,
        TimesBoldItalic = 10,
        TimesItalic = 11,
        TimesRoman = 12,
        ZapfDingbats = 13,
        /// <summary>
        /// Values 0 to 13 are the fourteen standard faces, and the four sans faces follow at 14 to
        /// 17.
        /// </summary>
        SansRegular = 14,
        SansBold = 15,
        SansBoldItalic = 16,
        SansItalic = 17
    }

    /// <summary>
    /// Generic font families (and italic) a font is known to fit. Although the names could suggest
    /// flags, the values run 1 to 6, so bit tests on them are not meaningful.
    /// </summary>
    internal enum FontFlags : int
    {
        None = 0,
        Serif = 1,
        SansSerif = 2,
        Cursive = 3,
        Fantasy = 4,
        Monospace = 5,
        Italic = 6,
    }

    internal interface IFontInfo
    {
        string GetFontName();

        System.DateTime CreationTime { get; }
    }

    /// <summary>
    /// No member is zero, so a default WeightClass holds an unnamed value. Only 1 and 2 have names.
    /// </summary>
    internal enum WeightClass : int
    {
        Type1 = 1,
        Type2 = 2,
    }

    /// <summary>
    /// Local subroutines are fetched by index, with an overload that adds a level and the parent
    /// interpreter. Global subroutines are fetched by index, optionally with the parent.
    /// GetCharStringByCode returns the interpreter for a character code.
    /// </summary>
    internal interface IStemMetrics
    {
        CharStringInterpreter GetSubroutine(int index, int level, CharStringInterpreter parent);

        CharStringInterpreter GetSubroutine(int index);

        CharStringInterpreter GetGlobalSubroutine(int index, CharStringInterpreter parent);

        CharStringInterpreter GetGlobalSubroutine(int index);

        double StemH { get; }

        double StemV { get; }

        CharStringInterpreter GetCharStringByCode(int code);
    }

    internal enum PathCommandKind : int
    {
        Empty = 0,
        Point = 1,
        Line = 2,
        Curve = 3,
        Quad = 4,
        Arc = 5,
        Close = 6,
        Flex = 7,
    }

    /// <summary>
    /// Entry is zero, so an unset kind reads as Entry rather than Other.
    /// </summary>
    internal enum CharsetKind : int
    {
        Entry = 0,
        Encoding = 1,
        CharStrings = 2,
        CodeMap = 3,
        Other = 4,
        // Groups of the metric fields that MetricAttribute marks on the font classes.
        FontDescriptor = 5,
        FontParser = 6,
        FontInfo = 7,
        Inherited = 8,
        Glyphs = 9,
        Kerning = 10,
        Dump = 11,
    }

    /// <summary>
    /// This enum is not marked as flags and has no zero member. Flag10 and Flag12 equal sums of
    /// lower members (8 + 2, 8 + 4), so a value tested bit by bit can match several members.
    /// </summary>
    internal enum FontTableFlags : int
    {
        Flag1 = 1,
        Flag2 = 2,
        Flag4 = 4,
        Flag8 = 8,
        Flag10 = 10,
        Flag12 = 12,
        Flag20 = 20,
        Ascii = 21,
        All = 22,
    }

    /// <summary>
    /// Type reports which PdfObjectType the item is, and Clone returns another ICloneableFontItem.
    /// </summary>
    internal interface ICloneableFontItem
    {
        PdfObjectType Type { get; }

        ICloneableFontItem Clone();
    }

    /// <summary>
    /// The even values match cmap subtable format numbers 0, 2, 4 and 6. The odd values EmptyA to
    /// EmptyD only fill the gaps, so casting a format number gives the member with the same number.
    /// </summary>
    internal enum StreamKind : int
    {
        ByteEncoding = 0,
        EmptyA = 1,
        HighbyteMapping = 2,
        EmptyB = 3,
        Format4 = 4,
        EmptyC = 5,
        Format6 = 6,
        EmptyD = 7,
    }

    /// <summary>
    /// Null is zero, so a default item type reads as Null. Mark and EndOfFile follow the value
    /// kinds at 11 and 12.
    /// </summary>
    internal enum PdfObjectType : int
    {
        Null = 0,
        Integer = 1,
        Real = 2,
        Boolean = 3,
        Name = 4,
        String = 5,
        Dictionary = 6,
        Array = 7,
        Stream = 8,
        Comment = 9,
        Reference = 10,
        Mark = 11,
        EndOfFile = 12,
    }

    /// <summary>
    /// Exposes one number in three views: double, int and long.
    /// </summary>
    internal interface INumericObject : ICloneableFontItem
    {
        double AsDouble { get; }

        int AsInt { get; }

        long AsLong { get; }
    }

    internal interface IFontDescriptor
    {
        int Weight { get; }

        FontStyle Style { get; }

        double Stretch { get; }

        string FontName { get; }
    }

    /// <summary>
    /// Adds the CffFont to the subroutine, charstring and stem lookups of IStemMetrics.
    /// </summary>
    internal interface IFontMetricsSource : IStemMetrics
    {
        CffFont CffFont { get; }
    }

    internal interface IFontResource
    {
        PsDictionary CharStrings { get; }
    }

    /// <summary>
    /// Header is zero and None is 12, so a default value reads as Header, not None. The values run
    /// to FdSelect at 16 with no gaps.
    /// </summary>
    internal enum TableKind : int
    {
        Header = 0,
        TopStrings = 1,
        TopDict = 2,
        StringTableList = 3,
        GlobalSubrs = 4,
        Encoding = 5,
        Charset = 6,
        CharStrings = 7,
        PrivateDict = 8,
        LocalSubrs = 9,
        FdPrivateDicts = 10,
        FdSelectMap = 11,
        None = 12,
        NameIndex = 13,
        StringIndex = 14,
        FdArray = 15,
        FdSelect = 16,
    }

    /// <summary>
    /// Option6 = 2 | 4, Option7 = 1 | 2 | 4, Option11 = 8 | 2 | 1 and Option24 = 8 | 16. Because 6
    /// has its own name, ToString prints Option6 rather than Option2, Option4.
    /// </summary>
    [System.Flags]
    internal enum GlyphOptions : int
    {
        None = 0,
        Option1 = 1,
        Option2 = 2,
        Option4 = 4,
        Option6 = 6,
        Option7 = 7,
        Option8 = 8,
        Option16 = 16,
        Option24 = 24,
        Option32 = 32,
        Option11 = 11,
    }

}
