/*
 * Brightness effect for runs of pixels in any pair of formats. The adjustment is delegated to
 * GrayscaleConverter.Instance.AdjustBrightness, which every call here gives 32bpp ARGB data.
 * Convert therefore picks one of four routes by comparing both formats with the Format32bppArgb
 * singleton: adjust directly between ARGB runs, adjust then encode with FromArgb, decode with
 * ConvertToArgb then adjust, or decode, adjust and encode through two scratch buffers.
 */
namespace Dalronia.Drawing.Conversion.Effects
{
    using System;
    using Dalronia.Drawing.Conversion.Formats;

    internal class Brightness : PixelTransform
    {
        private readonly int percent;

        public Brightness(int percent) : base(2)
        {
            // Out-of-range percentages are rejected here, so Convert never sees a value outside
            // -100 to 100.
            if (percent < -100 || percent > 100)
            {
                throw new ArgumentException("Percent value should be from -100 to +100");
            }
            this.percent = percent;
        }

        public override void Convert(PixelData[] src, int srcIndex, PixelFormatConverter srcFormat, PixelData[] dest, int destIndex, PixelFormatConverter destFormat, int count, PixelData[][] buffers)
        {
            PixelFormatConverter argb = Format32bppArgb.Instance;
            // Reference comparison works because PixelFormatConverter hands out one instance per
            // format.
            if (ReferenceEquals(srcFormat, argb))
            {
                if (ReferenceEquals(destFormat, argb))
                {
                    GrayscaleConverter.Instance.AdjustBrightness(src, srcIndex, argb, dest, destIndex, count, percent);
                    return;
                }
                EnsureBuffers(1, count, ref buffers);
                GrayscaleConverter.Instance.AdjustBrightness(src, srcIndex, argb, buffers[0], 0, count, percent);
                destFormat.Converter.FromArgb(buffers[0], 0, argb, dest, destIndex, destFormat, count);
                return;
            }
            if (ReferenceEquals(destFormat, argb))
            {
                EnsureBuffers(1, count, ref buffers);
                srcFormat.Converter.ConvertToArgb(src, srcIndex, srcFormat, buffers[0], 0, argb, count);
                GrayscaleConverter.Instance.AdjustBrightness(buffers[0], 0, argb, dest, destIndex, count, percent);
                return;
            }
            EnsureBuffers(2, count, ref buffers);
            srcFormat.Converter.ConvertToArgb(src, srcIndex, srcFormat, buffers[0], 0, argb, count);
            GrayscaleConverter.Instance.AdjustBrightness(buffers[0], 0, argb, buffers[1], 0, count, percent);
            destFormat.Converter.FromArgb(buffers[1], 0, argb, dest, destIndex, destFormat, count);
        }
    }
}
