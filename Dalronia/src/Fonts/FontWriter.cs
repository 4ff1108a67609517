/*
 * Writes the PDF objects that describe a Font. WriteFont picks, from the font's kind and the
 * writer's output settings, one of three forms: a simple Type1 font dictionary, a simple WinAnsi
 * TrueType dictionary, or a Type0 composite font with one CID descendant. The descriptor, embedded
 * font program, ToUnicode map and embedded CMap are not written inline. Each is wrapped in a small
 * struct or class holding the font, registered through GetIndirect with its static Save attached
 * to the Saving event, and referenced by that same wrapper, which Save then receives back as
 * state. Each stream these Save methods write takes /Length from a separate number object written
 * after the stream.
 */
namespace Dalronia.Fonts
{
	internal class FontWriter
	{
		#region Private structures
		/// <summary>
		/// Carries the font into FontFile.Save, which embeds the font program as a stream object.
		/// </summary>
		private struct FontFile
		{
		#region Private fields
		

		private readonly Font font;
		#endregion

		#region Constructors
		public FontFile(Font font)
		{
			this.font = font;
		}
		#endregion

		#region Private methods

		/// <summary>
		/// The font program is first written into a memory stream, because the kind-specific
		/// /Length1 entries need its byte count before the dictionary is closed.
		/// </summary>
		public static void Save(Dalronia.PDF.PdfContentWriter w, object state)
		{
			FontFile ff = (FontFile)state;
			Font f = ff.font;

			w.BeginDictionary();

			System.IO.Stream stream = new System.IO.MemoryStream(); 
				
				
			// For the collection kind, the program written is the one held by Font2 on the
			// CffFontParser, not the font itself.
			if (f.Kind == CidFontKind.FontCollectionReader)//TTC font
			 {
			CffFontParser ttc = f as CffFontParser;
			 ttc.Font2.Save(stream, w.writer);
			 }
			 else
			f.Save(stream, w.writer);

			// Type1 fonts supply their three segment lengths. The TrueType-like kinds record the
			// whole program size as /Length1. CompactFontFormatFont gets /Subtype /Type1C, and the
			// two OpenType kinds get /Subtype /OpenType. Any other kind adds nothing here.
			switch (f.Kind)
			{
				case CidFontKind.Type1Font:
					Type1Font pf = (Type1Font)f;
					w.CurrentDictionary.AddNumber("/Length1", pf.Length1);
					w.CurrentDictionary.AddNumber("/Length2", pf.Length2);
					w.CurrentDictionary.AddNumber("/Length3", pf.Length3);
					break;
				case CidFontKind.FontCollectionReader:
					w.CurrentDictionary.AddNumber("/Length1", stream.Length);
					break;
				case CidFontKind.TrueTypeFont:
					w.CurrentDictionary.AddNumber("/Length1", stream.Length);
					break;
				case CidFontKind.CompactFontFormatFont:
					w.CurrentDictionary.AddRawEntry("/Subtype", "/Type1C");
					break;
				case CidFontKind.CIDFontType2:
					w.CurrentDictionary.AddNumber("/Length1", stream.Length);
					w.CurrentDictionary.AddRawEntry("/Subtype", "/OpenType");
					break;
				case CidFontKind.OpenTypeCffFont:
					w.CurrentDictionary.AddNumber("/Length1", stream.Length);
					w.CurrentDictionary.AddRawEntry("/Subtype", "/OpenType");
					break;
			}

			// The length is not known until WriteEmbeddedStream returns, so /Length points at a
			// fresh object key. That object is begun and filled with v29 only after this stream
			// object ends.
			object lenobj = new object();
			w.CurrentDictionary.AddReference("/Length", lenobj);
			w.Emit(Dalronia.PDF.PdfSourceKind.File);
			w.WriteFilters();

			w.CurrentDictionary.Close();
			long v29 = w.WriteEmbeddedStream(stream, false, true);
			w.EndObject();

			w.BeginObject(lenobj);
			w.AppendNumber(v29);
			w.buffer.Append('\r');
			w.EndObject();
		}
		#endregion
	}

