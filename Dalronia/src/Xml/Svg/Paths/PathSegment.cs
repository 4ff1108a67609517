/*
 * Turns a length-based path into a list of vertices. Each vertex carries the angle at which the
 * path arrives and the angle at which it leaves, or null where there is no such edge. The nested
 * builder replays every source segment through the renderer as numbers and overrides the move,
 * line, curve and close callbacks to append vertices.
 */
using System;
using System.Collections.Generic;
using Dalronia.Drawing;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Svg;

namespace Dalronia.Xml.SVG.Paths
{
	#region PathSegment
	internal class PathSegment
	{
		#region PathBuilder
		public class PathBuilder : Dalronia.Drawing.PathBuilder
		{
			#region Fields
			private Boolean closed;

			private PathSegment current;

			private Int32 subPathStart;

			private SegmentKind mode = SegmentKind.None;

			private SvgRenderer renderer;

			private readonly List<PathSegment> segments;
			#endregion
			
			#region Constructors
			public PathBuilder(IPathSource<LengthAttribute> path, SvgRenderer renderer)
			{
				this.renderer = renderer;

				segments = new List<PathSegment>();

				foreach (IPathBuilder<LengthAttribute> segment in path.Segments)
				{
					segment.Transfer<Double>(this, renderer);
				}

				// A path that ends closed was already added by BeginPath; otherwise the last open
				// vertex is added here.
				if(!closed)
				{
					segments.Add(current);
				}
			}
			#endregion

			#region Path
			public override void MoveTo(Double x, Double y)
			{
				OriginX = PenX = x;
				OriginY = PenY = y;

				subPathStart = segments.Count;

				Vector2D p = new Vector2D(x, y);

				// A vertex from an earlier move is kept only if a drawn segment reached it, so in
				// M 0 0 M 5 5 the first point is dropped.
				if (!closed && (current != null) && current.inAngle.HasValue)
				{
					segments.Add(current);
				}

				closed = false;

				current = new PathSegment(p);
			}

			public override void SetPosition(Double x, Double y)
			{
				if(current == null)
				{
					MoveTo(0, 0);
				}

				PenX = x;
				PenY = y;

				Vector2D p = new Vector2D(x, y);

				// Moves shorter than 1e-07 update the pen but add no vertex, so no angle is taken
				// from a near-zero vector.
				if((p - current.position).Length() < 1e-07)
				{
					return;
				}

				// From (0, 0) to (10, 0) the angle is that of (10, 0); it becomes the old vertex's
				// out angle and the new vertex's in angle.
				Double angle = (p - current.position).Angle();
				current.outAngle = angle;
				segments.Add(current);
				current = new PathSegment(p) {inAngle = angle};
			}

			public override void Bezier(Double x1, Double y1, Double x2, Double y2, Double rx, Double ry, Double rotation, Boolean largeArc, Boolean sweep)
			{
				// Arc mode lasts only for base.Bezier, so any SetEndPoint calls made during it are
				// treated as parts of one arc.
				mode = SegmentKind.Arc;

				base.Bezier(x1, y1, x2, y2, rx, ry, rotation, largeArc, sweep);

				mode = SegmentKind.None;
			}

			public override void SetEndPoint(Double x1, Double y1, Double x2, Double y2, Double x, Double y)
			{
				if(current == null)
				{
					MoveTo(0, 0);
				}

				PenX = x;
				PenY = y;

				// The out angle points from the vertex to the first control point. For an arc,
				// only the first piece records it, and the inner joins are replaced rather than
				// kept.
				switch(mode)
				{
					case SegmentKind.None:
					case SegmentKind.Arc:
						Vector2D p = new Vector2D(x1, y1);
						current.outAngle = (p - current.position).Angle();
						segments.Add(current);
						break;
					case SegmentKind.ArcContinued:
						break;
				}

				switch(mode)
				{
					case SegmentKind.None:
					case SegmentKind.ArcContinued:
						break;
					case SegmentKind.Arc:
						mode = SegmentKind.ArcContinued;
						break;
					default:
						return;
				}

				Vector2D p1 = new Vector2D(x2, y2);
				Vector2D p2  = new Vector2D(x, y);

				current = new PathSegment(p2) {inAngle = (p2 - p1).Angle()};
			}

			public override void BeginPath()
			{
				// Closing draws back to the origin, adds the final vertex and sets closed, so
				// neither the constructor nor the next MoveTo adds it again.
				SetPosition(OriginX, OriginY);

				segments.Add(current);

				closed = true;
			}

			public List<PathSegment> Segments
			{
				get
				{
					return segments;
				}
			}
			#endregion

			#region SegmentKind
			private enum SegmentKind
			{
				None,
				Arc,
				ArcContinued
			}
			#endregion
		}
		#endregion

		private Vector2D position;
		private Double? inAngle;
		private Double? outAngle;

		public PathSegment(Vector2D position)
		{
			this.position = position;
		}

		public Vector2D Position
		{
			get
			{
				return position;
			}
		}

		public Double? InAngle
		{
			get
			{
				return inAngle;
			}
		}

		public Double? OutAngle
		{
			get
			{
				return outAngle;
			}
		}
	}
	#endregion
}
