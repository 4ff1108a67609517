using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace Dalronia.Fonts {
	/// <summary>
	/// PostScript Type 1 font read from PFB data; charstrings and subroutines are decrypted on
	/// first use and then cached.
	/// </summary>
	internal class Type1Font : Font, IStemMetrics, IFontResource {
		private Type1FontFile fontFile;
        private PsArray subrs;
		private PostScriptEncoding encoding;
        private double stemV;
        private double stemH;
        private int length1, length2, length3;
		private Type1Metrics metrics;
		private Dictionary<string, GlyphOutline> outlineCache = new Dictionary<string, GlyphOutline>();
		private int lenIV = 4;
        private System.Collections.Hashtable subroutineCache = new System.Collections.Hashtable();
        private System.Collections.Hashtable charStringCache = new System.Collections.Hashtable();

		public Type1Font(Stream stream, URI uri)
			: base(uri) {
			// PFB segment headers are removed first so the font file parser sees plain Type 1
			// data.
			fontFile = new Type1FontFile(Type1FontDecoder.UnpackPfbStream(stream));
			
			PsArray a;
			a = (PsArray) fontFile.GetTopDictEntry("FontBBox");
			INumericObject l = (INumericObject) a[0];
			INumericObject t = (INumericObject) a[1];
			INumericObject r = (INumericObject) a[2];
			INumericObject b = (INumericObject) a[3];
			// FontBBox is stored as llx lly urx ury; for example 0 -200 1000 800 gives a rectangle
			// at (0,-200) of size 1000 by 1000.
			FontBoxRect = new Rectangle(l.AsInt, t.AsInt, r.AsInt - l.AsInt, b.AsInt - t.AsInt);

			ICloneableFontItem entry = fontFile.GetTopDictEntry("FontName");
			if (entry != null) {
				BaseName = ((PsName) entry).Value;
			}
			// When FontName is missing or empty, the name falls back in turn to the subset state,
			// then FullName, then FamilyName.
			if (BaseName == "") {
				BaseName = fontFile.SubsetState.FontName;
			}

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
			entry = fontFile.GetFontInfoEntry("UnderlinePosition");
            if (entry != null)
            {
                UnderlineOffset = ((INumericObject)entry).AsInt;
			}
			entry = fontFile.GetFontInfoEntry("UnderlineThickness");
            if (entry != null)
            {
                UnderlineSize = ((INumericObject)entry).AsInt;
			}
			entry = fontFile.GetFontInfoEntry("FontMatrix");
			if (entry != null) {
				PsArray arr = (PsArray) entry;
				double dx = ((INumericObject) arr[0]).AsDouble;
				double dy = ((INumericObject) arr[3]).AsDouble;
				// The stretch is the horizontal-to-vertical scale ratio in percent; 0.001 over
				// 0.001 gives 100.
				StretchValue = ((dx / dy) * 100.0);
				// Units per em is the inverse of the horizontal scale, so 0.001 gives 1000; a zero
				// scale would make this division fail.
				EmUnits = (int) (1 / dx);
			}
			else {
				EmUnits = 1000;
			}
			entry = fontFile.GetPrivateEntry("lenIV");
            if (entry != null)
            {
                // lenIV is the number of leading random bytes dropped after charstring decryption;
                // the field keeps 4 when Private omits it.
                lenIV = ((PsInteger)entry).AsInt;
			}
            subrs = (PsArray)fontFile.GetPrivateEntry("Subrs");

			KindValue = Dalronia.Fonts.CidFontKind.Type1Font;
			GlyphTotal = fontFile.GlyphCount;
			encoding = new PostScriptEncoding(fontFile.GetTopDictEntry("Encoding"), fontFile.GetTopDictEntry("CharStrings") as PsDictionary, GlyphTotal);

			FlagBits = fontFile.FsType;

            PsArray kids;
			entry = fontFile.GetPrivateEntry("StdHW");
            if (entry != null)
            {
				kids = entry as PsArray;
				// Only the first StdHW entry is used; an empty array leaves stemH at zero.
				if (kids.Count != 0) {
					stemH = (kids[0] as INumericObject).AsDouble;
				}
			}

			entry = fontFile.GetPrivateEntry("StdVW");
            if (entry != null)
            {
				kids = entry as PsArray;
				// Only the first StdVW entry is used; an empty array leaves stemV at zero.
				if (kids.Count != 0) {
					stemV = (kids[0] as INumericObject).AsDouble;
				}
			}

			NoticeText = fontFile.Notice;
			VersionText = fontFile.Version;
		}

        /// <summary>
        /// Returns the glyph pointed with name
        /// </summary>
        /// <param name="name">Name of required glyph in this font</param>
        /// <returns>returns the glyph outline</returns>
        public GlyphOutline GetOutline(string name)
        {
            // Outlines are run once per glyph name and cached; the cache is keyed by name, so two
            // codes mapping to one name share an entry.
            if (!outlineCache.ContainsKey(name))
            {
                CharStringInterpreter type1Glyph = GetCharString(name);
                GlyphOutline gs = new GlyphOutline(type1Glyph);
                type1Glyph.Run(gs);
                outlineCache[name] = gs;
            }
            return outlineCache[name];
        }

        /// <summary>
        /// Returns the command list pointed with ID
        /// </summary>
        /// <param name="charId">Character ID</param>
        /// <returns>the command list</returns>
        public CharStringInterpreter GetCharString(int charId)
        {
            string name = encoding.GetName(charId);
            return GetCharString(name);
        }

        /// <summary>
        /// Returns the command list pointed with character code
        /// </summary>
        /// <param name="code">Character code</param>
        /// <returns>the command list</returns>
        public CharStringInterpreter GetCharStringByCode(int code)
        {
            return GetCharString(encoding.GetGlyphNameByCode(code));
        }

		/// <summary>
		/// Returns the command list pointed with character name
		/// </summary>
		/// <param name="name">Character name</param>
        /// <returns>the command list</returns>
		private CharStringInterpreter GetCharString(string name) {
			byte[] data;
			// Decrypted charstring bytes are cached by name so each one is decrypted only once.
			if(charStringCache[name] == null) {
				PsString charString = fontFile.GetCharString( name );
				// A name with no charstring throws rather than yielding an empty glyph.
				if( charString == null )
					throw new Exception("Incorrect CharString");
				data = Type1FontDecoder.DecryptCharString( charString.Value, LenIV );
				charStringCache[name] = data;
			}else
				data = (byte[]) charStringCache[name];

            var reader = new Type1NumberReader(data, encoding.GlyphIndexByName(name), this);
            return reader;
		}

    	public override void Save(Stream stream, IFontInfo info)
    	{
    		Save (stream, FontTableFlags.All);
    	}

		/// <summary>
		/// Saves Type1 font to stream
		/// </summary>
		/// <param name="stream">Destination stream</param>
		/// <param name="part">What part to save</param>
		public void Save(Stream stream, FontTableFlags part) {
			fontFile.WriteMetrics( stream, part, ref length1, ref length2, ref length3 );
		}

		/// <summary>
		/// Drops an unused glyph information
		/// </summary>
		/// <param name="glyphs">Glyphs to keep</param>
        /// <param name="subset">Vector of subset handles</param>
		internal override void EmitCodes(List<int> glyphs, IFontInfo subset)
		{
			// Glyph 0 is always kept so the subset still has a fallback glyph; the caller's list
			// is changed in place.
			if (!glyphs.Contains(0)) {
				glyphs.Add(0);
			}
			string postfix = fontFile.Subset(glyphs, encoding, subset);
			// The subset tag returned by the file is prefixed to the base name.
			BaseName = postfix + BaseName;
			GlyphTotal = glyphs.Count;
			// The encoding is rebuilt because the subset changed the Encoding and CharStrings
			// entries it was made from.
			encoding = new PostScriptEncoding(fontFile.GetTopDictEntry("Encoding"), fontFile.GetTopDictEntry("CharStrings") as PsDictionary, GlyphTotal);
		}

		/// <summary>
		/// Return glyph BBox
		/// </summary>
		/// <param name="name">Glyph's name</param>
		/// <returns>BBox</returns>
		public Rectangle BBox(string name) {
			return GetOutline(name).BBox;
		}

		/// <summary>
		/// Return specified glyph BBox
		/// </summary>
		/// <param name="charId">Character ID</param>
		/// <returns>BBox</returns>
		public override Rectangle BBox(int charId) {
			return BBox(encoding.GetName(charId));
		}

		/// <summary>
		/// Returns glyph's width
		/// </summary>
		/// <param name="name">Name of the glyph</param>
		/// <returns>Glyph's width</returns>
		public int Width(string name) {
			return GetOutline(name).Width;
		}

		/// <summary>
		/// Returns glyph's width
		/// </summary>
		/// <param name="charId">Character ID</param>
		/// <returns>Glyph's width</returns>
		public override int Width(int charId) {
			return Width(encoding.GetName(charId));
		}

		/// <summary>
		/// Returns disassembled charstring of the given glyph
		/// </summary>
		/// <param name="name">Name of the glyph</param>
		/// <returns>list of charstring operators</returns>
		public List<string> GetCharStringOperators(string name) {
			return GetCharString(name).Disassemble();
		}
        /// <summary>
        /// Returns vector of glyph names
        /// </summary>
        public List<string> GlyphNames
        {
            get { return fontFile.GlyphNames; }
        }

        /// <summary>
        /// Returns glyph outline for given char
        /// </summary>
        /// <param name="charId">Character ID</param>
        /// <returns>glyph outline</returns>
		internal override GlyphOutline GetOutline(int charId) {
			return GetOutline(encoding.GetName(charId));
		}

        /// <summary>
        /// Returns subroutine with given number
        /// </summary>
        /// <param name="index">Subroutine number</param>
        /// <returns>Subroutine</returns>
        private byte[] GetSubroutineData(int index)
        {
            byte[] data;
            // Subroutines are decrypted once using the same lenIV as charstrings and then cached
            // by index.
            if (subroutineCache[index] == null)
            {
                string value = ((PsString)subrs[index]).Value;
                // A null subroutine string throws; an index outside Subrs fails in the array
                // lookup before this check is reached.
                if (value == null)
                {
                    throw new Exception("Incorrect SubRoutine number");
                }
                data = Type1FontDecoder.DecryptCharString(value, LenIV);
                subroutineCache[index] = data;
            }
            else
            {
                data = (byte[])subroutineCache[index];
            }
            return data;
        }

        /// <summary>
        /// Returns subroutine with given number
        /// </summary>
        /// <param name="index">Subroutine number</param>
        /// <param name="charId">Character number</param>
        /// <param name="composer">Command composer</param>
        /// <returns>Command list</returns>
        public CharStringInterpreter GetSubroutine(int index, int charId, CharStringInterpreter composer)
        {
            byte[] data = GetSubroutineData(index);
            // Subroutine readers always use glyph index 0 and draw into the caller's composer.
            return new Type1NumberReader(data, 0, composer);
        }

        /// <summary>
        /// Returns subroutine with given number
        /// </summary>
        /// <param name="index">Subroutine number</param>
        /// <returns>Command list</returns>
        public CharStringInterpreter GetSubroutine(int index)
        {
            byte[] data = GetSubroutineData(index);
            return new Type1NumberReader(data, 0, this);
        }

		/// <summary>
		/// Not supported
		/// </summary>
		/// <param name="index">Subroutine number</param>
		/// <param name="cmp">Command composer</param>
		public CharStringInterpreter GetGlobalSubroutine(int index, CharStringInterpreter cmp) { throw new NotSupportedException(); }
		public CharStringInterpreter GetGlobalSubroutine(int index) { throw new NotSupportedException(); }

        /// <summary>
        /// Returns Length1 field value
        /// </summary>
        public int Length1
        {
            get { return length1; }
        }

        /// <summary>
        /// Returns Length2 field value
        /// </summary>
        public int Length2
        {
            get { return length2; }
        }

        /// <summary>
        /// Returns Length3 field value
        /// </summary>
        public int Length3
        {
            get { return length3; }
        }

        /// <summary>
        /// Returns StemV field value
        /// </summary>
        public double StemV
        {
            get { return stemV; }
        }
        /// <summary>
        /// Returns StemH field value
        /// </summary>
        public double StemH
        {
            get { return stemH; }
        }

        /// <summary>
        /// Returns lenIV value of the charstrings
        /// </summary>
        public int LenIV
        {
            get { return lenIV; }
        }

        public override CodeMap Outlines
        {
            // Kerning data is not read from Type 1 files, so a new empty map is returned on every
            // call.
            get { return new CodeMap(); }
        }

        public override Encoding Encoding
        {
            get { return encoding; }
        }

        /// <summary>
        /// Not supported for Type1 fonts
        /// </summary>
        public override Object Hints
        {
            get { throw new NotSupportedException(); }
        }

        public override MetricsBase CharMap
        {
            get
            {
                if (metrics == null)
                    metrics = new Type1Metrics(fontFile, FontBoxRect, EmUnits);
                return metrics;
            }
        }

        /// <summary>
        /// Returns charStrings section
        /// </summary>
        public PsDictionary CharStrings
        {
            get { return fontFile.GetTopDictEntry("CharStrings") as PsDictionary; }
        }

		[MetricAttribute(CharsetKind.FontDescriptor, 15)]
		public override int CapHeight
		{
			get
			{
				return CharMap.CapHeight;
			}
		}

		[MetricAttribute(CharsetKind.FontDescriptor, 16)]
		public override int XHeight
		{
			get
			{
				return CharMap.XHeight;
			}
		}

		[MetricAttribute(CharsetKind.FontDescriptor, 13)]
		public override int Ascent
		{
			get
			{
				return CharMap.Ascent;
			}
		}

		[MetricAttribute(CharsetKind.FontDescriptor, 14)]
		public override int Descent
		{
			get
			{
				return CharMap.Descent;
			}
		}

		public override void Close()
		{
			fontFile.Close();
		}
	}
}
