/*
 * Gives font line positions scaled by a factor and read for the horizontal or vertical direction
 * of a writing orientation. The base class reads them from the font's character map; the two
 * nested classes instead derive each line from an area's edges, taking Over and Under from the
 * parent area's orientation. Instances compare by value over font, orientation, kind, metrics and
 * scale.
 */
using System;
using Side = Dalronia.Side;
using Dalronia.Formatting.Layout;
using Dalronia.Fonts;

namespace Dalronia.Formatting
{
	internal class ScaledFontMetrics : IEquatable<ScaledFontMetrics>
	{	
		private readonly Font font;
		private readonly WritingOrientation orientation;
		private readonly GlyphKind glyphKind;
		private readonly MetricsBase metrics;
		private readonly double scale;
		
		/// <summary>
		/// Keeps the font, orientation, kind and metrics of src and only replaces the scale.
		/// </summary>
		public ScaledFontMetrics(ScaledFontMetrics src, double scale)
		{
			font = src.font;
			
			orientation = src.orientation;
			glyphKind = src.glyphKind;
			metrics = src.metrics;
			this.scale = scale;
		}
		
		public ScaledFontMetrics(GlyphKind glyphKind, double scale, WritingOrientation orientation, Font font)
		{
			
			this.glyphKind = glyphKind;
			this.scale = scale;
			this.orientation = orientation;
			this.font = font;
			
			// Without a font, metrics stays null; the nested classes pass no font and override the
			// indexer, so they never read it.
			if (font != null)
			{
				metrics = font.CharMap;
				
			}
		}

		public virtual double this[GlyphKind kind]
		{
			get
			{
				// A value of 0.7 at scale 12 gives 8.4.
				return metrics[kind, orientation.IsVertical] * scale;
			}
		}
		
		public GlyphKind Kind
		{
			get { return glyphKind; }
		}

		public double Scale
		{
			get { return scale; }
		}

		public Font Font
		{
			get { return font; }
		}
		
		public WritingOrientation Orientation
		{
			get { return orientation; }
		}

		#region IEquatable

		public bool Equals(ScaledFontMetrics other)
		{
			if (other == null)
				return false;
			if (!Object.Equals(font, other.font))
				return false;

			if (!Object.Equals(orientation, other.orientation))
				return false;
			if (!Object.Equals(glyphKind, other.glyphKind))
				return false;
			if (!Object.Equals(metrics, other.metrics))
				return false;
			// Scales compare exactly, so 12.0 and 12.0000001 differ.
			if (scale != other.scale)
				return false;
			return true;
		}

		public override bool Equals(object obj)
		{
			if (Object.ReferenceEquals(this, obj))
				return true;
			return Equals(obj as ScaledFontMetrics);
		}

		public override int GetHashCode()
		{
			int hashCode = font.GetHashCode();
			hashCode = 29 * hashCode + orientation.GetHashCode();
			hashCode = 29 * hashCode + glyphKind.GetHashCode();
			hashCode = 29 * hashCode + metrics.GetHashCode();
			hashCode = 29 * hashCode + scale.GetHashCode();
			return hashCode;
		}

		#endregion
		
		/// <summary>
		/// Lines blend the over and under bounds of the area's border edges: with over 8 and under
		/// 2, BaseLine is 0.4·8 − 0.6·2 = 2, SuperscriptLine 6.4 − 0.4 = 6, SubscriptLine 2.4 − 1.4
		/// = 1 and StrikeoutLine 4 − 1 = 3. AscendLine and DescendLine use the plain edges instead.
		/// </summary>
		public class ShiftedFontMetrics : ScaledFontMetrics
		{
			private readonly Area area;
			
			public ShiftedFontMetrics(Area area, GlyphKind glyphKind) :
				base(glyphKind, 0.0, WritingOrientation.Default, null)
			{
				this.area = area;
			}
			
			public override double this[GlyphKind kind]
			{
				get
				{
					BoundsBase bounds = area.Metrics.BorderEdges;
					WritingOrientation orientation = area.Parent.Edges;
					switch (kind)
					{
						case GlyphKind.Ascending:
							return bounds[orientation.Over];
						case GlyphKind.AscendLine:
							return area.Metrics.Edges[orientation.Over];
						case GlyphKind.MiddleLine:
							// Gives the same value as StrikeoutLine.
							return 0.5 * (bounds[orientation.Over] - bounds[orientation.Under]);
						case GlyphKind.Descending:
							return -bounds[orientation.Under];
						case GlyphKind.DescendLine:
							return -area.Metrics.Edges[orientation.Under];
						case GlyphKind.SubscriptLine:
							return 0.3 * bounds[orientation.Over] - 0.7 * bounds[orientation.Under];
						case GlyphKind.BaseLine:
							return 0.4 * bounds[orientation.Over] - 0.6 * bounds[orientation.Under];
						case GlyphKind.SuperscriptLine:
							return 0.8 * bounds[orientation.Over] - 0.2 * bounds[orientation.Under];
						case GlyphKind.StrikeoutLine:
							return 0.5 * bounds[orientation.Over] - 0.5 * bounds[orientation.Under];
						default:
							// Kinds with no case, such as CapHeightLine, get the Descending value.
							return -bounds[orientation.Under];
					}
				}
			}
			
		}
		
		/// <summary>
		/// Like ShiftedFontMetrics but with fewer kinds; CapHeightLine shares the half-and-half blend with
		/// StrikeoutLine.
		/// </summary>
		public class AlternateFontMetrics : ScaledFontMetrics
		{
			private readonly Area area;
			
			/// <summary>
			/// The base receives scale 0 and the default orientation, but the indexer uses neither.
			/// </summary>
			public AlternateFontMetrics(Area area, GlyphKind glyphKind) :
				base(glyphKind, 0.0, WritingOrientation.Default, null)
			{
				this.area = area;
			}
			
			public override double this[GlyphKind kind]
			{
				get
				{
					BoundsBase bounds = area.Metrics.BorderEdges;
					WritingOrientation orientation = area.Parent.Edges;
					switch (kind)
					{
						case GlyphKind.Ascending:
							return bounds[orientation.Over];
						case GlyphKind.AscendLine:
							return area.Metrics.Edges[orientation.Over];
						case GlyphKind.MiddleLine:
							return 0.5 * (bounds[orientation.Over] - bounds[orientation.Under]);
						case GlyphKind.Descending:
							return -bounds[orientation.Under];
						case GlyphKind.DescendLine:
							return -area.Metrics.Edges[orientation.Under];							
						case GlyphKind.StrikeoutLine:
						case GlyphKind.CapHeightLine:
							return 0.5 * bounds[orientation.Over] - 0.5 * bounds[orientation.Under];
						// SubscriptLine, BaseLine and SuperscriptLine have no case here and get
						// the Descending value: -2 for an under bound of 2.
						default:
							return -bounds[orientation.Under];
					}
				}
			}

		}
	}
}
