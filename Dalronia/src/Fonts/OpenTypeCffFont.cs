/*
 * Presents a CFF-flavoured OpenType font through its FontFile container. Initialize copies the
 * file's header values into the Font properties. Every glyph query, as well as the encoding,
 * ascent, descent and kerning data, is then read from the file on each call. CharMap builds its
 * metrics once on first read, and EmitCodes subsets the file and re-reads the box, name and glyph
 * count.
 */
namespace Dalronia.Fonts {
    internal class OpenTypeCffFont : Font, IFontHolder {
        private FontFile fontFile;
        private FontBoxMetrics metrics;
        public OpenTypeCffFont(System.IO.Stream stream, URI uri) : base(uri) {
            fontFile = new FontFile(stream);
            Initialize();
        }
        public OpenTypeCffFont(FontFile fontFile, URI uri) : base(uri) {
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
            KindValue = Dalronia.Fonts.CidFontKind.OpenTypeCffFont;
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
        /// Only FontBoxRect, BaseName and GlyphTotal are refreshed after subsetting. The other
        /// header values, and any metrics CharMap has already built, keep their earlier values.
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
                // The file's encoding is used as is, with no post-table alternative; nothing is
                // cached here, so each read asks the file.
                return fontFile.Encoding;
            }
        }
        public override object Hints {
            get {
                throw new System.NotSupportedException();
            }
        }
        public override MetricsBase CharMap {
            get {
                // Built once: from the baseline offsets when the file supplies them, else from
                // this font alone; later reads return the same object.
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
        [MetricAttribute(CharsetKind.FontDescriptor, 21)]
        public override string PostScriptName {
            get {
                return fontFile.PostScriptName;
            }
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
        public override void Close() {
            fontFile.Close();
        }
    }
}
