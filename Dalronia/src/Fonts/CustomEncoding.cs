/*
 * Maps glyph indices to single-byte character codes and back for a font, using the charset to turn
 * name string ids into glyphs. The mapping comes either from a standard 256-code table (format 0
 * or 1) or from an encoding record parsed from the start of the stream (format -1), and is built
 * on the first call that needs it. Add keeps only the first code seen for each glyph, which
 * decides the outcome when several codes point at one glyph. Names go through the font's string
 * table in both directions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Dalronia.Fonts {
	class CustomEncoding : Encoding {
		private bool loaded = false;
		private CharsetTable sec_charset;
		private Stream stream;
		private int[] gidToCidCache;
		private int glyphCount;
		/// <summary>
		/// Marks glyphs that already have a code. Add skips these and any out-of-range index.
		/// </summary>
		private bool[] used;
		private CffFont font;
		private int format = -1;

		private Dictionary<int, int> cidToGidCache = new Dictionary<int, int>();

		public CustomEncoding(CharsetTable sec_charset, int format, CffFont font) {
			this.font = font;
			this.format = format;
			this.sec_charset = sec_charset;
			used = new bool[sec_charset.GlyphCount];
			init();
		}

		public CustomEncoding(CharsetTable sec_charset, Stream stream, CffFont font) {
			this.font = font;
			this.stream = stream;
			this.sec_charset = sec_charset;
			used = new bool[sec_charset.GlyphCount];
			init();
		}

		private void init() {
			glyphCount = sec_charset.GlyphCount;
			gidToCidCache = new int[glyphCount];
		}

		private void Add(int gid, int cid) {
			if (gid < 0 || gid >= used.Length || used[gid]) return;
			gidToCidCache[gid] = cid;
			cidToGidCache[cid] = gid;
			used[gid] = true;
		}

		#region load formats
		private void LoadPredefined() {
			switch (format) {
				case 0:
					for (int i = 0; i < 256; i++) {
						// Each code looks up a standard id and finds its glyph through the
						// charset. Codes with no glyph resolve to glyph 0, which only the first
						// such code keeps.
						Add(sec_charset.GetGlyph(StandardEncodings.StandardEncoding[i]), i);
					}
					return;
				case 1:
					for (int i = 0; i < 256; i++)
						Add(sec_charset.GetGlyph(StandardEncodings.ExpertEncoding[i]), i);
					return;
				default:
					throw new Exception("Incorrect Encoding Format");
			}
		}

		private void LoadCustom() {
			stream.Seek(0, SeekOrigin.Begin);
			int format = stream.ReadByte();
			// The high bit flags a supplement list after the main records, and the low seven bits
			// pick the layout. Example: 0x81 gives supplement true and layout 1.
			bool supplement = (format & 0x80) != 0;
			int encofmt = format & 0x7f;

			Add(0, 0); //notdef-glyph

			int nCodes;
			byte[] data;
			byte enc;
			int sid;
			int gid;


			switch (encofmt) {
				case 0: {
						nCodes = stream.ReadByte();
						data = new byte[nCodes];
						stream.Read(data, 0, nCodes);
						for (int i = 0; i < nCodes; i++) {
							// Layout 0 gives glyph i+1 the i-th code byte.
							Add(i + 1, data[i]);
						}
					}
					break;
				case 1: {
						int pos = 1;
						int nRanges = stream.ReadByte();
						data = new byte[nRanges * 2];
						stream.Read(data, 0, nRanges * 2);
						for (int i = 0; i < nRanges; i++) {
							// Each range is a first-code byte and a count-minus-one byte, assigned
							// to consecutive glyphs from 1 on. Example: ranges (65, 2) and (97, 0)
							// give glyphs 1, 2 and 3 the codes 65, 66 and 67, and glyph 4 the code
							// 97.
							for (int j = 0; j < data[i * 2 + 1] + 1; j++) {
								Add(pos, data[i * 2] + j);
								pos++;
							}
						}
					}
					break;
				default:
					throw new Exception("Incorrect Encoding Format");
			}

			//supplements
			if (supplement) {
				nCodes = stream.ReadByte();
				data = new byte[3 * nCodes];
				stream.Read(data, 0, 3 * nCodes);

				for (int i = 0; i < nCodes; i++) {
					enc = data[i * 3 + 0];
					// Each supplement is three bytes: a code, then a 16-bit id resolved to a glyph
					// through the charset. A glyph that already has a code keeps it.
					sid = (int)BigEndianReader.ReadUInt16(data, i * 3 + 1);
					gid = sec_charset.GetGlyph(sid);
					Add(gid, enc);
				}
			}
		}

		private void Load() {
			if (loaded)
				return;

			if (format != -1)
				LoadPredefined();
			else
				LoadCustom();
			loaded = true;
		}
		#endregion

		#region Encoding abstract class impmementation
		/// <summary>
		/// Returns the code stored for the glyph index, or 0 past glyphCount or for a glyph never
		/// given a code.
		/// </summary>
		public override int MapToGlyph(int gidid) {
			Load();
			if (gidid >= glyphCount)
				return 0;
			return gidToCidCache[gidid];
		}

		public override int GlyphIndexByCode(int charcode) {
			Load();
			if (cidToGidCache.ContainsKey(charcode))
				return cidToGidCache[charcode];
			return 0;
		}

		/// <summary>
		/// Goes from name to string index through the font, then from index to glyph through the
		/// charset. The charset gives 0 for unknown ids.
		/// </summary>
		public override int GlyphIndexByName(string name) {
			Load();
			return sec_charset.GetGlyph(font.FindStringIndex(name));
		}

		public override string GetName(int gidid) {
			Load();
			return font.GetString(sec_charset.GetCode(gidid));
		}

		public string GetNameForCode(int charcode) {
			Load();
			return GetName(GlyphIndexByCode(charcode));
		}

		public int GetCode(string name) {
			Load();
			return MapToGlyph(GlyphIndexByName(name));
		}

		#endregion

		public int Format { get { return format; } }
		public override int GlyphCount { get { return glyphCount; } }

		public void Save(Stream stream) {
			Load();
			stream.WriteByte(0);
			// Always writes layout 0 with one code byte per glyph from 1 on, capped at 255 glyphs.
			// With 300 glyphs, glyphs 1 to 255 are written and the rest are left out.
			int nCodes = Math.Min(glyphCount - 1, 255);
			stream.WriteByte((byte)nCodes);
			for (int i = 1; i <= nCodes; i++)
				stream.WriteByte((byte)gidToCidCache[i]);
		}

		/// <summary>
		/// gidmap[newGid] is the old glyph index. Codes follow their glyphs, and the encoding
		/// becomes custom so that Save writes it.
		/// </summary>
		public void Reorder(List<int> gidmap) {
			Load();

			format = -1;
			glyphCount = gidmap.Count;
			used = new bool[gidmap.Count];
			cidToGidCache = new Dictionary<int, int>();
			int[] newgidToCidCache = new int[glyphCount];

			for (int i = 0; i < gidmap.Count; i++) {
				int new_gid = i;
				int old_gid = gidmap[new_gid];
				int cid = gidToCidCache[old_gid];
				if (!used[new_gid]) {
					newgidToCidCache[new_gid] = cid;
					cidToGidCache[cid] = new_gid;
					used[new_gid] = true;
				}
			}

			gidToCidCache = newgidToCidCache;
		}
	}
}
