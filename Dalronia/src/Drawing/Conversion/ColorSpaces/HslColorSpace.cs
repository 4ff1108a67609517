/*
 * Converts pixels between RGB and HSL. Red, green and blue travel in the Hue, Saturation and
 * Brightness fields of PixelData, and each channel's maximum comes from the matching RedBits,
 * GreenBits or BlueBits of a format. ConvertToArgb turns HSL into RGB with floating-point math and
 * HueToComponent. FromArgb goes the other way in integer math and takes the hue in degrees from
 * GetHue. Every loop writes into PixelData objects already in the destination array, so those
 * slots must be filled first. The constructor is private, so Instance is the only object.
 */
using System;

namespace Dalronia.Drawing.Conversion.ColorSpaces
{
    internal class HslColorSpace : ColorConverter
    {
        private HslColorSpace()
            : base(SampleFormat.Hsl)
        { }

        /// <summary>
        /// Walks count pixels, moving srcOffset and destOffset forward together. Results are cast
        /// to UInt32, which truncates toward zero, and alpha is copied without rescaling.
        /// </summary>
        public override void ConvertToArgb(PixelData[] src, Int32 srcOffset, PixelFormatConverter srcFormat, PixelData[] dest, Int32 destOffset, PixelFormatConverter destFormat, Int32 count)
        {
            Int32 end = count + srcOffset;
            for (Int32 begin = srcOffset, index = destOffset; begin < end; ++begin, ++index) {
                PixelData source = src[begin];
                PixelData target = dest[index];
                UInt32 hueMax = srcFormat.RedBits;
                UInt32 saturationMax = srcFormat.GreenBits;
                UInt32 lightnessMax = srcFormat.BlueBits;
                Double hue = 1.0 * source.Hue / hueMax;
                Double saturation = 1.0 * source.Saturation / saturationMax;
                Double lightness = 1.0 * source.Brightness / lightnessMax;
                // Example with maxima 360/100/100: hue 0, saturation 100 and lightness 50 scale to
                // 0, 1 and 0.5. Since 0.5 is not below 0.5, q = 0.5 + 1 - 0.5 = 1 and p = 0. Red
                // at t = 1/3 sits on the q plateau and gives 1. Green at t = 0 gives 0. Blue wraps
                // from -1/3 to 2/3 and gives p = 0. The result is pure red at each destination
                // maximum.
                Double q = (lightness < 0.5) ? (lightness * (1.0 + saturation)) : (lightness + saturation - lightness * saturation);
                Double p = 2.0 * lightness - q;
                // Red and blue sample the hue a third of a turn on either side of green, and
                // HueToComponent wraps them back into 0..1.
                Double redHue = hue + 0.3333333333333333;
                Double greenHue = hue;
                Double blueHue = hue - 0.3333333333333333;
                target.Hue = (UInt32)(HueToComponent(redHue, p, q) * destFormat.RedBits);
                target.Saturation = (UInt32)(HueToComponent(greenHue, p, q) * destFormat.GreenBits);
                target.Brightness = (UInt32)(HueToComponent(blueHue, p, q) * destFormat.BlueBits);
                target.Alpha = source.Alpha;
            }
        }

        /// <summary>
        /// A piecewise ramp between p and q: it rises over 0..1/6, stays at q up to 1/2, falls
        /// until 2/3, then stays at p. A single wrap brings t into 0..1 only for inputs within
        /// -1..2, and ConvertToArgb supplies -1/3..4/3.
        /// </summary>
        private static Double HueToComponent(Double t, Double p, Double q)
        {
            if (t < 0.0) {
                t += 1.0;
            }
            if (t > 1.0) {
                t -= 1.0;
            }
            if (t < 1.0 / 6) {
                return p + (q - p) * 6.0 * t;
            }
            if (t < 0.5) {
                return q;
            }
            if (t < 2.0 / 3) {
                return p + ((q - p) * 6.0 * (2.0 / 3 - t));
            }

            return p;
        }