		/// <summary>
		/// Carries the font into ToUnicode.Save, which writes the CMap stream mapping character
		/// codes back to Unicode.
		/// </summary>
		private struct ToUnicode
		{
    	#region Private fields
		

		private readonly Font font;
		#endregion

		#region Constructors
		public ToUnicode(Font font)
		{
			this.font = font;
		}
		#endregion

		#region Private methods

		public static void Save(Dalronia.PDF.PdfContentWriter w, object state)
		{
			ToUnicode txtStruct = (ToUnicode)state;

			Font f = txtStruct.font;
			System.IO.MemoryStream memStrm = new System.IO.MemoryStream();
			System.IO.StreamWriter writer = new System.IO.StreamWriter(memStrm);

			// The CMap body is PostScript text built in memory; it is flushed and rewound before
			// being copied into the PDF stream.
			writer.Write(
				"/CIDInit /ProcSet findresource begin 12 dict begin begincmap " +
				"/CIDSystemInfo <</Registry (Adobe) /Ordering (Identity) /Supplement 0>> def " +
				"/CMapName /Temp def /CMapType 2 def ");

			
				// Must agree with WriteFont, which writes TrueType fonts as WinAnsi simple fonts
				// under the same setting. The single bfrange maps each code to the equal Unicode
				// value, so code 0x41 maps to U+0041.
				if (w.outputSettings.UseAnsiEncoding && f.Kind == CidFontKind.TrueTypeFont)
				{
					//For ANSI encoded fonts we will send ANSI encoding data.
					//ANSI encoded fonts added to PDF as bit-per-byte in ANSI encoding (CP 1252), CMAP also must be specified for 
					//symbols in 0x01..0x1F range - otherwise these symbols by default will be mapped to 0x0000 - 0x001F range
					writer.Write("1 begincodespacerange ");
					writer.Write("<0000> <00FF> ");
					writer.Write("endcodespacerange ");
					writer.Write("1 beginbfrange <0000> <00FF> <0000> endbfrange ");
				}
				else
				{
					//Using standard encoding tables we may recreate string for text extraction
					int len = f.Encoding.GlyphCount;
					System.Collections.Generic.List<int> buf = f.Encoding.CodePoints;

					writer.Write("1 begincodespacerange ");
					writer.Write("<0000> <" + (len - 1).ToString("X4") + "> ");
					writer.Write("endcodespacerange ");
					writer.Write("1 beginbfrange <0001> <" + (len - 1).ToString("X4") + "> [");
					for (int i = 1; i < len; i++)
					{
						int v = buf[i];
						// U+00AD and U+2010 are both written as U+002D, the hyphen-minus.
						if (v == 0xAD || v == 0x2010)
						{
							//Special workaround for SoftHyphen and hyphen mapping
							v = 0x002D;
						}
						writer.Write("<" + v.ToString("X4") + "> ");
					}
					writer.Write("] endbfrange ");
				}
			
			writer.Write("endcmap " +
				"CMapName currentdict /CMap defineresource pop end end ");
			// The StreamWriter buffers its text, so without Flush the memory stream could be empty
			// or short when it is copied.
			writer.Flush();
			memStrm.Seek(0, System.IO.SeekOrigin.Begin);

			// As in FontFile.Save, /Length refers to a separate object that receives lenB after
			// the stream has been written.
			object oLength = new object();
			w.BeginDictionary();
			w.Emit(Dalronia.PDF.PdfSourceKind.Compressed);
			w.WriteFilters();
			w.CurrentDictionary.AddReference("/Length", oLength);
			w.CurrentDictionary.Close();
			long lenB = w.WriteEmbeddedStream(memStrm, false, true);
			w.EndObject();
			w.BeginObject(oLength);
			w.AppendNumber(lenB);
			w.buffer.Append('\r');
			w.EndObject();
		}
		#endregion
		}

