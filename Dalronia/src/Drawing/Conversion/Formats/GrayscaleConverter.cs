/*
 * Converts runs of PixelData between a color format and a gray one, and between a format and an
 * ARGB intermediate, and applies color effects within a single format. Each public method takes
 * two arrays, each with a start index, plus a count, and walks both arrays in step. It reads each
 * element of the output array and sets that element's fields. Scaling uses each format's
 * per-channel maxima (RedBits, GreenBits, BlueBits, AlphaBits) and GetMaxComponentBits. The
 * conversions compare these values once per call to pick one of two or three loops. GetGray
 * supplies the shared weighted gray level, and ScaleAlpha maps alpha between formats.
 */
using Dalronia.Drawing.Conversion;

namespace Dalronia.Drawing.Conversion.Formats
{
    //-----------------------------------------------------------------------
    internal class GrayscaleConverter : ColorConverter
    {
        //-------------------------------------------------------------------
        internal static GrayscaleConverter Instance = new GrayscaleConverter();

        //-------------------------------------------------------------------
        private GrayscaleConverter()
            : base(SampleFormat.Gray8)
        {
        }

        //-------------------------------------------------------------------
        public override void ConvertPixels(
            PixelData[] source, int source_start, PixelFormatConverter source_format,
            PixelData[] destination, int destination_start, PixelFormatConverter destination_format, int count)
        {
            // Reads count color pixels from source starting at source_start and writes gray into
            // destination from destination_start. Only Hue and Alpha of each output pixel are set,
            // so the gray level is carried in Hue. The branch is chosen once for the whole run,
            // not per pixel.
            uint max = destination_format.GetMaxComponentBits();
            // When the destination's largest channel maximum equals the source's, the source
            // channels are already on the destination scale, so GetGray can weight them unscaled.
            bool same_max = max == source_format.GetMaxComponentBits();
            uint source_alpha = source_format.AlphaBits;
            uint destination_alpha = destination_format.AlphaBits;
            // max_count is an end bound for i rather than a count: the loop stops at source_start
            // + count while j moves in step, so a count of zero or less writes nothing.
            int max_count = count + source_start;
            int i = source_start;
            int j = destination_start;

            if (same_max)
            {
                while (i < max_count)
                {
                    PixelData pixel = source[i];
                    PixelData pixelOut = destination[j];

                    // Example with both scales at 255: Hue 255, Saturation 128 and Brightness 0
                    // give (7650 + 7552 + 0) / 100 = 152.
                    pixelOut.Hue = GetGray(pixel.Hue, pixel.Saturation, pixel.Brightness);
                    // Alpha rescales by the ratio of the two alpha maxima, e.g. 1-bit 1 to 8-bit
                    // gives 1*255/1 = 255; a source AlphaBits of zero gives full destination alpha.
                    pixelOut.Alpha = ScaleAlpha(pixel.Alpha, destination_alpha, source_alpha);
                    i++;
                    j++;
                }
            }
            else if (source_format.RedBits == source_format.GreenBits &&
                source_format.GreenBits == source_format.BlueBits)
            {
                // All three source channels share one maximum, so the weighted sum is rescaled
                // once. The weights' 100 and the source maximum fold into a single divisor, giving
                // one truncation per pixel.
                uint divisor = source_format.RedBits * 100u;

                while (i < max_count)
                {
                    PixelData pixel = source[i];
                    PixelData pixelOut = destination[j];

                    // Example from 5-bit channels (maximum 31) to a maximum of 255: all three at
                    // 31 give 3100 * 255 / 3100 = 255, and all at 16 give 408000 / 3100 = 131.
                    pixelOut.Hue = (30u * pixel.Hue + 59u * pixel.Saturation + 11u * pixel.Brightness) * max / divisor;
                    pixelOut.Alpha = ScaleAlpha(pixel.Alpha, destination_alpha, source_alpha);
                    i++;
                    j++;
                }
            }
            else
            {
                while (i < max_count)
                {
                    PixelData pixel = source[i];
                    PixelData pixelOut = destination[j];

                    // Channel maxima differ, as in a 5-6-5 layout, so each channel is first
                    // brought to the destination scale and only then weighted. Otherwise the
                    // channel with the larger maximum would weigh more. For example, 31, 63 and 31
                    // toward 255 all become 255, giving gray 255.
                    pixelOut.Hue = GetGray(
                        pixel.Hue * max / source_format.RedBits,
                        pixel.Saturation * max / source_format.GreenBits,
                        pixel.Brightness * max / source_format.BlueBits);
                    pixelOut.Alpha = ScaleAlpha(pixel.Alpha, destination_alpha, source_alpha);
                    i++;
                    j++;
                }
            }
        }

