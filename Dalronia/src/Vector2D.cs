/*
 * Mutable two-dimensional point or vector whose indexer and Move measure along a Side. Left and
 * Bottom count as negative directions, so a value read on a side grows outward from the origin.
 * Combine builds a point by taking one axis from each of two vectors. NaN coordinates mark an
 * undefined value, which HasNaN, IsNaN, NaN and Undefined test for or supply.
 */
using System;

namespace Dalronia {
    internal struct Vector2D {
        private double _x;
        private double _y;

        public Vector2D(double x, double y) {
            _x = x;
            _y = y;
        }

        public double X {
            get { return _x; }
            set { _x = value; }
        }

        public double Y {
            get { return _y; }
            set { _y = value; }
        }

        public double Length() {
            return Math.Sqrt(_x*_x + _y*_y);
        }

        /// <summary>
        /// Signed by side: for (3,-2), [Left] is -3 and [Bottom] is 2, and setting [Left] to 5
        /// makes x equal to -5.
        /// </summary>
        public double this[Side side] {
            get {
                switch (side) {
                    case Side.Left:
                        return -_x;
                    case Side.Bottom:
                        return -_y;
                    case Side.Right:
                        return _x;
                    case Side.Top:
                        return _y;
                    default:
                        // Any Side value other than the four handled ones throws, in both the
                        // getter and the setter.
                        throw new ArgumentException("Invalid side", "side");
                }
            }
            set {
                switch (side) {
                    case Side.Left:
                        _x = -value;
                        return;
                    case Side.Bottom:
                        _y = -value;
                        return;
                    case Side.Right:
                        _x = value;
                        return;
                    case Side.Top:
                        _y = value;
                        return;
                    default:
                        throw new ArgumentException("Invalid side", "side");
                }
            }
        }

        public double Angle() {
            return CommonUtilities.AngleBetween(_x, _y, 1d, 0d);
        }

        public bool HasNaN() {
            return double.IsNaN(_x) || double.IsNaN(_y);
        }

        /// <summary>
        /// Moves outward from the given side, so Left and Bottom subtract. A negative width moves
        /// inward.
        /// </summary>
        public void Move(Side side, double width) {
            switch (side) {
                case Side.Left:
                    _x -= width;
                    return;
                case Side.Bottom:
                    _y -= width;
                    return;
                case Side.Right:
                    _x += width;
                    return;
                case Side.Top:
                    _y += width;
                    return;
                default:
                    throw new ArgumentException("Invalid side", "a");
            }
        }

        /// <summary>
        /// Starts at the origin. Moving by a[aSide] along aSide restores a's coordinate on that
        /// axis, because the two negations cancel. For a=(4,7) with Left and b=(1,9) with Top, the
        /// result is (4,9). If both sides lie on one axis, the two coordinates add.
        /// </summary>
        public static Vector2D Combine(Vector2D a, Side aSide, Vector2D b, Side bSide) {
            var point = new Vector2D();
            point.Move(aSide, a[aSide]);
            point.Move(bSide, b[bSide]);
            return point;
        }

        public bool Equals(Vector2D obj) {
            // double.Equals makes two NaN vectors equal.
            return (_x.Equals(obj._x) && _y.Equals(obj._y));
        }

        // Standard override for object.Equals(Object)
        public override bool Equals(object obj) {
            // For a boxed struct, ReferenceEquals here only tests for null.
            return ReferenceEquals(obj, null) ? false : (obj is Vector2D && Equals((Vector2D) obj));
        }

        public override int GetHashCode() {
            // XOR makes (a,b) and (b,a) hash alike, which is allowed, since only equal vectors
            // must share a hash.
            return _x.GetHashCode() ^ _y.GetHashCode();
        }

	    public override string ToString()
	    {
		    var str = new TextBuilder();
		    str.Append(_x);
		    str.Append(' ');
		    str.Append(_y);
		    return str.ToString();
	    }

        /// <summary>
        /// Returns a new value on each read. Undefined below holds the same values and is equal to
        /// it under Equals.
        /// </summary>
        public static Vector2D NaN {
            get { return new Vector2D(double.NaN, double.NaN); }
        }

        public static bool IsNaN(Vector2D f) {
            return double.IsNaN(f._x) || double.IsNaN(f._y);
        }

        public static Vector2D operator +(Vector2D a, Vector2D b) {
            return new Vector2D(a._x + b._x, a._y + b._y);
        }

        public static Vector2D operator -(Vector2D a, Vector2D b) {
            return new Vector2D(a._x - b._x, a._y - b._y);
        }

        /// <summary>
        /// Scales both components by the same factor.
        /// </summary>
        public static Vector2D operator *(Vector2D a, double x) {
            return new Vector2D(a._x*x, a._y*x);
        }

        public static Vector2D Undefined = new Vector2D(double.NaN, double.NaN);
    }
}