        /// <summary>
        /// The loop limit is counted from destOffset, and the source index advances from srcOffset
        /// in step. All three RGB channels are measured against srcFormat.RedBits as their shared
        /// maximum.
        /// </summary>
        public override void FromArgb(PixelData[] src, Int32 srcOffset, PixelFormatConverter srcFormat, PixelData[] dest, Int32 destOffset, PixelFormatConverter destFormat, Int32 count)
        {
            Int32 end = count + destOffset;
            for (Int32 begin = destOffset, index = srcOffset; begin < end; ++begin, ++index) {
                PixelData target = dest[begin];
                PixelData source = src[index];

                UInt32 red = source.Hue;
                UInt32 green = source.Saturation;
                UInt32 blue = source.Brightness;

                UInt32 maxValue = Math.Max(red, Math.Max(green, blue));
                UInt32 minValue = Math.Min(red, Math.Min(green, blue));

                UInt32 saturationMax = destFormat.GreenBits;
                UInt32 lightnessMax = destFormat.BlueBits;
                UInt32 srcMax = srcFormat.RedBits;

                UInt32 delta = maxValue - minValue;
                UInt32 sum = maxValue + minValue;

                target.Alpha = (source.Alpha * srcFormat.AlphaBits / destFormat.AlphaBits);
                // The hue is stored as raw degrees from GetHue (0..359), not rescaled by
                // destFormat.RedBits, which fits a hue maximum of 360.
                target.Hue = GetHue(red, green, blue);

                UInt32 saturation = 0;
                // When max equals min the pixel is gray, so saturation stays 0 and neither divisor
                // is reached, including the zero sum of black.
                if (maxValue != minValue) {
                    // Example: red 255, green 0 and blue 0, with srcMax 255 and maxima of 100,
                    // give delta 255 and sum 255. Since 255 <= 255, saturation is 255 * 100 / 255
                    // = 100 and lightness is 255 * 100 / 510 = 50.
                    if (sum <= srcMax) {
                        saturation = (delta * saturationMax) / (sum);
                    } else {
                        // Above half lightness, the divisor is the distance of the sum from 2 *
                        // srcMax. It stays positive while the channels do not exceed srcMax and
                        // max differs from min.
                        saturation = (delta * saturationMax) / (2 * srcMax - sum);
                    }
                }
                target.Saturation = saturation;
                target.Brightness = (maxValue + minValue) * lightnessMax / (2 * srcMax);
            }
        }

        /// <summary>
        /// Returns hue in whole degrees using integer division that truncates toward zero. A gray
        /// input returns 0 before delta could be 0 and used as a divisor.
        /// </summary>
        public UInt32 GetHue(UInt32 r, UInt32 g, UInt32 b)
        {
            if ((r == g) && (g == b)) {
                return 0;
            }

            UInt32 maxValue = Math.Max(r, Math.Max(g, b));
            UInt32 minValue = Math.Min(r, Math.Min(g, b));

            Int32 delta = (Int32)(maxValue - minValue);
            Int32 result = 0;

            if (r == maxValue) {
                // When g < b, the unsigned difference wraps, and the Int32 cast turns the product
                // back into its negative value. For r 255, g 0, b 128: -7680 / 255 = -30, and
                // adding 360 gives 330.
                result = ((Int32)(60 * (g - b)) / delta);
            } else if (g == maxValue) {
                result = 120 + ((Int32)(60 * (b - r)) / delta);
            } else {
                result = 240 + ((Int32)(60 * (r - g)) / delta);
            }

            if (result < 0) {
                result += 360;
            }

            return (UInt32)result;
        }

        /// <summary>
        /// Copies the four channels pixel by pixel without rescaling, into the PixelData objects
        /// already held in dest.
        /// </summary>
        public void CopyPixels(PixelData[] src, Int32 srcOffset, PixelFormatConverter format, PixelData[] dest, Int32 destOffset, Int32 count, Int32 amount)
        {
            Int32 end = count + srcOffset;
            for (Int32 begin = srcOffset, index = destOffset; begin < end; ++begin, ++index) {
                PixelData source = src[begin];
                PixelData target = dest[index];
                target.Hue = source.Hue;
                target.Saturation = source.Saturation;
                target.Brightness = source.Brightness;
                target.Alpha = source.Alpha;
            }
        }

        /// <summary>
        /// Created during type initialization. HslColorSpaceInfo reads it as its Converter.
        /// </summary>
        public static HslColorSpace Instance = new HslColorSpace();
    }
}
