/*
 * Collects rule segments in three lists and draws them: primary, then secondary, then tertiary. An
 * Add call with join set merges the new segment into its list's last one when CanJoin holds, so
 * touching segments become one line. The separate flag turns merging off for the primary list
 * only. Lists are made on first use, and Draw skips any not yet made.
 */
using System;
using System.Collections.Generic;
using Side = Dalronia.Side;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Output;

namespace Dalronia.Formatting
{
	internal class RuleRenderer
	{
		/// <summary>
		/// Only AddPrimary reads it.
		/// </summary>
		private bool separate;
		private List<RuleSegment> primary;
		private List<RuleSegment> secondary;
		private List<RuleSegment> tertiary;
		
		#region Conctructors

		public RuleRenderer(bool separate)
		{
			this.separate = separate;
		}

		#endregion
		#region Methods

		public void Draw(GraphicsContext graphics, Vector2D origin, WritingOrientation orientation)
		{
			if ((primary != null) && (primary.Count > 0)) {
				foreach (RuleSegment segment in primary) {
					// A segment runs along the orientation's End direction from start to end,
					// shifted by shift along Over from origin.
					Vector2D from = origin + DockingHelper.GetOffset(orientation.End, segment.start) + DockingHelper.GetOffset(orientation.Over, segment.shift);
					Vector2D to = from + DockingHelper.GetOffset(orientation.End, segment.end - segment.start);
					BorderDrawing.DrawLine(graphics, segment.thickness, segment.color, segment.style, from, to, orientation);
				}
			}
			
			if ((secondary != null) && (secondary.Count > 0)) {
				foreach (RuleSegment segment in secondary) {
					Vector2D from = origin + DockingHelper.GetOffset(orientation.End, segment.start) + DockingHelper.GetOffset(orientation.Over, segment.shift);
					Vector2D to = from + DockingHelper.GetOffset(orientation.End, segment.end - segment.start);
					
					BorderDrawing.DrawLine(graphics, segment.thickness, segment.color, segment.style, from, to, orientation);
				}
			}
			
			if ((tertiary != null) && (tertiary.Count > 0)) {
				foreach (RuleSegment segment in tertiary) {
					Vector2D from = origin + DockingHelper.GetOffset(orientation.End, segment.start) + DockingHelper.GetOffset(orientation.Over, segment.shift);
					Vector2D to = from + DockingHelper.GetOffset(orientation.End, segment.end - segment.start);
					
					BorderDrawing.DrawLine(graphics, segment.thickness, segment.color, segment.style, from, to, orientation);
				}
			}
		}
		
		public void AddPrimary(double start, double end, double shift, BorderStyle style, double thickness, ColorValue color, bool join)
		{
			if (primary == null)
				primary = new List<RuleSegment>();
			
			RuleSegment segment = new RuleSegment(start, end, shift, style, thickness, color);
			// Only the last segment is tried, so a segment that fits an earlier one but not the
			// last is added as new.
			if (join && (primary.Count > 0) && !separate)
			{
				RuleSegment last = (RuleSegment) primary[primary.Count - 1];
				if (last.CanJoin(segment))
				{
					// The last segment is extended in place, keeping its start, style and color.
					last.end = segment.end;
					segment = null;
				}
			}
			
			if (segment != null)
				primary.Add(segment);
		}
		
		public void AddTertiary(double start, double end, double shift, BorderStyle style, double thickness, ColorValue color, bool join)
		{
			if (tertiary == null)
				tertiary = new List<RuleSegment>();
			
			RuleSegment segment = new RuleSegment(start, end, shift, style, thickness, color);
			if (join && (tertiary.Count > 0)) {
				RuleSegment last = (RuleSegment) tertiary[tertiary.Count - 1];
				if (last.CanJoin(segment)) {
					last.end = segment.end;
					segment = null;
				}
			}
			
			if (segment != null)
				tertiary.Add(segment);
		}
		
		public void AddSecondary(double start, double end, double shift, BorderStyle style, double thickness, ColorValue color, bool join)
		{
			if (secondary == null)
				secondary = new List<RuleSegment>();
			
			RuleSegment segment = new RuleSegment(start, end, shift, style, thickness, color);
			if (join && (secondary.Count > 0)) {
				RuleSegment last = (RuleSegment) secondary[secondary.Count - 1];
				if (last.CanJoin(segment)) {
					last.end = segment.end;
					segment = null;
				}
			}
			
			if (segment != null)
				secondary.Add(segment);
		}
		
		#endregion

		#region Inner class

		public class RuleSegment
		{
			public double start;
			public double end;
			public double shift;
			public BorderStyle style;
			public double thickness;
			public ColorValue color;

			public RuleSegment(double start, double end, double shift, BorderStyle style, double thickness, ColorValue color)
			{
				this.start = start;
				this.color = color;
				this.end = end;
				this.shift = shift;
				this.style = style;
				this.thickness = thickness;
			}

			/// <summary>
			/// Needs the same style, equal color, shift and thickness within 0.01, and this end
			/// within 0.01 of other's start: a last segment 0 to 10 takes 10.005 to 20 and becomes
			/// 0 to 20, while one starting at 10.02 stays apart. Order counts: a segment ending
			/// where this one starts does not join.
			/// </summary>
			public bool CanJoin(RuleRenderer.RuleSegment other)
			{
				return (Math.Abs(other.shift - shift) < 0.01) 
					&& (Math.Abs(end - other.start) < 0.01)
					&& (Math.Abs(thickness - other.thickness) < 0.01)
					&& (style == other.style)  && color.Equals(other.color);
			}
		}

		#endregion
	}
}
