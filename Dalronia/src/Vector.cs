/*
 * Defines path segments that report their length and return the point and direction at a given
 * distance along them; LineSegment does this by linear interpolation between its two endpoints.
 */
using System;
using Dalronia.Xml;
using Dalronia.Collections;

namespace Dalronia
{
    internal abstract class PathSegment
    {
        protected PathSegment() 
        { 
        }
        public abstract double Length { get; }
        public abstract Vector2D PointAt(double d, out double ANGLE_A);
        internal double Offset;
    }

    internal class LineSegment : PathSegment
    {
        Vector2D _A;
        Vector2D _B;
        double _Length;
        public LineSegment(Vector2D A, Vector2D B)
        {
            _A = A;
            _B = B;
            // Euclidean distance between the endpoints.
            _Length = Math.Pow(Math.Pow(_A.X - _B.X, 2) + Math.Pow(_A.Y - _B.Y, 2), 0.5);
        }

        public override double Length
        {
            get { return _Length; }
        }

        /// <summary>
        /// Example: from (0,0) to (3,4) the length is 5, and d = 2.5 gives (1.5, 2). Distances
        /// beyond the length throw. ANGLE_A comes from UnitMath.AngleBetween on the segment
        /// direction and the x axis, so it does not depend on d.
        /// </summary>
        public override Vector2D PointAt(double d, out double ANGLE_A)
        {
            if (d > _Length)
            {
                throw new Exception();
            }
            double x = _A.X + (_B.X - _A.X) * d / _Length;
            double y = _A.Y + (_B.Y - _A.Y) * d / _Length;
            ANGLE_A = UnitMath.AngleBetween(_B.X - _A.X, _B.Y - _A.Y, 1, 0);
            
            return new Vector2D(x, y);
        }
    }
}
