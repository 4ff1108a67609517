/*
 * A gradient endpoint: a position, plus a radius when it is built with the three-argument
 * constructor, which alone marks it radial.
 */
namespace Dalronia.Drawing.Colors {
    internal class GradientPoint {
        private readonly bool isRadial;

        private readonly double radius, x, y;

        public GradientPoint(double x, double y) {
            this.x = x;
            this.y = y;
        }

        public GradientPoint(double x, double y, double radius) {
            this.x = x;
            this.y = y;
            this.radius = radius;
            isRadial = true;
        }

        public GradientPoint(Vector2D point) : this(point.X, point.Y) {
        }

        public bool IsRadial {
            get {
                return isRadial;
            }
        }

        public double X {
            get {
                return x;
            }
        }

        public double Y {
            get {
                return y;
            }
        }

        /// <summary>
        /// Throws FieldAccessException for a non-radial point, so callers test IsRadial first. A
        /// radial point can hold a radius of 0 or below.
        /// </summary>
        public double R {
            get {
                if (!isRadial) {
                    throw new System.FieldAccessException("origin isn't radial");
                }
                return radius;
            }
        }
    }
}
