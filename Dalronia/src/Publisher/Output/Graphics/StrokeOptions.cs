/*
 * Holds stroke colour, join, cap, dash list, width and miter limit as one reference-counted object
 * shared by a graphics style and the elements that stroke with it. Counting matches FillOptions.
 * The count starts at 0, the last release brings it back to 0 and disposes the object, and -1
 * marks disposal. After that every getter, Clone and AddReference throw. GraphicsStyle writes the
 * fields directly, but clones first when Depth shows other holders.
 */
using System;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;

namespace Dalronia.Publisher.Output.Graphics
{
    internal class StrokeOptions : ICloneable<StrokeOptions>, ICloneable, IReferenceCounted, IDisposable
    {
        /// <summary>
        /// These initializers give the same defaults that the parameterless constructor sets again:
        /// zero sRGB colour, width 1, miter limit 10 and an empty dash list.
        /// </summary>
        internal ColorValue color = new ColorValue(SRgbColorSpace.Instance, new double[3]);
        internal LineJoin2 lineJoin;
        internal LineCap2 lineCap;
        internal NumberList DashStyle2 = new NumberList();
        internal double Width3 = 1.0;
        internal double MiterLimit2 = 10.0;
        private int refCount;

        /// <summary>
        /// Used by Clone. The colour gets a reference of its own; the other values are stored as
        /// given, without checks.
        /// </summary>
        internal StrokeOptions(ColorValue color, LineJoin2 lineJoin, LineCap2 lineCap, NumberList dashStyle, double width, double miterLimit)
        {
            CommonUtilities.AddReference(this.color = color);
            this.lineJoin = lineJoin;
            this.lineCap = lineCap;
            this.DashStyle2 = dashStyle;
            this.Width3 = width;
            this.MiterLimit2 = miterLimit;
        }

        internal StrokeOptions()
        {
            color = new ColorValue(SRgbColorSpace.Instance, new double[3]);
            Width3 = 1;
            // Butt caps and miter joins are the defaults when nothing else is set.
            lineCap = LineCap2.Butt;
            lineJoin = LineJoin2.Miter;
            MiterLimit2 = 10;
            DashStyle2 = new NumberList();
        }

        public static StrokeOptions Create(LineOptions options, GraphicsStyle style)
        {
            // Returns the style's shared instance, not a copy, when StrokeFlag is set, and null
            // otherwise.
            if ((options & LineOptions.StrokeFlag) != 0)
                return style.Stroke;
            return null;
        }

        public ColorValue Color
        {
            get
            {
                if (refCount == -1)
                    throw new ObjectDisposedException("StrokeOptions");
                return color;
            }
        }

        public LineJoin2 LineJoin
        {
            get
            {
                if (refCount == -1)
                    throw new ObjectDisposedException("StrokeOptions");
                return lineJoin;
            }
        }

        public LineCap2 LineCap
        {
            get
            {
                if (refCount == -1)
                    throw new ObjectDisposedException("StrokeOptions");
                return lineCap;
            }
        }

        public NumberList DashStyle
        {
            get
            {
                if (refCount == -1)
                    throw new ObjectDisposedException("StrokeOptions");
                return DashStyle2;
            }
        }

        public double Width
        {
            get
            {
                if (refCount == -1)
                    throw new ObjectDisposedException("StrokeOptions");
                return Width3;
            }
        }

        public double MiterLimit
        {
            get
            {
                if (refCount == -1)
                    throw new ObjectDisposedException("StrokeOptions");
                return MiterLimit2;
            }
        }

        public StrokeOptions Clone()
        {
            if (refCount == -1)
                throw new ObjectDisposedException("StrokeOptions");
            // The copy starts with a count of 0 and takes its own reference on the colour through
            // the constructor.
            return new StrokeOptions(color, lineJoin, lineCap, DashStyle2, Width3, MiterLimit2);
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }

        public void AddReference()
        {
            if (refCount == -1)
                throw new ObjectDisposedException("StrokeOptions");
            refCount++;
        }

        public void ReleaseReference()
        {
            if (refCount == -1)
                return;
            // A release with no reference outstanding throws; a release after disposal is ignored.
            if (refCount == 0)
                throw new InvalidOperationException();
            refCount--;
            if (refCount == 0)
                Dispose(true);
        }

        public int Depth
        {
            get { return refCount; }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Runs once: the -1 marker stops a second call from releasing the colour again.
            if (disposing && refCount != -1)
            {
                refCount = -1;
                CommonUtilities.ReleaseReference(ref color);
            }
        }

        public bool Equals(StrokeOptions other)
        {
            // Colour and dash list are compared with their own Equals, the other four fields
            // exactly; the reference count plays no part in equality.
            if (!color.Equals(other.color))
                return false;
            if (lineJoin != other.lineJoin)
                return false;
            if (lineCap != other.lineCap)
                return false;
            if (!DashStyle2.Equals(other.DashStyle2))
                return false;
            if (Width3 != other.Width3)
                return false;
            if (MiterLimit2 != other.MiterLimit2)
                return false;
            return true;
        }
    }
}
