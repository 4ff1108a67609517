/*
 * Presents a CID font whose data is read entirely through a FontFile, with no CFF fallback.
 * Initialize copies the file's header values into the Font properties. Glyph bounds, advance
 * widths, outlines, ascent, descent and kerning data are then read from the file on each call.
 * Encoding uses the file's own encoding when the file has a cmap table; otherwise it builds one
 * from the post table and caches it. CharMap builds its metrics once on first use, and EmitCodes
 * subsets the file and refreshes only the box, name and glyph count.
 */
namespace Dalronia.Fonts {
    internal class CIDFontType2 : Font, IFontHolder {
        private Encoding encoding;
        private FontFile fontFile;
        private FontBoxMetrics metrics;
        public CIDFontType2(System.IO.Stream stream, URI uri) : base(uri) {
            fontFile = new FontFile(stream);
            Initialize();
        }
        public CIDFontType2(FontFile fontFile, URI uri) : base(uri) {
            this.fontFile = fontFile;
            Initialize();
        }
        /// <summary>
        /// Both constructors call this only after fontFile is assigned, as every line reads from
        /// it.
        /// </summary>
        private void Initialize() {
            FontBoxRect = fontFile.FontBBox;
            EmUnits = fontFile.UnitsPerEm;
            SlantAngle = fontFile.ItalicAngle;
            weight = fontFile.Weight;
            StretchValue = fontFile.Stretch;
            BaseName = fontFile.FullName;
            FamilyName = fontFile.FontFamily;
            KindValue = Dalronia.Fonts.CidFontKind.CIDFontType2;
            GlyphTotal = fontFile.GlyphCount;
            FlagBits = fontFile.Panose;
            UnderlineOffset = fontFile.UnderlinePosition;
            UnderlineSize = fontFile.UnderlineThickness;
            NoticeText = fontFile.StyleName;
            VersionText = fontFile.Version;
            MetricTable = fontFile.UnicodeRangeInfo;
        }
        public override void Save(System.IO.Stream stream, IFontInfo info) {
            fontFile.Save(stream, info);
        }
        /// <summary>
        /// After subsetting, only the bounding box, full name and glyph total are re-read. The
        /// other header values, the cached encoding and the cached metrics keep what they had.
        /// </summary>
        internal override void EmitCodes(System.Collections.Generic.List<int> glyphs, IFontInfo info) {
            fontFile.Subset(glyphs, info);
            FontBoxRect = fontFile.FontBBox;
            BaseName = fontFile.FullName;
            GlyphTotal = fontFile.GlyphCount;
        }
        public override System.Drawing.Rectangle BBox(int glyph) {
            return fontFile.GetGlyphBounds(glyph);
        }
        public override int Width(int glyph) {
            return fontFile.GetAdvanceWidth(glyph);
        }
        public override CodeMap Outlines {
            get {
                return fontFile.GetKerningData();
            }
        }
        public override Encoding Encoding {
            get {
                // A file with a character map is read through it (as OpenType CFF fonts are), so
                // character codes find their glyphs and a subset its new map.
                if (fontFile.GetTable(CffOperator.Cmap) != null) {
                    return fontFile.Encoding;
                }
                // Otherwise the encoding is built on first use from the post table and the glyph
                // count, then reused on every later call.
                if (encoding == null) {
                    encoding = new WrappedEncoding((PostTable)fontFile.GetTable(CffOperator.Post), GlyphCount);
                }
                return encoding;
            }
        }
        public override object Hints {
            get {
                throw new System.NotSupportedException();
            }
        }
        public override MetricsBase CharMap {
            get {
                // Built once on first read, from the file's baseline offsets when it has them and
                // from this font alone otherwise; later reads return the same object.
                if (metrics == null) {
                    int[] offsets = fontFile.BaselineOffsets;
                    if (offsets != null) {
                        metrics = new FontBoxMetrics(offsets, this);
                    } else {
                        metrics = new FontBoxMetrics(this);
                    }
                }
                return metrics;
            }
        }
        public FontFile Font2 {
            get {
                return fontFile;
            }
        }
        internal override GlyphOutline GetOutline(int glyph) {
            return fontFile.GetGlyphInfo(glyph);
        }
        [MetricAttribute(CharsetKind.FontDescriptor, 13)]
        public override int Ascent {
            get {
                return fontFile.Ascent;
            }
        }
        [MetricAttribute(CharsetKind.FontDescriptor, 14)]
        public override int Descent {
            get {
                return fontFile.Descent;
            }
        }
        [MetricAttribute(CharsetKind.FontDescriptor, 21)]
        public override string PostScriptName {
            get {
                return fontFile.PostScriptName;
            }
        }
        public override void Close() {
            fontFile.Close();
        }
    }
}
