/*
 * Models one cubic Bézier segment whose arc length is estimated in closed form rather than by
 * sampling. The constructor splits the curve at its parameter midpoint and sums the estimates of
 * the two halves. PointAt finds the point at a given distance by repeatedly halving the curve with
 * the same construction and keeping the half that holds the remaining distance. Both rely on
 * GetLength, which takes the four control points of any sub-curve.
 */
using System;

namespace Dalronia
{
    internal class CubicBezier : PathSegment
    {
        private Vector2D p0;
        private Vector2D p1;
        private Vector2D p2;
        private Vector2D p3;
        private double length;

        public CubicBezier(Vector2D p0, Vector2D p1, Vector2D p2, Vector2D p3)
        {
            this.p0 = p0;
            this.p1 = p1;
            this.p2 = p2;
            this.p3 = p3;
            // De Casteljau split at t = 0.5: m01, m012, mid are the control points of the left
            // half after p0, m123, m23, p3 those of the right half, and mid is the curve point
            // shared by both.
            Vector2D m01 = (p0 + p1) * 0.5;
            Vector2D m12 = (p1 + p2) * 0.5;
            Vector2D m23 = (p2 + p3) * 0.5;
            Vector2D m012 = (m01 + m12) * 0.5;
            Vector2D m123 = (m12 + m23) * 0.5;
            Vector2D mid = (m012 + m123) * 0.5;
            double firstHalf = GetLength(p0.X, p0.Y, m01.X, m01.Y, m012.X, m012.Y, mid.X, mid.Y);
            double secondHalf = GetLength(mid.X, mid.Y, m123.X, m123.Y, m23.X, m23.Y, p3.X, p3.Y);
            length = firstHalf + secondHalf;
        }

        private double GetLength(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            // c4..c0 are the coefficients, from t^4 down to t^0, of the squared speed |B'(t)|^2,
            // where B'(t) = a + b t + c t^2 with a = 3(p1 - p0), b = 6p0 - 12p1 + 6p2, c = -3p0 +
            // 9p1 - 9p2 + 3p3; hence c4 = |c|^2, c3 = 2 b·c, c2 = 2 a·c + |b|^2, c1 = 2 a·b, c0 =
            // |a|^2.
            double c4 = Math.Pow(9d * x1 - 3d * x0 - 9d * x2 + 3d * x3, 2d) + Math.Pow(9d * y1 - 3d * y0 - 9d * y2 + 3d * y3, 2d);
            double c3 = 2d * (6d * y0 - 12d * y1 + 6d * y2) * (9d * y1 - 3d * y0 - 9d * y2 + 3d * y3) + 2d * (6d * x0 - 12d * x1 + 6d * x2) * (9d * x1 - 3d * x0 - 9d * x2 + 3d * x3);
            double c2 = 2d * (-3d * y0 + 3d * y1) * (9d * y1 - 3d * y0 - 9d * y2 + 3d * y3) + Math.Pow(6d * y0 - 12d * y1 + 6d * y2, 2d) + 2d * (-3d * x0 + 3d * x1) * (9d * x1 - 3d * x0 - 9d * x2 + 3d * x3) + Math.Pow(6d * x0 - 12d * x1 + 6d * x2, 2d);
            double c1 = 2d * (-3d * x0 + 3d * x1) * (6d * x0 - 12d * x1 + 6d * x2) + 2d * (-3d * y0 + 3d * y1) * (6d * y0 - 12d * y1 + 6d * y2);
            double c0 = Math.Pow(-3d * x0 + 3d * x1, 2d) + Math.Pow(-3d * y0 + 3d * y1, 2d);
            double c4Sq = c4 * c4;
            double c4Cube = c4Sq * c4;
            double c3Sq = c3 * c3;
            double c3Cube = c3Sq * c3;
            double c2Sq = c2 * c2;
            double c2Cube = c2Sq * c2;
            double c1Sq = c1 * c1;
            double c1Cube = c1Sq * c1;
            double c0Sq = c0 * c0;
            double c0Cube = c0Sq * c0;
            double scale = 0.0020833333333333333;
            double partial = 884224d * c4 * c0 * c1 * c3 + 956416d * c1Cube * c2 + 7.86432e+06 * c0Cube * c0 + 1.212416e+07 * c0Sq * c1 * c2 + 3.100672e+06 * c2Sq * c0Sq + 524288d * c2Cube * c0 + 729088d * c2Sq * c1Sq + 245760d * c2Cube * c1 + 3.055616e+06 * c2Sq * c0 * c1 + 8.192e+06 * c0Cube * c2 + 1.572864e+07 * c0Cube * c1 + 4.42368e+06 * c0Cube * c3 + 1.171456e+07 * c0Sq * c1Sq + 3.85024e+06 * c0 * c1Cube + 5.957632e+06 * c1Sq * c2 * c0 + 224256d * c4Sq * c0 * c1 + 2.506752e+06 * c4 * c0Cube + 281600d * c4 * c1Cube + 4572d * c4 * c3Cube + 34560d * c4 * c2Cube + 11840d * c4Cube * c0 + 5216d * c4Cube * c1 + 1240d * c4Cube * c3 + 2480d * c4Cube * c2 + 212992d * c4Sq * c0Sq + 54528d * c4Sq * c1Sq + 3580d * c4Sq * c3Sq + 13840d * c4Sq * c2Sq + 160d * c4Cube * c4 + 2169d * c3Cube * c3 + 467200d * c1Cube * c1 + 829440d * c3Sq * c0Sq + 76992d * c3Cube * c0 + 198880d * c3Sq * c1Sq + 34896d * c3Cube * c1;
            double numerator = partial + 17008d * c3Cube * c2 + 49600d * c3Sq * c2Sq + 64000d * c3 * c2Cube + 508160d * c1Cube * c3 + 1.76128e+06 * c4 * c0 * c1 * c2 + 466432d * c4 * c0 * c3 * c2 + 214976d * c4 * c1 * c3 * c2 + 3.224576e+06 * c3 * c2 * c0 * c1 + 29472d * c4Sq * c1 * c3 + 56064d * c4Sq * c1 * c2 + 65920d * c4Sq * c0 * c3 + 121600d * c4Sq * c0 * c2 + 14192d * c4Sq * c3 * c2 + 27064d * c4 * c3Sq * c2 + 52928d * c4 * c3 * c2Sq + 55840d * c4 * c1 * c3Sq + 419712d * c4 * c1Sq * c2 + 209920d * c4 * c1 * c2Sq + 212160d * c4 * c1Sq * c3 + 3.629056e+06 * c4 * c0Sq * c1 + 866304d * c4 * c0Sq * c3 + 1.773568e+06 * c4 * c0Sq * c2 + 1.7664e+06 * c4 * c0 * c1Sq + 123840d * c4 * c0 * c3Sq + 451072d * c4 * c0 * c2Sq + 834048d * c3Sq * c0 * c1 + 435840d * c3Sq * c0 * c2 + 200960d * c3Sq * c1 * c2 + 3.25632e+06 * c3 * c2 * c0Sq + 830464d * c3 * c2Sq * c0 + 767744d * c3 * c2 * c1Sq + 386560d * c3 * c2Sq * c1 + 6.488064e+06 * c1 * c3 * c0Sq + 30720d * c2Cube * c2 + 3.177472e+06 * c1Sq * c3 * c0;
            // The base equals 16 times the squared speed at t = 0.5. Worked case: a straight run
            // from (0,0) to (1,0) with controls at x = 1/3 and 2/3 gives c0 = 1 and all others 0,
            // so numerator 7864320, denominator 16^-3.5 = 1/16384, product 480, and 480 * scale =
            // 1, the true length.
            double denominator = Math.Pow(c4 + 16d * c0 + 8d * c1 + 2d * c3 + 4d * c2, -3.5);
            double product = numerator * denominator;
            return scale * product;
        }

