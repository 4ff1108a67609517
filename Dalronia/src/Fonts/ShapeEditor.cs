/*
 * Builds an editable on-screen view of one glyph outline and picks its points, lines, arcs and
 * Bézier curves under the mouse. The constructor replays the outline into this object, and the
 * MoveTo, SetPosition and SetEndPoint overrides turn that replay into a GraphicsPath plus a list
 * of on-curve points. DrawShape, HitTest, SetSelection and GetShapePoint each wrap their work in
 * SetupTransform and ResetTransform, so all drawing and picking happen in font units on a flipped,
 * scaled Graphics. InitDrawing must run before any drawing or picking, because it sizes the shared
 * static pens and sets pointSize and tolerance. HitTest and SetSelection store the current pick in
 * pickedPoint and pickedSegments, and DrawOutline reads it back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Dalronia.Drawing;

namespace Dalronia.Fonts {
    /// <summary>
    /// This class represents a Type 1 or Type 2 font glyph.
    /// </summary>
    internal class ShapeEditor : PathBuilder {
        /// <summary>
        /// Controls the size of points in pixels.
        /// </summary>
        private float pointSize;
        /// <summary>
        /// Controls the maximum distance in points to mouse pointer that
        /// allows picking a point, segment or curve.
        /// </summary>
        private double tolerance;

        /// <summary>
        /// The colors, and the pens and brushes below, are static, so they are shared by every
        /// editor instance. A SetColors call changes all editors at once.
        /// </summary>
        private static Color fillColor = Color.FromArgb(150, Color.Green);
        private static Color outlineColor = Color.Black;
        private static Color pointColor = Color.Black;
        private static Color selectionColor = Color.Red;

        /// <summary>
        /// Pen widths are in font units, because drawing happens under the glyph transform.
        /// InitDrawing overwrites these widths on each call, so the last editor to draw decides
        /// them.
        /// </summary>
        private static Brush fillBrush;
        private static Pen outlinePen;
        private static Brush pointBrush;
        private static Brush selectedPointBrush;
        private static Pen selectionPen;
        private static Pen controlLinePen;
        private static Brush controlPointBrush;

        /// <summary>
        /// The source outline; SetPosition and SetEndPoint read its CurrentPoint as the start of
        /// each new path piece.
        /// </summary>
        private readonly GlyphOutline outline;
        /// <summary>
        /// Segments that are picked and drawn, in the outline's order. The constructor sets this
        /// field to the outline's Segments.
        /// </summary>
        private readonly List<PathCommand> segments = new List<PathCommand>();
        /// <summary>
        /// Closed-shape path built during the constructor's replay; DrawFill paints it and
        /// DrawHighlightedControlLine tests against it.
        /// </summary>
        private readonly GraphicsPath path;

        /// <summary>
        /// Set only by DrawShape. Until the first DrawShape both are false, so HitTest and
        /// SetSelection pick without drawing anything.
        /// </summary>
        private bool outlineVisible, fillVisible;

        /// <summary>
        /// Mouse position in font units. Point.Empty, which is (0,0), also means "no target", so a
        /// click landing exactly on the font origin finds nothing.
        /// </summary>
        private Point targetPoint          = Point.Empty;
        /// <summary>
        /// Graphics transform captured by SetupTransform and restored by ResetTransform.
        /// </summary>
        private Matrix savedTransform        = new Matrix();

        /// <summary>
        /// Runs once before first use, so the static tools exist before any instance draws.
        /// </summary>
        static ShapeEditor() {
            CreateDrawingTools();
        }

        #region [.================= Debug drawing (Slow!!) =============.]
        /// <summary>
        /// Holds a set of points to display on graphics.
        /// </summary>
        private readonly List<Point> uniquePoints = new List<Point>();

        /// <summary>
        /// An empty box makes DrawShape print "empty", and makes HitTest and SetSelection return at
        /// once.
        /// </summary>
        private Rectangle boundingBox = Rectangle.Empty;
        /// <summary>
        /// Point.Empty means no point is picked. When a point is set, DrawOutline draws every
        /// segment unselected.
        /// </summary>
        private Point pickedPoint  = Point.Empty;
        /// <summary>
        /// Holds common set upon picked point, segment or curve.
        /// </summary>
        private NodeSet pickedSegments = (NodeSet)PathCommand.Empty;

        /// <summary>
        /// Set from DrawShape's color argument. ResetPick and the highlighted control lines paint
        /// with it.
        /// </summary>
        private Color highlightColor = Color.White;
        public ShapeEditor(GlyphOutline outline) {
            this.outline        = outline;
            segments            = outline.Segments;
            boundingBox            = outline.BBox;
			
            path = new GraphicsPath();
            // Passing this as the builder makes the path-building overrides at the end of the
            // class fill path and uniquePoints.
            outline.Replay(this, true, true);
        }

        /// <summary>
        /// Does init of drawing parameters.
        /// </summary>
        /// <param name="width">Width of the glyph bounding box.</param>
        private void InitDrawing(int width) {
			// Sizes scale with the glyph width. For example, a width of 900 gives pointSize 6,
			// tolerance 12, outline and selection pens of 4 and a control-line pen of 2.5.
			pointSize = width / 300f + 3;
			tolerance = pointSize * 2;
			
            outlinePen.Width = width * 2 / 900f + 2;
            selectionPen.Width = outlinePen.Width;
            outlinePen.LineJoin = LineJoin.Round;
            selectionPen.LineJoin = LineJoin.Round;
            controlLinePen.Width = width / 600f + 1;
            controlLinePen.LineJoin = LineJoin.Round;
        }
        /// <summary>
        /// Builds new tools with the current colors. New pens have width 1 until the next
        /// InitDrawing call.
        /// </summary>
        private static void CreateDrawingTools() {
            fillBrush = new SolidBrush(fillColor);
            outlinePen = new Pen(outlineColor);
            pointBrush = new SolidBrush(pointColor);
            selectedPointBrush = new SolidBrush(selectionColor);

            selectionPen = new Pen(selectionColor);
            controlLinePen = new Pen(selectionColor);
            controlPointBrush = new SolidBrush(selectionColor);
        }

        /// <summary>
        /// Affects every instance. Widths come back on the next InitDrawing call.
        /// </summary>
        internal static void SetColors(
            Color fill, Color outlineStroke, Color point, Color selection) {
            
            fillColor = fill;
            outlineColor = outlineStroke;
            pointColor = point;
            selectionColor = selection;

            CreateDrawingTools();
        }

        /// <summary>
        /// Test to see if target's ordinate lays inside of pen tollerance range.
        /// </summary>
        private bool IsInRange(double first, double second, double value) {
            // Pads the range by tolerance on both sides. For example, first=10, second=2 and
            // tolerance 12 accept values from -10 to 22.
            double min = Math.Min(first, second);
            double max = Math.Max(first, second);

            return (
                min - tolerance <= value && value <= max + tolerance);
        }

        /// <summary>
        /// Test to see if target point lays on segment.
        /// </summary>
        private bool IsOnSegment(Point start, Point end, Point target) {
            // A, B and C describe the line Ax+By+C=0 through start and end, and d is the
            // perpendicular distance of the target from it. For example, (0,0)-(10,0) with target
            // (5,3) gives A=0, B=-10, C=0 and d=3.
            double A = end.Y - start.Y;
            double B = start.X - end.X;
            double C = - start.X*A - start.Y*B;

            double d = Math.Abs(A*target.X + B*target.Y + C);
            d /= Math.Sqrt(A*A + B*B);

            // The distance test uses half the tolerance, while the box test below uses the full
            // tolerance, so that the line is treated as finite. If start equals end, d is NaN,
            // this comparison is false, and only the box around the point decides.
            if (d > tolerance/2)
                return false;

            if (IsInRange(start.X, end.X, target.X) &&
                IsInRange(start.Y, end.Y, target.Y))
                return true;

            return false;
        }

        /// <summary>
        /// Test to see if target is one of a points in array.
        /// </summary>
        private Point FindPoint() {
            // Returns the first point in uniquePoints order that lies within a circle of radius
            // tolerance. A stored point at (0,0) cannot be told apart from "none".
            if (targetPoint.IsEmpty)
                return Point.Empty;

            foreach (Point point in uniquePoints) {
                if (Math.Pow(targetPoint.X - point.X, 2) +
                    Math.Pow(targetPoint.Y - point.Y, 2) <= Math.Pow(tolerance, 2))
                    return point;
            }
			return Point.Empty;
		}

		/// <summary>
		/// Test to see if target is one of a segments or curves in array.
		/// </summary>
		private PathCommand FindSegment()
        {
			// Returns the first segment, in list order, that lies near the target. Each break
			// below leaves only the switch, so the loop goes on to the next segment.
			if (targetPoint.IsEmpty)
				return PathCommand.Empty;
			
			foreach (PathCommand segment in segments) {
                switch (segment.Type) {
                    // Radius band first: the target must lie within tolerance of the circle
                    // itself.
                    case PathCommandKind.Arc:
                        Point ordCenter = segment[0];
                        int radius = segment.Radius;
                        double ordStart = segment.StartAngle;
                        // EndAngle is read as a sweep here and in DrawSegment, so the arc covers
                        // StartAngle through StartAngle plus EndAngle degrees.
                        double ordSweep = segment.EndAngle;

                        double dist = CommonUtilities.PointDistance(ordCenter, targetPoint);
                        if (Math.Abs(dist - radius) > tolerance)
                            break;

                        bool angle = false;
						
                        double ang =
                            Math.Atan2(targetPoint.Y - ordCenter.Y, targetPoint.X - ordCenter.X);
                        // Atan2 gives a value in -180..180 degrees. Testing ang and ang±360 below
                        // handles arcs that cross that seam. For example, start 150 and sweep 60
                        // span 150..210, and a target at -170 matches as 190.
                        ang = ang*180/Math.PI;
						
				        if (IsInRange(ordStart, ordStart + ordSweep, ang)) angle = true;
					    if (IsInRange(ordStart, ordStart + ordSweep, ang + 360)) angle = true;
					    if (IsInRange(ordStart, ordStart + ordSweep, ang - 360)) angle = true;
                        if (angle)
							return segment;

                        break;

                    case PathCommandKind.Line:
                    case PathCommandKind.Close:
                        // Line and Close commands with no points are skipped.
                        if (segment.Count > 0 &&
                            IsOnSegment(segment[0], segment[1], targetPoint))
                            return segment;

                        break;

                    case PathCommandKind.Curve:
                    case PathCommandKind.Quad:
                        // The first four points are the cubic control points. For Quad they are
                        // the same four that DrawSegment draws as the curve.
                        List<Point> curve = new List<Point>();
                        for (int i = 0; i < 4; i++)
                            curve.Add(segment[i]);

                        PointF onLine = BezierMath.GetNearestPoint(targetPoint, curve);
                        // This test uses a strict less-than against the squared tolerance, unlike
                        // FindPoint's less-than-or-equal.
                        if (Math.Pow(onLine.X - targetPoint.X, 2) +
                            Math.Pow(onLine.Y - targetPoint.Y, 2) < Math.Pow(tolerance, 2))
                            return segment;

                        break;
                }
            };
            return PathCommand.Empty;
		}

		#endregion

		/// <summary>
        /// Does a conversion between device coords to font units
        /// (with invert to last matrix).
		/// </summary>
        /// <param name="transform">Matrix with bounding-box transformations.</param>
		private static Point ToFontUnits(Matrix transform, Point point) {
			// Invert changes the Matrix object that was passed in. The callers pass
			// graphics.Transform, whose getter returns a copy, so the Graphics itself is not
			// changed.
			Matrix matrix = transform;
			matrix.Invert();
			float[] elems = matrix.Elements;
			
			// Elements are m11, m12, m21, m22, dx and dy, so x' = x*m11 + y*m21 + dx. The casts
			// truncate toward zero.
			Point result = new Point(
				(int)(point.X*elems[0] + point.Y*elems[2] + elems[4]),
                (int)(point.X * elems[1] + point.Y * elems[3] + elems[5]));

			return result;
        }

        /// <summary>
        /// This does most of work with fitting glyph on screen.
        /// </summary>
        /// <param name="destination">Destination to draw at.</param>
        /// <param name="bbox">Current bbox of glyph.</param>
        private void SetupTransform(Graphics graphics, Rectangle destination,
            Rectangle bbox) {

            // Must be paired with ResetTransform. A second SetupTransform call without it would
            // save the already-modified transform.
            savedTransform = graphics.Transform;
			
			// The top is negated because the flip below maps y to H - y. For destination
			// (10,20,200,100): Top becomes -20, the center y becomes 30, and after the flip this
			// gives 100-30=70, which is the real center of 20+50.
			destination = new Rectangle(destination.Left, -destination.Top,
				destination.Width, destination.Height);

			Matrix matrix = graphics.Transform;
            // Prepended so that the Y axis points up, as in font coordinates.
            Matrix matrixRev = new Matrix(1, 0, 0, -1, 0, destination.Height);
			matrix.Multiply(matrixRev);

			graphics.Transform = matrix;
			matrix.Dispose();
			matrixRev.Dispose();

            // Integer division, so odd sums lose half a pixel.
            graphics.TranslateTransform(
                (destination.Left + destination.Right)/2, (destination.Bottom + destination.Top)/2);

            // Adds 200 font units of margin in total (100 per side). For example, a 200x100
            // destination and an 800x600 box give min(0.2, 0.125) = 0.125.
            float scale = (float)Math.Min(
                destination.Width / (bbox.Width + 200d),
                destination.Height / (bbox.Height + 200d));
            
            graphics.ScaleTransform(scale, scale);

            // These prepended operations apply to points in reverse order: the point is first
            // shifted so the box center is at the origin, then scaled, moved to the destination
            // center and flipped.
            graphics.TranslateTransform( - bbox.Width/2f - bbox.Left,
                - bbox.Height/2f - bbox.Top);

            // ResetTransform does not restore this setting.
            graphics.SmoothingMode = SmoothingMode.None;
        }

        /// <summary>
        /// Resets transformations to initial state (aside to bbox-matrix).
        /// </summary>
        private void ResetTransform(Graphics graphics) {
            graphics.Transform = savedTransform;
        }

        /// <summary>
        /// Adds a unique point to point set.
        /// </summary>
        private void AddUniquePoint(Point point) {
            // Only compares against the last entry, so consecutive duplicates are dropped but a
            // point revisited later in the outline is stored again.
            if (uniquePoints.Count == 0 || uniquePoints[uniquePoints.Count-1] != point) {
                uniquePoints.Add(point);
            }
        }

        private void DrawPoint(Graphics graphics, Point target, bool selected) {
            Brush br = pointBrush;
			
            if (selected)
                br = selectedPointBrush;

            // A dot of radius pointSize, in font units, centered on the point.
            graphics.FillEllipse(br, target.X - pointSize, target.Y - pointSize,
                2 * pointSize, 2 * pointSize);
        }

        /// <summary>
        /// Draws a control line and a dot at its to end. In DrawSegment, highlighted is true for
        /// any pen except selectionPen.
        /// </summary>
        private void DrawControlLine(Graphics graphics, Point from, Point to,
            bool highlighted) {
			
            if (highlighted) {
                DrawHighlightedControlLine(graphics, from, to);
            }
            else {
                graphics.DrawLine(controlLinePen, from, to);

                graphics.FillEllipse(controlPointBrush, to.X - pointSize, to.Y - pointSize,
                    2 * pointSize, 2 * pointSize);
            }
        }

        /// <summary>
        /// Used to paint over earlier control lines with highlightColor. The shared controlLinePen
        /// is recolored, so its color goes back to selectionColor at the end.
        /// </summary>
        private void DrawHighlightedControlLine(Graphics graphics, Point from, Point to) {
            // When the fill is shown and the dot lies inside the glyph, the fill color is laid
            // twice over the highlight. Where the fill is translucent, this blends toward the fill
            // underneath.
            if (fillVisible && path.IsVisible(to)) {
                controlLinePen.Color = highlightColor;
                graphics.DrawLine(controlLinePen, from, to);
                Brush br = new SolidBrush(highlightColor);
                graphics.FillEllipse(br, to.X - pointSize, to.Y - pointSize,
                    2 * pointSize, 2 * pointSize);

                controlLinePen.Color = fillColor;
                graphics.DrawLine(controlLinePen, from, to);
                graphics.DrawLine(controlLinePen, from, to);
                br = new SolidBrush(fillColor);
                graphics.FillEllipse(br,
                    to.X - pointSize, to.Y - pointSize, 2 * pointSize, 2 * pointSize);
                graphics.FillEllipse(br,
                    to.X - pointSize, to.Y - pointSize, 2 * pointSize, 2 * pointSize);
            }
            else {
                controlLinePen.Color = highlightColor;
                graphics.DrawLine(controlLinePen, from, to);
                graphics.FillEllipse(new SolidBrush(highlightColor),
                    to.X - pointSize, to.Y - pointSize, 2 * pointSize, 2 * pointSize);
            }
            controlLinePen.Color = selectionColor;
        }

        /// <summary>
        /// Wraps drawing primitives by color and segment types.
        /// </summary>
        /// <param name="pen">Pen parameters.</param>
        /// <param name="segment">Segment to draw with it's color.</param>
        /// <param name="drawControls">Specifies whether to draw bezier control
        /// points and connect lines or not.</param>
        private void DrawSegment(Graphics graphics, Pen pen, PathCommand segment,
            bool drawControls) {
            
            // Arcs use a bounding square of side 2*radius around point 0. Point commands draw a
            // selected dot.
            switch (segment.Type) {
                case PathCommandKind.Arc:
                    Point ordCenter = segment[0];
                    int radius = segment.Radius;
                    double ordStart = segment.StartAngle;
                    double ordSweep = segment.EndAngle;
                    graphics.DrawArc(pen,
                        ordCenter.X - radius, ordCenter.Y - radius,
                        2*radius, 2*radius, (float)ordStart, (float)ordSweep);
                    break;

                case PathCommandKind.Line:
                case PathCommandKind.Close:
                    // A Line or Close with no points draws nothing, which matches FindSegment.
                    if (segment.Count == 0)
                        break;

                    graphics.DrawLine(pen, segment[0], segment[1]);
                    break;

                case PathCommandKind.Quad:
                    if (drawControls) {
                        // Quad control lines run from points 4 and 6 to point 5, while the curve
                        // itself is drawn from points 0 to 3.
                        DrawControlLine(graphics, segment[4], segment[5], (pen != selectionPen));
                        DrawControlLine(graphics, segment[6], segment[5], (pen != selectionPen));
                    }
                    graphics.DrawBezier(pen, segment[0], segment[1],
                        segment[2], segment[3]);
                    break;

                case PathCommandKind.Curve:
                    List<Point> curve = new List<Point>();
                    for (int i = 0; i < 4; i++)
                        curve.Add(segment[i]);
							
                    if (drawControls) {
                        // Curve control lines run from each end point to its neighboring control
                        // point, with the dot drawn on the control point.
                        DrawControlLine(graphics, segment[0], segment[1], (pen != selectionPen));
                        DrawControlLine(graphics, segment[3], segment[2], (pen != selectionPen));
                    }
                    graphics.DrawBezier(pen, segment[0], segment[1],
                        segment[2], segment[3]);
                    break;

                case PathCommandKind.Point:
                    DrawPoint(graphics, segment[0], true);
                    break;
            }
        }

        /// <summary>
        /// Draws the glyph outline.
        /// </summary>
        private void DrawOutline(Graphics graphics) {
			// When a point is picked, every segment is drawn with the plain pen. Otherwise picked
			// segments get the selection pen and their control lines.
			if (!pickedPoint.IsEmpty) {
				// Single point of all picked up.
				foreach (PathCommand segment in segments) {
				    DrawSegment(graphics, outlinePen, segment, false);
                }
			}
			else {
                // Case for connecting pickup procedure.
                foreach (PathCommand segment in segments) { 										
                    if (!pickedSegments.Contains(segment))
                        DrawSegment(graphics, outlinePen, segment, false);
                    else
                        DrawSegment(graphics, selectionPen, segment, true);
                }
            }

            // Unique point debug drawing.
            foreach (Point point in uniquePoints) {
                DrawPoint(graphics, point, (point == pickedPoint));
            }
        }

        private void DrawFill(Graphics graphics) {
            // The path is in font units, so this must run under SetupTransform.
            graphics.FillPath(fillBrush, path);
        }

        /// <summary>
        /// Resets all debugging properties for new pickup interation.
        /// </summary>
        private void ResetPick(Graphics graphics) {
            // Draws, so the glyph transform must already be set. The previous pick is repainted in
            // highlightColor only when the outline is shown, and is cleared either way.
            pickedPoint  = Point.Empty;
			if (!pickedSegments.IsEmpty) {
                if (outlineVisible) {
                    foreach (PathCommand segment in pickedSegments) {
                        DrawSegment(graphics, new Pen(highlightColor), segment, true); 
                    }
                }
                pickedSegments = (NodeSet)PathCommand.Empty;
			} 
        }

        /// <summary>
        /// Does conversion between device coords to font units
        /// (with invert to last matrix).
        /// </summary>
        internal Point GetShapePoint(Graphics graphics, Rectangle destination,
            Point point) {

            // Only the transform is needed here, so InitDrawing is not called.
            SetupTransform(graphics, destination, boundingBox);
            Point device = ToFontUnits(graphics.Transform, point);
            ResetTransform(graphics);

            return device;
        }

        /// <summary>
        /// Draws glyph and optinal picked elements / bezier anchor lines.
        /// </summary>
        /// <param name="graphics">Graphics to draw to.</param>
        /// <param name="destination">Destination to draw at.</param>
        /// <param name="drawOutline">Specifies whether to draw bezier control
        /// points and connect lines or not.</param>
        /// <param name="drawFill">Specifies whether to draw glyph path or not.</param>
        /// <param name="color">Color to paint the picked curves with.</param>
        internal void DrawShape(Graphics graphics, Rectangle destination,
            bool drawOutline, bool drawFill, Color color) {

            if (boundingBox.IsEmpty) {
                // Drawn in untransformed coordinates, before any SetupTransform call.
                graphics.DrawString("empty", SystemFonts.DefaultFont,
                    Brushes.Gray, destination.X, destination.Y);

                return;
            }

            // These values are kept for the later HitTest and SetSelection calls.
            this.outlineVisible = drawOutline;
            this.fillVisible = drawFill;
            this.highlightColor = color;
            InitDrawing(boundingBox.Width);

            SetupTransform(graphics, destination, boundingBox);
			
            // Fill is drawn before the outline, so the outline and points sit on top.
            if (drawFill)
                DrawFill(graphics);
            if (drawOutline)
                DrawOutline(graphics);

            ResetTransform(graphics);
        }

        /// <summary>
        /// Does a single pick up iteration.
        /// </summary>
        internal PathCommand HitTest(Graphics graphics, Rectangle destination,
            Point location) {

            if (boundingBox.IsEmpty)
                return PathCommand.Empty;

            // InitDrawing sets tolerance, which FindPoint and FindSegment use. SetupTransform must
            // come before ResetPick and ToFontUnits.
            InitDrawing(boundingBox.Width);
            SetupTransform(graphics, destination, boundingBox);
            ResetPick(graphics);

            targetPoint = ToFontUnits(graphics.Transform, location);

            // Points take precedence: segments are searched only when no point is within
            // tolerance.
            pickedPoint = FindPoint();
            if (pickedPoint.IsEmpty)
                pickedSegments = (NodeSet)FindSegment();
		
			if (outlineVisible)
				DrawOutline(graphics);
			
            ResetTransform(graphics);

            // A picked segment is returned as the set's first command. A picked point is wrapped
            // in a new PathCommand.
            if (!pickedSegments.IsEmpty)
                return pickedSegments[0];
            if (!pickedPoint.IsEmpty)
                return new PathCommand(pickedPoint);

            return PathCommand.Empty;
        }

        /// <summary>
        /// Draws highlighted segments.
        /// </summary>
        internal void SetSelection(Graphics graphics, Rectangle destination, NodeSet selection) {
            // A null selection leaves the previous pick as it is, while an empty selection clears
            // it.
            if (selection == null)
                return;
            if (boundingBox.IsEmpty)
                return;

            InitDrawing(boundingBox.Width);
            SetupTransform(graphics, destination, boundingBox);
            ResetPick(graphics);
            if (!selection.IsEmpty) {	
		        // A single-point selection is stored as a picked point and is drawn as selected
		        // only if it is also in uniquePoints.
		        if (selection.IsSinglePoint)
			        pickedPoint = selection[0][0];
		        else
                    pickedSegments = selection;				
	        }
			
			if (outlineVisible)
				DrawOutline(graphics);
			
            ResetTransform(graphics);
        }

        public override void MoveTo(double x, double y) {
            // Starting a new figure keeps the path from joining this contour to the previous one.
            // Coordinates are truncated to whole font units.
            path.StartFigure();
            AddUniquePoint(new Point((int)x, (int)y));

            OriginX = PenX = x;
            OriginY = PenY = y;
        }
        public override void SetPosition(double x, double y) {
            // Adds a line from the outline's current point to (x,y) and records that start point.
            path.AddLine(outline.CurrentPoint.X,
                outline.CurrentPoint.Y, (int)x, (int)y);

            AddUniquePoint(outline.CurrentPoint);

            PenX = x;
            PenY = y;
        }
        public override void SetEndPoint(double x1, double y1, double x2,
            double y2, double x3, double y3) {

            // Adds a cubic Bézier starting at the outline's current point, with (x1,y1) and
            // (x2,y2) as control points and (x3,y3) as the end.
            path.AddBezier(outline.CurrentPoint.X, outline.CurrentPoint.Y,
                (int)x1, (int)y1, (int)x2, (int)y2,
                (int)x3, (int)y3);

            AddUniquePoint(outline.CurrentPoint);

            PenX = x3;
            PenY = y3;
        }
    }
}
