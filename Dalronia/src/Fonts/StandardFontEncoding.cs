using System.Drawing;

namespace Dalronia.Fonts
{
    /// <summary>
    /// Built-in encoding of a standard PDF font: glyph i is the character of code i in the Adobe
    /// standard encoding (Symbol and ZapfDingbats use their own codes the same way).
    /// </summary>
    internal class StandardFontEncoding : Encoding
    {
        private readonly EncodingKind font;

        public StandardFontEncoding(EncodingKind font)
        {
            this.font = font;
        }

        public override int GlyphCount
        {
            get { return 256; }
        }

        public override string GetName(int glyph)
        {
            return glyph >= 0 && glyph < 256 ? StandardEncodings.Standard[glyph] : StandardEncodings.Standard[0];
        }

        public override int GlyphIndexByName(string name)
        {
            return System.Array.IndexOf(StandardEncodings.Standard, name);
        }

        /// <summary>
        /// Codes below 256 are their own glyphs; the curly quotes map to the codes the standard
        /// encoding gives them. Anything else has no glyph (0).
        /// </summary>
        public override int GlyphIndexByCode(int ch)
        {
            switch (ch)
            {
                case 0x2019: return 39;
                case 0x2018: return 96;
            }
            return ch >= 0 && ch < 256 ? ch : 0;
        }

        public override int MapToGlyph(int ch)
        {
            return GlyphIndexByCode(ch);
        }

        public override bool HasSymbolicEncoding()
        {
            return font == EncodingKind.Symbol || font == EncodingKind.ZapfDingbats;
        }
    }

    /// <summary>
    /// Advance widths of the standard PDF fonts in 1000-unit em, read once from the embedded
    /// StandardFontWidths.txt (a line per font in EncodingKind order: its name, then the widths of
    /// codes 0 to 255). A face without a line there (the sans faces) takes its typical advance:
    /// 600 for the monospaced Courier faces, 500 for the others.
    /// </summary>
    internal static class StandardWidths
    {
        private static int[][] widths;

        public static int GetWidth(EncodingKind font, int glyphId)
        {
            int[][] table = widths ?? (widths = Load());
            int index = (int)font;
            if (index >= 0 && index < table.Length && glyphId >= 0 && glyphId < 256)
                return table[index][glyphId];
            switch (font)
            {
                case EncodingKind.Courier:
                case EncodingKind.CourierBold:
                case EncodingKind.CourierBoldOblique:
                case EncodingKind.CourierOblique:
                    return 600;
                default:
                    return glyphId == 32 ? 250 : 500;
            }
        }

        private static int[][] Load()
        {
            var rows = new System.Collections.Generic.List<int[]>();
            using (var stream = typeof(StandardWidths).Assembly.GetManifestResourceStream("StandardFontWidths.txt"))
            {
                if (stream == null)
                    return rows.ToArray();
                using (var reader = new System.IO.StreamReader(stream))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Length == 0 || line[0] == '#')
                            continue;
                        string[] parts = line.Split(' ');
                        int[] row = new int[256];
                        for (int i = 0; i < 256 && i + 1 < parts.Length; i++)
                            row[i] = int.Parse(parts[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                        rows.Add(row);
                    }
                }
            }
            return rows.ToArray();
        }
    }

    /// <summary>
    /// Glyph boxes of the standard PDF fonts: the advance width from baseline to cap height,
    /// since the per-glyph boxes are not part of this source.
    /// </summary>
    internal static class GlyphBounds
    {
        public static Rectangle GetBounds(EncodingKind font, int glyphId)
        {
            return new Rectangle(0, 0, StandardWidths.GetWidth(font, glyphId), 700);
        }
    }
}
