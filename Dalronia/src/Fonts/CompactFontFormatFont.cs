/*
 * Wraps a bare CFF font read straight from a stream, with no outer font file to fall back on. The
 * constructor copies the CFF header values into the Font properties and leaves the notice and
 * version unset when the CFF marks them as missing. Glyph boxes, widths, outlines, subroutines and
 * stem widths all come from the CFF font. Ascent, descent, cap height and x-height come from a
 * Type1Metrics built lazily from the CFF font, the font box and the units per em. EmitCodes
 * subsets the CFF font in place and refreshes the name and glyph total.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using Dalronia.Fonts;

namespace Dalronia.Fonts {
	internal class CompactFontFormatFont : Font, IFontMetricsSource, IStemMetrics {
        private readonly CffFont cffFont;
        private Type1Metrics metrics;

        public CompactFontFormatFont(Stream stream, URI uri)
			: base(uri)
		{
			cffFont = new CffFont(stream);
			FontBoxRect = cffFont.FontBBox;
			weight = cffFont.WeightValue;
			StretchValue = cffFont.FontMatrixPercent;
			EmUnits = cffFont.UnitsPerEm;
			SlantAngle = cffFont.ItalicAngleRaw;
			BaseName = cffFont.FullNameText;
			FamilyName = cffFont.FontFamily;
			KindValue = Dalronia.Fonts.CidFontKind.CompactFontFormatFont;
			GlyphTotal = cffFont.GlyphCountValue;
			// Permissions are not read from the CFF data; a default EmbeddingPermissions is set.
			FlagBits = new EmbeddingPermissions();
            UnderlineOffset = cffFont.UnderlinePosition;
            UnderlineSize = cffFont.UnderlineThickness;
            // The marker string means the CFF has no value, so NoticeText and VersionText keep the
            // base default. A present version gets a prefix, e.g. "1.0" becomes "Version 1.0".
            if (cffFont.Copyright != "<Not Specified>")
            {
                NoticeText = cffFont.Copyright;
            }
            if (cffFont.Version != "<Not Specified>")
            {
                VersionText = "Version " + cffFont.Version;
            }
        }


        public override void Save(Stream stream, IFontInfo info)
        {
            // Writes the CFF data alone; the info argument is not passed on.
            cffFont.Save(stream);
        }

        /// <summary>
        /// Drops the unused glyphs
        /// </summary>
        /// <param name="glyphs">Glyphs to keep</param>
        /// <param name="info">Vector of subset handles</param>
        internal override void EmitCodes(List<int> glyphs, IFontInfo info)
        {
            // Glyph 0, the .notdef glyph of a CFF font, is kept by appending it to the caller's
            // own list, e.g. [5, 9] becomes [5, 9, 0].
            if (!glyphs.Contains(0)) glyphs.Add(0);
            cffFont.Subset(glyphs, info);
            BaseName = cffFont.FullNameText;
            GlyphTotal = cffFont.GlyphCountValue;
        }

        public override Rectangle BBox(int glyph)
        {
            return cffFont.GetGlyphBBox(glyph);
        }

        public override int Width(int glyph)
        {
            return cffFont.GetAdvanceWidth(glyph);
        }			

		public override CodeMap Outlines {
		    // A new, empty CodeMap is returned on every read.
		    get { return new CodeMap(); }
		}

		public override Encoding Encoding {
		    get { return cffFont.Encoding; }
		}

		[MetricAttribute(CharsetKind.FontDescriptor, 13)]
		public override int Ascent {
			get {
				// Ascent, descent, cap height and x-height all go through CharMap, so whichever is
				// read first builds the shared metrics.
				return CharMap.Ascent;
			}
		}

		[MetricAttribute(CharsetKind.FontDescriptor, 14)]
		public override int Descent {
			get {
				return CharMap.Descent;
			}
		}

		public override Object Hints {
			get {
				throw new Exception("The method or operation is not implemented.");
			}
		}

		public CharStringInterpreter GetSubroutine(int index, int charId, CharStringInterpreter cmp) {
			return cffFont.GetSubroutine(index, charId, cmp);
		}
		public CharStringInterpreter GetSubroutine( int index ) {
			return cffFont.GetSubroutine( index ); }
		public CharStringInterpreter GetGlobalSubroutine(int index, CharStringInterpreter cmp) {
			return cffFont.GetGlobalSubroutine(index, cmp);
		}
		public CharStringInterpreter GetCharStringByCode( int code ) {
			return cffFont.GetCharStringByCode( code ); }
		public CharStringInterpreter GetGlobalSubroutine( int index ) {
			return cffFont.GetGlobalSubroutine( index ); }
		internal override GlyphOutline GetOutline(int glyph) {
			return cffFont.GetGlyphInfo(glyph);
		}

        [MetricAttribute(CharsetKind.FontDescriptor, 15)]
        public override int CapHeight
        {
            get { return CharMap.CapHeight; }
        }

        [MetricAttribute(CharsetKind.FontDescriptor, 16)]
        public override int XHeight
        {
            get { return CharMap.XHeight; }
        }

        public override MetricsBase CharMap
        {
            get
            {
                // Built once from the CFF font, FontBoxRect and EmUnits as they stand at first
                // read; later changes to those properties do not rebuild it.
                if (metrics == null)
                    metrics = new Type1Metrics(cffFont, FontBoxRect, EmUnits);
                return metrics;
            }
        }

	    public double StemV
	    {
	    	get { return cffFont.StemVValue; }
	    }

	    public double StemH
	    {
	    	get { return cffFont.StemHValue; }
	    }

	    public override bool IsEmbeddable
	    {
	    	get {
	    		// A CFF font carrying CID data reports as not embeddable; otherwise the base rule
	    		// decides.
	    		if (cffFont != null && cffFont.hasCidData)
	    			return false;
	    		return base.IsEmbeddable;
	    	}
	    }

		public CffFont CffFont	{
			get {return cffFont; }
		}

		public override void Close()
		{
			cffFont.Close();
		}
	}
}