        public override double Length
        {
            get
            {
                return length;
            }
        }

        public override Vector2D PointAt(double distance, out double angle)
        {
            // A distance beyond the estimated length yields the default vector with a NaN angle.
            angle = double.NaN;
            if (distance > length)
            {
                return default(Vector2D);
            }
            Vector2D q0 = p0;
            Vector2D q1 = p1;
            Vector2D q2 = p2;
            Vector2D q3 = p3;
            Vector2D m01, m012, split;
            split = default(Vector2D);
            Vector2D m12, m23, m123;
            double currentLength = length;
            for (int i = 0; i < 100; i++)
            {
                m01 = (q0 + q1) * 0.5;
                m12 = (q1 + q2) * 0.5;
                m23 = (q2 + q3) * 0.5;
                m012 = (m01 + m12) * 0.5;
                m123 = (m12 + m23) * 0.5;
                split = (m012 + m123) * 0.5;
                double leftLength = GetLength(q0.X, q0.Y, m01.X, m01.Y, m012.X, m012.Y, split.X, split.Y);
                double rightLength = GetLength(split.X, split.Y, m123.X, m123.Y, m23.X, m23.Y, q3.X, q3.Y);
                // The two half estimates need not add up to the estimate of the curve they came
                // from, so the distance is rescaled by their ratio to stay proportional to the
                // sub-curve now being measured.
                distance *= (leftLength + rightLength) / currentLength;
                if (Math.Abs(distance - leftLength) < Tolerance)
                {
                    // The split point is the answer when it lies within Tolerance of the remaining
                    // distance; the direction from m012 to split is the tangent there, measured
                    // against the unit x vector.
                    angle = Dalronia.Xml.UnitMath.AngleBetween(split.X - m012.X, split.Y - m012.Y, 1d, 0d);
                    return split;
                }
                if (distance < leftLength)
                {
                    q1 = m01;
                    q2 = m012;
                    q3 = split;
                    currentLength = leftLength;
                }
                else
                {
                    distance -= leftLength;
                    q0 = split;
                    q1 = m123;
                    q2 = m23;
                    currentLength = rightLength;
                }
            }
            // After 100 halvings without a match, the last split point is returned, with the angle
            // taken from the first control edge of the remaining sub-curve.
            angle = Dalronia.Xml.UnitMath.AngleBetween(q1.X - q0.X, q1.Y - q0.Y, 1d, 0d);
            return split;
        }

        private static readonly double Tolerance = 1e-09;
    }
}
