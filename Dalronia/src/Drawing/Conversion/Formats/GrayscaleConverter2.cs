/*
 * Converts runs of pixels between a color format and a gray format, and between a color format and
 * an ARGB format, rescaling channels by the ratio of the formats' bit counts. Every method walks
 * count pixels, advancing a source and a destination index together from their own offsets, and
 * treats Hue, Saturation and Brightness as the red, green and blue channels. Convert weights them
 * 30/59/11 into one gray value, and ConvertBack spreads that value back into all three channels.
 * When both formats have the same largest component width, each method skips the rescaling.
 */
using System;

namespace Dalronia.Drawing.Conversion.Formats
{
    internal class GrayscaleConverter2 : PixelConverter
    {
        /// <summary>
        /// Shared instance; the private constructor means callers reach the converter only through
        /// this field.
        /// </summary>
        internal static GrayscaleConverter2 Instance = new GrayscaleConverter2();

        private GrayscaleConverter2()
            : base(ConverterKind.Gray)
        { }

        public override void Convert(ArgbPixel[] colorPixels, int colorOffset, PixelFormatInfo colorFormat, ArgbPixel[] grayPixels, int grayOffset, PixelFormatInfo grayFormat, int count)
        {
            uint grayBits = grayFormat.GetMaxComponentBits();
            // True when both formats share the same largest component width, so the weighted sum
            // needs no rescaling.
            bool downScale = (grayBits == colorFormat.GetMaxComponentBits());
            uint grayAlpha = grayFormat.AlphaBits;
            // The bound is measured on the source index, and the destination index moves in step,
            // so both arrays need count elements past their offsets.
            int end = count + colorOffset;

            if (downScale)
            {
                for (int x = colorOffset, x2 = grayOffset; x < end; ++x, ++x2)
                {
                    // The weights sum to 100, so dividing by 100 yields a weighted mean, e.g. R
                    // 200, G 100, B 50 gives (6000 + 5900 + 550) / 100 = 124 after truncation.
                    ArgbPixel pix = colorPixels[x];
                    ArgbPixel pix2 = grayPixels[x2];
                    // NTSC Formula - YUV:
                    pix2.Hue = (30u * pix.Hue + 59u * pix.Saturation + 11u * pix.Brightness) / 100u;
                    // Alpha comes from the gray format's AlphaBits value, not from the source
                    // pixel.
                    pix2.Alpha = grayAlpha;
                }
            }
            else
            {
                // With equal red, green and blue widths, the weighting and the rescale fold into
                // one division by RedBits * 100.
                if (colorFormat.RedBits == colorFormat.GreenBits && colorFormat.GreenBits == colorFormat.BlueBits)
                {
                    // E.g. RedBits 8, grayBits 16 and R 200, G 100, B 50: 12450 * 16 / 800 = 249.
                    uint newScale = colorFormat.RedBits * 100;

                    for (int x = colorOffset, x2 = grayOffset; x < end; ++x, ++x2)
                    {
                        ArgbPixel pix = colorPixels[x];
                        ArgbPixel pix2 = grayPixels[x2];
                        // NTSC Formula - YUV:
                        pix2.Hue = (30u * pix.Hue + 59u * pix.Saturation + 11u * pix.Brightness) * grayBits / newScale;
                        pix2.Alpha = grayAlpha;
                    }
                }
                else
                {
                    // With differing channel widths, each channel is first rescaled to the gray
                    // width on its own, then weighted.
                    for (int x = colorOffset, x2 = grayOffset; x < end; ++x, ++x2)
                    {
                        ArgbPixel pix = colorPixels[x];
                        ArgbPixel pix2 = grayPixels[x2];
                        // E.g. Hue 100 with RedBits 5 and grayBits 10 gives r = 100 * 10 / 5 =
                        // 200.
                        uint r = pix.Hue * grayBits / colorFormat.RedBits;
                        uint g = pix.Saturation * grayBits / colorFormat.GreenBits;
                        uint b = pix.Brightness * grayBits / colorFormat.BlueBits;
                        // NTSC Formula:
                        pix2.Hue = (30u * r + 59u * g + 11u * b) / 100u;
                        pix2.Alpha = grayAlpha;
                    }
                }
            }
        }

