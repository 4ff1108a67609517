/*
 * Records a glyph outline as a list of PathCommand segments built from move, line, cubic,
 * quadratic and arc operations. It tracks a current point and the start of the open subpath, and
 * it grows a bounding box from each line and cubic unless fixed bounds were supplied. Replay walks
 * the stored segments and re-emits them to an IGeometryWriter<double>, inserting a MoveTo wherever
 * a segment does not start at the pen position. Replay writes the same currentPoint and
 * subpathStart fields that the building methods use, so building after a replay continues from
 * wherever the replay left the pen. Drawing, snapping and hit testing go to a ShapeEditor, and
 * node lookups go to a PathListing; each is created on first use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace Dalronia.Fonts
{
	internal class GlyphOutline
	{
		/// <summary>
		/// Null when the outline is built from a rectangle; NodeMap then creates its listing
		/// without a font source, and HasFontSource reports false.
		/// </summary>
		private CharStringInterpreter interpreter;
		private Rectangle bounds = Rectangle.Empty;
		/// <summary>
		/// Cleared by the rectangle constructor or SetBounds; while false, both bound extenders
		/// return at once, so fixed bounds never grow.
		/// </summary>
		private bool autoBounds = true;
		/// <summary>
		/// Lets the first line or cubic add its start point to the bounds, since later calls only
		/// add end points and curve extremes.
		/// </summary>
		private bool firstPoint = true;
		private int width;
		/// <summary>
		/// An X of int.MaxValue means no subpath is open; ClosePath and ResetSubpathStart read and
		/// write only X.
		/// </summary>
		private Point subpathStart = new Point(int.MaxValue, int.MaxValue);
		private Point currentPoint = Point.Empty;
		
		internal List<PathCommand> Segments = new List<PathCommand>();
		/// <summary>
		/// Only Replay sets this and currentIndex; CurrentSegment and CurrentIndex expose them so a
		/// writer can tell which segment is being emitted.
		/// </summary>
		private PathCommand currentSegment;
		private int currentIndex;
		private ShapeEditor editor;
		private PathListing listing;

		public GlyphOutline(CharStringInterpreter interpreter)
		{
			this.interpreter = interpreter;
		}

		/// <summary>
		/// Rectangle.Empty leaves automatic bounds on, so it behaves like starting with no bounds.
		/// </summary>
		public GlyphOutline(Rectangle bounds)
		{
			if (bounds.IsEmpty == false)
			{
				this.bounds = bounds;
				autoBounds = false;
			}
		}

		/// <summary>
		/// While bounds are empty (all four fields zero), the point seeds a zero-size box;
		/// otherwise each side moves out just far enough. For X 10 and Width 5, X 4 gives X 4 and
		/// Width 11, and a later X 20 gives Width 16.
		/// </summary>
		private void ExtendBounds(Point point)
		{
			if (autoBounds == false)
				return;
			if (bounds.IsEmpty)
			{
				bounds.X = point.X;
				bounds.Width = 0;
				bounds.Y = point.Y;
				bounds.Height = 0;
			}
			else
			{
				if (bounds.Left > point.X)
				{
					bounds.Width += bounds.Left - point.X;
					bounds.X = point.X;
				}

				if (bounds.Right < point.X)
					bounds.Width = point.X - bounds.Left;

				if (bounds.Top > point.Y)
				{
					bounds.Height += bounds.Top - point.Y;
					bounds.Y = point.Y;
				}

				if (bounds.Bottom < point.Y)
					bounds.Height = point.Y - bounds.Top;
			}
		}

		/// <summary>
		/// Must run before CurrentPoint advances, because the start and control points are rebuilt
		/// from CurrentPoint plus the cumulative deltas.
		/// </summary>
		private void ExtendBoundsByBezier(int dx1, int dy1, int dx2, int dy2, int dx3, int dy3)
		{
			if (autoBounds == false)
				return;

			var xFrom = this.CurrentPoint.X;
			var xTo = this.CurrentPoint.X + dx1 + dx2 + dx3;
			var xControl1 = this.CurrentPoint.X + dx1;
			var xControl2 = this.CurrentPoint.X + dx1 + dx2;
			var yFrom = this.CurrentPoint.Y;
			var yTo = this.CurrentPoint.Y + dy1 + dy2 + dy3;
			var yControl1 = this.CurrentPoint.Y + dy1;
			var yControl2 = this.CurrentPoint.Y + dy1 + dy2;
			var xMin = Math.Min(xFrom, xTo);
			var xMax = Math.Max(xFrom, xTo);
			// a, b and c are the coefficients of one third of the cubic's derivative in t; roots
			// strictly inside (0,1) are interior extremes, and the end points are already in min
			// and max.
			double a = 3 * xControl1 - xFrom - 3 * xControl2 + xTo;
			double b = 2 * (xFrom - 2 * xControl1 + xControl2);
			double c = xControl1 - xFrom;

			// A zero a leaves a linear derivative. For x values 0, 10, 10, 0: b is -20, c is 10, t
			// is 0.5, v is 7.5, and xMax becomes 7 after truncation.
			if (a == 0)
			{
				if (b != 0)
				{
					var t = -c / b;
					if (0 < t && t < 1)
					{
						var v = 3 * (b * t / 2 + c) * t + xFrom;
						xMin = (int)Math.Min(xMin, v);
						xMax = (int)Math.Max(xMax, v);
					}
				}
			}
			else
			{
				// A negative discriminant means no turning point, so the end points alone bound
				// this axis.
				var d = b * b - 4 * a * c;
				if (d >= 0)
				{
					var t1 = (-b + Math.Sqrt(d)) / (2 * a);
					var t2 = (-b - Math.Sqrt(d)) / (2 * a);
					var t = t1;
					for (var i = 0; i < 2; i++)
					{
						if (0 < t && t < 1)
						{
							// The cubic a t³ + 1.5 b t² + 3 c t + start, evaluated in Horner form.
							var v = ((a * t + 3 * b / 2) * t + 3 * c) * t + xFrom;
							xMin = (int)Math.Min(xMin, v);
							xMax = (int)Math.Max(xMax, v);
						}

						t = t2;
					}
				}
			}

			var yMin = Math.Min(yFrom, yTo);
			var yMax = Math.Max(yFrom, yTo);
			a = 3 * yControl1 - yFrom - 3 * yControl2 + yTo;
			b = 2 * (yFrom - 2 * yControl1 + yControl2);
			c = yControl1 - yFrom;

			if (a == 0)
			{
				if (b != 0)
				{
					var t = -c / b;
					if (0 < t && t < 1)
					{
						var v = 3 * (b * t / 2 + c) * t + yFrom;
						yMin = (int)Math.Min(yMin, v);
						yMax = (int)Math.Max(yMax, v);
					}
				}
			}
			else
			{
				var d = b * b - 4 * a * c;
				if (d >= 0)
				{
					var t1 = (-b + Math.Sqrt(d)) / (2 * a);
					var t2 = (-b - Math.Sqrt(d)) / (2 * a);
					var t = t1;
					for (var i = 0; i < 2; i++)
					{
						if (0 < t && t < 1)
						{
							var v = ((a * t + 3 * b / 2) * t + 3 * c) * t + yFrom;
							yMin = (int)Math.Min(yMin, v);
							yMax = (int)Math.Max(yMax, v);
						}

						t = t2;
					}
				}
			}

			// The min and max corners are enough for ExtendBounds to cover the curve's whole box.
			ExtendBounds(new Point(xMin, yMin));
			ExtendBounds(new Point(xMax, yMax));
		}

		private void EnsureEditor()
		{
			if (editor == null)
				editor = new ShapeEditor(this);
		}

		/// <summary>
		/// Issues MoveTo only when the segment starts away from the pen, and records that point as
		/// the subpath start.
		/// </summary>
		private Point MoveIfNeeded(Dalronia.Drawing.IGeometryWriter<double> writer, Point currentPoint, Point target)
		{
			if (currentPoint != target)
			{
				writer.MoveTo(target.X, target.Y);
				subpathStart = target;
			}

			return target;
		}
		
		internal Rectangle BBox
		{
			get
			{
				return bounds;
			}
		}
		
		internal int Width
		{
			get
			{
				return width;
			}
		}
		
		/// <summary>
		/// Created once and cached; outlines from an interpreter also pass the interpreter and its
		/// provider.
		/// </summary>
		public PathListing NodeMap
		{
			get
			{
				if (listing == null)
				{
					if (interpreter == null)
						listing = new PathListing(this);
					else
						listing = new PathListing(this, interpreter, interpreter.provider);
				}

				return listing;
			}
		}
		
		public bool HasFontSource
		{
			get
			{
				return interpreter != null;
			}
		}
		
		internal void SetBounds(Rectangle bounds)
		{
			this.bounds = bounds;
			autoBounds = false;
		}

		internal void SetWidth(int width)
		{
			this.width = width;
		}

		/// <summary>
		/// Resets only X, the sentinel that ClosePath tests.
		/// </summary>
		internal void ResetSubpathStart()
		{
			subpathStart.X = int.MaxValue;
		}

		internal void AddCubicBezierDelta(int dx1, int dy1, int dx2, int dy2, int dx3, int dy3, int dx4, int dy4, int dx5, int dy5, int dx6, int dy6, int flexDepth)
		{	
		}

		/// <summary>
		/// Takes seven absolute points, moves to the first and adds two cubics whose deltas are the
		/// differences between consecutive points; the move also resets the subpath start.
		/// </summary>
		internal void AddDoubleCurve(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4, int x5, int y5, int x6, int y6, int x7, int y7, int flexDepth)
		{
			MoveTo(x1, y1);
			AddRelativeBezier(x2 - x1, y2 - y1, x3 - x2, y3 - y2, x4 - x3, y4 - y3);
			AddRelativeBezier(x5 - x4, y5 - y4, x6 - x5, y6 - y5, x7 - x6, y7 - y6);
		}

		/// <summary>
		/// Angles are in degrees; a negative radius throws and a zero radius adds nothing.
		/// </summary>
		internal void AddArc(int x, int y, int r, double startAngle, double endAngle, bool clockwise)
		{
			Point arcStart;

			if (r < 0)
				throw new Exception("Incorrect using operator Arc");

			if (r == 0)
				return;

			// Adds whole turns so the sweep runs in the chosen direction. Counterclockwise from
			// 350 to 10 gives (350 - 10) / 360 rounded up to 1, an end of 370 and a sweep of 20.
			if (clockwise == false && endAngle < startAngle)
				endAngle += 360 * Math.Ceiling((startAngle - endAngle) / 360);

			if (clockwise && startAngle < endAngle)
				endAngle -= 360 * Math.Ceiling((endAngle - startAngle) / 360);

			// Point.IsEmpty is true only at (0,0), so a pen at the origin gets no connecting line
			// to the arc start.
			if (CurrentPoint.IsEmpty == false)
			{
				arcStart = new Point((int)(x + r * Math.Cos(startAngle * Math.PI / 180)), (int)(y + r * Math.Sin(startAngle * Math.PI / 180)));
				Segments.Add(new PathCommand(CurrentPoint, arcStart));
			}

			Segments.Add(new PathCommand(new Point(x, y), r, startAngle, endAngle - startAngle));
			// The new pen position is the arc end on the circle, truncated to integers.
			CurrentPoint = new Point((int)(x + r * Math.Cos(endAngle * Math.PI / 180)), (int)(y + r * Math.Sin(endAngle * Math.PI / 180)));
		}

		/// <summary>
		/// Rounds the corner at vertex (x1,y1) between the pen and (x2,y2) with radius r, returning
		/// both tangent points. For pen (0,0), vertex (10,0), destination (10,10) and r 2, the
		/// corner is 90°, the tangent length is 2, the points are (8,0) and (10,2), the center is
		/// (8,2), and the angles run from -90 to 0.
		/// </summary>
		internal void AddTangentArc(int x1, int y1, int x2, int y2, int r, out int startX, out int startY, out int endX, out int endY)
		{
			var xVertex = new Point(x1, y1);
			var xDest = new Point(x2, y2);
			var distStartDest = CommonUtilities.PointDistance(CurrentPoint, xDest);
			var distStartVertex = CommonUtilities.PointDistance(CurrentPoint, xVertex);
			var distVertexDest = CommonUtilities.PointDistance(xVertex, xDest);
			// The law of cosines gives the corner angle at the vertex.
			var angle = Math.Acos((distVertexDest * distVertexDest + distStartVertex * distStartVertex - distStartDest * distStartDest) / (2 * distVertexDest * distStartVertex));
			var tangentLength = r / Math.Tan(angle / 2);

			// Throws when either leg is shorter than the tangent length; a destination on the
			// pen's own ray gives a zero angle and an infinite length, so it throws too.
			if (distStartVertex < tangentLength || distVertexDest < tangentLength)
				throw new Exception("Incorrect using operator ArcT or ArcTo");

			var startRatio = tangentLength / distStartVertex;
			var endRatio = tangentLength / distVertexDest;

			// Each tangent point lies tangentLength from the vertex toward the pen or the
			// destination.
			startX = (int)(CurrentPoint.X * startRatio + xVertex.X * (1 - startRatio));
			startY = (int)(CurrentPoint.Y * startRatio + xVertex.Y * (1 - startRatio));
			endX = (int)(xDest.X * endRatio + xVertex.X * (1 - endRatio));
			endY = (int)(xDest.Y * endRatio + xVertex.Y * (1 - endRatio));

			Segments.Add(new PathCommand(CurrentPoint, new Point(startX, startY)));
			
			// Coefficients of the pen-to-vertex line; the center sits r along its normal from the
			// start tangent point, on the same side as the destination.
			var lineA = CurrentPoint.Y - xVertex.Y;
			var lineB = xVertex.X - CurrentPoint.X;
			var lineC = CurrentPoint.X * xVertex.Y - xVertex.X * CurrentPoint.Y;
			var x = startX - lineA / Math.Sqrt(lineA * lineA + lineB * lineB) * r;
			var y = startY - lineB / Math.Sqrt(lineA * lineA + lineB * lineB) * r;

			if (Math.Sign(lineA * xDest.X + lineB * xDest.Y + lineC) != Math.Sign(lineA * x + lineB * y + lineC))
			{
				x = startX + lineA / Math.Sqrt(lineA * lineA + lineB * lineB) * r;
				y = startY + lineB / Math.Sqrt(lineA * lineA + lineB * lineB) * r;
			}
				
			var startAngle = (Math.Atan2(startY - y, startX - x) * 180) / Math.PI;
			var endAngle = (Math.Atan2(endY - y, endX - x) * 180) / Math.PI;

			// As in AddArc, the fourth value passed here is the sweep rather than the end angle
			// itself.
			Segments.Add(new PathCommand(new Point((int)x, (int)y), r, startAngle, endAngle - startAngle));
			CurrentPoint = new Point(endX, endY);
		}
		
		/// <summary>
		/// Adds no segment; it only moves the pen and starts a new subpath.
		/// </summary>
		internal void MoveTo(int x, int y)
		{
			CurrentPoint = new Point(x, y);
			subpathStart = CurrentPoint;
		}
		
		internal void MoveBy(int dx, int dy)
		{
			CurrentPoint = new Point(CurrentPoint.X + dx, CurrentPoint.Y + dy);
			subpathStart = CurrentPoint;
		}
		
		/// <summary>
		/// Records a line from the pen and grows the bounds by its end, plus its start on the first
		/// drawing call.
		/// </summary>
		internal void AddRelativeLine(int dx, int dy)
		{
			var endPoint = new Point(CurrentPoint.X + dx, CurrentPoint.Y + dy);

			Segments.Add(new PathCommand(CurrentPoint, endPoint));

			if (firstPoint)
			{
				ExtendBounds(CurrentPoint);
				firstPoint = false;
			}

			ExtendBounds(endPoint);

			CurrentPoint = endPoint;
		}
		
		/// <summary>
		/// Each delta is relative to the previous point, so control2 and the end accumulate all
		/// earlier deltas.
		/// </summary>
		internal void AddRelativeBezier(int dx1, int dy1, int dx2, int dy2, int dx3, int dy3)
		{
			if (firstPoint)
			{
				ExtendBounds(CurrentPoint);
				firstPoint = false;
			}

			ExtendBoundsByBezier(dx1, dy1, dx2, dy2, dx3, dy3);

			var control1 = new Point(CurrentPoint.X + dx1, CurrentPoint.Y + dy1);
			var control2 = new Point(control1.X + dx2, control1.Y + dy2);
			var endPoint = new Point(control2.X + dx3, control2.Y + dy3);

			Segments.Add(new PathCommand(CurrentPoint, control1, control2, endPoint));

			CurrentPoint = endPoint;
		}

		/// <summary>
		/// The deltas give the quadratic control (current + d1) and end (current + d1 + d2), and
		/// the curve is stored as an integer cubic with the 2/3 control rule.
		/// </summary>
		internal void AddQuadraticCurve(int dx1, int dy1, int dx2, int dy2)
		{
			var quadStart = new Point(CurrentPoint.X + dx1, CurrentPoint.Y + dy1);
			var quadEnd = new Point(CurrentPoint.X + dx1 + dx2, CurrentPoint.Y + dy1 + dy2);

			// The amount the three truncated cubic deltas fall short of dx1 + dx2, added into the
			// third. For dx1 10 and dx2 5, the parts 6, 5 and 3 leave 1, so the third becomes 4
			// and the cubic ends at quadEnd.
			var centerX = dx1 + dx2 - (int)(0.6666667f * dx1) - (int)((dx1 + dx2) / 3.0f) - (int)(0.6666667f * dx2);
			var centerY = dy1 + dy2 - (int)(0.6666667f * dy1) - (int)((dy1 + dy2) / 3.0f) - (int)(0.6666667f * dy2);

			var c1x = (int)(0.6666667f * dx1);
			var c1y = (int)(0.6666667f * dy1);
			var c2x = (int)((dx1 + dx2) / 3.0f);
			var c2y = (int)((dy1 + dy2) / 3.0f);
			var c3x = (int)(0.6666667f * dx2 + centerX);
			var c3y = (int)(0.6666667f * dy2 + centerY);

			var p2 = new Point(CurrentPoint.X + c1x, CurrentPoint.Y + c1y);
			var p3 = new Point(CurrentPoint.X + c1x + c2x, CurrentPoint.Y + c1y + c2y);
			var p4 = new Point(CurrentPoint.X + c1x + c2x + c3x, CurrentPoint.Y + c1y + c2y + c3y);

			// Points 0 to 3 are the cubic, point 4 repeats the start, and points 5 and 6 are the
			// quadratic control and end, which Replay reads when keepCubic is false.
			Segments.Add(new PathCommand(CurrentPoint, p2, p3, p4, CurrentPoint, quadStart, quadEnd));

			CurrentPoint = p4;
		}

		/// <summary>
		/// Does nothing when there are no segments or the last one is already a Close, so repeated
		/// calls add at most one.
		/// </summary>
		internal void ClosePath()
		{
			if (Segments.Count == 0 || Segments[Segments.Count - 1].Type == PathCommandKind.Close)
				return;

			// A Close from the pen back to the subpath start is added only when a subpath is open
			// and the pen is elsewhere; otherwise a parameterless PathCommand is appended.
			if (subpathStart.X != int.MaxValue && subpathStart != CurrentPoint)
			{
				Segments.Add(new PathCommand(PathCommandKind.Close, CurrentPoint, subpathStart));

				subpathStart.X = int.MaxValue;
			}
			else
				Segments.Add(new PathCommand());
		}

		/// <summary>
		/// closeExplicitly draws each Close back to its stored start before BeginPath; keepCubic
		/// chooses between cubic and Ellipse output for quadratic segments.
		/// </summary>
		internal void Replay(Dalronia.Drawing.IGeometryWriter<double> writer, bool closeExplicitly, bool keepCubic)
		{
			// The sentinel pen never equals a real point, so the first segment always starts with
			// a MoveTo.
			currentPoint = new Point(int.MaxValue, int.MaxValue);
			currentIndex = 0;

			foreach (var segment in Segments)
			{
				currentSegment = segment;

				switch (segment.Type)
				{
					case PathCommandKind.Arc:
						
						var startAngle = segment.StartAngle;
						// EndAngle holds the sweep, so adding it to StartAngle gives the absolute
						// end angle.
						var endAngle = segment.StartAngle + segment.EndAngle;
						var radius = segment.Radius;
						var center = segment[0];
				
						currentPoint = MoveIfNeeded(writer, currentPoint, new Point(
				        	(int) (center.X + radius * Math.Cos(startAngle * Math.PI / 180)),
							(int) (center.Y + radius * Math.Sin(startAngle * Math.PI / 180))));
				
				        writer.Arc(segment[0].X, segment[0].Y, segment.Radius, startAngle, endAngle, false);
				
				        currentPoint = new Point(
				        	(int) (center.X + radius * Math.Cos(endAngle * Math.PI / 180)),
							(int) (center.Y + radius * Math.Sin(endAngle * Math.PI / 180)));

						break;
					case PathCommandKind.Close:
						// Segment point 1 is the subpath start stored by ClosePath.
						if (closeExplicitly && segment.Count > 0)
							writer.SetPosition(segment[1].X, segment[1].Y);
						writer.BeginPath();
						break;
					case PathCommandKind.Curve:
						currentPoint = MoveIfNeeded(writer, currentPoint, segment[0]);
						writer.SetEndPoint(segment[1].X, segment[1].Y, segment[2].X, segment[2].Y, segment[3].X, segment[3].Y);
						currentPoint = segment[3];
						break;
					case PathCommandKind.Line:
						currentPoint = MoveIfNeeded(writer, currentPoint, segment[0]);
						writer.SetPosition(segment[1].X, segment[1].Y);
						currentPoint = segment[1];
						break;
					case PathCommandKind.Quad:
						currentPoint = MoveIfNeeded(writer, currentPoint, segment[0]);
						
						if (keepCubic)
							writer.SetEndPoint(segment[1].X, segment[1].Y, segment[2].X, segment[2].Y, segment[3].X, segment[3].Y);
						else
							writer.Ellipse(segment[5].X, segment[5].Y, segment[6].X, segment[6].Y);
						
						currentPoint = segment[3];
						
						break;
				}

				currentIndex++;
			}
		}

		/// <summary>
		/// Static, so the colors are not tied to one outline.
		/// </summary>
		public static void SetRenderColors(Color pathColor, Color pointColor, Color controlColor, Color selectionColor)
		{
			ShapeEditor.SetColors(pathColor, pointColor, controlColor, selectionColor);
		}

		public Point SnapToPath(Graphics graphics, Rectangle rect, Point point)
		{
			EnsureEditor();

			return editor.GetShapePoint(graphics, rect, point);
		}

		public void DrawPath(Graphics graphics, Rectangle rect, bool drawPoints, bool drawControls, Color color)
		{
			EnsureEditor();

			editor.DrawShape(graphics, rect, drawPoints, drawControls, color);
		}

		/// <summary>
		/// hitPoint is set only when the editor reports a hit of kind Point.
		/// </summary>
		private PathCommand HitTestSegment(Graphics graphics, Rectangle rect, Point location, out Point? hitPoint)
		{
			EnsureEditor();

			var segment = editor.HitTest(graphics, rect, location);

			if (segment.Type == PathCommandKind.Point)
				hitPoint = new Point?(segment[0]);
			else
				hitPoint = null;

			return segment;
		}

		/// <summary>
		/// Reads the listing field directly, so NodeMap must have created it first; GetTreeNode and
		/// DrawNode rely on this too.
		/// </summary>
		public int GetNodeIndex(Graphics graphics, Rectangle rect, Point location, out Point? hitPoint)
		{
			return listing.IndexOfNode(HitTestSegment(graphics, rect, location, out hitPoint));
		}

		public TreeNode GetTreeNode(Graphics graphics, Rectangle rect, Point location, out Point? hitPoint)
		{
			return listing.GetTreeNode(HitTestSegment(graphics, rect, location, out hitPoint));
		}

		public void DrawNode(Graphics graphics, Rectangle rect, int index)
		{
			EnsureEditor();

			editor.SetSelection(graphics, rect, (NodeSet)listing.GetNodeAt(index));
		}

		public void DrawNode(Graphics graphics, Rectangle rect, TreeNode node)
		{
			EnsureEditor();

			editor.SetSelection(graphics, rect, listing.GetNodesOf(node));
		}

		/// <summary>
		/// Builds a fresh CompactOutlineBuilder on every call and passes x and y through by
		/// reference.
		/// </summary>
		public GlyphGraphic LocatePoint(ref int x, ref int y)
		{
			var builder = new CompactOutlineBuilder(this);

			return builder.BuildOutline(ref x, ref y);
		}

		/// <summary>
		/// Replays without explicit closing lines and routes quadratic segments to Ellipse.
		/// </summary>
		public void ReplayTo(Dalronia.Drawing.IGeometryWriter<double> writer)
		{
			Replay(writer, false, false);
		}
		
		/// <summary>
		/// Building methods and Replay share this value, so a replay moves the point that later
		/// building calls start from.
		/// </summary>
		public Point CurrentPoint
		{
			get
			{
				return currentPoint;
			}
			set
			{
				currentPoint = value;
			}
		}

		public Point SubpathStart
		{
			get
			{
				return subpathStart;
			}
		}
		
		public PathCommand CurrentSegment
		{
			get
			{
				return currentSegment;
			}
		}
		
		public int CurrentIndex
		{
			get
			{
				return currentIndex;
			}
		}
	}
}
