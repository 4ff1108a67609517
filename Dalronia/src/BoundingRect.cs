/*
 * Models an axis-aligned rectangle as four edge values that can be set directly, parsed from left,
 * bottom, width and height, or grown point by point from an inverted start. Include and
 * IncludeStroke mutate the edges in place. The public Left, Right, Bottom, Top, Width and Height
 * use Min, Max and Abs, so they stay ordered even when the stored edges are swapped. The
 * IQuadrilateral corners return the raw edges in the order (left,bottom), (right,bottom),
 * (right,top), (left,top). Transform scales and shifts all edges and returns the same instance for
 * the identity transform.
 */
using System;

namespace Dalronia {
    internal class BoundingRect : IQuadrilateral, IStrokeBounds {
        private double left;
        private double bottom;
        private double right;
        private double top;

        // Constructor if we already have known bounding box
        public BoundingRect(double left, double bottom, double right, double top) {
            this.left = left;
            this.bottom = bottom;
            this.right = right;
            this.top = top;
        }

        /// <summary>
        /// Reads four numbers from position 0, each preceded by a SkipWhitespace call that must
        /// return true, and succeeds only if the final SkipWhitespace returns false. Width and
        /// height become edges: input numbers 10, 20, 30, 40 give left 10, bottom 20, right 40, top
        /// 60. A null reader or any failed step leaves result null and returns false.
        /// </summary>
        public static bool TryParse(NumberReader reader, out BoundingRect result)
        {
	        result = null;
	        if (reader == null)
		        return false;
	        var pos = 0;
	        double left, bottom, width, height;
	        if (reader.SkipWhitespace(ref pos) && reader.TryParseDouble(ref pos, out left) &&
	            reader.SkipWhitespace(ref pos) && reader.TryParseDouble(ref pos, out bottom) &&
	            reader.SkipWhitespace(ref pos) && reader.TryParseDouble(ref pos, out width) &&
	            reader.SkipWhitespace(ref pos) && reader.TryParseDouble(ref pos, out height) &&
	            !reader.SkipWhitespace(ref pos))
	        {
	            result = new BoundingRect(left, bottom, left + width, bottom + height);
		        return true;
	        }
	        return false;
        }

        /// <summary>
        /// Starting point for accumulating with Include: Min(x, +infinity) is x and Max(x,
        /// -infinity) is x, so the first included point sets all four edges to that point.
        /// </summary>
        public static BoundingRect CreateInverted() {
            return new BoundingRect(double.PositiveInfinity, double.PositiveInfinity, double.NegativeInfinity, double.NegativeInfinity);
        }

        /// <summary>
        /// Math.Min and Math.Max return NaN when either argument is NaN, so Include never changes a
        /// rectangle made here.
        /// </summary>
        public static BoundingRect CreateNaN() {
            return new BoundingRect(double.NaN, double.NaN, double.NaN, double.NaN);
        }

        /// <summary>
        /// Tests only for the infinities left by CreateInverted on each edge, so a rectangle with
        /// left at negative infinity is not reported.
        /// </summary>
        public static bool IsInfinite(BoundingRect rect) {
            return (double.IsPositiveInfinity(rect.left) || double.IsPositiveInfinity(rect.bottom) || double.IsNegativeInfinity(rect.right) ||
                double.IsNegativeInfinity(rect.top));
        }

        public void Include(Vector2D point) {
            left = Math.Min(point.X, left);
            bottom = Math.Min(point.Y, bottom);
            right = Math.Max(point.X, right);
            top = Math.Max(point.Y, top);
        }

        /// <summary>
        /// Min and Max keep the accessors ordered after Transform with a negative scale: edges left
        /// 1 and right 3 scaled by -1 are stored as -1 and -3, and Left returns -3 and Right -1.
        /// </summary>
        public double Left {
	        get { return Math.Min(left, right); }
        }

        public double Right {
	        get { return Math.Max(left, right); }
        }

        public double Bottom {
	        get { return Math.Min(bottom, top); }
        }

        public double Top {
	        get { return Math.Max(bottom, top); }
        }

        public double Width {
	        get { return Math.Abs(left-right); }
        }

        public double Height {
	        get { return Math.Abs(bottom-top); }
        }

