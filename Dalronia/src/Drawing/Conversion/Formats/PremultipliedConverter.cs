/*
 * Converts pixels whose color channels are stored premultiplied by alpha, which is the converter
 * Format32bppPArgb selects, to and from a gray format and an ARGB intermediate. The four methods
 * keep GrayscaleConverter's parameter roles, branch choice and loop shapes, and add one step.
 * Values leaving the format are divided by the pixel's alpha over the alpha maximum, and values
 * entering it are multiplied by that ratio. Alpha is therefore computed before the channels
 * wherever the channel formulas read it. A zero alpha yields zero channels on the dividing paths.
 */
using Dalronia.Drawing.Conversion;

namespace Dalronia.Drawing.Conversion.Formats
{
    //-----------------------------------------------------------------------
    internal class PremultipliedConverter : ColorConverter
    {
        //-------------------------------------------------------------------
        internal static PremultipliedConverter Instance = new PremultipliedConverter();

        //-------------------------------------------------------------------
        private PremultipliedConverter()
            : base(SampleFormat.Rgba8)
        {
        }

        //-------------------------------------------------------------------
        public override void ConvertPixels(
            PixelData[] source, int source_start, PixelFormatConverter source_format,
            PixelData[] destination, int destination_start, PixelFormatConverter destination_format, int count)
        {
            // The weighted sum of the stored channels is scaled by alphae / pixel.Alpha, so the
            // gray level reflects the color before premultiplication.
            uint max = destination_format.GetMaxComponentBits();
            bool same_max = max == source_format.GetMaxComponentBits();
            uint alphae = source_format.AlphaBits;
            uint alphaf = destination_format.AlphaBits;

            // Alpha is written only when the gray destination has an alpha maximum; otherwise the
            // destination element's Alpha is left as it was.
            bool
            has_alpha =
            !(alphaf == 0u);

            int max_count = count + source_start;
            int i = source_start;
            int j = destination_start;

            if (same_max)
            {
                while (i < max_count)
                {
                    // Example at 8 bits: channels all 64 with alpha 128 give 6400 * 255 / 12800 =
                    // 127, the gray of the unpremultiplied color.
                    PixelData pixel = source[i];
                    PixelData pixelOut = destination[j];

                    // Zero pixel alpha gives gray 0 instead of dividing by zero.
                    pixelOut.Hue = pixel.Alpha == 0u ? 0u : (30u * pixel.Hue + 59u * pixel.Saturation + 11u * pixel.Brightness) * alphae / (100u * pixel.Alpha);
                    if (has_alpha)
                    {
                        pixelOut.Alpha = pixel.Alpha * alphaf / alphae;
                    }
                    i++;
                    j++;
                }
            }
            else if (source_format.RedBits == source_format.GreenBits &&
                source_format.GreenBits == source_format.BlueBits)
            {
                // As in GrayscaleConverter, the shared source maximum folds into one divisor. Here
                // the result is then multiplied by alphae / pixel.Alpha, with a truncation at each
                // division.
                uint divisor = source_format.RedBits * 100u;

                while (i < max_count)
                {
                    PixelData pixel = source[i];
                    PixelData pixelOut = destination[j];

                    pixelOut.Hue = pixel.Alpha == 0u ? 0u : (30u * pixel.Hue + 59u * pixel.Saturation + 11u * pixel.Brightness) * max / divisor * alphae / pixel.Alpha;
                    if (has_alpha)
                    {
                        pixelOut.Alpha = pixel.Alpha * alphaf / alphae;
                    }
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

                    // Each channel is brought to the destination range before weighting, and the /
                    // 100u comes before the alpha step, so the gray is truncated once before being
                    // unpremultiplied.
                    pixelOut.Hue = pixel.Alpha == 0u ? 0u : (30u * (pixel.Hue * max / source_format.RedBits) +
                        59u * (pixel.Saturation * max / source_format.GreenBits) +
                        11u * (pixel.Brightness * max / source_format.BlueBits)) / 100u * alphae / pixel.Alpha;
                    if (has_alpha)
                    {
                        pixelOut.Alpha = pixel.Alpha * alphaf / alphae;
                    }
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
            // Rebuilds premultiplied color from gray. Alpha is set first because every channel is
            // then multiplied by color.Alpha / alphae. A gray format without alpha gives the full
            // alphae, which leaves the channels equal to the gray.
            uint max = destination_format.GetMaxComponentBits();
            bool same_max = max == source_format.GetMaxComponentBits();
            uint alphae = source_format.AlphaBits;
            uint alphaf = destination_format.AlphaBits;
            int max_count = count + destination_start;
            int i = source_start;
            int j;

            if (same_max)
            {
                for (j = destination_start; j < max_count; j++)
                {
                    PixelData color = source[i];
                    PixelData gray = destination[j];

                    color.Alpha = alphaf == 0u ? alphae : gray.Alpha * alphae / alphaf;
                    // Example at 8 bits: gray alpha 128 and gray 200 give color alpha 128 and
                    // channels 25600 / 255 = 100.
                    color.Hue = color.Saturation = color.Brightness = gray.Hue * color.Alpha / alphae;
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

                    color.Alpha = alphaf == 0u ? alphae : gray.Alpha * alphae / alphaf;
                    // Rescaling to the color range comes before premultiplying, and each step
                    // truncates separately.
                    color.Hue = color.Saturation = color.Brightness = gray.Hue * scale / max * color.Alpha / alphae;
                    i++;
                }
            }
            else
            {
                for (j = destination_start; j < max_count; j++)
                {
                    PixelData color = source[i];
                    PixelData gray = destination[j];

                    color.Alpha = alphaf == 0u ? alphae : gray.Alpha * alphae / alphaf;
                    color.Hue = gray.Hue * source_format.RedBits / max * color.Alpha / alphae;
                    color.Saturation = gray.Hue * source_format.GreenBits / max * color.Alpha / alphae;
                    color.Brightness = gray.Hue * source_format.BlueBits / max * color.Alpha / alphae;
                    i++;
                }
            }
        }

        //-------------------------------------------------------------------
        public override void ConvertToArgb(
            PixelData[] source, int source_start, PixelFormatConverter source_format,
            PixelData[] argb, int argb_start, PixelFormatConverter argb_format, int count)
        {
            // Unpremultiplies into the ARGB intermediate. The ARGB alpha is computed first, so
            // each channel can test it for zero and divide by it.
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

                    argb_pixel.Alpha = pixel.Alpha * argb_alpha / source_alpha;
                    // Example with both alpha maxima 255: alpha 128 and Hue 64 give 64 * 255 / 128
                    // = 127, while an alpha of 0 makes all three channels 0.
                    argb_pixel.Hue = argb_pixel.Alpha == 0u ? 0u : pixel.Hue * source_format.AlphaBits / argb_pixel.Alpha;
                    argb_pixel.Saturation = argb_pixel.Alpha == 0u ? 0u : pixel.Saturation * source_format.AlphaBits / argb_pixel.Alpha;
                    argb_pixel.Brightness = argb_pixel.Alpha == 0u ? 0u : pixel.Brightness * source_format.AlphaBits / argb_pixel.Alpha;
                    i++;
                }
                return;
            }

            for (j = argb_start; j < max_count; j++)
            {
                PixelData pixel = source[i];
                PixelData argb_pixel = argb[j];

                argb_pixel.Alpha = pixel.Alpha * argb_alpha / source_alpha;
                // With differing ranges, each channel is rescaled and unpremultiplied in one
                // expression, with a single division at the end.
                argb_pixel.Hue = argb_pixel.Alpha == 0u ? 0u : pixel.Hue * argb_format.RedBits * source_format.AlphaBits / (source_format.RedBits * argb_pixel.Alpha);
                argb_pixel.Saturation = argb_pixel.Alpha == 0u ? 0u : pixel.Saturation * argb_format.GreenBits * source_format.AlphaBits / (source_format.GreenBits * argb_pixel.Alpha);
                argb_pixel.Brightness = argb_pixel.Alpha == 0u ? 0u : pixel.Brightness * argb_format.BlueBits * source_format.AlphaBits / (source_format.BlueBits * argb_pixel.Alpha);
                i++;
            }
        }

