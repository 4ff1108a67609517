/*
 * Handles conversion to and from ARGB by passing every call to the ConvertPixelsReverse of the
 * destination format's converter. ConvertToArgb keeps the argument order, while FromArgb exchanges
 * the two formats.
 */
using System;

namespace Dalronia.Drawing.Conversion.Formats
{
    internal class Format32bppArgbConverter : ColorConverter
    {
        private Format32bppArgbConverter()
            : base(SampleFormat.Rgb8)
        {
        }

        public override void ConvertToArgb(PixelData[] src, Int32 srcOffset, PixelFormatConverter srcFormat, PixelData[] dest, Int32 destOffset, PixelFormatConverter destFormat, Int32 count)
        {
            // Formats are passed in their given order, so scaling runs from srcFormat's maxima to
            // destFormat's.
            destFormat.Converter.ConvertPixelsReverse(src, srcOffset, srcFormat, dest, destOffset, destFormat, count);
        }

        public override void FromArgb(PixelData[] src, Int32 srcOffset, PixelFormatConverter srcFormat, PixelData[] dest, Int32 destOffset, PixelFormatConverter destFormat, Int32 count)
        {
            // srcFormat and destFormat trade places, so ConvertPixelsReverse receives destFormat
            // as its source format and srcFormat as its destination format.
            destFormat.Converter.ConvertPixelsReverse(src, srcOffset, destFormat, dest, destOffset, srcFormat, count);
        }

        internal static Format32bppArgbConverter Instance = new Format32bppArgbConverter();
    }
}
