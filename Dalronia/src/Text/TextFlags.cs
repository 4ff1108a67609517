using System;
using Dalronia.Fonts;

namespace Dalronia.Text
{
    /// <summary>
    /// Flags of one character entry of a text run. Bits 3 to 6 (BreakMask, the 0x78 that the line
    /// breakers clear before setting their own) hold the kind of break after the character: allowed
    /// (LineBreak), not allowed (WordBreak), hyphenation point or mandatory; none at the run's end.
    /// Skipped and Deleted are 4 and 1024 (TextData clears them by subtraction); bits 27 to 31 hold
    /// the bidi level. The other bits are independent marks.
    /// </summary>
    [Flags]
    internal enum TextFlags
    {
        None = 0,
        WordStart = 1,
        WordEnd = 2,
        Skipped = 4,
        LineBreak = 0x08,
        WordBreak = 0x10,
        HyphenBreak = 0x20,
        MandatoryBreak = 0x40,
        BreakMask = 0x78,
        BreakAllowed = LineBreak,
        Generated = 1 << 7,
        Attached = 1 << 8,
        SoftHyphen = 1 << 9,
        Deleted = 1 << 10,
        Hyphen = 1 << 11,
        Hyphenated = 1 << 12,
        SmallCaps = 1 << 13,
        Symbolic = 1 << 14,
        Preset = 1 << 15,
        Placeholder = 1 << 16,
        Hidden = 1 << 17,
        Continued = 1 << 18,
        BreakClassOverride = 1 << 19,
        HardBreak = 1 << 20,
        SentenceBoundary = 1 << 21,
        WordBoundary = 1 << 22,
        KeepBreakFlags = 1 << 23,
        SpecialCharacter = 1 << 24,
    }
}
