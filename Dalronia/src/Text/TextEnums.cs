/*
 * Declares text line flags and three byte-sized enums for break classes, script classes and letter
 * case.
 */
namespace Dalronia.Text
{
    [System.Flags]
    internal enum LineFlags : int
    {
        Flag1 = 1,
        Flag2 = 2,
        Flag4 = 4,
        Flag8 = 8,
        Flag16 = 16,
        /// <summary>
        /// 30 is Flag2 | Flag4 | Flag8 | Flag16, all of the four lower bits except Flag1.
        /// </summary>
        Combined = 30,
        Flag3 = Flag1 | Flag2,
        /// <summary>
        /// The decoration bits from 32 to 512 lie above Combined, so masking with Combined leaves
        /// them untouched.
        /// </summary>
        Decorated = 32,
        Underline = 64,
        Overline = 128,
        LineThrough = 256,
        CharacterByCharacter = 512,
    }

    /// <summary>
    /// Byte-backed, so its 21 values from 0 to 20 each fit in one byte, as do the values of
    /// ScriptClass and CaseMode.
    /// </summary>
    internal enum BreakClass : byte
    {
        None = 0,
        Primary = 1,
        Secondary = 2,
        Class3 = 3,
        Class4 = 4,
        Class5 = 5,
        Normal = 6,
        Auto = 7,
        Strict = 8,
        Open = 9,
        Close = 10,
        Prefix = 11,
        RightLeft = 12,
        TopBottom = 13,
        Preserve = 14,
        Ignore = 15,
        IgnoreIfAfterLinefeed = 16,
        IgnoreIfBeforeLinefeed = 17,
        IgnoreIfSurroundingLinefeed = 18,
        n25F4 = 19,
        n33C9 = 20,
    }

    internal enum ScriptClass : byte
    {
        Primary = 0,
        Secondary = 1,
        Mixed = 2,
        Other = 3,
        Normal = 4,
        Auto = 5,
        Left = 6,
        LeftRight = 7,
        TopBottom = 8,
        Preserve = 9,
        Ignore = 10,
        TreatAsSpace = 11,
        TreatAsZeroWidthSpace = 12,
        n0FF4 = 13,
        n0171 = 14,
    }

    internal enum CaseMode : byte
    {
        None = 0,
        Uppercase = 1,
        Lowercase = 2,
        Capitalize = 3,
        Alternate = 4,
        Sub = 5,
        Super = 6,
        Baseline = 7,
    }
}
