/*
 * Describes 24-bit RGB pixels with 255 as the red and alpha maximum. It converts through the same
 * Format32bppArgbConverter.Instance as the 32-bit layouts.
 */
using System;

namespace Dalronia.Drawing.Conversion.Formats
{
    internal class Format24bppRgbInfo : PixelFormatConverter
    {
        internal static readonly Format24bppRgbInfo Instance = new Format24bppRgbInfo();
        private Format24bppRgbInfo()
        {
            this.RedBits = 255U;
            this.AlphaBits = 255U;
            this.BitsPerPixel = 24;
            this.Converter = Format32bppArgbConverter.Instance;
        }

        public override UInt32 GetMaxComponentBits()
        {
            return this.RedBits;
        }
    }
}
