/*
 * Holds a fill colour as a reference-counted object shared between a graphics style and the
 * elements drawn with it. The count starts at 0, AddReference and ReleaseReference move it, and
 * dropping back to 0 disposes the object, which sets the count to -1. After that every accessor
 * throws, except ReleaseReference, which does nothing. GraphicsStyle reads Depth to decide whether
 * it must clone before changing the colour.
 */
using System;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;

namespace Dalronia.Publisher.Output.Graphics
{
    internal class FillOptions : ICloneable<FillOptions>, ICloneable, IReferenceCounted, IDisposable, IEquatable<FillOptions>
    {
        internal ColorValue color;
        /// <summary>
        /// Number of outside holders, or -1 once disposed; Depth exposes it unchanged.
        /// </summary>
        private int refCount;

        internal FillOptions(ColorValue color)
        {
            CommonUtilities.AddReference(this.color = color);
        }

        internal FillOptions()
        {
            // Default colour: three zero components in the sRGB space.
            color = new ColorValue(SRgbColorSpace.Instance, new double[3]);
        }

        public static FillOptions Create(LineOptions options, GraphicsStyle style)
        {
            // Returns the style's own instance, not a copy, so the caller shares it; callers such
            // as PathGraphic add their own reference.
            if ((options & LineOptions.FillFlag) != 0)
                return style.Fill;
            return null;
        }

        public ColorValue Color
        {
            get
            {
                if (refCount == -1)
                    throw new ObjectDisposedException("FillOptions");
                return color;
            }
        }

        public FillOptions Clone()
        {
            if (refCount == -1)
                throw new ObjectDisposedException("FillOptions");
            return new FillOptions(color);
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }

        public void AddReference()
        {
            if (refCount == -1)
                throw new ObjectDisposedException("FillOptions");
            refCount++;
        }

        public void ReleaseReference()
        {
            if (refCount == -1)
                return;
            // Releasing more times than references were added throws rather than letting the count
            // go negative.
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
            // The -1 marker makes this run once, so the colour is not released twice.
            if (disposing && refCount != -1)
            {
                refCount = -1;
                CommonUtilities.ReleaseReference(ref color);
            }
        }

        public bool Equals(FillOptions other)
        {
            if (ReferenceEquals(this, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (other == null || !color.Equals(other.color))
                return false;
            return true;
        }
    }
}
