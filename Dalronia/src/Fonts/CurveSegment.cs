/*
 * Holds a short sequence of integer points, built from three or four coordinates or from a whole
 * list or array, and reads them back by position.
 */
namespace Dalronia.Fonts
{
    using System.Collections.Generic;
    using System.Drawing;

    internal class CurveSegment
    {
        private Point[] points;

        public CurveSegment(List<Point> points)
        {
            // List.ToArray copies, so later changes to the caller's list do not reach this
            // segment.
            this.points = points.ToArray();
        }

        public CurveSegment(Point[] points)
        {
            // The array is stored as given, not copied, so the caller and this segment share the
            // same points.
            this.points = points;
        }

        public CurveSegment(Point p0, Point p1, Point p2, Point p3)
        {
            points = new Point[4];
            points[0] = p0;
            points[1] = p1;
            points[2] = p2;
            points[3] = p3;
        }

        public CurveSegment(int x0, int y0, int x1, int y1, int x2, int y2, int x3, int y3)
            : this(new Point(x0, y0), new Point(x1, y1), new Point(x2, y2), new Point(x3, y3))
        {
        }

        public CurveSegment(Point p0, Point p1, Point p2)
        {
            points = new Point[3];
            points[0] = p0;
            points[1] = p1;
            points[2] = p2;
        }

        public CurveSegment(int x0, int y0, int x1, int y1, int x2, int y2)
            : this(new Point(x0, y0), new Point(x1, y1), new Point(x2, y2))
        {
        }

        /// <summary>
        /// Each coordinate is cast to int, which truncates toward zero: 2.7 becomes 2 and -2.7
        /// becomes -2.
        /// </summary>
        public CurveSegment(double x0, double y0, double x1, double y1, double x2, double y2)
            : this((int)x0, (int)y0, (int)x1, (int)y1, (int)x2, (int)y2)
        {
        }

        public int LastIndex
        {
            get
            {
                return points.Length - 1;
            }
        }

        public Point this[int index]
        {
            get
            {
                // An index past the end yields Point.Empty, that is (0,0), instead of throwing; a
                // negative index still throws from the array.
                if (index > LastIndex)
                {
                    return Point.Empty;
                }

                return points[index];
            }
        }

        /// <summary>
        /// Unlike the indexer, X and Y have no range guard, so an index past LastIndex throws.
        /// </summary>
        public int X(int index)
        {
            return points[index].X;
        }

        public int Y(int index)
        {
            return points[index].Y;
        }
    }
}
