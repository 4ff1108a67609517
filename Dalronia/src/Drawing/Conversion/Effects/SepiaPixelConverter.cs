/*
 * Applies a sepia tone through GrayscaleConverter.Instance.ApplySepia, which is handed only 32bpp
 * ARGB pixels. Sources not already in Format32bppArgb.Instance are decoded into scratch first, and
 * destinations not in that format are encoded from scratch afterward. Each side that is already
 * ARGB, checked by reference, saves one conversion and one scratch array.
 */
using System;
using Dalronia.Drawing.Conversion.Formats;

namespace Dalronia.Drawing.Conversion.Effects
{
    internal class SepiaPixelConverter : PixelTransform
    {
        /// <summary>
        /// The 2 passed to the base matches the two scratch arrays the fully converted path needs.
        /// </summary>
        public SepiaPixelConverter()
            : base(2)
        {
        }

        public override void Convert(PixelData[] src, Int32 srcOffset, PixelFormatConverter srcFormat, PixelData[] dest, Int32 destOffset, PixelFormatConverter destFormat, Int32 count, PixelData[][] buffers)
        {
            PixelFormatConverter argbFormat = Format32bppArgb.Instance;

            if (srcFormat == argbFormat)
            {
                if (destFormat == argbFormat)
                {
                    GrayscaleConverter.Instance.ApplySepia(src, srcOffset, argbFormat, dest, destOffset, count);
                }
                else
                {
                    // The sepia output lands in buffers[0] at index 0 before FromArgb encodes it
                    // into dest at destOffset.
                    PixelTransform.EnsureBuffers(1, count, ref buffers);

                    GrayscaleConverter.Instance.ApplySepia(src, srcOffset, argbFormat, buffers[0], 0, count);

                    destFormat.Converter.FromArgb(buffers[0], 0, argbFormat, dest, destOffset, destFormat, count);
                }
            }
            else
            {
                if (destFormat == argbFormat)
                {
                    // The source is decoded into buffers[0], and ApplySepia then writes ARGB
                    // straight into dest.
                    PixelTransform.EnsureBuffers(1, count, ref buffers);

                    srcFormat.Converter.ConvertToArgb(src, srcOffset, srcFormat, buffers[0], 0, argbFormat, count);

                    GrayscaleConverter.Instance.ApplySepia(buffers[0], 0, argbFormat, dest, destOffset, count);
                }
                else
                {
                    // The decode goes into buffers[0], sepia goes into buffers[1], and the encode
                    // reads buffers[1], so the effect never reads the array it writes.
                    PixelTransform.EnsureBuffers(2, count, ref buffers);

                    srcFormat.Converter.ConvertToArgb(src, srcOffset, srcFormat, buffers[0], 0, argbFormat, count);
                    GrayscaleConverter.Instance.ApplySepia(buffers[0], 0, argbFormat, buffers[1], 0, count);

                    destFormat.Converter.FromArgb(buffers[1], 0, argbFormat, dest, destOffset, destFormat, count);
                }
            }
        }
    }
}
