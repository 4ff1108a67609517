using System;
using Dalronia.Fonts;

namespace Dalronia.Text
{
    /// <summary>
    /// Flags of one character entry of a text run. The low three bits hold the kind of break
    /// after the character (read with BreakMask); the other bits are independent marks.
    /// </summary>
    [Flags]
    internal enum TextFlags
    {
        None = 0,
        LineBreak = 1,
        WordBreak = 2,
        HyphenBreak = 3,
        MandatoryBreak = 4,
        HardBreak = 5,
        BreakAllowed = 6,
        BreakMask = 7,
        Skipped = 1 << 3,
        Deleted = 1 << 4,
        WordStart = 1 << 5,
        WordEnd = 1 << 6,
        Generated = 1 << 7,
        Attached = 1 << 8,
        SoftHyphen = 1 << 9,
        Hyphen = 1 << 10,
        Hyphenated = 1 << 11,
        SmallCaps = 1 << 12,
        Symbolic = 1 << 13,
        Preset = 1 << 14,
        Placeholder = 1 << 15,
        Hidden = 1 << 16,
        Continued = 1 << 17,
        BreakClassOverride = 1 << 18,
        n3357 = 1 << 19,
        n3358 = 1 << 20,
        n335A = 1 << 21,
        n335B = 1 << 22,
        n335C = 1 << 23,
        n335D = 1 << 24,
        n335E = 1 << 25,
        n335F = 1 << 26,
    }
}