        //-------------------------------------------------------------------
        public override void ConvertPixelsReverse(
            PixelData[] destination, int destination_start, PixelFormatConverter destination_format,
            PixelData[] source, int source_start, PixelFormatConverter source_format, int count)
        {
            // Opposite direction to ConvertPixels: the array named destination holds the gray
            // pixels that are read, and the array named source receives color. i walks the color
            // array from source_start while j walks the gray array.
            uint max = destination_format.GetMaxComponentBits();
            bool same_max = max == source_format.GetMaxComponentBits();
            uint source_alpha = source_format.AlphaBits;
            uint destination_alpha = destination_format.AlphaBits;
            int max_count = count + destination_start;
            int i = source_start;
            int j;

            if (same_max)
            {
                // The loop bound max_count is counted from destination_start and compared with j,
                // which starts there too, so it runs count iterations.
                for (j = destination_start; j < max_count; j++)
                {
                    PixelData color = source[i];
                    PixelData gray = destination[j];

                    // The gray level goes into all three channels, so the rebuilt color is
                    // neutral; with equal maxima no rescaling is needed.
                    color.Hue = color.Saturation = color.Brightness = gray.Hue;
                    // Alpha moves from the gray format's scale to the color format's. For example,
                    // 8-bit 255 into a format whose AlphaBits is 1 gives 255 * 1 / 255 = 1, while
                    // 127 gives 0.
                    color.Alpha = gray.Alpha * source_alpha / destination_alpha;
                    i++;
                }
            }
            else if (source_format.RedBits == source_format.GreenBits &&
                source_format.GreenBits == source_format.BlueBits)
            {
                uint scale = source_format.RedBits;

                for (j = destination_start; j < max_count; j++)
                {
                    PixelData color = source[i];
                    PixelData gray = destination[j];

                    // scale is the shared color channel maximum. From gray scale 255 to 5-bit,
                    // gray 255 gives 255 * 31 / 255 = 31 and gray 128 gives 3968 / 255 = 15.
                    color.Hue = color.Saturation = color.Brightness = gray.Hue * scale / max;
                    color.Alpha = gray.Alpha * source_alpha / destination_alpha;
                    i++;
                }
            }
            else
            {
                for (j = destination_start; j < max_count; j++)
                {
                    PixelData color = source[i];
                    PixelData gray = destination[j];

                    // Each channel is rescaled to its own maximum, so gray 255 into a 5-6-5 color
                    // becomes 31, 63 and 31, which stays neutral at the top of every channel.
                    color.Hue = gray.Hue * source_format.RedBits / max;
                    color.Saturation = gray.Hue * source_format.GreenBits / max;
                    color.Brightness = gray.Hue * source_format.BlueBits / max;
                    color.Alpha = gray.Alpha * source_alpha / destination_alpha;
                    i++;
                }
            }
        }

