/*
 * Maps glyph indices to codes, either from a predefined table chosen by format 0, 1 or 2 or from a
 * custom table parsed from the stream at offset (format -1). Nothing is read until the first
 * GetCode, GetGlyph, Save or Reorder call runs Load. Add fills both the gid array and a reverse
 * dictionary, so lookups in either direction cost one index or hash. Reorder rebuilds both for a
 * new glyph order and turns the table into a custom one, so that Save writes it out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Dalronia.Fonts {
	class CharsetTable {
		private bool loaded = false;
		private Stream stream;
		private int offset;
		private int format = -1;
		private int[] charset;
		private int glyphCount;
		/// <summary>
		/// Reverse of charset. When two glyphs share a code, the later Add wins.
		/// </summary>
		private Dictionary<int, int> gidsByCidCache = new Dictionary<int, int>();

		public CharsetTable(int format, int glyphCount) {
			this.glyphCount = glyphCount;
			charset = new int[glyphCount];
			this.format = format;
		}

		public CharsetTable(Stream stream, int offset, int glyphCount) {
			charset = new int[glyphCount];
			this.glyphCount = glyphCount;
			this.offset = offset;
			this.stream = stream;
			loaded = false;
		}

		#region Loading formats
		private void Add(int gid, int cid) {
			charset[gid] = cid;
			gidsByCidCache[cid] = gid;
		}

		private void LoadPredefined() {
			int length;
			switch (format) {
				case 0:
					// Glyph i maps to code i for the first min(glyphCount, count) glyphs. Later
					// glyphs keep code 0 and get no reverse entry.
					length = Math.Min(glyphCount, StandardEncodings.ISOAdobeCharsetCount);
					for (int i = 0; i < length; i++)
						Add(i, i);
					break;
				case 1:
					length = Math.Min(glyphCount, StandardEncodings.ExpertCharset.Length);
					for (int i = 0; i < length; i++)
						Add(i, StandardEncodings.ExpertCharset[i]);
					break;
				case 2:
					length = Math.Min(glyphCount, StandardEncodings.ExpertSubsetCharset.Length);
					for (int i = 0; i < length; i++)
						Add(i, StandardEncodings.ExpertSubsetCharset[i]);
					break;
				default:
					throw new Exception("Incorrect Charset Format");
			}
		}

		/// <summary>
		/// loads of a custom charset table.
		/// </summary>
		private void LoadCustom() {
			stream.Seek(offset, SeekOrigin.Begin);
			int fmt = stream.ReadByte();
			// Glyph 0 is always code 0, so the stored table lists only glyphs 1 to glyphCount-1.
			Add(0, 0);
			switch (fmt) {
				case 0: {
						byte[] data = new byte[(glyphCount - 1) * 2];
						stream.Read(data, 0, (glyphCount - 1) * 2);
						for (int i = 1; i < glyphCount; i++) {
							Add(i, (int)BigEndianReader.ReadUInt16(data, (i - 1) * 2));
						}
					}
					break;
				case 1:
				case 2: {
						int pos = 1;
						// Range records are 3 bytes for format 1 (16-bit first code, 8-bit count)
						// and 4 bytes for format 2 (16-bit count). Example: with glyphCount 5, a
						// record with first 10 and nLeft 2 gives glyphs 1, 2 and 3 the codes 10,
						// 11 and 12, and pos becomes 4 for the next record. The pos + i check
						// clips a range that runs past the last glyph.
						int len = 2 + fmt;
						byte[] data = new byte[len];
						do {
							stream.Read(data, 0, len);
							int first = (int)BigEndianReader.ReadUInt16(data);
							int nleft;
							if (fmt == 1) {
								nleft = data[2];
							} else {
								nleft = (int)BigEndianReader.ReadUInt16(data, 2);
							}
							for (int i = 0; i < nleft + 1 && pos + i < glyphCount; i++)
								Add(pos + i, first + i);
							pos += nleft + 1;
						} while (pos < glyphCount);
					}
					break;
				default:
					throw new Exception("Incorrect Charset Format");
			}
		}

		private void Load() {
			if (loaded)
				return;

			// A value of -1 selects parsing the stream. Any other value must be 0, 1 or 2, or
			// LoadPredefined throws.
			if (format != -1)
				LoadPredefined();
			else
				LoadCustom();
			loaded = true;
		}
		#endregion

		/// <returns>return 0 if the glyph is not exist in the table</returns>
		public int GetCode(int gid) {
			Load();
			// Indices at or past glyphCount give 0, the same result as a glyph mapped to code 0.
			if (gid >= glyphCount)
				return 0;
			return charset[gid];
		}
		public int GetGlyph(int cid) {
			Load();
			if (gidsByCidCache.ContainsKey(cid))
				return gidsByCidCache[cid];
			return 0;
		}
		public int GlyphCount { get { return glyphCount; } }
		public int Format { get { return format; } }

		public void Save(Stream stream) {
			Load();
			// Predefined formats write nothing. Custom tables are always written as format 0: a
			// zero byte, then a 16-bit code for each glyph from 1 on.
			if (format != -1)
				return;

			stream.WriteByte(0);
			for (int i = 1; i < glyphCount; i++)
				BigEndianWriter.WriteUInt16(stream, (uint)charset[i]);
		}

		/// <summary>
		/// gidmap[newGid] is the old glyph index, and each entry must be below the old glyphCount.
		/// Repeated old indices are allowed and copy the same code.
		/// </summary>
		public void Reorder(List<int> gidmap) {
			Load();

			format = -1;
			glyphCount = gidmap.Count;
			int[] newcharset = new int[glyphCount];
			gidsByCidCache = new Dictionary<int, int>();

			for (int i = 0; i < gidmap.Count; i++) {
				int new_gid = i;
				int old_gid = gidmap[new_gid];
				int cid = charset[old_gid];
				newcharset[new_gid] = cid;
				gidsByCidCache[cid] = new_gid;
			}
			charset = newcharset;
		}
	}
}
