/*
 * Imitates a weight, style or width that a parent font lacks. SyntheticFont scales glyphs
 * horizontally by the ratio of requested to parent stretch, treats the extra weight as a stroke
 * width and optional advance widening, and shears glyphs by a slant angle. Outlines, encoding,
 * vertical metrics and embedding go straight to the parent; only widths and bounding boxes are
 * adjusted. ItalicMetrics carries the angle, stem width and embolden flag that FontsSettings
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Dalronia.Drawing;
using Dalronia.Publisher.Configuration;
using System.IO;
using Dalronia.Publisher.Output;
using Dalronia.Text;

namespace Dalronia.Fonts
{
	internal class SyntheticFont : Font
	{
		private Font parent;

		private double slant;

		private double extraWidth;

		private double extraWeight;

		private double horizontalScale = 1.0;

		private FontsSettings settings;

		private FontStyle style;

		public double ExtraWeight => extraWeight;

		/// <summary>
		/// True when the added weight exceeds 7 units, for example a request of 408 or more on a
		/// 400 parent.
		/// </summary>
		public bool IsEmboldened => extraWeight > 0.007;

		public bool HasNegativeSlant => slant < 0.0;

		public Font Parent => parent;

		public override bool IsPseudoFont => true;

		public SyntheticFont(Font parent, int newWeight, FontStyle style, double stretch, FontsSettings settings)
			: base(parent.Location)
		{
			this.parent = parent;
			this.settings = settings;
			// A stretch of 75 on a parent of 100 gives 0.75. Ratios within 0.01 of a whole number
			// snap to it, so 1.005 becomes 1.
			horizontalScale = stretch / parent.Stretch;
			if (Math.Abs(horizontalScale - Math.Round(horizontalScale)) <= 0.01)
			{
				horizontalScale = Math.Round(horizontalScale);
			}
			// A parent of 400 and a request of 700 give 0.3; a lighter request gives a negative
			// value.
			extraWeight = (double)(newWeight - parent.Weight) / 1000.0;
			Dalronia.Fonts.ItalicMetrics italicParameters = settings.ItalicParameters;
			// Glyph widths grow only when emboldening is enabled. Otherwise extraWidth stays 0 and
			// widths change only by scale.
			if (italicParameters.UsesEmbolden)
			{
				extraWidth = extraWeight;
			}
			ComputeSlant(parent.Style, style);
			this.style = style;
			weight = newWeight;
			StretchValue = stretch;
			if (style == FontStyle.Oblique || style == FontStyle.Italic)
			{
				SlantAngle = settings.ItalicParameters.ItalicAngle;
			}
			else if (style == FontStyle.ReverseOblique)
			{
				SlantAngle = 0.0 - settings.ItalicParameters.ItalicAngle;
			}
			EmUnits = parent.UnitsPerEm;
			KindValue = Dalronia.Fonts.CidFontKind.SyntheticFont;
			GlyphTotal = parent.GlyphCount;
			FlagBits = new EmbeddingPermissions(parent.IsFixedPitch, parent.IsEmbeddable);
			GenericCache = parent.Generic.Clone();
			FontBoxRect = parent.FontBBox;
			BaseName = parent.FontName;
			FamilyName = parent.FontFamily;
			LocationUri = parent.Location;
			UnderlineOffset = parent.UnderlinePosition;
			UnderlineSize = parent.UnderlineThickness;
			MetricTable = parent.Metrics;
		}

		/// <summary>
		/// Sets the shear angle in radians that GetTransform uses, and leaves 0 when the styles
		/// match. Upright to italic or oblique gives -ItalicAngle, and the reverse gives
		/// +ItalicAngle. Changes that involve reverse oblique also add or subtract StemWidth.
		/// </summary>
		private void ComputeSlant(FontStyle sourceStyle, FontStyle style)
		{
			if (style == sourceStyle)
			{
				return;
			}
			switch (sourceStyle)
			{
			case FontStyle.ReverseOblique:
				if (style == FontStyle.Normal)
				{
					slant = 0.0 - settings.ItalicParameters.StemWidth;
				}
				else
				{
					slant = 0.0 - settings.ItalicParameters.StemWidth - settings.ItalicParameters.ItalicAngle;
				}
				break;
			case FontStyle.Normal:
				if (style == FontStyle.ReverseOblique)
				{
					slant = settings.ItalicParameters.StemWidth;
				}
				else
				{
					slant = 0.0 - settings.ItalicParameters.ItalicAngle;
				}
				break;
			case FontStyle.Italic:
			case FontStyle.Oblique:
				if (style == FontStyle.Normal)
				{
					slant = settings.ItalicParameters.ItalicAngle;
				}
				else
				{
					slant = settings.ItalicParameters.ItalicAngle + settings.ItalicParameters.StemWidth;
				}
				break;
			}
		}

		public override int MapCode(int code)
		{
			return parent.MapCode(code);
		}

		public override void DrawText(Dalronia.Publisher.Output.GraphicsContext context, double x, double y, double size, Dalronia.Text.TextSpan text)
		{
			Dalronia.Drawing.AffineMatrix transform = GetTransform();
			int savedState = context.Save();
			context.ConcatMatrix(transform);
			context.SetLineWidth(extraWeight);
			Dalronia.Drawing.AffineMatrix position = new Dalronia.Drawing.AffineMatrix(1.0, 0.0, 0.0, 1.0, x, y);
			// The whole call sits between Save and RestoreTo, so the shear, scale and line width
			// do not leak into later drawing.
			context.ShowText(text, position, TextAlignment.Left, Dalronia.Drawing.LineOptions.NoPaint);
			context.RestoreTo(savedState);
		}

		public Dalronia.Drawing.AffineMatrix GetTransform()
		{
			// Sheared by -sin(slant): a slant of -0.2 gives a shear term of about 0.199, with no
			// translation.
			return new Dalronia.Drawing.AffineMatrix(horizontalScale * 1.0, 0.0, 0.0 - Math.Sin(slant), 1.0, 0.0, 0.0);
		}

		public override void Save(Stream stream, IFontInfo info)
		{
			parent.Save(stream, info);
		}

		public override void EmitCodes(IFontInfo info)
		{
			// Nothing is emitted unless the parent has recorded used codes.
			if (parent.UsedCodes.Count != 0)
			{
				parent.EmitCodes(info);
			}
		}

		internal override void EmitCodes(List<int> codes, IFontInfo info)
		{
			parent.EmitCodes(codes, info);
		}

		public override Encoding Encoding => parent.Encoding;

		public override CodeMap Outlines => parent.Outlines;

		public override Object Hints => parent.Hints;

		internal override GlyphOutline GetOutline(int glyphId)
		{
			return parent.GetOutline(glyphId);
		}

		public override MetricsBase CharMap => parent.CharMap;

		public override System.Drawing.Rectangle BBox(int glyph)
		{
			System.Drawing.Rectangle result = parent.BBox(glyph);
			// Shifts both edges by extraWidth, then scales them. With left 10, right 510,
			// extraWidth 0.3 and scale 0.5, the edges become 5 and 255 after truncation, a width
			// of 250. Top and height are kept.
			double left = result.Left + extraWidth;
			double right = result.Right + extraWidth;
			left *= horizontalScale;
			right *= horizontalScale;
			result = new System.Drawing.Rectangle((int)left, result.Top, (int)(right - left), result.Height);
			return result;
		}

		public override int Width(int glyph)
		{
			// Adds extraWidth on both sides, then scales and truncates. A parent width of 500,
			// extraWidth 0.3 and scale 0.75 give (500.6)*0.75 = 375.45, so 375.
			return (int)(((double)parent.Width(glyph) + 2.0 * extraWidth) * horizontalScale);
		}

		/// <summary>
		/// Does nothing, so the parent stays open.
		/// </summary>
		public override void Close()
		{
		}

		[Metric(CharsetKind.Inherited, 13)]
		public override int Ascent => parent.Ascent;

		[Metric(CharsetKind.Inherited, 14)]
		public override int Descent => parent.Descent;

		[Metric(CharsetKind.Inherited, 15)]
		public override int CapHeight => parent.CapHeight;

		[Metric(CharsetKind.Inherited, 16)]
		public override int XHeight => parent.XHeight;

		[Metric(CharsetKind.Inherited, 21)]
		public override string PostScriptName => parent.PostScriptName;

		public override int GetHashCode()
		{
			// Uses only the parent's hash. This agrees with Equals, which requires equal parents.
			return parent.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			SyntheticFont other = obj as SyntheticFont;
			if (other == null)
			{
				return false;
			}
			// Two synthetic fonts are equal when scale, slant and extra weight each differ by less
			// than 0.00001 and their parents are equal.
			double tolerance = 1E-05;
			if (Math.Abs(horizontalScale - other.horizontalScale) < tolerance)
			{
				if (Math.Abs(slant - other.slant) < tolerance && Math.Abs(extraWeight - other.extraWeight) < tolerance)
				{
					return parent.Equals(other.parent);
				}
				return false;
			}
			return false;
		}

		public override Font Clone()
		{
			// Rebuilds from the same parent and stored weight, style and stretch, so every derived
			// value is computed again.
			return new SyntheticFont(parent, weight, style, StretchValue, settings);
		}
	}
	/// <summary>
	/// Only the constructor sets initialized, so a default instance reports IsInitialized as false.
	/// </summary>
	internal struct ItalicMetrics
	{
		private bool initialized;

		private bool usesEmbolden;

		private double italicAngle;

		private double stemWidth;

		public bool IsInitialized => initialized;

		public bool UsesEmbolden => usesEmbolden;

		public double ItalicAngle => italicAngle;

		public double StemWidth => stemWidth;

		public ItalicMetrics(bool usesEmbolden, double italicAngle, double stemWidth)
		{
			initialized = true;
			this.usesEmbolden = usesEmbolden;
			this.italicAngle = italicAngle;
			this.stemWidth = stemWidth;
		}
	}
}
