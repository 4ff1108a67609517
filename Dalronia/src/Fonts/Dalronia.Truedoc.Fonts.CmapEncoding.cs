/*
 * Maps between character codes, glyph indexes and glyph names by consulting cmap subtables in a
 * fixed order of (platform, encoding) pairs. The post table supplies names, and an optional
 * CustomEncoding set through SetFallbackCmap acts as an extra source. Name lookups ask the
 * fallback first and the post table second, while code lookups ask the subtables first and the
 * fallback last. CodePoints builds one code per glyph index on first read and caches it.
 */
using System.Collections.Generic;

namespace Dalronia.Fonts
{
	internal class CmapEncoding : Encoding
	{
		public CmapEncoding(PostTable postTable, CmapTable cmapTable, int glyphCount)
		{
			this.cmapTable = cmapTable;
			this.postTable = postTable;
			this.glyphCount = glyphCount;
		}

		public void SetFallbackCmap(CustomEncoding fallbackCmap)
		{
			this.fallbackCmap = fallbackCmap;
		}

		/// <summary>
		/// A 0 from the fallback passes the name on to the post table.
		/// </summary>
		public override int GlyphIndexByName(string name)
		{
			int glyph = 0;
			if (fallbackCmap != null)
			{
				glyph = fallbackCmap.GlyphIndexByName(name);
			}
			if (glyph == 0)
			{
				glyph = postTable.GetGlyphIndex(name);
			}
			return glyph;
		}

		/// <summary>
		/// A null or empty name from the fallback passes the glyph on to the post table.
		/// </summary>
		public override string GetName(int glyph)
		{
			string text = null;
			if (fallbackCmap != null)
			{
				text = fallbackCmap.GetName(glyph);
			}
			if (string.IsNullOrEmpty(text))
			{
				text = postTable.GetName(glyph);
			}
			return text;
		}

		/// <summary>
		/// Tries subtables (3,4), (3,1), (3,0) and (1,0) in turn and returns the first non-zero
		/// glyph; the fallback is asked only when all of them give 0.
		/// </summary>
		public override int GlyphIndexByCode(int code)
		{
			int glyph = 0;
			CmapSubtable big5Subtable = cmapTable.GetSubtable(3, 4);
			if (big5Subtable != null)
			{
				// The code is cast to a single char and encoded with code page 950. A two-byte
				// result such as 0xA4, 0x40 is packed high byte first into 0xA440, and a one-byte
				// result is used unchanged.
				System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(950);
				byte[] bytes = encoding.GetBytes(new char[] { (char)code });
				glyph = big5Subtable.GetGlyph((int)(bytes.Length > 1 ? (uint)bytes[0] << 8 | bytes[1] : bytes[0]));
			}
			if (glyph != 0)
			{
				return glyph;
			}
			CmapSubtable unicodeSubtable = cmapTable.GetSubtable(3, 1);
			if (unicodeSubtable != null)
			{
				glyph = unicodeSubtable.GetGlyph(code);
			}
			if (glyph != 0)
			{
				return glyph;
			}
			CmapSubtable symbolSubtable = cmapTable.GetSubtable(3, 0);
			if (symbolSubtable != null)
			{
				glyph = symbolSubtable.GetGlyph(code);
			}
			if (glyph != 0)
			{
				return glyph;
			}
			CmapSubtable macSubtable = cmapTable.GetSubtable(1, 0);
			if (macSubtable != null)
			{
				glyph = macSubtable.GetGlyph(code);
			}
			if (glyph == 0 && fallbackCmap != null)
			{
				return fallbackCmap.GlyphIndexByCode(code);
			}
			return glyph;
		}

		/// <summary>
		/// Maps a glyph index back to a character code, trying (3,1), (3,0), (1,0) and then the
		/// fallback, and gives 0 when none has one.
		/// </summary>
		public override int MapToGlyph(int glyph)
		{
			int code = 0;
			CmapSubtable unicodeSubtable = cmapTable.GetSubtable(3, 1);
			if (unicodeSubtable != null)
			{
				code = unicodeSubtable.GetCode(glyph);
			}
			if (code != 0)
			{
				return code;
			}
			CmapSubtable symbolSubtable = cmapTable.GetSubtable(3, 0);
			if (symbolSubtable != null)
			{
				code = symbolSubtable.GetCode(glyph);
			}
			if (code != 0)
			{
				return code;
			}
			CmapSubtable macSubtable = cmapTable.GetSubtable(1, 0);
			if (macSubtable != null)
			{
				code = macSubtable.GetCode(glyph);
			}
			if (code != 0)
			{
				return code;
			}
			if (fallbackCmap != null)
			{
				return fallbackCmap.MapToGlyph(glyph);
			}
			return code;
		}

