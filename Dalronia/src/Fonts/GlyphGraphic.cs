/*
 * Base of the glyph outlines. Create reads a glyph's signed contour count and picks an empty,
 * simple or composite glyph. The stream constructor reads the bounding box and records the
 * position where the subclass's deferred Load resumes.
 */
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dalronia.Fonts
{
	abstract class GlyphGraphic
	{
		protected Stream stream;
		protected bool IsLoaded;
		protected int StartOffset;
		protected GlyphGraphic() { }

		public abstract void Save(Stream stream);
		public abstract void Load();
		public abstract bool IsEmpty { get; }


		protected Rectangle Box = new Rectangle();

		protected GlyphGraphic(Stream stream)
		{
			// The last two values are edge coordinates and are turned into width and height; e.g.
			// 10, 0, 60, 700 gives X 10, Y 0, width 50, height 700.
			Box.X = BigEndianReader.ReadInt16(stream);
			Box.Y = BigEndianReader.ReadInt16(stream);
			Box.Width = BigEndianReader.ReadInt16(stream) - Box.X;
			Box.Height = BigEndianReader.ReadInt16(stream) - Box.Y;
			this.stream = stream;
			StartOffset = (int)stream.Position;
		}

		public static GlyphGraphic Create(Stream stream, GlyphTable glyphTable)
		{
			// A null stream, a zero-length stream and a zero contour count all give the same empty
			// SimpleGlyph; a negative count means a composite.
			if (stream == null)
				return new SimpleGlyph();

			if (stream.Length <= 0)
				return new SimpleGlyph();

			int contourCount = BigEndianReader.ReadInt16(stream);

			if (contourCount == 0)
				return new SimpleGlyph();

			if (contourCount > 0)
			{
				return new SimpleGlyph(stream, contourCount);
			}
			else
			{
				return new CompositeGlyph(stream, glyphTable);
			}
		}

		public abstract void Draw(GlyphOutline outline);
		internal abstract void Draw(GlyphOutline outline, Matrix matrix);

		public Rectangle BBox { get { return Box; } }
		public int Left { get { return Box.Left; } }
		public int Top { get { return Box.Top; } }
		public int Right { get { return Box.Right; } }
		public int Bottom { get { return Box.Bottom; } }
	}
}