		/// <summary>
		/// Holds the font with the average and maximum widths its caller computed, for
		/// FontDescriptor.Save.
		/// </summary>
		private struct FontDescriptor
		{
			#region Private fields

			private readonly Font font;
			private readonly double avgWidth;
			private readonly int maxWidth;
			#endregion

			#region Constructors

			public FontDescriptor(Font font, double avgWidth, int maxWidth)
			{
				this.font = font;
				this.avgWidth = avgWidth;
				this.maxWidth = maxWidth;
			}
			#endregion

			#region Private methods

			/// <summary>
			/// Metrics in font units are scaled to the 1000-unit glyph space as value * 1000 /
			/// UnitsPerEm; with UnitsPerEm 2048, an ascent of 1536 becomes 750.
			/// </summary>
			public static void Save(Dalronia.PDF.PdfContentWriter w, object state)
			{
				FontDescriptor fd = (FontDescriptor)state;
				Font f = fd.font;
				w.BeginDictionary();
				w.CurrentDictionary.AddRawEntry("/Type", "/FontDescriptor");
				w.CurrentDictionary.AddRawEntry("/FontName", '/' + f.PostScriptName);
				w.CurrentDictionary.AddString("/FontFamily", f.FontFamily);
				w.CurrentDictionary.AddRawEntry("/FontStretch", '/' + FontStretch.ToString(f.Stretch));
				w.CurrentDictionary.AddNumber("/FontWeight", f.Weight);
				w.CurrentDictionary.AddNumber("/Flags", 4);
				// The bounding box values are ints for System.Drawing.Rectangle, so the integer
				// division drops any fraction.
				w.CurrentDictionary.AddRectangle("/FontBBox", new System.Drawing.Rectangle(
				   f.FontBBox.X * 1000 / f.UnitsPerEm,
				   f.FontBBox.Y * 1000 / f.UnitsPerEm,
				   f.FontBBox.Width * 1000 / f.UnitsPerEm,
				   f.FontBBox.Height * 1000 / f.UnitsPerEm));
				w.CurrentDictionary.AddNumber("/ItalicAngle", f.ItalicAngle);
				w.CurrentDictionary.AddNumber("/Ascent", f.Ascent * 1000 / f.UnitsPerEm);
				w.CurrentDictionary.AddNumber("/Descent", f.Descent * 1000 / f.UnitsPerEm);
				w.CurrentDictionary.AddNumber("/CapHeight", f.CapHeight * 1000 / f.UnitsPerEm);
				w.CurrentDictionary.AddNumber("/XHeight", f.XHeight * 1000 / f.UnitsPerEm);
				{
					// Fonts without IStemMetrics get /StemV 0 and no /StemH.
					IStemMetrics tf = f as IStemMetrics;
					if (tf != null)
					{
						w.CurrentDictionary.AddNumber("/StemV", tf.StemV);
						w.CurrentDictionary.AddNumber("/StemH", tf.StemH);
					}
					else
					{
						w.CurrentDictionary.AddNumber("/StemV", 0);
					}
				}

				System.IO.MemoryStream cidSet = null;
				bool bCid = false;

				// For Type1 fonts, /CharSet lists every glyph name except .notdef, each prefixed
				// with a slash: names .notdef, A, B give "/A/B".
				Type1Font t1File = f as Type1Font;
				if (t1File != null)
				{
					string charSet = "";

					foreach (string c in t1File.GlyphNames)
					{
						if (c != ".notdef")
							charSet += "/" + c;
					}

					w.CurrentDictionary.AddString("/CharSet", charSet);
				}else if ((f.Kind == CidFontKind.CompactFontFormatFont) == false)
				{
					// Reached for fonts that are neither Type1Font nor CompactFontFormatFont.
					// TrueType under ANSI encoding is excluded, because WriteFont writes it as a
					// simple font, so a CIDSet is built only for the CID case.
					if (f.Kind != CidFontKind.TrueTypeFont || !w.outputSettings.UseAnsiEncoding)
					{
						bCid = true;

						// The CIDSet marks every glyph as present, one bit per glyph, highest bit
						// first. For GlyphCount 19 it holds two 0xFF bytes and a last byte of 255
						// << 5 cast to byte (0xE0), whose top three bits cover glyphs 16 to 18.
						// When GlyphCount is a multiple of 8, no partial byte is added.
						cidSet = new System.IO.MemoryStream();

						byte[] b = new byte[f.GlyphCount/8];
						for (int i = 0; i < f.GlyphCount/8; i++)
						{
							b[i] = (byte)(255);
						}
						cidSet.Write(b, 0, b.Length);
						byte r = (byte) (f.GlyphCount % 8);
						if (r != 0)
						{
							cidSet.WriteByte((byte) (255 << (8 - r)));
						}
						cidSet.Seek(0, System.IO.SeekOrigin.Begin);
						// The memory stream itself is the key of the referenced object; it is
						// written under that key after the descriptor ends.
						w.CurrentDictionary.AddReference("/CIDSet", cidSet);

					}
				}
				w.CurrentDictionary.AddNumber("/AvgWidth", fd.avgWidth);
				w.CurrentDictionary.AddNumber("/MaxWidth", fd.maxWidth);
				{
				// /FontFile3 is the default for the CFF and OpenType kinds. Type1 uses /FontFile,
				// and the TrueType and collection kinds use /FontFile2, matching the length
				// entries FontFile.Save writes for each kind.
				string fontFileName = "/FontFile3";
				switch (f.Kind)
				{
					case CidFontKind.Type1Font:
						fontFileName = "/FontFile";
						break;
					case CidFontKind.FontCollectionReader:
						fontFileName = "/FontFile2";
						break;
					case CidFontKind.TrueTypeFont:
						fontFileName = "/FontFile2";
						break;
				}
				{
					{

					// Without EmbedFonts, the descriptor has no font file entry and FontFile.Save
					// is never attached.
					if (w.outputSettings.EmbedFonts)
					 {
						FontFile fontFile = new FontFile(f);
						Dalronia.PDF.PDFIndirect indf = w.GetIndirect(fontFile);
						indf.Saving += FontFile.Save;
						w.CurrentDictionary.AddReference(fontFileName, fontFile);
					 }

					w.CurrentDictionary.Close();
					w.EndObject();

						// The CIDSet object is begun only after the descriptor object ends, so the
						// two are not nested; its /Length uses the same deferred number object.
						if (bCid)
						{
							w.BeginObject(cidSet);

							w.BeginDictionary();
							object o = new object();
							w.CurrentDictionary.AddReference("/Length", o);
							w.Emit(Dalronia.PDF.PdfSourceKind.File);
							w.WriteFilters();

							w.CurrentDictionary.Close();

							long v29 = w.WriteEmbeddedStream(cidSet, false, true);
							w.EndObject();

							w.BeginObject(o);
							w.AppendNumber(v29);
							w.buffer.Append('\r');
							w.EndObject();
						}
					}
				}
			}
			}
			#endregion
		}

