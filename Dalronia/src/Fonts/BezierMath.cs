using System.Collections.Generic;
using System.Drawing;

namespace Dalronia.Fonts
{
    /// <summary>
    /// Cubic curve helpers of the outline builders: splitting a cubic into quadratics for
    /// quadratic-only outlines, and the point of a curve nearest to a given point.
    /// </summary>
    internal static class BezierMath
    {
        /// <summary>
        /// Halves the cubic until each half is close to a quadratic and returns one quadratic
        /// (start, control, end) per half.
        /// </summary>
        public static List<CurveSegment> SplitCubic(int x0, int y0, int x1, int y1, int x2, int y2, int x3, int y3)
        {
            List<CurveSegment> result = new List<CurveSegment>();
            Split(x0, y0, x1, y1, x2, y2, x3, y3, 0, result);
            return result;
        }

        private static void Split(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3, int depth, List<CurveSegment> result)
        {
            // The best quadratic control point is where the tangents at both ends meet; its
            // distance between the two estimates measures how far the cubic is from a quadratic.
            double qx1 = (3 * x1 - x0) / 2, qy1 = (3 * y1 - y0) / 2;
            double qx2 = (3 * x2 - x3) / 2, qy2 = (3 * y2 - y3) / 2;
            if (depth >= 6 || (qx1 - qx2) * (qx1 - qx2) + (qy1 - qy2) * (qy1 - qy2) <= 4)
            {
                result.Add(new CurveSegment(x0, y0, (qx1 + qx2) / 2, (qy1 + qy2) / 2, x3, y3));
                return;
            }
            double ax = (x0 + x1) / 2, ay = (y0 + y1) / 2, bx = (x1 + x2) / 2, by = (y1 + y2) / 2, cx = (x2 + x3) / 2, cy = (y2 + y3) / 2;
            double dx = (ax + bx) / 2, dy = (ay + by) / 2, ex = (bx + cx) / 2, ey = (by + cy) / 2;
            double mx = (dx + ex) / 2, my = (dy + ey) / 2;
            Split(x0, y0, ax, ay, dx, dy, mx, my, depth + 1, result);
            Split(mx, my, ex, ey, cx, cy, x3, y3, depth + 1, result);
        }

        /// <summary>
        /// The point of the cubic curve (four control points) nearest to target, found by sampling.
        /// </summary>
        public static PointF GetNearestPoint(Point target, List<Point> curve)
        {
            PointF best = curve[0];
            double bestDistance = double.MaxValue;
            for (int i = 0; i <= 100; i++)
            {
                double t = i / 100.0, u = 1 - t;
                double x = u * u * u * curve[0].X + 3 * u * u * t * curve[1].X + 3 * u * t * t * curve[2].X + t * t * t * curve[3].X;
                double y = u * u * u * curve[0].Y + 3 * u * u * t * curve[1].Y + 3 * u * t * t * curve[2].Y + t * t * t * curve[3].Y;
                double distance = (x - target.X) * (x - target.X) + (y - target.Y) * (y - target.Y);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = new PointF((float)x, (float)y);
                }
            }
            return best;
        }
    }
}
