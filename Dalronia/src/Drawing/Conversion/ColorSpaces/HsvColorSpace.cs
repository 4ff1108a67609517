/*
 * Converts between RGB and HSV entirely in unsigned integer math, with red, green and blue carried
 * in the Hue, Saturation and Brightness fields of PixelData. ConvertToArgb picks one of six
 * 60-degree hue sectors. It builds each RGB channel from the brightness or from one of three
 * products, p, q and t, then rescales to the destination maxima. FromArgb derives saturation and
 * brightness from the largest and smallest channel and takes the hue in degrees from GetHue.
 * ApplySepia and ScaleBlue edit HSV values directly rather than converting them.
 */
using System;
using Dalronia.Drawing.Conversion.Formats;

namespace Dalronia.Drawing.Conversion.ColorSpaces
{
    internal class HsvColorSpace : ColorConverter
    {
        /// <summary>
        /// Created during type initialization. HsvColorSpaceInfo reads it as its Converter.
        /// </summary>
        internal static HsvColorSpace Instance = new HsvColorSpace();

        private HsvColorSpace()
            : base(SampleFormat.Hsv)
        {
        }

        public override void ConvertToArgb(PixelData[] src, Int32 srcOffset, PixelFormatConverter srcFormat, PixelData[] dest, Int32 destOffset, PixelFormatConverter destFormat, Int32 count)
        {
            Int32 end = count + srcOffset;
            for (Int32 begin = srcOffset, index = destOffset; begin < end; ++begin, ++index) {
                PixelData source = src[begin];
                PixelData target = dest[index];

                UInt32 saturationMax = srcFormat.GreenBits;
                UInt32 brightnessMax = srcFormat.BlueBits;

                // The hue is used as raw degrees and is not scaled by srcFormat.RedBits, which
                // fits the 360 maximum of HsvColorSpaceInfo.
                UInt32 hue = source.Hue;
                UInt32 saturation = source.Saturation;
                UInt32 brightness = source.Brightness;

                // p, q and t carry brightness times saturation units, so each lies within
                // 0..brightnessMax * saturationMax. Each is divided by scale when rescaled to a
                // destination maximum.
                UInt32 p = brightness * (saturationMax - saturation);
                // As hue % 60 grows across a sector, q falls from full brightness toward p and t
                // rises from p toward full brightness.
                UInt32 q = brightness * (60 * saturationMax - (hue % 60) * saturation) / 60;
                UInt32 t = brightness * (60 * saturationMax - (60 - (hue % 60)) * saturation) / 60;

                UInt32 scale = brightnessMax * saturationMax;

                // Example with maxima of 100 and a destination maximum of 255: hue 90, saturation
                // 100 and brightness 100 give p = 0, and q = t = 100 * 3000 / 60 = 5000. Sector 1
                // then gives red 5000 * 255 / 10000 = 127, green 255 and blue 0. A hue of 360
                // lands back in sector 0.
                switch ((source.Hue / 60) % 6) {
                    case 0:
                        {
                            target.Hue = brightness * destFormat.RedBits / brightnessMax;
                            target.Saturation = t * destFormat.GreenBits / scale;
                            target.Brightness = p * destFormat.BlueBits / scale;
                        }
                        break;
                    case 1:
                        {
                            target.Hue = q * destFormat.RedBits / scale;
                            target.Saturation = brightness * destFormat.GreenBits / brightnessMax;
                            target.Brightness = p * destFormat.BlueBits / scale;
                        }
                        break;
                    case 2:
                        {
                            target.Hue = p * destFormat.RedBits / scale;
                            target.Saturation = brightness * destFormat.GreenBits / brightnessMax;
                            target.Brightness = t * destFormat.BlueBits / scale;
                        }
                        break;
                    case 3:
                        {
                            target.Hue = p * destFormat.RedBits / scale;
                            target.Saturation = q * destFormat.GreenBits / scale;
                            target.Brightness = brightness * destFormat.BlueBits / brightnessMax;
                        }
                        break;
                    case 4:
                        {
                            target.Hue = t * destFormat.RedBits / scale;
                            target.Saturation = p * destFormat.GreenBits / scale;
                            target.Brightness = brightness * destFormat.BlueBits / brightnessMax;
                        }
                        break;
                    case 5:
                        {
                            target.Hue = brightness * destFormat.RedBits / brightnessMax;
                            target.Saturation = p * destFormat.GreenBits / scale;
                            target.Brightness = q * destFormat.BlueBits / scale;
                        }
                        break;
                }

                // Alpha is copied unscaled, whatever the two formats' alpha maxima.
                target.Alpha = source.Alpha;
            }
        }

