namespace Dalronia.Fonts
{
    /// <summary>
    /// As with the text style, BoldItalic is 3, which is the Italic bit and the Bold bit combined.
    /// </summary>
    [System.Flags]
    internal enum FontStyle : int
    {
        Normal = 0,
        Italic = 1,
        Bold = 2,
        BoldItalic = 3,
    }

    internal enum Hinting : int
    {
        Normal = 0,
        Strong = 1,
    }

    internal enum Smoothing : int
    {
        Normal = 0,
        Light = 1,
        Full = 2,
    }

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
    }

    internal interface IFontHolder
    {
        FontFile Font2 { get; }
    }

    /// <summary>
    /// Members are not listed in value order, for example Op47 comes right after Op9, so keep each
    /// explicit value when adding an entry.
    /// </summary>
    internal enum CffOperator : int
    {
        Op1 = 1,
        Op2 = 2,
        Op3 = 3,
        Op4 = 4,
        Op5 = 5,
        Op6 = 6,
        /// <summary>
        /// CffTable takes value 7 in the middle of the numbered operators.
        /// </summary>
        CffTable = 7,
        Op8 = 8,
        Op9 = 9,
        Op47 = 47,
        Op48 = 48,
        Op10 = 10,
        Op11 = 11,
        Op12 = 12,
        Op13 = 13,
        Op14 = 14,
        Op15 = 15,
        Op16 = 16,
        Op17 = 17,
        Op18 = 18,
        Op19 = 19,
        Op20 = 20,
        Op21 = 21,
        Op22 = 22,
        Op23 = 23,
        Op24 = 24,
        Op25 = 25,
        Op26 = 26,
        Op27 = 27,
        Op50 = 50,
        Op28 = 28,
        Op29 = 29,
        Op30 = 30,
        Op31 = 31,
        Op32 = 32,
        Op51 = 51,
        Op33 = 33,
        Op34 = 34,
        Op35 = 35,
        Op36 = 36,
        Op52 = 52,
        Op37 = 37,
        Op38 = 38,
        Op39 = 39,
        Op40 = 40,
        Op41 = 41,
        Op42 = 42,
        Op43 = 43,
        Op44 = 44,
        Op45 = 45,
        Op46 = 46,
        Op49 = 49,
        /// <summary>
        /// Op0 is listed last, yet zero is still the default value of this type.
        /// </summary>
        Op0 = 0,
    }

    internal interface IFontWriter
    {
        void Save(System.IO.Stream stream, IFontInfo info);

        double Version { get; }
    }

    /// <summary>
    /// The named kinds are spread among numbered gaps, so any code that stores these values depends
    /// on each number staying the same.
    /// </summary>
    internal enum CidFontKind : int
    {
        None = 0,
        Type1Font = 1,
        CompactFontFormatFont = 2,
        Type1PfaFont = 3,
        Kind4 = 4,
        Kind5 = 5,
        CIDFontType0 = 6,
        Kind7 = 7,
        CIDFontType2 = 8,
        Kind9 = 9,
        Kind10 = 10,
        CffFontParser = 11,
        Kind12 = 12,
        Kind13 = 13,
        OpenTypeCffFont = 14,
        CidType0Cff = 15,
        FontCollectionReader = 16,
        Kind17 = 17,
        Kind18 = 18,
        Kind19 = 19,
        SyntheticFont = 20,
        StandardFont = 21,
    }

    internal enum EncodingKind : int
    {
        Encoding0 = 0,
        Encoding1 = 1,
        Encoding2 = 2,
        Encoding3 = 3,
        Encoding4 = 4,
        Encoding5 = 5,
        Encoding6 = 6,
        Encoding7 = 7,
        Encoding8 = 8,
        Encoding9 = 9,
        Encoding10 = 10,
        Encoding11 = 11,
        Encoding12 = 12,
        Encoding13 = 13,
    }

    /// <summary>
    /// Although the names suggest flags, the values run 1 to 5 and 3 equals Option1 and Option2
    /// combined, so bit tests on them are not meaningful.
    /// </summary>
    internal enum FontFlags : int
    {
        None = 0,
        Option1 = 1,
        Option2 = 2,
        Option3 = 3,
        Option4 = 4,
        Option5 = 5,
    }

    internal interface IFontInfo
    {
        string GetFontName();

        System.DateTime CreationTime { get; }
    }

    /// <summary>
    /// Normal starts at 1, so a zero-initialized WeightClass matches neither member.
    /// </summary>
    internal enum WeightClass : int
    {
        Normal = 1,
        Bold = 2,
    }

    /// <summary>
    /// Each lookup has an overload that takes a parent interpreter; the one-argument form has no
    /// parent.
    /// </summary>
    internal interface IStemMetrics
    {
        CharStringInterpreter GetCharString(int index, int level, CharStringInterpreter parent);

        CharStringInterpreter GetCharString(int index);

        CharStringInterpreter GetSubroutine(int index, CharStringInterpreter parent);

        CharStringInterpreter GetSubroutine(int index);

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
    }

    internal enum CharsetKind : int
    {
        Entry = 0,
        Encoding = 1,
        CharStrings = 2,
        CodeMap = 3,
        Other = 4,
    }

    /// <summary>
    /// Flag10, Flag12 and Flag20 overlap the lower bits, for example 10 is Flag2 and Flag8, so
    /// these values are not independent bits.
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
    }

    internal interface ICloneableFontItem
    {
        PdfObjectType Type { get; }

        ICloneableFontItem Clone();
    }

    internal enum StreamKind : int
    {
        Kind0 = 0,
        Kind1 = 1,
        Kind2 = 2,
        Kind3 = 3,
        Kind4 = 4,
        Kind5 = 5,
        Kind6 = 6,
        Kind7 = 7,
    }

    /// <summary>
    /// Null is zero, so a default value of this type reads as a null PDF object.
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
    }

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

    internal interface IFontMetricsSource : IStemMetrics
    {
        CffFont CffFont { get; }
    }

    internal interface IFontResource
    {
        PsDictionary CharStrings { get; }
    }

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
    }

    /// <summary>
    /// Option6, Option7, Option11 and Option24 are combinations of the single bits, for example 7
    /// is 1, 2 and 4 together.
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