        //-------------------------------------------------------------------
        public override void FromArgb(
            PixelData[] argb, int argb_start, PixelFormatConverter argb_format,
            PixelData[] source, int source_start, PixelFormatConverter source_format, int count)
        {
            // Premultiplies ARGB into the format: alpha is converted first, then each channel is
            // multiplied by the ARGB pixel's alpha.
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

                    pixel.Alpha = argb_pixel.Alpha * source_alpha / argb_alpha;
                    // Example with both maxima 255: Hue 127 at alpha 128 gives 16256 / 255 = 63.
                    // ConvertToArgb turns that back into 63 * 255 / 128 = 125, not 127, since both
                    // directions truncate.
                    pixel.Hue = argb_pixel.Hue * argb_pixel.Alpha / source_alpha;
                    pixel.Saturation = argb_pixel.Saturation * argb_pixel.Alpha / source_alpha;
                    pixel.Brightness = argb_pixel.Brightness * argb_pixel.Alpha / source_alpha;
                    i++;
                }
                return;
            }

            for (j = argb_start; j < max_count; j++)
            {
                PixelData pixel = source[i];
                PixelData argb_pixel = argb[j];

                pixel.Alpha = argb_pixel.Alpha * source_alpha / argb_alpha;
                // Each channel is premultiplied by the pixel's alpha over argb_alpha, while the
                // branch above divides by source_alpha.
                pixel.Hue = argb_pixel.Hue * source_format.RedBits * argb_pixel.Alpha / (argb_format.RedBits * argb_alpha);
                pixel.Saturation = argb_pixel.Saturation * source_format.GreenBits * argb_pixel.Alpha / (argb_format.GreenBits * argb_alpha);
                pixel.Brightness = argb_pixel.Brightness * source_format.BlueBits * argb_pixel.Alpha / (argb_format.BlueBits * argb_alpha);
                i++;
            }
        }
        //-------------------------------------------------------------------
    }
}
