/*
 * Applies a duotone of two colors to a run of pixels in any format, routing them through 32bpp
 * ARGB, the only format handed to GrayscaleConverter.Instance.Duotone here. Format checks compare
 * references with Format32bppArgb.Instance, so a side already in ARGB skips its conversion.
 * Scratch arrays come from buffers. One holds the decoded input or the effect's output, and when
 * both sides need converting, a second keeps Duotone's output apart from its input.
 */
using System;
using System.Drawing;
using Dalronia.Drawing.Conversion.Formats;

namespace Dalronia.Drawing.Conversion.Effects
{
    internal class DuotonePixelConverter : PixelTransform
    {
        private readonly Color firstColor;
        private readonly Color secondColor;

        /// <summary>
        /// The 2 passed to the base matches the most scratch arrays Convert asks for.
        /// </summary>
        public DuotonePixelConverter(Color firstColor, Color secondColor)
            : base(2)
        {
            this.firstColor = firstColor;
            this.secondColor = secondColor;
        }

        public override void Convert(PixelData[] src, Int32 srcOffset, PixelFormatConverter srcFormat, PixelData[] dest, Int32 destOffset, PixelFormatConverter destFormat, Int32 count, PixelData[][] buffers)
        {
            PixelFormatConverter argbFormat = Format32bppArgb.Instance;

            if (srcFormat == argbFormat)
            {
                if (destFormat == argbFormat)
                {
                    GrayscaleConverter.Instance.Duotone(src, srcOffset, argbFormat, dest, destOffset, count, firstColor, secondColor);
                }
                else
                {
                    // The effect writes ARGB into buffers[0] starting at index 0, and FromArgb
                    // then encodes it into dest at destOffset.
                    PixelTransform.EnsureBuffers(1, count, ref buffers);

                    GrayscaleConverter.Instance.Duotone(src, srcOffset, argbFormat, buffers[0], 0, count, firstColor, secondColor);

                    destFormat.Converter.FromArgb(buffers[0], 0, argbFormat, dest, destOffset, destFormat, count);
                }
            }
            else
            {
                if (destFormat == argbFormat)
                {
                    PixelTransform.EnsureBuffers(1, count, ref buffers);

                    // The source is decoded into buffers[0] at index 0 so the effect reads plain
                    // ARGB, and its output goes straight to dest.
                    srcFormat.Converter.ConvertToArgb(src, srcOffset, srcFormat, buffers[0], 0, argbFormat, count);

                    GrayscaleConverter.Instance.Duotone(buffers[0], 0, argbFormat, dest, destOffset, count, firstColor, secondColor);
                }
                else
                {
                    // The steps must run in this order: decode into buffers[0], apply the effect
                    // into buffers[1], then encode from buffers[1].
                    PixelTransform.EnsureBuffers(2, count, ref buffers);

                    srcFormat.Converter.ConvertToArgb(src, srcOffset, srcFormat, buffers[0], 0, argbFormat, count);
                    GrayscaleConverter.Instance.Duotone(buffers[0], 0, argbFormat, buffers[1], 0, count, firstColor, secondColor);

                    destFormat.Converter.FromArgb(buffers[1], 0, argbFormat, dest, destOffset, destFormat, count);
                }
            }
        }
    }
}