        public override void ConvertBack(ArgbPixel[] grayPixels, int grayOffset, PixelFormatInfo grayFormat, ArgbPixel[] colorPixels, int colorOffset, PixelFormatInfo colorFormat, int count)
        {
            uint grayBits = grayFormat.GetMaxComponentBits();
            // Same width test as Convert; on a match the gray value is copied straight into all
            // three channels.
            bool upScale = (grayBits == colorFormat.GetMaxComponentBits());
            // Here the bound is taken from the color side, which is the destination, while the
            // source index starts at grayOffset; no alpha is written.
            int end = colorOffset + count;

            if (upScale)
            {
                for (int x = colorOffset, x2 = grayOffset; x < end; ++x, ++x2)
                {
                    ArgbPixel pix = colorPixels[x];
                    ArgbPixel pix2 = grayPixels[x2];
                    pix.Hue = pix.Saturation = pix.Brightness = pix2.Hue;
                }
            }
            else
            {
                if (colorFormat.RedBits == colorFormat.GreenBits && colorFormat.GreenBits == colorFormat.BlueBits)
                {
                    // One shared factor for all channels, e.g. gray 124 with RedBits 8 and
                    // grayBits 16 gives 124 * 8 / 16 = 62 in each.
                    uint newScale = colorFormat.RedBits;

                    for (int x = colorOffset, x2 = grayOffset; x < end; ++x, ++x2)
                    {
                        ArgbPixel pix = colorPixels[x];
                        ArgbPixel pix2 = grayPixels[x2];
                        pix.Hue = pix.Saturation = pix.Brightness = pix2.Hue * newScale / grayBits;
                    }
                }
                else
                {
                    // Each channel gets the gray value scaled by its own width.
                    for (int x = colorOffset, x2 = grayOffset; x < end; ++x, ++x2)
                    {
                        ArgbPixel pix = colorPixels[x];
                        ArgbPixel pix2 = grayPixels[x2];
                        pix.Hue = pix2.Hue * colorFormat.RedBits / grayBits;
                        pix.Saturation = pix2.Hue * colorFormat.GreenBits / grayBits;
                        pix.Brightness = pix2.Hue * colorFormat.BlueBits / grayBits;
                    }
                }
            }
        }

        public override void ConvertTo(ArgbPixel[] colorPixels, int colorOffset, PixelFormatInfo colorFormat, ArgbPixel[] argbPixels, int argbOffset, PixelFormatInfo argbFormat, int count)
        {
            int end = count + colorOffset;
            // Every destination pixel's alpha is set to the ARGB format's AlphaBits value.
            uint alpha = argbFormat.AlphaBits;

            // Matching largest widths copy the three channels unchanged.
            if (colorFormat.GetMaxComponentBits() == argbFormat.GetMaxComponentBits())
            {
                for (int x = colorOffset, x2 = argbOffset; x < end; ++x, ++x2)
                {
                    ArgbPixel pix = colorPixels[x];
                    ArgbPixel pix2 = argbPixels[x2];
                    pix2.Alpha = alpha;
                    pix2.Hue = pix.Hue;
                    pix2.Saturation = pix.Saturation;
                    pix2.Brightness = pix.Brightness;
                }
            }
            else
            {
                for (int x = colorOffset, x2 = argbOffset; x < end; ++x, ++x2)
                {
                    ArgbPixel pix = colorPixels[x];
                    ArgbPixel pix2 = argbPixels[x2];
                    pix2.Alpha = alpha;

                    // Scales by destination width over source width, e.g. Hue 30 from RedBits 5 to
                    // RedBits 8 becomes 30 * 8 / 5 = 48.
                    pix2.Hue = pix.Hue * argbFormat.RedBits / colorFormat.RedBits;
                    pix2.Saturation = pix.Saturation * argbFormat.GreenBits / colorFormat.GreenBits;
                    pix2.Brightness = pix.Brightness * argbFormat.BlueBits / colorFormat.BlueBits;
                }
            }
        }

        /// <summary>
        /// Reverses ConvertTo with the ratio inverted; the color pixels' alpha is left untouched.
        /// </summary>
        public override void FromArgb(ArgbPixel[] argbPixels, int argbOffset, PixelFormatInfo argbFormat, ArgbPixel[] colorPixels, int colorOffset, PixelFormatInfo colorFormat, int count)
        {
            int end = count + colorOffset;

            if (colorFormat.GetMaxComponentBits() == argbFormat.GetMaxComponentBits())
            {
                for (int x = colorOffset, x2 = argbOffset; x < end; ++x, ++x2)
                {
                    ArgbPixel pix = colorPixels[x];
                    ArgbPixel pix2 = argbPixels[x2];
                    pix.Hue = pix2.Hue;
                    pix.Saturation = pix2.Saturation;
                    pix.Brightness = pix2.Brightness;
                }
                // Returning here keeps the rescaling loop below for differing widths only.
                return;
            }

            for (int x = colorOffset, x2 = argbOffset; x < end; ++x, ++x2)
            {
                ArgbPixel pix = colorPixels[x];
                ArgbPixel pix2 = argbPixels[x2];
                // E.g. ARGB Hue 48 with RedBits 8 into RedBits 5 gives 48 * 5 / 8 = 30.
                pix.Hue = pix2.Hue * colorFormat.RedBits / argbFormat.RedBits;
                pix.Saturation = pix2.Saturation * colorFormat.GreenBits / argbFormat.GreenBits;
                pix.Brightness = pix2.Brightness * colorFormat.BlueBits / argbFormat.BlueBits;
            }
        }
    }
}