		/// <summary>
		/// With a (3,0) subtable, its codes are joined by those of (1,0). Otherwise (3,1), (1,0)
		/// and the fallback are tried in turn and the first non-empty list wins. An empty outcome
		/// in either branch goes to the base implementation.
		/// </summary>
		public override List<int> GetGlyphIndexes(int glyph)
		{
			if (HasSymbolicEncoding())
			{
				List<int> list = cmapTable.GetSubtable(3, 0).GetCodes(glyph);
				CmapSubtable macSubtable = cmapTable.GetSubtable(1, 0);
				if (macSubtable != null)
				{
					list.AddRange(macSubtable.GetCodes(glyph));
				}
				if (list.Count != 0)
				{
					return list;
				}
			}
			else
			{
				List<int> list = null;
				CmapSubtable unicodeSubtable = cmapTable.GetSubtable(3, 1);
				if (unicodeSubtable != null)
				{
					list = unicodeSubtable.GetCodes(glyph);
					if (list.Count != 0)
					{
						return list;
					}
				}
				CmapSubtable macSubtable = cmapTable.GetSubtable(1, 0);
				if (macSubtable != null)
				{
					list = macSubtable.GetCodes(glyph);
					if (list.Count != 0)
					{
						return list;
					}
				}
				if (fallbackCmap != null)
				{
					list = fallbackCmap.GetGlyphIndexes(glyph);
					if (list.Count != 0)
					{
						return list;
					}
				}
			}
			return base.GetGlyphIndexes(glyph);
		}

		public override bool HasSymbolicEncoding()
		{
			return !(cmapTable.GetSubtable(3, 0) == null);
		}

		public List<CmapSubtable> GetCmapSubtables()
		{
			return cmapTable.Subtables;
		}

		/// <summary>
		/// Each glyph index from 0 to glyphCount - 1 adds exactly one entry, so a list position is
		/// a glyph index. The entry is the (3,1) code, else the (3,0) code, else the Unicode value
		/// from the glyph name, else the (1,0) code, which may be 0.
		/// </summary>
		public override List<int> CodePoints
		{
			get
			{
				if (codePoints != null)
				{
					return codePoints;
				}
				codePoints = new List<int>();
				CmapSubtable unicodeSubtable = cmapTable.GetSubtable(3, 1);
				CmapSubtable symbolSubtable = cmapTable.GetSubtable(3, 0);
				CmapSubtable macSubtable = cmapTable.GetSubtable(1, 0);
				for (int i = 0; i < glyphCount; i++)
				{
					int code = 0;
					if (unicodeSubtable != null)
					{
						code = unicodeSubtable.GetCode(i);
					}
					if (code != 0)
					{
						codePoints.Add(code);
					}
					else
					{
						if (symbolSubtable != null)
						{
							code = symbolSubtable.GetCode(i);
							// GetCode is retried with the index plus 61440, 61696 and 61952 in
							// turn.
							if (code == 0)
							{
								code = symbolSubtable.GetCode(i + 61440);
							}
							if (code == 0)
							{
								code = symbolSubtable.GetCode(i + 61696);
							}
							if (code == 0)
							{
								code = symbolSubtable.GetCode(i + 61952);
							}
						}
						if (code != 0)
						{
							codePoints.Add(code);
						}
						else
						{
							code = GlyphNameHashing.GetUnicode(GetName(i));
							if (code != 0)
							{
								codePoints.Add(code);
							}
							else if (macSubtable != null)
							{
								codePoints.Add(macSubtable.GetCode(i));
							}
							else
							{
								codePoints.Add(0);
							}
						}
					}
				}
				return codePoints;
			}
		}

		public override int GlyphCount
		{
			get
			{
				return glyphCount;
			}
		}

		private PostTable postTable;

		private CmapTable cmapTable;

		private int glyphCount;

		private List<int> codePoints;

		private CustomEncoding fallbackCmap;
	}
}