		/// <summary>
		/// Carries the font into IdentityCMap.Save, which writes an embedded CMap mapping each
		/// two-byte code below GlyphCount to the CID of the same value, in horizontal mode.
		/// </summary>
		class IdentityCMap
		{
			private Font f;

			public IdentityCMap(Font f)
			{
				this.f = f;
			}

			/// <summary>
			/// The PostScript text and the stream dictionary both name the CMap TempCMap with
			/// Adobe-Identity-0 system info. For GlyphCount 300, the codespace and the cid range
			/// both run from &lt;0000&gt; to &lt;012B&gt;, starting at CID 0.
			/// </summary>
			public static void Save(Dalronia.PDF.PdfContentWriter w, object state)
			{
				Font f = ((IdentityCMap) state).f;

				System.IO.MemoryStream sm = new System.IO.MemoryStream();
				System.IO.StreamWriter sw = new System.IO.StreamWriter(sm);
				sw.WriteLine("%!PS-Adobe-3.0 Resource-CMap");
				sw.WriteLine("%%DocumentNeededResources: ProcSet (CIDInit)");
				sw.WriteLine("%%IncludeResource: ProcSet (CIDInit)");
				sw.WriteLine("%%BeginResource: CMap (TempCMap)");
				sw.WriteLine("%%Title: (TempCMap Adobe Identity 0)");
				sw.WriteLine("%%Version: 1");
				sw.WriteLine("%%EndComments");
				sw.WriteLine();
				sw.WriteLine("/CIDInit /ProcSet findresource begin");
				sw.WriteLine("12 dict begin");
				sw.WriteLine("begincmap");
				sw.WriteLine("/CIDSystemInfo 3 dict dup begin");
				sw.WriteLine("/Registry (Adobe) def");
				sw.WriteLine("/Ordering (Identity) def");
				sw.WriteLine("/Supplement 0 def");
				sw.WriteLine("end def");
				sw.WriteLine("/CMapName /TempCMap def");
				sw.WriteLine("/CMapVersion 1 def");
				sw.WriteLine("/CMapType 0 def");
				sw.WriteLine("/UIDOffset 0 def");
				sw.WriteLine("/WMode 0 def");
				sw.WriteLine("1 begincodespacerange");
				sw.WriteLine("<0000> <" + (f.GlyphCount - 1).ToString("X4") + ">");
				sw.WriteLine("endcodespacerange");
				sw.WriteLine("1 begincidrange");
				sw.WriteLine("<0000> <" + (f.GlyphCount - 1).ToString("X4") + "> 0");
				sw.WriteLine("endcidrange");
				sw.WriteLine("endcmap CMapName currentdict /CMap defineresource pop");
				sw.WriteLine("end");
				sw.WriteLine("end");
				sw.WriteLine("%%EndResource");
				sw.WriteLine("%%EOF");
				// Flush writes out the buffered text, and rewinding lets the stream be copied from
				// its first byte.
				sw.Flush();
				sm.Seek(0, System.IO.SeekOrigin.Begin);
				w.BeginDictionary();
				w.CurrentDictionary.AddRawEntry("/Type", "/CMap");
				w.CurrentDictionary.AddRawEntry("/CMapName", "/TempCMap");
				w.CurrentDictionary.BeginDictionaryEntry("/CIDSystemInfo");
				w.CurrentDictionary.AddString("/Registry", "Adobe");
				w.CurrentDictionary.AddString("/Ordering", "Identity");
				w.CurrentDictionary.AddNumber("/Supplement", 0);
				w.CurrentDictionary.Close();
				w.CurrentDictionary.AddNumber("/WMode", 0);
				object o = new object();
				w.CurrentDictionary.AddReference("/Length", o);
				w.CurrentDictionary.Close();
				long v29 = w.WriteEmbeddedStream(sm, false, true);
				w.EndObject();

				w.BeginObject(o);
				w.AppendNumber(v29);
				w.EndObject();
			}
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Fills an already open simple-font dictionary; the caller begins and closes it and adds
		/// /Subtype. FirstChar and LastChar are the smallest and largest values below 256 that
		/// Encoding.MapToGlyph returns for glyphs 0 to GlyphCount - 1. If none is below 256, both
		/// end up 0 and a single width is written.
		/// </summary>
		private static void WriteSimpleFont(Dalronia.PDF.PdfContentWriter w, Font font, int charCount)
		{
			w.CurrentDictionary.AddRawEntry("/Type", "/Font");
			w.CurrentDictionary.AddRawEntry("/Name", '/' + (font.Kind == CidFontKind.TrueTypeFont ? font.PostScriptName : font.FontName));
			
			w.CurrentDictionary.AddRawEntry("/BaseFont", '/' + font.PostScriptName);

			
			int firstChar = int.MaxValue;
			int lastChar = 0;
		
			for (int i = 0; i < font.GlyphCount; ++i)
			{
                int idx2 = font.Encoding.MapToGlyph(i);
                if (idx2 < 256)
				{

					firstChar = System.Math.Min(firstChar, idx2);
					lastChar =  System.Math.Max(lastChar, idx2);
				}
			}
			if (firstChar == int.MaxValue)
			{
				firstChar = 0;
			}

			w.CurrentDictionary.AddNumber("/FirstChar", firstChar);
			w.CurrentDictionary.AddNumber("/LastChar", lastChar);

			w.CurrentDictionary.BeginArrayEntry("/Widths");

			int xMax = 0;
			double avgWidth = 0;
			// Each width is converted to 1000-unit glyph space: with UnitsPerEm 2048, a width of
			// 1024 becomes 500. The sum is divided by charCount, which both callers pass as 256,
			// not by the number of widths written.
			for (int i = firstChar; i <= lastChar; i++)
			{
				int g = font.Width(font.Encoding.GlyphIndexByCode(i));
				int v = g * 1000 / font.UnitsPerEm;
				xMax = System.Math.Max(xMax, v);
				avgWidth += v;
				w.CurrentArray.AddNumber(v);
			}
			avgWidth /= charCount;
			w.CurrentArray.Close();
			// The descriptor and ToUnicode are registered as indirect objects whose Save handlers
			// run when those objects are written; indf is reused for the second registration.
			FontDescriptor fd = new FontDescriptor(font, avgWidth, xMax);
			Dalronia.PDF.PDFIndirect indf = w.GetIndirect(fd);
			indf.Saving += FontDescriptor.Save;
			w.CurrentDictionary.AddReference("/FontDescriptor", fd);

			ToUnicode tu = new ToUnicode(font);
			indf = w.GetIndirect(tu);
			indf.Saving += ToUnicode.Save;
			w.CurrentDictionary.AddReference("/ToUnicode", tu);
		}

