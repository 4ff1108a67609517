/*
 * Names glyph placement positions and font lines as one sequence from 0x0000 to 0x0011 with no
 * gaps. Default is zero, so a new field holds it.
 */
using Dalronia.Drawing;

namespace Dalronia.Fonts
{
    internal enum GlyphKind
    {
        Default = 0x0000,
        Left = 0x0001,
        Right = 0x0002,
        Top = 0x0003,
        Bottom = 0x0004,
        Center = 0x0005,
        Start = 0x0006,
        End = 0x0007,
        Ascending = 0x0008,
        Descending = 0x0009,
        // Font lines that MetricsBase measures for baseline alignment.
        BaseLine = 0x000A,
        AscendLine = 0x000B,
        DescendLine = 0x000C,
        MiddleLine = 0x000D,
        StrikeoutLine = 0x000E,
        SubscriptLine = 0x000F,
        SuperscriptLine = 0x0010,
        CapHeightLine = 0x0011
    }
}