        public override void FromArgb(PixelData[] src, Int32 srcOffset, PixelFormatConverter srcFormat, PixelData[] dest, Int32 destOffset, PixelFormatConverter destFormat, Int32 count)
        {
            // The loop limit is counted from destOffset, and the source index advances from
            // srcOffset in step.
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
                UInt32 brightnessMax = destFormat.BlueBits;
                UInt32 srcMax = srcFormat.RedBits;

                UInt32 delta = maxValue - minValue;

                target.Alpha = (source.Alpha * srcFormat.AlphaBits / destFormat.AlphaBits);
                target.Hue = GetHue(red, green, blue);
                // Black (max 0) gets saturation 0, which keeps the divisor nonzero. Example: red
                // 255, green 128 and blue 0, with srcMax 255 and maxima of 100, give saturation
                // 100 * 255 / 255 = 100, brightness 100 and hue 60 * 128 / 255 = 30.
                target.Saturation = (maxValue == 0) ? 0 : (saturationMax * delta / maxValue);
                target.Brightness = maxValue * brightnessMax / srcMax;
            }
        }

        public UInt32 GetHue(UInt32 r, UInt32 g, UInt32 b)
        {
            // A gray input returns hue 0 before delta could be 0 and used as a divisor.
            if ((r == g) && (g == b)) {
                return 0;
            }

            UInt32 maxValue = Math.Max(r, Math.Max(g, b));
            UInt32 minValue = Math.Min(r, Math.Min(g, b));

            Int32 delta = (Int32)(maxValue - minValue);
            Int32 result = 0;

            if (r == maxValue) {
                // When g < b, the unsigned difference wraps, and the Int32 cast restores the
                // negative product. The result is truncated toward zero and then moved into 0..359
                // by adding 360.
                result = ((Int32)(60 * (g - b)) / delta);
            } else if (g == maxValue) {
                result = 120 + ((Int32)(60 * (b - r)) / delta);
            } else if (b == maxValue) {
                result = 240 + ((Int32)(60 * (r - g)) / delta);
            }

            if (result < 0) {
                result += 360;
            }

            return (UInt32)result;
        }

        /// <summary>
        /// Gives every pixel a fixed hue of 30 and saturation of 15, read against the format's
        /// maxima. With HsvColorSpaceInfo that means 30 degrees and 15 of 100. Brightness and alpha
        /// pass through unchanged.
        /// </summary>
        public void ApplySepia(PixelData[] src, Int32 srcOffset, PixelFormatConverter format, PixelData[] dest, Int32 destOffset, Int32 count)
        {
            Int32 end = count + srcOffset;
            for (Int32 begin = srcOffset, index = destOffset; begin < end; ++begin, ++index) {
                PixelData source = src[begin];
                PixelData target = dest[index];
                target.Hue = 30;
                target.Saturation = 15;
                target.Brightness = source.Brightness;
                target.Alpha = source.Alpha;
            }
        }

        public void ScaleBlue(PixelData[] src, Int32 srcOffset, PixelFormatConverter format, PixelData[] dest, Int32 destOffset, Int32 count, Int32 percent)
        {
            Int32 end = count + srcOffset;
            for (Int32 begin = srcOffset, index = destOffset; begin < end; ++begin, ++index) {
                PixelData source = src[begin];
                PixelData target = dest[index];
                target.Hue = source.Hue;
                target.Saturation = source.Saturation;
                // UInt32 times Int32 is computed in long before the cast, and the result is capped
                // at format.BlueBits. Examples with a maximum of 100: brightness 80 with percent
                // 50 gives 120, capped to 100, and percent -25 gives 60.
                target.Brightness = Math.Min(format.BlueBits, (UInt32)(source.Brightness * (100 + percent) / 100));
                target.Alpha = source.Alpha;
            }
        }
    }
}
