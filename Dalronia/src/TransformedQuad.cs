/*
 * Holds an immutable quadrilateral as four corner points, kept in the given order. BBox derives an
 * axis-aligned BoundingRect from the corner extremes on every call. Transform scales and shifts
 * every corner into a new instance, or returns this one for the identity transform. Equality,
 * hashing and text output all use the eight coordinates.
 */
using System;

namespace Dalronia {
    internal class TransformedQuad : IQuadrilateral {
        // Main point definitions
        private readonly double _x0;
        private readonly double _y0;
        private readonly double _x1;
        private readonly double _y1;
        private readonly double _x2;
        private readonly double _y2;

        /// <summary>
        /// Corners are stored as given, with no check that they form a convex or non-crossing
        /// shape.
        /// </summary>
        public TransformedQuad(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3) {
            this._x0 = x0;
            this._y0 = y0;
            this._x1 = x1;
            this._y1 = y1;
            this._x2 = x2;
            this._y2 = y2;
            _x3 = x3;
            _y3 = y3;
        }

        public double X0 {
            get { return _x0; }
        }

        public double Y0 {
            get { return _y0; }
        }

        public double X1 {
            get { return _x1; }
        }

        public double Y1 {
            get { return _y1; }
        }

        public double X2 {
            get { return _x2; }
        }

        public double Y2 {
            get { return _y2; }
        }

        /// <summary>
        /// The fourth corner's fields are declared here but are still readonly and set only in the
        /// constructor.
        /// </summary>
        readonly double _x3;
        public double X3 { get { return _x3; } }

        readonly double _y3;
        public double Y3 { get { return _y3; } }

        public BoundingRect BBox {
            get {
                // Builds a new rectangle each call: corners (0,0), (2,1), (3,4) and (-1,2) give
                // left -1, bottom 0, right 3, top 4.
                return new BoundingRect(Math.Min(Math.Min(_x0, _x1), Math.Min(_x2, _x3)), Math.Min(Math.Min(_y0, _y1), Math.Min(_y2, _y3)),
                    Math.Max(Math.Max(_x0, _x1), Math.Max(_x2, _x3)), Math.Max(Math.Max(_y0, _y1), Math.Max(_y2, _y3)));
            }
        }

        // Scale & shift
        public IQuadrilateral Transform(double scaleX, double scaleY, double shiftX, double shiftY) {
            // Returning this shares the instance, and since every field is readonly the caller
            // sees no later change through this class.
            if (scaleX == 1d && scaleY == 1d && shiftX == 0d && shiftY == 0d) {
                return this;
            }

            // A negative scale mirrors the corners but keeps their index order, so the winding
            // direction reverses.
            return new TransformedQuad(_x0*scaleX + shiftX, _y0*scaleY + shiftY, _x1*scaleX + shiftX, _y1*scaleY + shiftY, _x2*scaleX + shiftX, _y2*scaleY + shiftY, _x3*scaleX + shiftX, _y3*scaleY + shiftY);
        }

        // Compare transforms points rather than references
        public bool Equals(TransformedQuad other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }

            if (ReferenceEquals(other, this)) {
                return true;
            }

            // Order matters: the same four corners listed from a different start are unequal.
            // double.Equals makes NaN coordinates equal to each other.
            return _x0.Equals(other._x0) && _y0.Equals(other._y0) && _x1.Equals(other._x1) &&
                _y1.Equals(other._y1) && _x2.Equals(other._x2) && _y2.Equals(other._y2) && _x3.Equals(other._x3) && _y3.Equals(other._y3);
        }

        // Standard override for object.Equals(Object)
        public override bool Equals(object obj) {
            return Equals(obj as TransformedQuad);
        }

        public override int GetHashCode() {
            // XOR ignores order, so quads with permuted coordinates hash alike; this is allowed,
            // because only equal quads must match.
            return _x0.GetHashCode() ^ _y0.GetHashCode() ^ _x1.GetHashCode() ^ _y1.GetHashCode() ^ _x2.GetHashCode() ^ _y2.GetHashCode() ^ _x3.GetHashCode() ^ _y3.GetHashCode();
        }

        public override string ToString() {
	        var str = new TextBuilder();
	        str.Append("({0};{1}), ({2};{3}), ({4};{5}), ({6};{7})", _x0, _y0, _x1, _y1, _x2, _y2, _x3, _y3);
	        return str.ToString();
        }
    }
}
