/*
 * Caches a glyph's bounding box, advance width and height from its font, each divided by units per
 * em so they are fractions of an em. Width and edge queries choose a value by side or orientation.
 */
namespace Dalronia.Fonts
{
	using System;

	internal class GlyphMetrics
	{
		internal Font font;
		internal int glyphIndex;
		private Thickness bbox;
		private double height;
		private double width;
		private int userTag = -1;
		
		public GlyphMetrics(Font font, int glyphIndex)
		{
			this.font = font;
			double unitsPerEm = font.UnitsPerEm;
			this.glyphIndex = glyphIndex;
			var rect = font.BBox(glyphIndex);
			// Left and top are negated while right and bottom keep their sign; at 1000 units per
			// em, a left of -50 becomes 0.05.
			this.bbox = new Thickness(-rect.Left / unitsPerEm, -rect.Top / unitsPerEm, rect.Right / unitsPerEm, rect.Bottom / unitsPerEm);
			width = (double)font.Width(glyphIndex) / unitsPerEm;
			height = bbox.GetSpan(Side.Top) + (double)font.ObjectNumber / unitsPerEm;
		}
		
		public Font Font
		{
			get
			{
				return font;
			}
			internal set
			{
				font = value;
			}
		}

		public Thickness BBox
		{
			get
			{
				return bbox;
			}
		}
		
		public double Width(WritingOrientation orientation)
		{
			return	Width(orientation.End);
		}

		/// <summary>
		/// Horizontal sides give the advance width and vertical sides the height; any other value
		/// throws ArgumentException.
		/// </summary>
		public double Width(Side side)
		{
			switch (side)
			{
				case Side.Left:
				case Side.Right:
					return width;
				case Side.Bottom:
				case Side.Top:
					return height;
				default:
					throw new ArgumentException();
			}
		}
		
		public double EdgeX(WritingOrientation orientation)
		{
			return bbox[orientation.Under];
		}
		
		public double EdgeY(WritingOrientation orientation)
		{
			return bbox[orientation.Over];
		}
		
		public int UserTag
		{
			get
			{
				return userTag;
			}
			set
			{
				userTag = value;
			}
		}
		
		public int GlyphIndex
		{
			get
			{
				return glyphIndex;
			}
		}
	}
}
