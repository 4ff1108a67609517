using System;
using Dalronia.Fonts;

namespace Dalronia.Text
{
    /// <summary>
    /// Flags used in ANSIEncoding
    /// </summary>
    [Flags]
    internal enum TextFlags
    {
        /// <summary>
        /// Fast encoding procedures are not activated
        /// </summary>
        None = 0,

        /// <summary>
        /// Single-byte character encoding starts
        /// </summary>
        SingleByte = 1,

        /// <summary>
        /// Single-byte DefautHash is used for unicode characters in 0x0000-0x00FF range
        /// </summary>
        DefaultHash = 2,

        /// <summary>
        /// CharSet indexes are used for encoding
        /// </summary>
        CharSetIndexes = 4,

        /// <summary>
        /// Multi-byte character encoding starts.
        /// </summary>
        MultiByte = 8,

        /// <summary>
        /// High-preceison indexes are used instead of low-precision indexes
        /// </summary>
        HighPrecision = 16,

        /// <summary>
        /// UnicodeIndex is used for 0x0000-0x00FF range
        /// </summary>
        UnicodeIndex = 32,

        /// <summary>
        /// Combined flag for high-level index.
        /// </summary>
        HighLevelIndex = 120,

        /// <summary>
        /// Multi-byte encoding starts
        /// </summary>
        MultiByteStart = 128,

        /// <summary>
        /// Prefix #0 is used
        /// </summary>
        Prefix0 = 64,

        /// <summary>
        /// Prefix #1 is used
        /// </summary>
        Prefix1 = 512,

        /// <summary>
        /// The prefix flags are single bits, but Prefix0 is 64 and the rest start at 512, so bit
        /// 256 is left unused.
        /// </summary>
        Prefix2 = 1024,

        Prefix3 = 2048,

        Prefix4 = 4096,

        Prefix5 = 8192
    }
}
