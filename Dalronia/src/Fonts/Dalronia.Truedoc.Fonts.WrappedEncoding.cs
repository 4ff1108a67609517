/*
 * Treats character codes and glyph indexes as the same number, so GlyphIndexByCode and MapToGlyph
 * return their argument. Glyph names come from the post table, and IsEmpty is true when none was
 * given.
 */
namespace Dalronia.Fonts
{
	internal class WrappedEncoding : Encoding
	{
		public WrappedEncoding(PostTable postTable, int glyphCount)
		{
			this.postTable = postTable;
			this.glyphCount = glyphCount;
		}

		public override string GetName(int glyph)
		{
			return postTable.GetName(glyph);
		}

		public override int GlyphIndexByName(string name)
		{
			return postTable.GetGlyphIndex(name);
		}

		public override int GlyphIndexByCode(int code)
		{
			return code;
		}

		public override int MapToGlyph(int glyph)
		{
			return glyph;
		}

		public bool IsEmpty
		{
			get
			{
				return postTable == null;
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

		private int glyphCount;
	}
}