        //-------------------------------------------------------------------
        public override void ConvertToArgb(
            PixelData[] source, int source_start, PixelFormatConverter source_format,
            PixelData[] argb, int argb_start, PixelFormatConverter argb_format, int count)
        {
            // The loop bound is measured from argb_start, where j starts.
            int max_count = count + argb_start;
            // Copies source pixels into the ARGB intermediate. Channels pass through unchanged
            // when the two formats' largest maxima match; otherwise each channel is rescaled by
            // the ratio of its ARGB and source maxima.
            uint argb_alpha = argb_format.AlphaBits;
            uint source_alpha = source_format.AlphaBits;
            int i = source_start;
            int j;

            if (source_format.GetMaxComponentBits() == argb_format.GetMaxComponentBits())
            {
                for (j = argb_start; j < max_count; j++)
                {
                    PixelData pixel = source[i];
                    PixelData argb_pixel = argb[j];

                    // Equal largest maxima are taken to mean equal per-channel ranges, so the
                    // three values are copied without arithmetic.
                    argb_pixel.Hue = pixel.Hue;
                    argb_pixel.Saturation = pixel.Saturation;
                    argb_pixel.Brightness = pixel.Brightness;
                    argb_pixel.Alpha = ScaleAlpha(pixel.Alpha, argb_alpha, source_alpha);
                    i++;
                }
                // Returning here keeps the rescaling loop below from processing the same pixels a
                // second time.
                return;
            }

            for (j = argb_start; j < max_count; j++)
            {
                PixelData pixel = source[i];
                PixelData argb_pixel = argb[j];

                // Example from 5-bit to 8-bit: Hue 16 gives 16 * 255 / 31 = 131, and 31 gives
                // exactly 255, so the top of one range lands on the top of the other.
                argb_pixel.Hue = pixel.Hue * argb_format.RedBits / source_format.RedBits;
                argb_pixel.Saturation = pixel.Saturation * argb_format.GreenBits / source_format.GreenBits;
                argb_pixel.Brightness = pixel.Brightness * argb_format.BlueBits / source_format.BlueBits;
                argb_pixel.Alpha = ScaleAlpha(pixel.Alpha, argb_alpha, source_alpha);
                i++;
            }
        }

        //-------------------------------------------------------------------
        public override void FromArgb(
            PixelData[] argb, int argb_start, PixelFormatConverter argb_format,
            PixelData[] source, int source_start, PixelFormatConverter source_format, int count)
        {
            // Inverse of ConvertToArgb: the array named argb is read and the array named source is
            // written. The loop bound is counted from argb_start, where j begins, and i follows in
            // step from source_start.
            int max_count = count + argb_start;
            uint argb_alpha = argb_format.AlphaBits;
            uint source_alpha = source_format.AlphaBits;
            int i = source_start;
            int j;

            if (source_format.GetMaxComponentBits() == argb_format.GetMaxComponentBits())
            {
                for (j = argb_start; j < max_count; j++)
                {
                    PixelData pixel = source[i];
                    PixelData argb_pixel = argb[j];

                    pixel.Hue = argb_pixel.Hue;
                    pixel.Saturation = argb_pixel.Saturation;
                    pixel.Brightness = argb_pixel.Brightness;
                    // Alpha is rescaled directly by source_alpha over argb_alpha instead of
                    // through ScaleAlpha. For example, 8-bit 200 into a format whose AlphaBits is
                    // 1 gives 200 / 255 = 0, so only a full 255 stays set.
                    pixel.Alpha = argb_pixel.Alpha * source_alpha / argb_alpha;
                    i++;
                }
                return;
            }

            for (j = argb_start; j < max_count; j++)
            {
                PixelData pixel = source[i];
                PixelData argb_pixel = argb[j];

                // Example from 8-bit to 5-bit: 131 gives 131 * 31 / 255 = 15. A 5-bit 16 that went
                // through ConvertToArgb (as 131) therefore returns as 15, because both directions
                // truncate.
                pixel.Hue = argb_pixel.Hue * source_format.RedBits / argb_format.RedBits;
                pixel.Saturation = argb_pixel.Saturation * source_format.GreenBits / argb_format.GreenBits;
                pixel.Brightness = argb_pixel.Brightness * source_format.BlueBits / argb_format.BlueBits;
                pixel.Alpha = argb_pixel.Alpha * source_alpha / argb_alpha;
                i++;
            }
        }

