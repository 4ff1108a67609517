/*
 * Colour-replacement effect that passes firstColor and secondColor, in that order, to
 * GrayscaleConverter.Instance.ReplaceColor. That call works on 32bpp ARGB pixels in every route
 * here, so Convert compares the source and destination formats with the Format32bppArgb singleton.
 * It inserts ConvertToArgb before the call when the source differs, FromArgb after it when the
 * destination differs, or both. Scratch arrays come from EnsureBuffers: none when both sides are
 * ARGB, one when only one side is, two otherwise.
 */
namespace Dalronia.Drawing.Conversion.Effects
{
    using System.Drawing;
    using Dalronia.Drawing.Conversion.Formats;

    internal class ColorReplace : PixelTransform
    {
        private readonly Color firstColor;
        private readonly Color secondColor;

        /// <summary>
        /// No validation: any two Color values, equal ones included, are stored as given.
        /// </summary>
        public ColorReplace(Color firstColor, Color secondColor) : base(2)
        {
            this.firstColor = firstColor;
            this.secondColor = secondColor;
        }

        public override void Convert(PixelData[] src, int srcIndex, PixelFormatConverter srcFormat, PixelData[] dest, int destIndex, PixelFormatConverter destFormat, int count, PixelData[][] buffers)
        {
            PixelFormatConverter argb = Format32bppArgb.Instance;
            if (ReferenceEquals(srcFormat, argb))
            {
                if (ReferenceEquals(destFormat, argb))
                {
                    GrayscaleConverter.Instance.ReplaceColor(src, srcIndex, argb, dest, destIndex, count, firstColor, secondColor);
                    return;
                }
                EnsureBuffers(1, count, ref buffers);
                GrayscaleConverter.Instance.ReplaceColor(src, srcIndex, argb, buffers[0], 0, count, firstColor, secondColor);
                destFormat.Converter.FromArgb(buffers[0], 0, argb, dest, destIndex, destFormat, count);
                return;
            }
            if (ReferenceEquals(destFormat, argb))
            {
                EnsureBuffers(1, count, ref buffers);
                srcFormat.Converter.ConvertToArgb(src, srcIndex, srcFormat, buffers[0], 0, argb, count);
                GrayscaleConverter.Instance.ReplaceColor(buffers[0], 0, argb, dest, destIndex, count, firstColor, secondColor);
                return;
            }
            // The decoded source and the replaced result go into separate scratch arrays before
            // FromArgb encodes the latter into dest.
            EnsureBuffers(2, count, ref buffers);
            srcFormat.Converter.ConvertToArgb(src, srcIndex, srcFormat, buffers[0], 0, argb, count);
            GrayscaleConverter.Instance.ReplaceColor(buffers[0], 0, argb, buffers[1], 0, count, firstColor, secondColor);
            destFormat.Converter.FromArgb(buffers[1], 0, argb, dest, destIndex, destFormat, count);
        }
    }
}
