/*
 * Base for the cmap subtables: it keeps two maps, code to glyph and glyph to code, which
 * subclasses fill through Add from their Load. Create peeks at the subtable header to pick the
 * subclass. Subtables read from a stream load lazily on first lookup, while ones built without a
 * stream start as loaded. Remap renumbers glyphs after a subset or reorder, and CompareTo sorts
 * subtables by platform, then encoding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalronia.Collections;


namespace Dalronia.Fonts
{
	abstract class CmapSubtable : IComparable<CmapSubtable>
	{
		protected Stream stream;
		protected int platformId;
		protected int encodingId;
		protected int offset;
		protected bool loaded;
		protected int language;
		
		public abstract StreamKind Format { get; }
		public abstract void Save(Stream stream);
		public abstract void Load();

		#region Fields
		/// <summary>
		/// Each code maps to one glyph and each glyph to one code. Adding a pair overwrites earlier
		/// entries for the same code or glyph, so a glyph reached by several codes reports the last
		/// one added.
		/// </summary>
		protected IntDictionary<int> codeToGlyph = new IntDictionary<int>();
		protected IntDictionary<int> glyphToCode = new IntDictionary<int>();
		#endregion

		#region Constructors
		public CmapSubtable(int platformId, int encodingId)
		{
			this.platformId = platformId;
			this.encodingId = encodingId;
			// There is nothing to read, so the Load methods shown return at once and the maps
			// start empty.
			loaded = true; // for new font
		}
		public CmapSubtable(Stream stream, int platformId, int encodingId, int offset)
		{
			this.stream = stream;
			this.platformId = platformId;
			this.encodingId = encodingId;
			this.offset = offset;
		}
		#endregion

		public void Add(int glyph, int code) {
			codeToGlyph.Set(code, glyph);
			glyphToCode.Set(glyph, code);
		}

		#region Factory
		public static CmapSubtable Create(Stream stream, int platformId, int encodingId, int offset)
		{
			// Reads four bytes from the current stream position, which advances it. The subclass
			// Load methods seek to offset themselves.
			byte[] data = new byte[4];
			stream.Read(data, 0, 4);
			int fmt = (int)BigEndianReader.ReadUInt16(data);
			double dfmt;
			switch (fmt)
			{
				case 0x0000:
					return new ByteCmapSubtable(stream, platformId, encodingId, offset);
				case 0x0002:
					return new HighByteCmapSubtable(stream, platformId, encodingId, offset);
				case 0x0004:
					return new CmapFormat4Subtable(stream, platformId, encodingId, offset);
				case 0x0006:
					return new CmapFormat6Subtable(stream, platformId, encodingId, offset);
				default:
					// Formats not matched as a 16-bit value are reread from the same four bytes as
					// a fixed-point number and checked against 8.0, 10.0, 12.0 and 14.0. Anything
					// else throws.
					dfmt = BigEndianReader.ReadFixed(data);
					if (dfmt == 8.0)
						return new EmptyCmapSubtableA(stream, platformId, encodingId, offset);
					if (dfmt == 10.0)
						return new EmptyCmapSubtableB(stream, platformId, encodingId, offset);
					if (dfmt == 12.0)
						return new EmptyCmapSubtableC(stream, platformId, encodingId, offset);
					if (dfmt == 14.0)
						return new EmptyCmapSubtableD(stream, platformId, encodingId, offset);
					throw new Exception("Unknown CMAP subtable format");
			}
		}
		#endregion

		
		public virtual bool IsUnicode { get { return true; } }
		public int PlatformId { get { return platformId; } }
		public int EncodingId { get { return encodingId; } }
		public int Language { get { return language; } }
		public IntDictionary<int> CodeToGlyphMap
		{
			get
			{
				Load();
				return codeToGlyph;
			}
		}

		#region ICMAP
		public int GetGlyph(int code)
		{
			Load();
			int glyph;
			// Unmapped codes return glyph 0.
			if (!codeToGlyph.TryGetValue(code, out glyph))
				return 0;
			return glyph;
		}

		public int GetCode(int glyph)
		{
			Load();
			int code;
			if (!glyphToCode.TryGetValue(glyph, out code))
				return 0;
			return code;
		}

		/// <summary>
		/// Scans the whole code map, so cost grows with the number of codes. The result is empty
		/// when no code maps to the glyph.
		/// </summary>
		public List<int> GetCodes(int glyph)
		{
			Load();
			List<int> ret = new List<int>();
			foreach (KeyValuePair<int, int> kv in codeToGlyph)
			{
				if (kv.Value == glyph)
					ret.Add(kv.Key);
			}
			return ret;
		}
		#endregion


		/// <summary>
		/// gidmap[oldGid] gives the new glyph index, or -1 to drop every mapping for that glyph.
		/// Every mapped glyph must be a valid index into gidmap. Both maps are rebuilt before being
		/// swapped in, and code 0 to glyph 0 is then restored in case it was dropped.
		/// </summary>
		public void Remap(List<int> gidmap)
		{
			Load();
			IntDictionary<int> ndirect = new IntDictionary<int>();
			IntDictionary<int> nreverse = new IntDictionary<int>();
			foreach (KeyValuePair<int, int> map in codeToGlyph)
			{
				int new_gid = gidmap[map.Value];
				if (new_gid == -1) continue;
				ndirect.Set(map.Key, new_gid);
			}
			foreach (KeyValuePair<int, int> map in glyphToCode)
			{
				int new_gid = gidmap[map.Key];
				if (new_gid == -1) continue;
				nreverse.Set(new_gid, map.Value);
			}
			glyphToCode = nreverse;
			codeToGlyph = ndirect;
			Add(0, 0);//zero glyph
		}

		#region IComparable<CmapSubtable> members
		public int CompareTo(CmapSubtable other)
		{
			// Subtraction gives the ordering sign: platform first, then encoding, with equal pairs
			// comparing as 0.
			if (platformId != other.PlatformId)
				return platformId - other.PlatformId;
			return encodingId - other.EncodingId;
		}
		#endregion
	}
}
