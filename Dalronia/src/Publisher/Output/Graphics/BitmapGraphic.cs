/*
 * Places a reference-counted raster image at a fixed bounding rectangle as one drawable graphics
 * element, holding one reference on the image from construction until disposal.
 */
using System;
using Dalronia.Drawing;

namespace Dalronia.Publisher.Output.Graphics
{
    internal class BitmapGraphic : GraphicsElement
    {
        private IRasterImage bitmap;
        private readonly BoundingRect position;

        internal BitmapGraphic(IRasterImage bitmap, BoundingRect position)
        {
            this.bitmap = bitmap;
            // Dispose gives this reference back; bitmap must not be null, or this call throws
            // before the position is stored.
            bitmap.AddReference();
            this.position = position;
        }

        public IRasterImage Bitmap
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException("GrBitmap");
                return bitmap;
            }
        }

        public BoundingRect Position
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException("GrBitmap");
                return position;
            }
        }

        public override GraphicsKind Kind
        {
            get { return GraphicsKind.Bitmap; }
        }

        protected override void Dispose(bool disposing)
        {
            // The image is released only on the first explicit dispose, so repeated Dispose calls
            // do not release it twice.
            if (disposing && !disposed)
                CommonUtilities.ReleaseReference(ref bitmap);
            base.Dispose(disposing);
        }
    }
}
