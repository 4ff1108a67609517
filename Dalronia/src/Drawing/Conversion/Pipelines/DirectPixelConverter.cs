/*
 * Moves a run of pixels from one format to another by the cheapest route. When both formats share
 * a converter, the fields are copied raw. When both use GrayscaleConverter.Instance, each channel
 * is rescaled. Otherwise the pixels detour through 32bpp ARGB in one scratch array, matching the 1
 * passed to the base. Rescaling multiplies before dividing in UInt32 and truncates toward zero.
 */
using System;
using Dalronia.Drawing.Conversion.Formats;

namespace Dalronia.Drawing.Conversion.Pipelines
{
    internal class DirectPixelConverter : PixelTransform
    {
        public DirectPixelConverter()
            : base(1)
        {
        }

        public override void Convert(PixelData[] src, Int32 srcOffset, PixelFormatConverter srcFormat, PixelData[] dest, Int32 destOffset, PixelFormatConverter destFormat, Int32 count, PixelData[][] buffers)
        {
            // A shared converter means the channel values pass through unscaled, including
            // Auxiliary.
            if (destFormat.Converter == srcFormat.Converter) {
                for (Int32 i = 0; i < count; i++) {
                    PixelData dst = dest[destOffset + i];
                    PixelData source = src[srcOffset + i];
                    dst.Alpha = source.Alpha;
                    dst.Hue = source.Hue;
                    dst.Saturation = source.Saturation;
                    dst.Brightness = source.Brightness;
                    dst.Auxiliary = source.Auxiliary;
                }
            } else if (((srcFormat.Converter == GrayscaleConverter.Instance) || (srcFormat.Converter == GrayscaleConverter.Instance)) && ((destFormat.Converter == GrayscaleConverter.Instance) || (destFormat.Converter == GrayscaleConverter.Instance))) {
                for (Int32 i = 0; i < count; i++) {
                    PixelData dst = dest[destOffset + i];
                    PixelData source = src[srcOffset + i];
                    // A source alpha maximum of 0 makes every pixel fully opaque at the
                    // destination maximum. Otherwise, for example, 128 goes from a maximum of 255
                    // to 65535 as 32896.
                    dst.Alpha = (srcFormat.AlphaBits == 0) ? destFormat.AlphaBits : source.Alpha * destFormat.AlphaBits / srcFormat.AlphaBits;
                    // A channel whose maximum is 0 on either side is written as 0, which also
                    // keeps the divisor nonzero.
                    dst.Hue = ((destFormat.RedBits == 0) || (srcFormat.RedBits == 0)) ? 0 : source.Hue * destFormat.RedBits / srcFormat.RedBits;
                    dst.Saturation = ((destFormat.GreenBits == 0) || (srcFormat.GreenBits == 0)) ? 0 : source.Saturation * destFormat.GreenBits / srcFormat.GreenBits;
                    dst.Brightness = ((destFormat.BlueBits == 0) || (srcFormat.BlueBits == 0)) ? 0 : source.Brightness * destFormat.BlueBits / srcFormat.BlueBits;
                    dst.Auxiliary = ((destFormat.ExtraBits == 0) || (srcFormat.ExtraBits == 0)) ? 0 : source.Auxiliary * destFormat.ExtraBits / srcFormat.ExtraBits;
                }
            } else {
                Format32bppArgb argbFormat = Format32bppArgb.Instance;

                // The source is decoded into buffers[0] starting at index 0, then encoded from
                // there into dest at destOffset, in that order.
                PixelTransform.EnsureBuffers(1, count, ref buffers);

                srcFormat.Converter.ConvertToArgb(src, srcOffset, srcFormat, buffers[0], 0, argbFormat, count);
                destFormat.Converter.FromArgb(buffers[0], 0, argbFormat, dest, destOffset, destFormat, count);
            }
        }
    }
}
