namespace Dalronia.Documents.Theme
{
  /// <summary>
  /// Explicit values interleave with implicit ones. DashDotDotHeavy is 1 through DashLongHeavy 5,
  /// then DotDash 6, Dotted 8, Double 10, None 11, Wave 14, WavyHeavy 16, Words 17 and Dash 18.
  /// </summary>
  internal enum UnderlineStyle
  {
    Dash = 18, DashDotDotHeavy = 1, DashDotHeavy, DashedHeavy, DashLong, DashLongHeavy,
    DotDash = 6, DotDotDash, Dotted = 8, DottedHeavy, Double = 10, None = 11, Single, Thick, Wave = 14,
    WavyDouble, WavyHeavy = 16, Words
  }
  internal enum StringTable
  {
    /// <summary>
    /// Every value is explicit, from Aiueo 1 up to VietnameseCounting 59. DoubleByte is 60 although
    /// it is listed first, and None is 45, not 0.
    /// </summary>
    DoubleByte = 60, Aiueo = 1, AiueoFullWidth = 2, ArabicAbjad = 3, Unspecified = 4, ArabicAlpha = 5, BahtText = 6, Bullet = 7, CardinalText = 8, Chicago = 9, ChineseCounting = 10, Decimal = 11, DecimalEnclosedCircle = 12, DecimalEnclosedCircleChinese = 13, DecimalEnclosedFullstop = 14,
    DecimalEnclosedParen = 15, DecimalFullWidth = 16, DecimalFullWidth2 = 17, DecimalHalfWidth = 18, Plain = 19, DecimalZero = 20, DollarText = 21, Ganada = 22, Hebrew1 = 23, Hebrew2 = 24, Hex = 25,
    HindiConsonants = 26, HindiCounting = 27, HindiNumbers = 28, HindiVowels = 29, IdeographDigital = 30, IdeographEnclosedCircle = 31, IdeographLegalTraditional = 32, IdeographTraditional = 33, IdeographZodiac = 34, IdeographZodiacTraditional = 35, Iroha = 36,
    IrohaFullWidth = 37, JapaneseCounting = 38, JapaneseDigitalTenThousand = 39, JapaneseLegal = 40, KoreanCounting = 41, KoreanDigital = 42, LowerLetter = 43, LowerRoman = 44, None = 45, NumberInDash = 46, Ordinal = 47,
    OrdinalText = 48, RussianLower = 49, RussianUpper = 50, TaiwaneseCounting = 51, TaiwaneseCountingThousand = 52, TaiwaneseDigital = 53, ThaiCounting = 54, ThaiLetters = 55, ThaiNumbers = 56, UpperLetter = 57,
    UpperRoman = 58, VietnameseCounting = 59
  }
  /// <summary>
  /// A height or line-spacing rule as its reader stores the keyword's number: atLeast 1 (Visible),
  /// auto 2, exact 3 (Hidden). Default, 0, is a style that sets no rule. AtLeast and Exact are the
  /// names the line and row layout use for atLeast and exact.
  /// </summary>
  internal enum Visibility { Default = 0, Auto = 2, Visible = 1, Hidden = 3, AtLeast = Visible, Exact = Hidden }
  internal enum Anchor { Auto = 1, Baseline = 2, Bottom = 3, Center = 4, Top = 5 }
  /// <summary>
  /// A tab stop's kind as its reader stores the keyword's number; Num is the list tab.
  /// </summary>
  internal enum Spacing { Bar = 1, Center = 2, Clear = 3, Decimal = 4, Left = 5, Num = 6, Right = 7 }
  internal enum Justification { Dot = 1, Heavy = 2, Hyphen = 3, MiddleDot = 4, None = 5, Underscore = 6 }
  /// <summary>
  /// Starts at 1, so a default 0 never matches a glyph kind.
  /// </summary>
  internal enum GlyphKind { Text = 1, Tab, Break, Symbol, FieldBegin, FieldSeparator, FieldEnd, FootnoteReference, EndnoteReference, CommentReference, Drawing, Picture, Object }
  internal struct TextRun { public string Text; }
}