        //-------------------------------------------------------------------
        private static uint GetGray(uint red, uint green, uint blue)
        {
            // Weights 30, 59 and 11 sum to 100, so three equal inputs return that same value. For
            // example, 200, 100 and 50 give (6000 + 5900 + 550) / 100 = 124 after truncating
            // 124.5.
            return (30u * red + 59u * green + 11u * blue) / 100u;
        }

        //-------------------------------------------------------------------
        private static uint ScaleAlpha(uint alpha, uint to_max, uint from_max)
        {
            // A format without alpha counts as fully opaque.
            return from_max == 0u ? to_max : alpha * to_max / from_max;
        }

        //-------------------------------------------------------------------
        public void AdjustBrightness(
            PixelData[] source, int source_start, PixelFormatConverter format,
            PixelData[] destination, int destination_start, int count, int brightness)
        {
            // Shifts each channel by brightness percent of that channel's own maximum, clamps to
            // 0..maximum and copies Alpha unchanged. The sum is formed in long so a negative
            // result can reach Math.Max and clamp to 0 instead of wrapping as a uint.
            int max_count = count + source_start;
            int i = source_start;
            int j = destination_start;

            while (i < max_count)
            {
                PixelData pixel = source[i];
                PixelData pixelOut = destination[j];

                // Example for a 5-bit channel at 20: brightness -50 adds -1550 / 100 = -15
                // (truncated toward zero), giving 5. Brightness 50 gives 35, clamped to 31, and
                // -100 gives -11, clamped to 0.
                pixelOut.Hue = System.Math.Min(format.RedBits,
                    (uint)System.Math.Max(0L, pixel.Hue + brightness * (long)format.RedBits / 100L));
                pixelOut.Saturation = System.Math.Min(format.GreenBits,
                    (uint)System.Math.Max(0L, pixel.Saturation + brightness * (long)format.GreenBits / 100L));
                pixelOut.Brightness = System.Math.Min(format.BlueBits,
                    (uint)System.Math.Max(0L, pixel.Brightness + brightness * (long)format.BlueBits / 100L));
                pixelOut.Alpha = pixel.Alpha;
                i++;
                j++;
            }
        }

