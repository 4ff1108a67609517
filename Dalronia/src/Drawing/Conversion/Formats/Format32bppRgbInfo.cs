/*
 * Describes 32-bit RGB pixels with 255 as the red and alpha maximum, converted through
 * Format32bppArgbConverter.Instance like the 24-bit layout.
 */
using System;

namespace Dalronia.Drawing.Conversion.Formats
{
    internal class Format32bppRgbInfo : PixelFormatConverter
    {
        internal static readonly Format32bppRgbInfo Instance = new Format32bppRgbInfo();
        private Format32bppRgbInfo()
        {
            this.AlphaBits = this.RedBits = 255U;
            this.BitsPerPixel = 32;
            this.Converter = Format32bppArgbConverter.Instance;
        }

        public override UInt32 GetMaxComponentBits()
        {
            return this.RedBits;
        }
    }
}
