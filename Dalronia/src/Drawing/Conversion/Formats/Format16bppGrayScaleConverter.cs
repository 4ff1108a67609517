/*
 * Copies gray and alpha between grayscale formats. Gray is rescaled only when the two formats
 * report different maxima, and alpha is always rescaled by destination over source alpha maximum.
 * Both methods do the same arithmetic. ConvertPixelsReverse is reached from
 * Format32bppArgbConverter, which calls the destination converter's ConvertPixelsReverse. Results
 * truncate toward zero and go into PixelData objects already present in dest. A source AlphaBits
 * of 0 would make the alpha division throw.
 */
using System;

namespace Dalronia.Drawing.Conversion.Formats
{
    internal class Format16bppGrayScaleConverter : ColorConverter
    {
        internal static Format16bppGrayScaleConverter Instance = new Format16bppGrayScaleConverter();
        private Format16bppGrayScaleConverter()
            : base(SampleFormat.Gray8)
        { }

        public override void ConvertPixels(PixelData[] src, Int32 srcOffset, PixelFormatConverter srcFormat, PixelData[] dest, Int32 destOffset, PixelFormatConverter destFormat, Int32 count)
        {
            UInt32 destMax = destFormat.GetMaxComponentBits();
            Boolean sameMax = destMax == srcFormat.GetMaxComponentBits();
            UInt32 srcAlpha = srcFormat.AlphaBits;
            UInt32 destAlpha = destFormat.AlphaBits;
            Int32 end = count + srcOffset;

            // With equal maxima the gray value is copied as-is, saving a multiply and a divide per
            // pixel.
            if (sameMax)
            {
                for (Int32 srcIndex = srcOffset, destIndex = destOffset; srcIndex < end; ++srcIndex, ++destIndex)
                {
                    PixelData source = src[srcIndex];
                    PixelData target = dest[destIndex];
                    target.Hue = source.Hue;
                    // Alpha multiplies before dividing. For example, 128 with a source maximum of
                    // 255 and a destination maximum of 65535 gives 128 * 65535 / 255 = 32896.
                    target.Alpha = (source.Alpha * destAlpha / srcAlpha);
                }
            }
            else
            {
                // The source maximum is the divisor, so a gray of 200 with maxima of 255 and
                // 65535 gives 200 * 65535 / 255 = 51400.
                UInt32 srcScale = (srcFormat.RedBits);
                Int32 srcIndex = srcOffset;
                for (Int32 index = destOffset; srcIndex < end; ++srcIndex, ++index) {
                    PixelData source = src[srcIndex];
                    PixelData target = dest[index];
                    // Gray is multiplied before dividing, so small values keep their precision
                    // rather than collapsing to 0.
                    target.Hue = (source.Hue * destMax / srcScale);
                    target.Alpha = (source.Alpha * destAlpha / srcAlpha);
                }
            }
        }

        public override void ConvertPixelsReverse(PixelData[] src, Int32 srcOffset, PixelFormatConverter srcFormat, PixelData[] dest, Int32 destOffset, PixelFormatConverter destFormat, Int32 count)
        {
            UInt32 srcMax = srcFormat.GetMaxComponentBits();
            Boolean sameMax = srcMax == destFormat.GetMaxComponentBits();
            UInt32 destAlpha = destFormat.AlphaBits;
            UInt32 srcAlpha = srcFormat.AlphaBits;
            Int32 end = count + srcOffset;

            // With equal maxima, gray passes through unchanged and only alpha is rescaled.
            if (sameMax)
            {
                Int32 destIndex = destOffset;
                // The destination index is advanced separately, so the source and destination runs
                // may start at different offsets.
                for (Int32 index = srcOffset; index < end; ++index)
                {
                    PixelData target = dest[destIndex];
                    PixelData source = src[index];
                    target.Hue = source.Hue;
                    target.Alpha = (source.Alpha * destAlpha / srcAlpha);
                    ++destIndex;
                }
            }
            else
            {
                UInt32 destMax = destFormat.RedBits;
                Int32 destIndex = destOffset;
                for (Int32 index = srcOffset; index < end; ++index) {
                    PixelData target = dest[destIndex];
                    PixelData source = src[index];
                    // Example: gray 51400 with a source maximum of 65535 and a destination maximum
                    // of 255 gives 51400 * 255 / 65535 = 200.
                    target.Hue = (source.Hue * destMax / srcMax);
                    target.Alpha = (source.Alpha * destAlpha / srcAlpha);
                    ++destIndex;
                }
            }
        }
    }
}
