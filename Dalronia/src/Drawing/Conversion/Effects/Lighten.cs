/*
 * Effect that passes a 0 to 100 percentage to GrayscaleConverter.Instance.Threshold over 32bpp
 * ARGB pixels. Convert compares the source and destination formats with the Format32bppArgb
 * singleton and wraps the call with each format's ConvertToArgb and FromArgb as needed. It uses
 * zero, one or two scratch arrays from EnsureBuffers depending on how many sides are not ARGB.
 */
namespace Dalronia.Drawing.Conversion.Effects
{
    using System;
    using Dalronia.Drawing.Conversion.Formats;

    internal class Lighten : PixelTransform
    {
        private readonly int percent;

        public Lighten(int percent) : base(2)
        {
            // Unlike the brightness and contrast effects, negative values are rejected: -1 and 101
            // both throw ArgumentException.
            if (percent < 0 || percent > 100)
            {
                throw new ArgumentException("Percent value should be from 0 to +100");
            }
            this.percent = percent;
        }

        /// <summary>
        /// The parameterless form stores 50 directly, a value inside the range the other
        /// constructor enforces.
        /// </summary>
        public Lighten() : base(2)
        {
            percent = 50;
        }

        public override void Convert(PixelData[] src, int srcIndex, PixelFormatConverter srcFormat, PixelData[] dest, int destIndex, PixelFormatConverter destFormat, int count, PixelData[][] buffers)
        {
            PixelFormatConverter argb = Format32bppArgb.Instance;
            if (ReferenceEquals(srcFormat, argb))
            {
                if (ReferenceEquals(destFormat, argb))
                {
                    GrayscaleConverter.Instance.Threshold(src, srcIndex, argb, dest, destIndex, count, percent);
                    return;
                }
                // ARGB source, other destination: Threshold writes into buffers[0] and FromArgb
                // encodes that into dest.
                EnsureBuffers(1, count, ref buffers);
                GrayscaleConverter.Instance.Threshold(src, srcIndex, argb, buffers[0], 0, count, percent);
                destFormat.Converter.FromArgb(buffers[0], 0, argb, dest, destIndex, destFormat, count);
                return;
            }
            if (ReferenceEquals(destFormat, argb))
            {
                EnsureBuffers(1, count, ref buffers);
                srcFormat.Converter.ConvertToArgb(src, srcIndex, srcFormat, buffers[0], 0, argb, count);
                GrayscaleConverter.Instance.Threshold(buffers[0], 0, argb, dest, destIndex, count, percent);
                return;
            }
            EnsureBuffers(2, count, ref buffers);
            srcFormat.Converter.ConvertToArgb(src, srcIndex, srcFormat, buffers[0], 0, argb, count);
            GrayscaleConverter.Instance.Threshold(buffers[0], 0, argb, buffers[1], 0, count, percent);
            destFormat.Converter.FromArgb(buffers[1], 0, argb, dest, destIndex, destFormat, count);
        }
    }
}
