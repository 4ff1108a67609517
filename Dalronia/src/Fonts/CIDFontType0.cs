/*
 * Presents a CID-keyed font whose outlines sit in a CFF table inside a FontFile. Initialize reads
 * most header values from the CFF data first. When a CFF value equals its default, it takes the
 * FontFile's value instead, so the file acts as a fallback source. Glyph bounds, outlines,
 * subroutines and stem widths come from the CFF font. Advance widths, ascent, descent, kerning
 * data and the encoding come from the FontFile. EmitCodes subsets the file and then reloads the
 * CFF font, so glyph calls made afterwards read the subset data.
 */
namespace Dalronia.Fonts {
    internal class CIDFontType0 : Font, IFontHolder, IFontMetricsSource, IStemMetrics {
        private FontFile fontFile;
        /// <summary>
        /// Set from the CFF table in Initialize and replaced after each EmitCodes; every
        /// glyph-level query below reads it.
        /// </summary>
        private CffFont cffFont;
        private FontBoxMetrics metrics;
        /// <summary>
        /// The file's encoding, with the CFF encoding registered as its fallback cmap; Encoding
        /// returns it.
        /// </summary>
        private CmapEncoding encoding;
        public CIDFontType0(System.IO.Stream stream, URI uri) : base(uri) {
            fontFile = new FontFile(stream);
            Initialize();
        }
        public CIDFontType0(FontFile file, URI uri) : base(uri) {
            fontFile = file;
            Initialize();
        }
        private void Initialize() {
            // Requires a CFF table: a missing one gives null here, and reading Subset then throws
            // a NullReferenceException.
            SubsetTable table = (SubsetTable)fontFile.GetTable(CffOperator.CFF);
            cffFont = table.Subset;
            FontBoxRect = cffFont.FontBBox;
            // A zero-width CFF box counts as absent, so the file's box is used instead.
            if (FontBoxRect.Width == 0) {
                FontBoxRect = fontFile.FontBBox;
            }
            EmUnits = cffFont.UnitsPerEm;
            // 1000 is treated as the CFF default, so a CFF value of 1000 yields the file's units
            // per em, e.g. 2048 for a file declaring 2048.
            if (EmUnits == 1000) {
                EmUnits = fontFile.UnitsPerEm;
            }
            SlantAngle = cffFont.ItalicAngleRaw;
            if (SlantAngle == 0d) {
                SlantAngle = fontFile.ItalicAngle;
            }
            weight = cffFont.WeightValue;
            // Weight 400 and stretch 100 below are likewise treated as unset and replaced by the
            // file's values.
            if (weight == 400) {
                weight = fontFile.Weight;
            }
            StretchValue = cffFont.FontMatrixPercent;
            if (StretchValue == 100d) {
                StretchValue = fontFile.Stretch;
            }
            BaseName = cffFont.FullNameText;
            FamilyName = cffFont.FontFamily;
            if (BaseName == "") {
                BaseName = fontFile.FullName;
            }
            if (FamilyName == "") {
                FamilyName = fontFile.FontFamily;
            }
            KindValue = Dalronia.Fonts.CidFontKind.CIDFontType0;
            GlyphTotal = cffFont.GlyphCountValue;
            FlagBits = fontFile.Panose;
            UnderlineOffset = cffFont.UnderlinePosition;
            UnderlineSize = cffFont.UnderlineThickness;
            // Offset and thickness are replaced together, and only when the CFF offset is zero; a
            // nonzero CFF offset keeps the CFF thickness as it is.
            if (UnderlineOffset == 0) {
                UnderlineOffset = fontFile.UnderlinePosition;
                UnderlineSize = fontFile.UnderlineThickness;
            }
            if (cffFont.Copyright != "<Not Specified>") {
                NoticeText = cffFont.Copyright;
            } else {
                NoticeText = fontFile.StyleName;
            }
            if (cffFont.Version != "<Not Specified>") {
                VersionText = "Version " + cffFont.Version;
            } else {
                VersionText = fontFile.Version;
            }
            encoding = fontFile.Encoding;
            encoding.SetFallbackCmap(cffFont.Encoding);
            MetricTable = fontFile.UnicodeRangeInfo;
        }
        public override void Save(System.IO.Stream stream, IFontInfo info) {
            fontFile.Save(stream, info);
        }
        internal override void EmitCodes(System.Collections.Generic.List<int> glyphs, IFontInfo info) {
            fontFile.Subset(glyphs, info);
            // Reloads the CFF from the table after subsetting, so BBox, GetOutline, subroutines
            // and stem values read what the table now holds. Header values other than the three
            // reset below keep what Initialize set.
            cffFont = (fontFile.GetTable(CffOperator.CFF) as SubsetTable).Subset;
            FontBoxRect = fontFile.FontBBox;
            BaseName = fontFile.FullName;
            GlyphTotal = fontFile.GlyphCount;
        }
        public override System.Drawing.Rectangle BBox(int glyph) {
            return cffFont.GetGlyphBBox(glyph);
        }
        public override int Width(int glyph) {
            // The file's advance width is tried first; a zero width falls back to the CFF advance
            // for the same glyph.
            int width = fontFile.GetAdvanceWidth(glyph);
            if (width == 0) {
                return cffFont.GetAdvanceWidth(glyph);
            }
            return width;
        }
        public override CodeMap Outlines {
            get {
                return fontFile.GetKerningData();
            }
        }
        public override Encoding Encoding {
            get {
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
                // Built once on first read: the file's baseline offsets are passed when present,
                // otherwise the metrics are made from this font alone.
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
        public CharStringInterpreter GetSubroutine(int index, int charId, CharStringInterpreter composer) {
            return cffFont.GetSubroutine(index, charId, composer);
        }
        public CharStringInterpreter GetSubroutine(int index) {
            return cffFont.GetSubroutine(index);
        }
        public CharStringInterpreter GetGlobalSubroutine(int index, CharStringInterpreter composer) {
            return cffFont.GetGlobalSubroutine(index, composer);
        }
        public CharStringInterpreter GetCharStringByCode(int code) {
            return cffFont.GetCharStringByCode(code);
        }
        public CharStringInterpreter GetGlobalSubroutine(int index) {
            return cffFont.GetGlobalSubroutine(index);
        }
        public FontFile Font2 {
            get {
                return fontFile;
            }
        }
        internal override GlyphOutline GetOutline(int glyph) {
            return cffFont.GetGlyphInfo(glyph);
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
        public double StemV {
            get {
                return cffFont.StemVValue;
            }
        }
        public double StemH {
            get {
                return cffFont.StemHValue;
            }
        }
        public override bool IsEmbeddable {
            get {
                // A CFF font carrying CID data reports as not embeddable, whatever the base rule
                // says; the null check lets this run while the CFF font is unset.
                if (cffFont != null && cffFont.hasCidData) {
                    return false;
                }
                return base.IsEmbeddable;
            }
        }
        public CffFont CffFont {
            get {
                return cffFont;
            }
        }
        public override void Close() {
            fontFile.Close();
            cffFont.Close();
        }
    }
}