        //-------------------------------------------------------------------
        public void AdjustContrast(
            PixelData[] source, int source_start, PixelFormatConverter format,
            PixelData[] destination, int destination_start, int count, int contrast)
        {
            // Moves each channel toward or away from the midpoint of its own range. Negative
            // contrast pulls values toward the middle and positive contrast pushes them toward 0
            // and the maximum. Results are clamped to 0..maximum and Alpha is copied.
            int max_count = count + source_start;
            uint red_max = format.RedBits;
            uint green_max = format.GreenBits;
            uint blue_max = format.BlueBits;
            // Midpoints are integer halves of each maximum, for example 127 for 255 and 15 for 31.
            // Channels are cast to int so their distance from the middle can be negative.
            int red_middle = (int)red_max / 2;
            int green_middle = (int)green_max / 2;
            int blue_middle = (int)blue_max / 2;
            int i = source_start;
            int j = destination_start;

            if (contrast <= 0)
            {
                // factor is the percentage of each channel's distance from the middle that is
                // kept: contrast -100 gives 0 and sets every channel to its midpoint, and contrast
                // 0 leaves values unchanged. At 8 bits with contrast -50, 227 gives (227 - 127) *
                // 50 / 100 + 127 = 177.
                int factor = 100 + contrast;

                while (i < max_count)
                {
                    PixelData pixel = source[i];
                    PixelData pixelOut = destination[j];

                    pixelOut.Hue = System.Math.Min(red_max,
                        (uint)System.Math.Max(0, ((int)pixel.Hue - red_middle) * factor / 100 + red_middle));
                    pixelOut.Saturation = System.Math.Min(green_max,
                        (uint)System.Math.Max(0, ((int)pixel.Saturation - green_middle) * factor / 100 + green_middle));
                    pixelOut.Brightness = System.Math.Min(blue_max,
                        (uint)System.Math.Max(0, ((int)pixel.Brightness - blue_middle) * factor / 100 + blue_middle));
                    pixelOut.Alpha = pixel.Alpha;
                    i++;
                    j++;
                }
            }
            else
            {
                // The extra 0.1 keeps the divisor above zero at contrast 100, where distances grow
                // a thousandfold and nearly all values clamp to 0 or the maximum. At 8 bits with
                // contrast 50 the divisor is 50.1, so 150 gives 2300 / 50.1 + 127 = 172.9,
                // truncated to 172 by the uint cast, and 227 gives 326.6, clamped to 255.
                double divisor = 100.1 - contrast;

                while (i < max_count)
                {
                    PixelData pixel = source[i];
                    PixelData pixelOut = destination[j];

                    pixelOut.Hue = System.Math.Min(red_max,
                        (uint)System.Math.Max(0d, ((int)pixel.Hue - red_middle) * 100 / divisor + red_middle));
                    pixelOut.Saturation = System.Math.Min(green_max,
                        (uint)System.Math.Max(0d, ((int)pixel.Saturation - green_middle) * 100 / divisor + green_middle));
                    pixelOut.Brightness = System.Math.Min(blue_max,
                        (uint)System.Math.Max(0d, ((int)pixel.Brightness - blue_middle) * 100 / divisor + blue_middle));
                    pixelOut.Alpha = pixel.Alpha;
                    i++;
                    j++;
                }
            }
        }

        //-------------------------------------------------------------------
        public void Threshold(
            PixelData[] source, int source_start, PixelFormatConverter format,
            PixelData[] destination, int destination_start, int count, int level)
        {
            int max_count = count + source_start;
            // limit is level percent of the format's largest channel maximum, multiplied in long
            // before narrowing to uint. Level 50 at 8 bits gives 255 * 50 / 100 = 127, so a gray
            // of 128 or more turns to the maximum and 127 or less turns to 0.
            uint limit = (uint)((long)format.GetMaxComponentBits() * level / 100L);
            uint red_max = format.RedBits;
            uint green_max = format.GreenBits;
            uint blue_max = format.BlueBits;
            int i = source_start;
            int j = destination_start;

            if (red_max == green_max && red_max == blue_max)
            {
                while (i < max_count)
                {
                    PixelData pixel = source[i];
                    PixelData pixelOut = destination[j];

                    // All channels share one maximum here, so blue_max serves for each of them and
                    // the output is black or white at full range, with Alpha copied.
                    uint value = GetGray(pixel.Hue, pixel.Saturation, pixel.Brightness) > limit ? blue_max : 0u;
                    pixelOut.Hue = pixelOut.Saturation = pixelOut.Brightness = value;
                    pixelOut.Alpha = pixel.Alpha;
                    i++;
                    j++;
                }
            }
            else
            {
                while (i < max_count)
                {
                    PixelData pixel = source[i];
                    PixelData pixelOut = destination[j];

                    // With unequal maxima the comparison is made once per pixel and each channel
                    // receives its own maximum, so a 5-6-5 pixel above the limit becomes 31, 63
                    // and 31.
                    bool above = GetGray(pixel.Hue, pixel.Saturation, pixel.Brightness) > limit;
                    pixelOut.Hue = above ? red_max : 0u;
                    pixelOut.Saturation = above ? green_max : 0u;
                    pixelOut.Brightness = above ? blue_max : 0u;
                    pixelOut.Alpha = pixel.Alpha;
                    i++;
                    j++;
                }
            }
        }