		/// <summary>
		/// Used for both the Type1Font and CompactFontFormatFont kinds; their descriptors differ in
		/// the font file key and the font file's /Subtype.
		/// </summary>
		private static void WriteType1Font(Font font, Dalronia.PDF.PdfContentWriter w)
		{
			w.BeginDictionary();

			WriteSimpleFont(w, font, 256);
			w.CurrentDictionary.AddRawEntry("/Subtype", "/Type1");

			w.CurrentDictionary.Close();
			w.EndObject();
		}

		/// <summary>
		/// Writes TrueType as a single-byte simple font. ToUnicode.Save and FontDescriptor.Save
		/// check the same UseAnsiEncoding setting to write matching data.
		/// </summary>
		private static void WriteAnsiTrueTypeFont(Font font, Dalronia.PDF.PdfContentWriter w)
		{
			w.BeginDictionary();

			WriteSimpleFont(w, font, 256);
			w.CurrentDictionary.AddRawEntry("/Subtype", "/TrueType");
			w.CurrentDictionary.AddRawEntry("/Encoding", "/WinAnsiEncoding");
			w.CurrentDictionary.Close();
			w.EndObject();
		}

		/// <summary>
		/// Writes /W and /DW into the open CIDFont dictionary, indexed by glyph, which equals the
		/// CID under /CIDToGIDMap /Identity. The default width is the most frequent one; on a tie,
		/// the value that reached that count first stays. Glyphs at the default are omitted, runs
		/// of three or more equal widths are written as "first last width", and others are grouped
		/// as "start [w ...]". Widths 600 500 500 500 700 600 600 600 600 give /W [1 3 500 4 [700]]
		/// and /DW 600.
		/// </summary>
		private static void WriteCidWidths(Font font, Dalronia.PDF.PdfContentWriter w, out double avgWidth, out int maxWidth)
		{
			avgWidth = 0; maxWidth = 0;

			int count = font.GlyphCount, i, v; ;
			int mostFrequentValue = 0, mostFrequentCount = 0;
			System.Collections.Generic.Dictionary<int, int> hash = new System.Collections.Generic.Dictionary<int, int>();
			System.Collections.Generic.List<int> widths = new System.Collections.Generic.List<int>();

			for (i = 0; i < count; ++i)
			{
				v = 1000 * font.Width(i) / font.UnitsPerEm;
				widths.Add(v);
				maxWidth = System.Math.Max(maxWidth, v);
				avgWidth += v;

				int count2 = 0;
				hash.TryGetValue(v, out count2);
				++count2;
				hash[v] = count2;

				if (count2 > mostFrequentCount)
				{
					mostFrequentCount = count2;
					mostFrequentValue = v;
				}
			}
			// With no glyphs, the average stays 0, /W is empty and /DW is 0.
			if (count != 0)
			{
				avgWidth /= count;
			}

			w.CurrentDictionary.BeginArrayEntry("/W");
			i = 0;

			bool hasStartedInterval = false;
			for (; i < count; i++)
			{
				if (widths[i] == mostFrequentValue)
				{
					if (hasStartedInterval)
					{
						w.CurrentArray.Close();
						hasStartedInterval = false;
					}
				}
				else if (i < count - 2 &&
					widths[i + 1] == widths[i] &&
					widths[i + 2] == widths[i])
				{
					if (hasStartedInterval)
					{
						w.CurrentArray.Close();
						hasStartedInterval = false;
					}

					// A run needs this glyph and the next two to share a width. The inner scan
					// then moves i to the run's last glyph, so the outer loop continues after it.
					w.CurrentArray.AddNumber(i);
					for (; i + 1 < widths.Count && widths[i + 1] == widths[i]; ++i) ;
					w.CurrentArray.AddNumber(i);
					w.CurrentArray.AddNumber(widths[i]);
				}
				else
				{
					// Consecutive glyphs outside runs and the default share one bracketed array
					// opened at the first of them. It is closed at the next default width or run,
					// or after the loop.
					if (hasStartedInterval == false)
					{
						hasStartedInterval = true;
						w.CurrentArray.AddNumber(i);
						w.CurrentArray.BeginNestedArray();
					}
					w.CurrentArray.AddNumber(widths[i]);
				}
			}
			if (hasStartedInterval)
			{
				w.CurrentArray.Close();
			}
			w.CurrentArray.Close();
			w.CurrentDictionary.AddNumber("/DW", mostFrequentValue);
		}

