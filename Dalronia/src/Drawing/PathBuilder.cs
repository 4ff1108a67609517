/*
 * Tracks a pen position and a subpath origin for a geometry writer over doubles, and hands shape
 * construction to CommonUtilities with itself as the target. MoveTo sets both pen and origin,
 * SetPosition and SetEndPoint move only the pen, and BeginPath returns the pen to the origin. The
 * four edge properties read and write these same fields rather than separate bounds. All members
 * are virtual.
 */
namespace Dalronia.Drawing
{
    internal class PathBuilder : IGeometryWriter<double>
    {
        /// <summary>
        /// Current pen position, changed by the movement methods and exposed through Left and
        /// Right.
        /// </summary>
        protected double PenX;
        protected double PenY;

        /// <summary>
        /// Start point of the current subpath; only MoveTo and the Top and Bottom setters change
        /// it.
        /// </summary>
        protected double OriginX;
        protected double OriginY;

        public virtual void MoveTo(double x, double y)
        {
            OriginX = PenX = x;
            OriginY = PenY = y;
        }

        public virtual void SetPosition(double x, double y)
        {
            PenX = x;
            PenY = y;
        }

        /// <summary>
        /// Each shape method forwards its arguments unchanged to a CommonUtilities helper, passing
        /// this builder as the writer.
        /// </summary>
        public virtual void Rect(double x, double y, double width, double height)
        {
            CommonUtilities.Rect(this, x, y, width, height);
        }

        public virtual void Pie(double x, double y, double width, double height, double radiusX, double radiusY)
        {
            // Routed to AddRoundedRect with the same six arguments.
            CommonUtilities.AddRoundedRect(this, x, y, width, height, radiusX, radiusY);
        }

        public virtual void Circle(double x, double y, double r)
        {
            CommonUtilities.AddCircle(this, x, y, r);
        }

        public virtual void Arc(double x, double y, double r, double startAngle, double endAngle, bool clockwise)
        {
            CommonUtilities.AddArc(this, x, y, r, startAngle, endAngle, clockwise);
        }

        public virtual void Line(double x, double y, double radiusX, double radiusY)
        {
            CommonUtilities.AddEllipse(this, x, y, radiusX, radiusY);
        }

        public virtual void Chord(double x, double y, double radiusX, double radiusY, double startAngle, double endAngle, bool clockwise)
        {
            CommonUtilities.AddEllipticArc(this, x, y, radiusX, radiusY, startAngle, endAngle, clockwise);
        }

        public virtual void Bezier(double x1, double y1, double x2, double y2, double radiusX, double radiusY, double rotation, bool largeArc, bool sweep)
        {
            CommonUtilities.AddSvgArc(this, x1, y1, x2, y2, radiusX, radiusY, rotation, largeArc, sweep);
        }

        /// <summary>
        /// Only the last point (x3, y3) becomes the new pen position; the first two pairs are not
        /// stored.
        /// </summary>
        public virtual void SetEndPoint(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            PenX = x3;
            PenY = y3;
        }

        public virtual void Ellipse(double x1, double y1, double x2, double y2)
        {
            CommonUtilities.AddQuadraticBezier(this, x1, y1, x2, y2);
        }

        /// <summary>
        /// E.g. after MoveTo(2, 3) and SetPosition(8, 9), BeginPath puts the pen back at (2, 3).
        /// </summary>
        public virtual void BeginPath()
        {
            PenX = OriginX;
            PenY = OriginY;
        }

        /// <summary>
        /// Does nothing here; pen and origin keep their values.
        /// </summary>
        public virtual void EndPath()
        {
        }

        /// <summary>
        /// Left and Right map to the pen's x and y, while Top and Bottom map to the origin's x and
        /// y.
        /// </summary>
        public virtual double Left { get { return PenX; } set { PenX = value; } }
        public virtual double Right { get { return PenY; } set { PenY = value; } }

        public virtual double Top { get { return OriginX; } set { OriginX = value; } }
        public virtual double Bottom { get { return OriginY; } set { OriginY = value; } }
    }
}
