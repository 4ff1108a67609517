/*
 * Chains line and cubic segments into one path measured by distance from its start: each added
 * segment records the path length before it as its Offset, and PointAtDistance finds the segment
 * covering a distance and asks it for the point at the local remainder.
 */
using System;

namespace Dalronia
{
    internal class MeasuredPath
    {
        private PathSegment[] segments;
        private int count;
        private double length;

        /// <summary>
        /// Starts at 4 slots on first use and doubles when full, 4 to 8 to 16.
        /// </summary>
        private void EnsureCapacity()
        {
            if (segments == null)
            {
                segments = new PathSegment[4];
                return;
            }
            if (segments.Length == count)
            {
                PathSegment[] old = segments;
                segments = new PathSegment[2 * count];
                old.CopyTo(segments, 0);
            }
        }

        public void AddLine(Vector2D start, Vector2D end)
        {
            EnsureCapacity();
            segments[count] = new LineSegment(start, end);
            segments[count].Offset = length;
            length += segments[count].Length;
            count++;
        }

        public void AddLine(double x1, double y1, double x2, double y2)
        {
            EnsureCapacity();
            segments[count] = new LineSegment(new Vector2D(x1, y1), new Vector2D(x2, y2));
            segments[count].Offset = length;
            length += segments[count].Length;
            count++;
        }

        public void AddCubic(Vector2D p0, Vector2D p1, Vector2D p2, Vector2D p3)
        {
            EnsureCapacity();
            segments[count] = new CubicBezier(p0, p1, p2, p3);
            segments[count].Offset = length;
            length += segments[count].Length;
            count++;
        }

        public void AddCubic(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            EnsureCapacity();
            segments[count] = new CubicBezier(new Vector2D(x0, y0), new Vector2D(x1, y1), new Vector2D(x2, y2), new Vector2D(x3, y3));
            segments[count].Offset = length;
            length += segments[count].Length;
            count++;
        }

        public double Length
        {
            get
            {
                return length;
            }
        }

        public Vector2D PointAtDistance(double dist, out double angle)
        {
            // Distances past the end are clamped, so the full length is passed to the last segment
            // as its own length.
            if (dist > length)
            {
                dist = length;
            }
            PathSegment segment = null;
            // Keeps the last segment whose Offset is at or below dist; where zero-length segments
            // share an offset the later one wins.
            for (int i = 0; i < count; i++)
            {
                if (!(dist >= segments[i].Offset))
                {
                    break;
                }
                segment = segments[i];
            }
            // Reached for an empty path or a dist that is negative or NaN, since no Offset passes
            // the test.
            if (segment == null)
            {
                throw new ArgumentOutOfRangeException("dist");
            }
            return segment.PointAt(dist - segment.Offset, out angle);
        }
    }
}
