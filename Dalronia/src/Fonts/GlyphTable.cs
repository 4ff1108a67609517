/*
 * Holds a glyph data table whose glyphs are parsed lazily. The constructor stores the source
 * stream and an offset list with one entry per glyph plus a final end, and fills the glyph list
 * with nulls. EnsureGlyphLoaded parses a slot from the bytes between two neighbouring offsets the
 * first time it is needed. Subset must run while those offsets still describe the source, because
 * it loads glyphs by their old index; Save then writes the glyphs and replaces the offsets with
 * the new layout.
 */
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using Dalronia.Collections;

namespace Dalronia.Fonts {
    internal class GlyphTable : IFontWriter {
        #region module fields

        private Stream stream;
        private List<int> offsets = new List<int>();    // index to loca table
        private List<GlyphGraphic> glyphs = new List<GlyphGraphic>();

        #endregion

        #region ctor

        public GlyphTable() {
        }

        public GlyphTable(Stream stream, List<int> offsets) {
            this.stream = stream;
            this.offsets = offsets;

            for (int i = 0; i < offsets.Count - 1; i++) {
                // Offsets [0, 40, 40, 100] give three null slots, and glyph 1 spans 0 bytes.
                glyphs.Add((GlyphGraphic)null);
            }
        }

        #endregion

        #region internal methods

        internal void AddGlyph(GlyphGraphic glyph) {
            glyphs.Add(glyph);
        }

        #endregion

        #region public properties

        [SinceVersion]
        public List<GlyphGraphic> Glyphs {
            get { return glyphs; }
        }

        #endregion

        public void EnsureGlyphLoaded(int index) {
            if (glyphs[index] == null) {
                // Only null slots are parsed, so glyphs added through AddGlyph or loaded earlier
                // are never read again; the byte range runs from offsets[index] to offsets[index +
                // 1].
                glyphs[index] = GlyphGraphic.Create(Dalronia.IO.SubStream.Create(stream, Offsets[index], Offsets[index + 1] - Offsets[index]), this);
            }
        }

        public Rectangle GetGlyphBounds(int index) {
            EnsureGlyphLoaded(index);
            return glyphs[index].BBox;
        }

        public List<int> Offsets {
            get { return offsets; }
        }

        public int UsesLongOffsets {
            get {
                if (offsets == null || offsets.Count == 0) {
                    return 0;
                }
                // The method returns 1 once the last offset, which is the table's total length,
                // exceeds 65525, and 0 for a null or empty list. Save replaces offsets, so this
                // reflects the written layout only after Save.
                if (offsets[offsets.Count - 1] > 65525) {
                    return 1;
                }
                return 0;
            }
        }

        #region public methods

        public void Subset(List<int> glyphIds, List<int> glyphMap) {
            List<GlyphGraphic> list = new List<GlyphGraphic>();
            // New glyph i is old glyph glyphIds[i]; because every new slot is loaded here, no
            // later EnsureGlyphLoaded call needs the old offsets.
            foreach (int n in glyphIds) {
                EnsureGlyphLoaded(n);
                list.Add(glyphs[n]);
            }
            glyphs = list;

            foreach (GlyphGraphic p in glyphs) {
                CompositeGlyph p2 = p as CompositeGlyph;
                if (p2 != null) {
                    for (int i = 0; i < p2.Components.Count; i++) {
                        CompositeGlyph.Component component = p2.Components[i] as CompositeGlyph.Component;
                        // Components still hold old glyph indices, so each one is translated
                        // through glyphMap from its old index to its new one.
                        component.GlyphIndex = glyphMap[component.GlyphIndex];
                    }
                }
            }
        }

        #endregion

        #region IFontWriter Members

        public void Save(Stream stream, IFontInfo fontInfo) {
            List<int> indeces = new List<int>();
            indeces.Add(0);
            int startPosition = (int)stream.Position;

            // сначала сохраняем все глифы, чтобы потом построить loca таблицу
            for (int i = 0; i < glyphs.Count; i++) {
                EnsureGlyphLoaded(i);
                glyphs[i].Save(stream);

                // Offsets are relative to where this table starts in the output.
                int offset = (int)stream.Position - startPosition;
                // Each glyph is padded to an even length: glyph bodies of 11 and 20 bytes give
                // offsets 0, 12, 32.
                if (offset % 2 == 1) {
                    stream.WriteByte(0);
                    offset++;
                }
                indeces.Add(offset);
            }

            // The new offset list has glyphs.Count + 1 entries, and the last entry is the table's
            // length.
            offsets = indeces;
        }

        public double Version {
            get { return 0; }
        }

        #endregion
    }
}