        //-------------------------------------------------------------------
        public void ToGrayscale(
            PixelData[] source, int source_start, PixelFormatConverter format,
            PixelData[] destination, int destination_start, int count)
        {
            // Replaces each pixel's color with its GetGray level in all three channels while
            // keeping the pixel's format and copying Alpha.
            int max_count = count + source_start;
            uint max = format.GetMaxComponentBits();
            uint red_max = format.RedBits;
            uint green_max = format.GreenBits;
            uint blue_max = format.BlueBits;
            int i = source_start;
            int j = destination_start;

            if (red_max == green_max && red_max == blue_max)
            {
                while (i < max_count)
                {
                    PixelData pixel = source[i];
                    PixelData pixelOut = destination[j];

                    pixelOut.Hue = pixelOut.Saturation = pixelOut.Brightness =
                        GetGray(pixel.Hue, pixel.Saturation, pixel.Brightness);
                    pixelOut.Alpha = pixel.Alpha;
                    i++;
                    j++;
                }
            }
            else
            {
                while (i < max_count)
                {
                    PixelData pixel = source[i];
                    PixelData pixelOut = destination[j];

                    uint grey = GetGray(pixel.Hue, pixel.Saturation, pixel.Brightness);
                    // The gray level is rescaled from the largest maximum to each channel's own.
                    // In 5-6-5 (largest 63), a gray of 40 becomes Hue 40 * 31 / 63 = 19,
                    // Saturation 40 and Brightness 19.
                    pixelOut.Hue = grey * red_max / max;
                    pixelOut.Saturation = grey * green_max / max;
                    pixelOut.Brightness = grey * blue_max / max;
                    pixelOut.Alpha = pixel.Alpha;
                    i++;
                    j++;
                }
            }
        }

        //-------------------------------------------------------------------
        public void ApplySepia(
            PixelData[] source, int source_start, PixelFormatConverter format,
            PixelData[] destination, int destination_start, int count)
        {
            // Tints the gray level warm: Hue keeps the full level, Saturation gets 12/13 of it and
            // Brightness 11/13, so the three channels keep a fixed ratio. Alpha is copied.
            int max_count = count + source_start;
            uint max = format.GetMaxComponentBits();
            uint red_max = format.RedBits;
            uint green_max = format.GreenBits;
            uint blue_max = format.BlueBits;
            int i = source_start;
            int j = destination_start;

            if (red_max == green_max && red_max == blue_max)
            {
                while (i < max_count)
                {
                    PixelData pixel = source[i];
                    PixelData pixelOut = destination[j];

                    uint grey = GetGray(pixel.Hue, pixel.Saturation, pixel.Brightness);
                    // Example: a gray of 130 gives Hue 130, Saturation 120 and Brightness 110.
                    pixelOut.Hue = grey;
                    pixelOut.Saturation = grey * 12u / 13u;
                    pixelOut.Brightness = grey * 11u / 13u;
                    pixelOut.Alpha = pixel.Alpha;
                    i++;
                    j++;
                }
            }
            else
            {
                while (i < max_count)
                {
                    PixelData pixel = source[i];
                    PixelData pixelOut = destination[j];

                    uint grey = GetGray(pixel.Hue, pixel.Saturation, pixel.Brightness);
                    // For unequal maxima each channel is also rescaled from the largest maximum to
                    // its own. The 13 is moved into the divisor so each channel is truncated only
                    // once.
                    pixelOut.Hue = grey * red_max / max;
                    pixelOut.Saturation = grey * green_max * 12u / (max * 13u);
                    pixelOut.Brightness = grey * blue_max * 11u / (max * 13u);
                    pixelOut.Alpha = pixel.Alpha;
                    i++;
                    j++;
                }
            }
        }

