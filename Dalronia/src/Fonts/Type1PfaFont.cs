/*
 * Wraps a Type 1 font read straight from a stream, with a fixed 256-slot encoding. The constructor
 * reads the top dictionary and FontInfo entries for the box, names, weight, angle and font matrix.
 * It builds the encoding from the Encoding entry alone. The font file builds glyph outlines on
 * demand from a glyph index and its encoding name, and they are cached; BBox and Width read from
 * those outlines. Subsetting, kerning data, hints and CharMap throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace Dalronia.Fonts {
	internal class Type1PfaFont : Font, IFontResource {
		private Type1FontFile fontFile;
		private PostScriptEncoding encoding;
		private Dictionary<int, GlyphOutline> glyphCache = new Dictionary<int, GlyphOutline>();

		public Type1PfaFont(Stream stream, URI uri)
			: base(uri) {
			fontFile = new Type1FontFile(stream);

			PsArray a;
			
			a = (PsArray) fontFile.GetTopDictEntry("FontBBox");
			INumericObject l = (INumericObject) a[0];
			INumericObject t = (INumericObject) a[1];
			INumericObject r = (INumericObject) a[2];
			INumericObject b = (INumericObject) a[3];
			// The four array values are two corners, turned into origin plus size: [-50 -200 1000
			// 900] gives Rectangle(-50, -200, 1050, 1100). A missing FontBBox entry leaves a null,
			// and the indexing above then throws.
			FontBoxRect = new Rectangle(l.AsInt, t.AsInt, r.AsInt - l.AsInt, b.AsInt - t.AsInt);

			ICloneableFontItem entry = fontFile.GetTopDictEntry("FontName");
			if (entry != null) {
				BaseName = ((PsName) entry).Value;
			}
			// Name fallback order: FontName, then the FontInfo FullName. FamilyName defaults to
			// that result, and if BaseName is still empty it takes FamilyName.
			if (BaseName == "") {
				entry = fontFile.GetFontInfoEntry("FullName");
				if (entry != null) {
					BaseName = ((PsString) entry).Value;
				}
			}
			FamilyName = BaseName;
			entry = fontFile.GetFontInfoEntry("FamilyName");
			if (entry != null) {
				FamilyName = ((PsString) entry).Value;
			}
			if (BaseName == "") {
				BaseName = FamilyName;
			}
			entry = fontFile.GetFontInfoEntry("Weight");
			if (entry != null) {
				this.weight = FontWeight.Parse(((PsString) entry).Value);
			}
			entry = fontFile.GetFontInfoEntry("ItalicAngle");
			if (entry != null) {
				SlantAngle = ((INumericObject) entry).AsDouble;
			}
			entry = fontFile.GetFontInfoEntry("FontMatrix");
			if (entry != null) {
				PsArray arr = (PsArray) entry;
				double dx = ((INumericObject) arr[0]).AsDouble;
				double dy = ((INumericObject) arr[3]).AsDouble;
				// Stretch is the horizontal-to-vertical scale ratio as a percent, so equal scales
				// of 0.001 give 100. Units per em is the inverse of the horizontal scale,
				// truncated by the cast; without a FontMatrix entry it is 1000.
				StretchValue = ((dx / dy) * 100.0);
				EmUnits = (int) (1 / dx);
			}
			else {
				EmUnits = 1000;
			}
			KindValue = Dalronia.Fonts.CidFontKind.Type1PfaFont;
			GlyphTotal = 256;
			// Built from the Encoding entry only, with no CharStrings dictionary and the fixed
			// total of 256.
			encoding = new PostScriptEncoding(fontFile.GetTopDictEntry("Encoding"), null, GlyphTotal);
			FlagBits = new EmbeddingPermissions(false, false);
			NoticeText = fontFile.Notice;
			VersionText = fontFile.Version;
		}

        /// <summary>
        /// Returns the bounding box of the given glyph
        /// </summary>
        /// <param name="glyph">Glyph number</param>
        /// <returns>glyph bounding box</returns>
        public override Rectangle BBox(int glyph)
        {
            return GetOutline(glyph).BBox;
        }

        public override int Width(int glyph)
        {
            return GetOutline(glyph).Width;
        }


		public override CodeMap Outlines {
		    get { throw new NotSupportedException(); }
		}

		public override Encoding Encoding {
		    get { return encoding; }
		}

	    public override Object Hints
	    {
	        get { throw new NotSupportedException(); }
	    }

		public override MetricsBase CharMap {
			get { throw new NotSupportedException(); }
		}

        /// <summary>
        /// Returns charStrings section
        /// </summary>
		public PsDictionary CharStrings {
		    get { return (PsDictionary) fontFile.GetTopDictEntry("CharStrings"); }
		}

        /// <summary>
        /// Outlines are cached per glyph index. The first call asks the file to build the glyph
        /// from its index and encoding name, and later BBox and Width calls reuse that entry.
        /// </summary>
        internal override GlyphOutline GetOutline(int glyph)
        {
            if (!glyphCache.ContainsKey(glyph))
            {
                glyphCache[glyph] = fontFile.BuildGlyph(glyph, encoding.GetName(glyph));
            }
            return glyphCache[glyph];
        }

		[MetricAttribute(CharsetKind.FontDescriptor, 13)]
		public override int Ascent {
			get {
				return 0;
			}
		}

		[MetricAttribute(CharsetKind.FontDescriptor, 14)]
		public override int Descent {
			get {
				return 0;
			}
		}

    	public override void Save(Stream stream, IFontInfo info)
    	{
			// Written with the font's PostScriptName; the info argument is not used.
			fontFile.Save(stream, PostScriptName);
        }

        /// <summary>
        /// Subsetting is not supported for this font kind
        /// </summary>
        /// <param name="glyphs">Glyph indexes to keep</param>
        /// <param name="info">Vector of subset handles</param>
        internal override void EmitCodes(List<int> glyphs, IFontInfo info)
        {
            throw new NotSupportedException();
        }

		public override void Close()
		{
			fontFile.Close();
		}
	}
}
