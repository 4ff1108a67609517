/*
 * Base class for font encodings that map character codes and glyph names to glyph indexes, with
 * the mapping itself left to subclasses. CodePoints turns every glyph's name into a character
 * value once and caches the resulting list. GetCoverageBits(Encoding) feeds each of those values
 * through three lookup tables of code-point ranges. It ORs one bit per matched value into a
 * four-word mask: table A sets bits in word 0, table B in word 1 and table C in word 2.
 */
using System.Collections.Generic;

namespace Dalronia.Fonts
{
    internal abstract class Encoding
    {
        /// <summary>
        /// Row i of s_SubsetARange sets bit s_Subset[i] in word 0; both hold 28 entries, and bits
        /// 8, 12, 14 and 27 are absent from this list, so no range sets them.
        /// </summary>
        static uint[] s_Subset = new uint[]
        {
            (1 << 0),
            (1 << 1),
            (1 << 2),
            (1 << 3),
            (1 << 4),
            (1 << 5),
            (1 << 6),
            (1 << 7),
            (1 << 9),
            (1 << 10),
            (1 << 11),
            (1 << 13),
            (1 << 15),
            (1 << 16),
            (1 << 17),
            (1 << 18),
            (1 << 19),
            (1 << 20),
            (1 << 21),
            (1 << 22),
            (1 << 23),
            (1 << 24),
            (1 << 25),
            (1 << 26),
            (1 << 28),
            (1 << 29),
            (1 << 30),
            (1u << 31),
        };
        /// <summary>
        /// Indexed by row for both s_SubsetBRange (37 rows, word 1) and s_SubsetCRange (20 rows,
        /// word 2); several rows share a bit, for example rows 28 through 32 all give 1 &lt;&lt;
        /// 27.
        /// </summary>
        static uint[] s_SubsetUpper = new uint[]
        {
            (1 << 0),
            (1 << 1),
            (1 << 2),
            (1 << 3),
            (1 << 4),
            (1 << 5),
            (1 << 6),
            (1 << 7),
            (1 << 8),
            (1 << 9),
            (1 << 10),
            (1 << 11),
            (1 << 12),
            (1 << 13),
            (1 << 14),
            (1 << 15),
            (1 << 16),
            (1 << 17),
            (1 << 18),
            (1 << 19),
            (1 << 19),
            (1 << 20),
            (1 << 21),
            (1 << 22),
            (1 << 23),
            (1 << 24),
            (1 << 25),
            (1 << 25),
            (1 << 27),
            (1 << 27),
            (1 << 27),
            (1 << 27),
            (1 << 27),
            (1 << 28),
            (1 << 29),
            (1 << 30),
            (1u << 31),
        };
        /// <summary>
        /// Inclusive [first, last] code-point ranges; a value matches a row when it lies between
        /// both ends.
        /// </summary>
        static uint[,] s_SubsetARange = new uint[,]
        {
            { 0x0020, 0x007F },
            { 0x00A0, 0x00FF },
            { 0x0100, 0x017F },
            { 0x0180, 0x024F },
            { 0x0250, 0x02AF },
            { 0x02B0, 0x02FF },
            { 0x0300, 0x036F },
            { 0x0370, 0x03FF },
            { 0x0400, 0x04FF },
            { 0x0530, 0x058F },
            { 0x0590, 0x05FF },
            { 0x0600, 0x06FF },
            { 0x0900, 0x097F },
            { 0x0980, 0x09FF },
            { 0x0A00, 0x0A7F },
            { 0x0A80, 0x0AFF },
            { 0x0B00, 0x0B7F },
            { 0x0B80, 0x0BFF },
            { 0x0C00, 0x0C7F },
            { 0x0C80, 0x0CFF },
            { 0x0D00, 0x0D7F },
            { 0x0E00, 0x0E7F },
            { 0x0E80, 0x0EFF },
            { 0x10A0, 0x10FF },
            { 0x1100, 0x11FF },
            { 0x1E00, 0x1EFF },
            { 0x1F00, 0x1FFF },
            { 0x2000, 0x206F }
        };
        /// <summary>
        /// Rows are matched in listed order, not sorted by code point; 0x4E2D falls in row 28 and
        /// so sets 1 &lt;&lt; 27 in word 1.
        /// </summary>
        static uint[,] s_SubsetBRange = new uint[,]
        {
            { 0x2070, 0x209F },
            { 0x20A0, 0x20CF },
            { 0x20D0, 0x20FF },
            { 0x2100, 0x214F },
            { 0x2150, 0x218F },
            { 0x2190, 0x21FF },
            { 0x2200, 0x22FF },
            { 0x2300, 0x23FF },
            { 0x2400, 0x243F },
            { 0x2440, 0x245F },
            { 0x2460, 0x24FF },
            { 0x2500, 0x257F },
            { 0x2580, 0x259F },
            { 0x25A0, 0x25FF },
            { 0x2600, 0x26FF },
            { 0x2700, 0x27BF },
            { 0x3000, 0x303F },
            { 0x3040, 0x309F },
            { 0x30A0, 0x30FF },
            { 0x3100, 0x312F },
            { 0x31A0, 0x31BF },
            { 0x3130, 0x318F },
            { 0x3190, 0x319F },
            { 0x3200, 0x32FF },
            { 0x3300, 0x33FF },
            { 0xAC00, 0xD7AF },
            { 0xD800, 0xDBFF },
            { 0xDC00, 0xDFFF },
            { 0x4E00, 0x9FAF },
            { 0x2E80, 0x2EFF },
            { 0x2F00, 0x2FDF },
            { 0x2FF0, 0x2FFF },
            { 0x3400, 0x4DBF },
            { 0xE000, 0xF8FF },
            { 0xF900, 0xFAFF },
            { 0xFB00, 0xFB4F },
            { 0xFB50, 0xFDFF }
        };
        /// <summary>
        /// Searched only when no row of tables A or B matched; 0xFF21 falls in row 4 and sets bit 4
        /// of word 2.
        /// </summary>
        static uint[,] s_SubsetCRange = new uint[,]
        {
            { 0xFE20, 0xFE2F },
            { 0xFE30, 0xFE4F },
            { 0xFE50, 0xFE6F },
            { 0xFE70, 0xFEFF },
            { 0xFF00, 0xFFEF },
            { 0xFFF0, 0xFFFF  },

            { 0x0F00, 0x0FFF },
            { 0x0700, 0x074F },
            { 0x0780, 0x07BF },
            { 0x0D80, 0x0DFF },
            { 0x1000, 0x109F },
            { 0x1200, 0x137F },
            { 0x13A0, 0x13FF },
            { 0x1400, 0x167F },
            { 0x1680, 0x169F },
            { 0x16A0, 0x16FF },
            { 0x1780, 0x17FF },
            { 0x1800, 0x18AF },
            { 0x2800, 0x28FF },
            { 0xA000, 0xA48F }
        };
        /// <summary>
        /// Cache for CodePoints; null until the property is first read.
        /// </summary>
        List<int> m_Glyphs;
        public abstract string GetName(int glyph);
        public abstract int GlyphIndexByName(string name);
        public abstract int GlyphIndexByCode(int ch);
        public abstract int MapToGlyph(int ch);
        public abstract int GlyphCount { get; }
        /// <summary>
        /// By default each character maps to exactly one glyph index; subclasses may return
        /// several.
        /// </summary>
        public virtual List<int> GetGlyphIndexes(int ch)
        {
            return new List<int>() { MapToGlyph(ch) };
        }
        public virtual List<int> CodePoints
        {
            get
            {

                // Once built, the same list instance is returned on every read, so callers share
                // it.
                if (m_Glyphs != null)
                {
                    return m_Glyphs;
                }
                m_Glyphs = new List<int>();
                for (int i = 0; i < GlyphCount; i++)
                {
                    // One entry per glyph index in order, so position i in the list holds the
                    // character derived from glyph i's name.
                    m_Glyphs.Add(GlyphNameHashing.GetChar(GetName(i)));
                }
                return m_Glyphs;

            }
        }
        /// <summary>
        /// Default answer for encodings that do not override it.
        /// </summary>
        public virtual bool HasSymbolicEncoding()
        {
            return false;
        }
        /// <summary>
        /// The first matching row across tables A, B, then C wins, and the method returns
        /// immediately, so each code point sets at most one bit. A value in no range sets nothing;
        /// a negative int is compared as a long against the unsigned bounds and therefore matches
        /// no row.
        /// </summary>
        static void GetCoverageBits(int ch, uint[] subset)
        {
            for (int i = 0; i < s_SubsetARange.GetLength(0); i++)
            {
                if (ch >= s_SubsetARange[i, 0] && ch <= s_SubsetARange[i, 1])
                {
                    // Example: 0x0416 matches row 8, { 0x0400, 0x04FF }, and s_Subset[8] sets 1 <<
                    // 9 in word 0.
                    subset[0] |= s_Subset[i];
                    return;
                }
            }
            for (int i = 0; i < s_SubsetBRange.GetLength(0); i++)
            {
                if (ch >= s_SubsetBRange[i, 0] && ch <= s_SubsetBRange[i, 1])
                {
                    subset[1] |= s_SubsetUpper[i];
                    return;
                }
            }
            for (int i = 0; i < s_SubsetCRange.GetLength(0); i++)
            {
                if (ch >= s_SubsetCRange[i, 0] && ch <= s_SubsetCRange[i, 1])
                {
                    subset[2] |= s_SubsetUpper[i];
                    return;
                }
            }

        }
        /// <summary>
        /// Accumulates bits from every code point of the encoding into a fresh four-word array; an
        /// encoding with no glyphs yields all zeros.
        /// </summary>
        public static uint[] GetCoverageBits(Encoding encoding)
        {
            uint[] result = new uint[4];

            foreach (int ch in encoding.CodePoints)
            {
                GetCoverageBits(ch, result);
            }
            return result;
        }
    }

}
