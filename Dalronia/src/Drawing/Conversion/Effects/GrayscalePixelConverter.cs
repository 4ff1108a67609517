/*
 * Converts a run of pixels to grayscale in any pair of formats by decoding to 32bpp ARGB, calling
 * GrayscaleConverter.Instance.ToGrayscale, and encoding the result. Formats are matched against
 * Format32bppArgb.Instance by reference, so each side already in ARGB skips its conversion and
 * needs one less scratch array. With both sides in ARGB, no scratch array is touched.
 */
using System;
using Dalronia.Drawing.Conversion.Formats;

namespace Dalronia.Drawing.Conversion.Effects
{
    internal class GrayscalePixelConverter : PixelTransform
    {
        /// <summary>
        /// The 2 passed to the base matches the two scratch arrays the fully converted path needs.
        /// </summary>
        public GrayscalePixelConverter()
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
                    GrayscaleConverter.Instance.ToGrayscale(src, srcOffset, argbFormat, dest, destOffset, count);
                }
                else
                {
                    // A single scratch array holds the grayscale ARGB output until FromArgb writes
                    // it into dest at destOffset.
                    PixelTransform.EnsureBuffers(1, count, ref buffers);

                    GrayscaleConverter.Instance.ToGrayscale(src, srcOffset, argbFormat, buffers[0], 0, count);

                    destFormat.Converter.FromArgb(buffers[0], 0, argbFormat, dest, destOffset, destFormat, count);
                }
            }
            else
            {
                if (destFormat == argbFormat)
                {
                    // The decoded ARGB pixels sit in buffers[0] from index 0, and the grayscale
                    // output goes straight to dest.
                    PixelTransform.EnsureBuffers(1, count, ref buffers);

                    srcFormat.Converter.ConvertToArgb(src, srcOffset, srcFormat, buffers[0], 0, argbFormat, count);

                    GrayscaleConverter.Instance.ToGrayscale(buffers[0], 0, argbFormat, dest, destOffset, count);
                }
                else
                {
                    // Two separate arrays keep the decoded input and the grayscale output apart:
                    // buffers[0] feeds ToGrayscale, and buffers[1] feeds FromArgb.
                    PixelTransform.EnsureBuffers(2, count, ref buffers);

                    srcFormat.Converter.ConvertToArgb(src, srcOffset, srcFormat, buffers[0], 0, argbFormat, count);
                    GrayscaleConverter.Instance.ToGrayscale(buffers[0], 0, argbFormat, buffers[1], 0, count);

                    destFormat.Converter.FromArgb(buffers[1], 0, argbFormat, dest, destOffset, destFormat, count);
                }
            }
        }
    }
}