        //-------------------------------------------------------------------
        public void ReplaceColor(
            PixelData[] source, int source_start, PixelFormatConverter format,
            PixelData[] destination, int destination_start, int count,
            System.Drawing.Color fromColor, System.Drawing.Color toColor)
        {
            // fromColor and toColor carry 0..255 components and are converted once, before the
            // loop, to the format's per-channel ranges. For example, R 128 into a 5-bit channel
            // gives 128 * 31 / 255 = 15, and 255 gives 31.
            uint reds2 = fromColor.R * format.RedBits / 255u;
            uint greens2 = fromColor.G * format.GreenBits / 255u;
            uint blues2 = fromColor.B * format.BlueBits / 255u;
            uint rede = toColor.R * format.RedBits / 255u;
            uint greene = toColor.G * format.GreenBits / 255u;
            uint bluee = toColor.B * format.BlueBits / 255u;
            // The replacement alpha is converted to the format's alpha maximum the same way, so
            // with AlphaBits 1 only A = 255 yields 1.
            uint alphae = toColor.A * format.AlphaBits / 255u;

            int max_count = count + source_start;
            int i = source_start;
            int j = destination_start;
            while (i < max_count)
            {
                PixelData pixel = source[i];
                PixelData pixelOut = destination[j];

                // A pixel matches when every channel is within 1 of the converted fromColor, which
                // absorbs the truncation of the 255-to-format scaling. The uint difference wraps,
                // so 14 - 15 becomes 0xFFFFFFFF; in unchecked arithmetic the int cast reads this
                // as -1, and Math.Abs gives the true distance.
                if ((System.Math.Abs((int)(pixel.Hue - reds2)) <= 1) &&
                    (System.Math.Abs((int)(pixel.Saturation - greens2)) <= 1) &&
                    (System.Math.Abs((int)(pixel.Brightness - blues2)) <= 1))
                {
                    pixelOut.Hue = rede;
                    pixelOut.Saturation = greene;
                    pixelOut.Brightness = bluee;
                    pixelOut.Alpha = alphae;
                }
                else
                {
                    // Non-matching pixels are copied through, so every pixel of the run is written
                    // to destination whether or not it was replaced.
                    pixelOut.Hue = pixel.Hue;
                    pixelOut.Saturation = pixel.Saturation;
                    pixelOut.Brightness = pixel.Brightness;
                    pixelOut.Alpha = pixel.Alpha;
                }
                i++;
                j++;
            }
        }

        //-------------------------------------------------------------------
        public void Duotone(
            PixelData[] source, int source_start, PixelFormatConverter format,
            PixelData[] destination, int destination_start, int count,
            System.Drawing.Color lightColor, System.Drawing.Color darkColor)
        {
            // Maps each pixel's gray level onto a blend of two colors converted to the format's
            // channel ranges. A gray equal to the largest maximum gives lightColor, a gray of 0
            // gives darkColor, and Alpha is copied.
            int max_count = count + source_start;
            uint max = format.GetMaxComponentBits();
            uint reds2 = lightColor.R * format.RedBits / 255u;
            uint greens2 = lightColor.G * format.GreenBits / 255u;
            uint blues2 = lightColor.B * format.BlueBits / 255u;
            uint rede = darkColor.R * format.RedBits / 255u;
            uint greene = darkColor.G * format.GreenBits / 255u;
            uint bluee = darkColor.B * format.BlueBits / 255u;

            int i = source_start;
            int j = destination_start;
            while (i < max_count)
            {
                PixelData pixel = source[i];
                PixelData pixelOut = destination[j];

                uint grey = GetGray(pixel.Hue, pixel.Saturation, pixel.Brightness);
                // Linear mix weighted by grey and by max - grey. At 8 bits with light R 255 and
                // dark R 0, a grey of 51 gives (51 * 255 + 204 * 0) / 255 = 51.
                pixelOut.Hue = (grey * reds2 + (max - grey) * rede) / max;
                pixelOut.Saturation = (grey * greens2 + (max - grey) * greene) / max;
                pixelOut.Brightness = (grey * blues2 + (max - grey) * bluee) / max;
                pixelOut.Alpha = pixel.Alpha;
                i++;
                j++;
            }
        }

        //-------------------------------------------------------------------
    }
}