        /// <summary>
        /// The corner accessors return the raw fields, so after a negative scale the corner order
        /// is mirrored rather than normalized.
        /// </summary>
        double IQuadrilateral.X0 {
	        get { return left; }
        }

        double IQuadrilateral.Y0 {
	        get { return bottom; }
        }

        double IQuadrilateral.X1 {
	        get { return right; }
        }

        double IQuadrilateral.Y1 {
	        get { return bottom; }
        }

        double IQuadrilateral.X2 {
	        get { return right; }
        }

        double IQuadrilateral.Y2 {
	        get { return top; }
        }

        double IQuadrilateral.X3 {
	        get { return left; }
        }

        double IQuadrilateral.Y3 {
	        get { return top; }
        }

        BoundingRect IQuadrilateral.BBox {
	        get { return this; }
        }

        IQuadrilateral IQuadrilateral.Transform(double scaleX, double scaleY, double shiftX, double shiftY) {
	        return Transform(scaleX, scaleY, shiftX, shiftY);
        }

        // Scale + Move
        public BoundingRect Transform(double scaleX,
	        double scaleY,
	        double shiftX,
	        double shiftY) {
	        // Returns this instead of a copy, and Include mutates, so a later Include on the
	        // result also changes the rectangle it came from.
	        if (scaleX == 1d && scaleY == 1d && shiftX == 0d && shiftY == 0d) {
		        return this;
	        }

	        return new BoundingRect(left*scaleX + shiftX, 
				bottom*scaleY + shiftY, 
				right*scaleX + shiftX, 
				top*scaleY + shiftY);
        }

        /// <summary>
        /// Compares raw fields, so two rectangles covering the same area with swapped edges are
        /// unequal; double.Equals treats NaN as equal to NaN, so two CreateNaN results are equal.
        /// </summary>
        public bool Equals(BoundingRect rect) {
            if (ReferenceEquals(rect, null)) {
                return false;
            }
            if (ReferenceEquals(rect, this)) {
                return true;
            }
            return left.Equals(rect.left) && bottom.Equals(rect.bottom) && right.Equals(rect.right) && top.Equals(rect.top);
        }

        // Standard override for object.Equals(Object)
        public override bool Equals(object obj) {
            return Equals(obj as BoundingRect);
        }

        // The GetHashCode is a corollary of the redefinition of object.Equals(object),
        // they must have the same HashCode, so that Hashtable and other .net core library functions
        // work properly.
        public override int GetHashCode() {
            return left.GetHashCode() ^ bottom.GetHashCode() ^ right.GetHashCode() ^ top.GetHashCode();
        }

        public override string ToString() {
	        // Prints the normalized left, bottom, width and height, the same order that TryParse
	        // reads.
	        return TextFormatter.Format(
		        "{0} {1} {2} {3}",
		        Left,
		        Bottom,
		        Width,
		        Height);
        }

        public void IncludeStroke(Vector2D start, Vector2D end, double weight) {
            // A NaN end or a zero-length segment includes a weight-sized square centred on start,
            // since no direction can be derived.
            if (end.HasNaN() || (end.X == start.X && end.Y == start.Y)) {
                Include(new Vector2D(start.X + weight/2, start.Y + weight/2));
                Include(new Vector2D(start.X - weight/2, start.Y - weight/2));
                return;
            }

            // unit vector components:
            var l = Math.Sqrt((end.Y - start.Y)*(end.Y - start.Y) + (end.X - start.X)*(end.X - start.X));
            var yComp = (end.Y - start.Y)/l;
            var xComp = (end.X - start.X)/l;

            // (yComp, -xComp) is the unit normal, so these four points are the corners of a band
            // weight wide around the segment, with no end caps: start (0,0), end (10,0) and weight
            // 2 include (0,-1), (0,1), (10,-1) and (10,1).
            Include(new Vector2D(start.X + weight/2*yComp, start.Y - weight/2*xComp));
            Include(new Vector2D(start.X - weight/2*yComp, start.Y + weight/2*xComp));
            Include(new Vector2D(end.X + weight/2*yComp, end.Y - weight/2*xComp));
            Include(new Vector2D(end.X - weight/2*yComp, end.Y + weight/2*xComp));
        }
    }
}