		/// <summary>
		/// Builds a Type0 font whose single descendant is a CIDFont dictionary inside
		/// /DescendantFonts. The Close calls follow that nesting: CIDSystemInfo, then the
		/// descendant dictionary, then the array, and finally the Type0 dictionary, which takes
		/// /ToUnicode.
		/// </summary>
		private static void WriteType0Font(Font font, Dalronia.PDF.PdfContentWriter w)
		{
			w.BeginDictionary();
			w.CurrentDictionary.AddRawEntry("/Type", "/Font");
			w.CurrentDictionary.AddRawEntry("/Subtype", "/Type0");

			// The embedded identity CMap is used only when both fonts and CMaps are embedded.
			// Otherwise the predefined Identity-H name gives the same two-byte code-to-CID
			// identity mapping.
			if (w.outputSettings.EmbedFonts && w.outputSettings.EmbedCMAP)
			{
				IdentityCMap glyph_map = new IdentityCMap(font);
				Dalronia.PDF.PDFIndirect indf1 = w.GetIndirect(glyph_map);

				indf1.Saving += IdentityCMap.Save;

				w.CurrentDictionary.AddReference("/Encoding", glyph_map);
			}
			else //if Identity-H
			{
				w.CurrentDictionary.AddRawEntry("/Encoding", "/Identity-H");
			}
			w.CurrentDictionary.AddRawEntry("/BaseFont", '/' + font.PostScriptName);

			w.CurrentDictionary.BeginArrayEntry("/DescendantFonts");
			w.CurrentArray.BeginDictionary();

			w.CurrentDictionary.AddRawEntry("/Type", "/Font");

			// CFF-based OpenType fonts become CIDFontType0; every other kind reaching here becomes
			// CIDFontType2.
			string descendantFontName = "/CIDFontType2";

			if (font.Kind == CidFontKind.OpenTypeCffFont)
				descendantFontName = "/CIDFontType0";

			w.CurrentDictionary.AddRawEntry("/Subtype", descendantFontName);
			w.CurrentDictionary.AddRawEntry("/BaseFont", '/' + font.PostScriptName);

			w.CurrentDictionary.BeginDictionaryEntry("/CIDSystemInfo");
			w.CurrentDictionary.AddString("/Registry", "Adobe");
			w.CurrentDictionary.AddString("/Ordering", "Identity");
			w.CurrentDictionary.AddNumber("/Supplement", 0);
			w.CurrentDictionary.Close();



			int xMax;
			double avgWidth;
			// Called while the descendant dictionary is current, so /W and /DW land in it.
			WriteCidWidths(font, w, out avgWidth, out xMax);

			w.CurrentDictionary.AddRawEntry("/CIDToGIDMap", "/Identity");

			FontDescriptor fd = new FontDescriptor(font, avgWidth, xMax);
			Dalronia.PDF.PDFIndirect indf = w.GetIndirect(fd);
			indf.Saving += FontDescriptor.Save;
			w.CurrentDictionary.AddReference("/FontDescriptor", fd);
			w.CurrentDictionary.Close();

			w.CurrentArray.Close();
			
			ToUnicode tu = new ToUnicode(font);
			indf = w.GetIndirect(tu);
			indf.Saving += ToUnicode.Save;
			w.CurrentDictionary.AddReference("/ToUnicode", tu);
			w.CurrentDictionary.Close();
			w.EndObject();
		}
		#endregion
		/// <summary>
		/// Writes the font dictionary of the given font.
		/// </summary>
		/// <param name="font"></param>
		/// <param name="w"></param>
		public static void WriteFont(Font font, Dalronia.PDF.PdfContentWriter w)
		{
			{
			
			// A SyntheticFont is replaced by its Parent before the switch, so the parent's kind
			// and data are written.
			SyntheticFont t2File = font as SyntheticFont;
			if (t2File != null)
			{
				font = t2File.Parent;
			}
			}
			// Type3, None and any unlisted kind write nothing, not even an empty dictionary.
			switch (font.Kind)
			{
				case CidFontKind.Type1Font:
				case CidFontKind.CompactFontFormatFont:
					WriteType1Font(font, w);
					break;
				case CidFontKind.TrueTypeFont:
					// ToUnicode.Save and FontDescriptor.Save read this setting again, so it must
					// not change between writing this dictionary and saving those objects.
					if (w.outputSettings.UseAnsiEncoding)
					{
						WriteAnsiTrueTypeFont(font, w);
					}
					else
					{
						WriteType0Font(font, w);
					}
					break;
				case CidFontKind.CIDFontType2:
				case CidFontKind.FontCollectionReader:
					WriteType0Font(font, w);
					break;
				case CidFontKind.OpenTypeCffFont:
					WriteType0Font(font, w);
					break;
				case CidFontKind.Type3Font:
				case CidFontKind.None:
					break;
				default: break;
			}
		}
	}
}
