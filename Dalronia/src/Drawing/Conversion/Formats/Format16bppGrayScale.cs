/*
 * Reads and writes 16-bit gray pixels packed two to a 32-bit word, keeping the gray level in the
 * Hue field with Component11Mask as its maximum. A bit position is advanced by 16 per pixel, and
 * its remainder decides which half of the word is used.
 */
using System;

namespace Dalronia.Drawing.Conversion.Formats
{
    internal class Format16bppGrayScale : PixelFormatConverter
    {
        internal static readonly Format16bppGrayScale Instance = new Format16bppGrayScale();
        private Format16bppGrayScale()
        {
            this.RedBits = Component11Mask;
            this.BitsPerPixel = 16;
            this.Converter = Format16bppGrayScaleConverter.Instance;
        }

        public override void ReadPixel(UInt32[] data, ref Int32 bitPosition, PixelData pixel)
        {
            // bitPosition >> 5 picks the 32-bit word. Positions are expected to be multiples of
            // 16, so a remainder of 16 means the upper half. Example: position 48 reads word 1,
            // upper half, shifted down by 16, and the position advances to 64.
            UInt32 color = data[bitPosition >> 5];

            if (bitPosition % 32 != 0)
            {
                pixel.Hue = (color & Component12Mask) >> 16;
            }
            else
            {
                pixel.Hue = (color & Component11Mask);
            }

            bitPosition += BitsPerPixel;
        }

        /// <summary>
        /// Read-modify-write keeps the other pixel sharing the word. The lower-half branch ORs the
        /// value in unmasked, so gray values are expected to fit in 16 bits.
        /// </summary>
        public override void WritePixel(UInt32[] data, ref Int32 bitPosition, PixelData pixel)
        {
            UInt32 color = pixel.Hue;
            Int32 pos = bitPosition >> 5;

            if (bitPosition % 32 != 0)
            {
                data[pos] = (data[pos] & Component11Mask) | (color << 16);
            }
            else
            {
                data[pos] = (data[pos] & Component12Mask) | color;
            }

            bitPosition += BitsPerPixel;
        }

        public override UInt32 GetMaxComponentBits()
        {
            return this.RedBits;
        }
    }
}
