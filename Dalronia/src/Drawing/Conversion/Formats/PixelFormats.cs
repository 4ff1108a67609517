/*
 * Describes the bit layouts of seven packed pixel formats and reads or writes one pixel at a time
 * from arrays of uint words. Each format's constructor, directly or through its base, sets the
 * channel maxima, BitsPerPixel and the converter that processes its pixels. ReadPixel and
 * WritePixel take a bit offset by ref, find the word with offset >> 5 and the position within it
 * with offset % 32, then add BitsPerPixel, so repeated calls walk along a row. Within a word the
 * earlier pixel occupies the lower bits. GetMaxComponentBits returns the largest channel maximum,
 * which the converters compare between formats.
 */
using Dalronia.Drawing.Conversion;

namespace Dalronia.Drawing.Conversion.Formats
{
    //-----------------------------------------------------------------------
    internal class Format16bppArgb1555 : PixelFormatConverter
    {
        /// <summary>
        /// Two 16-bit pixels share each uint, so bit 15 holds the alpha of the pixel in the low
        /// half and bit 31 that of the pixel in the high half.
        /// </summary>
        public const
            uint Alpha15Mask = 0x8000;

        public const
            uint Alpha31Mask = 0x80000000;

        //-------------------------------------------------------------------
        internal static readonly
            Format16bppArgb1555
            Instance = new Format16bppArgb1555();

        //-------------------------------------------------------------------
        private Format16bppArgb1555()
            : base()
        {
            // The channel fields hold the largest value a channel can take, not a bit count: 0x1F
            // is 31 for five bits, and the converters multiply and divide by these values.
            RedBits =
            GreenBits =
            BlueBits = 0x1F;

            // With one alpha bit the alpha maximum is 1, so converters scale alpha to either 0 or
            // 1 for this format.
            AlphaBits = 0x1;

            BitsPerPixel =
                16;

            // Every format here hands its pixels to a shared converter instance; only
            // Format32bppPArgb below replaces it.
            Converter =
                GrayscaleConverter.Instance;
        }

        //-------------------------------------------------------------------
        public override
            void
            ReadPixel(
            uint[] source,
            ref int source_index,
            PixelData
            pixel)
        {
            // source_index is a bit offset: >> 5 picks the uint, and % 32 gives the bit position,
            // which is 0 or 16 for 16-bit pixels stepped from an even half-word. For example,
            // offset 48 reads word 1, high half.
            uint
                pixels =
                    source[source_index >> 5];

            // The layout follows WritePixel: Brightness in bits 0-4, Saturation in bits 5-9, Hue
            // in bits 10-14 and alpha in bit 15. The else branch reads the same fields 16 bits
            // higher.
            if (source_index % 32 == 0)
            {
                pixel.
                    Brightness =
                        pixels & 0x1F;

                pixel.
                    Saturation =
                    (pixels & Component2Mask) >> 5;

                pixel.
                    Hue =
                    (pixels & Component3Mask) >> 10;

                pixel.
                    Alpha =
                    (pixels & Alpha15Mask) >> 15;
            }
            else
            {
                pixel.
                    Brightness =
                    (pixels & Component4Mask) >> 16;

                pixel.
                    Saturation =
                    (pixels & Component5Mask) >> 21;

                pixel.
                    Hue =
                    (pixels & Component6Mask) >> 26;

                pixel.
                    Alpha =
                    (pixels & Alpha31Mask) >> 31;
            }

            // Advancing the caller's offset lets a run of pixels be read by repeated calls on one
            // variable.
            source_index += BitsPerPixel;
        }

        //-------------------------------------------------------------------
        public override
            void
            WritePixel(
            uint[] destination,
            ref int destination_index,
            PixelData
            pixel)
        {
            // The fields are shifted into place without masking, so each must already be within
            // its maximum (31 per channel, 1 for alpha) or it overflows into the next field.
            uint
                pixels =
                    (pixel.Alpha << 15) |
                    (pixel.Hue << 10) |
                    (pixel.Saturation << 5) |
                    (pixel.Brightness);

            int
                index =
                    destination_index >> 5;

            // Two pixels share the word, so the old word is masked and ORed rather than
            // overwritten. A pixel at an odd half has its 16 bits shifted into the upper half.
            if (destination_index % 32 != 0)
            {
                destination[index] =
                    (destination[index] & Component11Mask) |
                    (pixels << 16);
            }
            else
            {
                destination[index] =
                    (destination[index] & Component12Mask) | pixels;
            }

            destination_index += BitsPerPixel;
        }

        //-------------------------------------------------------------------
        public override
            uint
            GetMaxComponentBits()
        {
            // The three color channels share one maximum and alpha's is 1, so RedBits is the
            // largest value the converters compare against.
            return
                RedBits;
        }


        //-------------------------------------------------------------------
    }

    //-----------------------------------------------------------------------
    internal class Format16bppRgb555 : PixelFormatConverter
    {
        //-------------------------------------------------------------------
        internal static readonly
            Format16bppRgb555
            Instance = new Format16bppRgb555();

        //-------------------------------------------------------------------
        private Format16bppRgb555()
            : base()
        {
            // Uses the same 5-5-5 channel positions as Format16bppArgb1555, but AlphaBits is not
            // assigned here. ReadPixel leaves the pixel's Alpha untouched.
            RedBits =
            GreenBits =
            BlueBits =
                0x1F;

            BitsPerPixel =
                16;

            Converter =
                GrayscaleConverter.Instance;
        }

        //-------------------------------------------------------------------
        public override
            void
            ReadPixel(
            uint[] source,
            ref int source_index,
            PixelData
            pixel)
        {
            uint
                pixels =
                    source[source_index >> 5];

            // Offsets 0 and 16 within a word select the low or the high pixel, as in the 1555
            // format.
            if (source_index % 32 == 0)
            {
                pixel.
                    Brightness =
                        pixels & 0x1F;

                pixel.
                    Saturation =
                    (pixels & Component2Mask) >> 5;

                pixel.
                    Hue =
                    (pixels & Component3Mask) >> 10;
            }
            else
            {
                pixel.
                    Brightness =
                    (pixels & Component4Mask) >> 16;

                pixel.
                    Saturation =
                    (pixels & Component5Mask) >> 21;

                pixel.
                    Hue =
                    (pixels & Component6Mask) >> 26;
            }

            source_index += BitsPerPixel;
        }

        //-------------------------------------------------------------------
        public override
            void
            WritePixel(
            uint[] destination,
            ref int destination_index,
            PixelData
            pixel)
        {
            // The value built here has bit 15 clear, because no alpha is packed; as in the 1555
            // format, each field must already fit its 5 bits.
            uint
                pixels =
                    (pixel.Hue << 10) |
                    (pixel.Saturation << 5) |
                    (pixel.Brightness);

            int
                index =
                    destination_index >> 5;

            if (destination_index % 32 != 0)
            {
                destination[index] =
                    (destination[index] & Component11Mask) |
                    (pixels << 16);
            }
            else
            {
                destination[index] =
                    (destination[index] & Component12Mask) | pixels;
            }

            destination_index += BitsPerPixel;
        }

        //-------------------------------------------------------------------
        public override
            uint
            GetMaxComponentBits()
        {
            return
                RedBits;
        }

        //-------------------------------------------------------------------
    }

    //-----------------------------------------------------------------------
    internal class Format16bppRgb565 : PixelFormatConverter
    {
        /// <summary>
        /// GreenMask doubles as the green maximum, 63 for six bits, which makes green the widest
        /// channel of this format.
        /// </summary>
        public const
            uint GreenMask = 0x3F;

        public const
            uint GreenShiftedMask = 0x7E0;

        //7C00
        public const
            uint RedMask = 0x7C00;

        //7E00000
        public const
            uint GreenHighMask = 0x7E00000;

        //F8000000
        public const
            uint RedHighMask = 0xF8000000;

        //-------------------------------------------------------------------
        internal static readonly
            Format16bppRgb565
            Instance = new Format16bppRgb565();

        //-------------------------------------------------------------------
        private Format16bppRgb565()
            : base()
        {
            // Red and blue keep the maximum 31 while green is 63, so converters handling this
            // format take their per-channel rescaling branches.
            RedBits =
            BlueBits = 0x1F;
            GreenBits = GreenMask;

            BitsPerPixel =
                16;

            Converter =
                GrayscaleConverter.Instance;
        }

        //-------------------------------------------------------------------
        public override
            void
            ReadPixel(
            uint[] source,
            ref int source_index,
            PixelData
            pixel)
        {
            uint
                pixels =
                    source[source_index >> 5];

            // Low pixel: Brightness in bits 0-4, Saturation in bits 5-10 and Hue in bits 11-15
            // (0xF800). The high pixel uses the same layout 16 bits up, with Hue in bits 27-31.
            if (source_index % 32 == 0)
            {
                pixel.
                    Brightness =
                        pixels & 0x1F;

                pixel.
                    Saturation =
                    (pixels & GreenShiftedMask) >> 5;

                pixel.
                    Hue =
                    (pixels & 0xF800) >> 11;
            }
            else
            {
                pixel.
                    Brightness =
                    (pixels & Component4Mask) >> 16;

                pixel.
                    Saturation =
                    (pixels & GreenHighMask) >> 21;

                pixel.
                    Hue =
                    (pixels & RedHighMask) >> 27;
            }

            source_index += BitsPerPixel;
        }

        //-------------------------------------------------------------------
        public override
            void
            WritePixel(
            uint[] destination,
            ref int destination_index,
            PixelData
            pixel)
        {
            // Hue at bit 11 and Saturation at bit 5 give the 5-6-5 packing that ReadPixel unpacks.
            // The fields must already be within 31, 63 and 31.
            uint
                pixels =
                    (pixel.Hue << 11) |
                    (pixel.Saturation << 5) |
                    (pixel.Brightness);

            int
                index =
                    destination_index >> 5;

            if (destination_index % 32 != 0)
            {
                destination[index] =
                    (destination[index] & Component11Mask) |
                    (pixels << 16);
            }
            else
            {
                destination[index] =
                    (destination[index] & Component12Mask) | pixels;
            }

            destination_index += BitsPerPixel;
        }

        //-------------------------------------------------------------------
        public override
            uint
            GetMaxComponentBits()
        {
            // Green's 63 is the largest maximum here, so it is the value converters compare and
            // scale against, rather than RedBits.
            return
                GreenBits;
        }


        //-------------------------------------------------------------------
    }

    //-----------------------------------------------------------------------
    internal class Format24bppRgb : PixelFormatConverter
    {
        //FFFFFF
        public const
            uint LowRgbMask = 0xFFFFFF;

        //FFFFFF00
        public const
            uint HighRgbMask = 0xFFFFFF00;

        //-------------------------------------------------------------------
        internal static readonly
            Format24bppRgb
            Instance = new Format24bppRgb();

        //-------------------------------------------------------------------
        private Format24bppRgb()
            : base()
        {
            RedBits =
            GreenBits =
            BlueBits = 0xFF;

            BitsPerPixel =
                24;

            Converter =
                GrayscaleConverter.Instance;
        }

        //-------------------------------------------------------------------
        public override
            void
            ReadPixel(
            uint[] source,
            ref int source_index,
            PixelData
            pixel)
        {
            // 24-bit pixels do not align with words, so successive pixels start at bit positions
            // 0, 24, 16, 8 and then 0 again, one cycle per 96 bits or three words. For example,
            // the pixel at offset 72 starts at bit 8 of word 2.
            int
                index =
                    source_index >> 5;

            uint
                pixels;

            // Only these four positions occur for offsets that are multiples of 8. Any other
            // offset matches no case, leaving the pixel unchanged while the offset still advances.
            switch (source_index % 32)
            {
                case 0:
                    {
                        pixels =
                            source[index];

                        pixel.Brightness =
                            pixels & 0xFFU;

                        pixel.Saturation =
                            (pixels & Component8Mask) >> 8;

                        pixel.Hue =
                            (pixels & Component9Mask) >> 16;

                        break;
                    }

                // Brightness is the top byte of this word, and Saturation and Hue are the low two
                // bytes of the next word, so index + 1 must exist.
                case 24:
                    {
                        pixel.Brightness =
                            (source[index] & Component10Mask) >> 24;

                        pixels =
                            source[index + 1];

                        pixel.Saturation =
                            pixels & 0xFFU;

                        pixel.Hue =
                            (pixels & Component8Mask) >> 8;

                        break;
                    }

                // Brightness and Saturation fill the upper half of this word, and Hue is the low
                // byte of the next word.
                case 16:
                    {
                        pixels =
                            source[index];

                        pixel.Brightness =
                            (pixels & Component9Mask) >> 16;

                        pixel.Saturation =
                            (pixels & Component10Mask) >> 24;

                        pixel.Hue =
                            source[index + 1] & 0xFFU;

                        break;
                    }

                // The whole pixel fits in bits 8-31 of one word, which ends the four-pixel cycle
                // on a word boundary.
                case 8:
                    {
                        pixels =
                            source[index];

                        pixel.Brightness =
                            (pixels & Component8Mask) >> 8;

                        pixel.Saturation =
                            (pixels & Component9Mask) >> 16;

                        pixel.Hue =
                            (pixels & Component10Mask) >> 24;
                        break;
                    }
            }

            source_index += BitsPerPixel;
        }

        //-------------------------------------------------------------------
        public override
            void
            WritePixel(
            uint[] destination,
            ref int destination_index,
            PixelData
            pixel)
        {
            // Mirrors ReadPixel's four positions. Each case ORs the channel bytes into a masked
            // copy of every word it touches, and the split positions 24 and 16 also write index +
            // 1. Channels must already be within 255.
            int
                index =
                    destination_index >> 5;

            switch (destination_index % 32)
            {
                case 0:
                    {
                        destination[index] =
                            (destination[index] & Component10Mask) |
                            (pixel.Hue << 16) |
                            (pixel.Saturation << 8) |
                            (pixel.Brightness);
                        break;
                    }

                // LowRgbMask keeps the low three bytes of this word, which hold earlier data, so
                // only the top byte takes Brightness.
                case 24:
                    {
                        destination[index + 1] =
                            (destination[index + 1] & Component12Mask) |
                            (pixel.Hue << 8) |
                            (pixel.Saturation);

                        destination[index] =
                            (destination[index] & LowRgbMask) |
                            (pixel.Brightness << 24);

                        break;
                    }

                // HighRgbMask keeps the upper three bytes of the next word, so only its low byte
                // takes Hue.
                case 16:
                    {
                        destination[index + 1] =
                            (destination[index + 1] & HighRgbMask) |
                            (pixel.Hue);

                        destination[index] =
                            (destination[index] & Component11Mask) |
                            (pixel.Saturation << 24) |
                            (pixel.Brightness << 16);

                        break;
                    }

                // Masking with 0xFF keeps byte 0, which holds the Hue of the pixel that started at
                // bit 16 of the previous word.
                case 8:
                    {
                        destination[index] =
                        (destination[index] & 0xFFU) |
                        (pixel.Hue << 24) |
                        (pixel.Saturation << 16) |
                        (pixel.Brightness << 8);

                        break;
                    }
            }

            destination_index += BitsPerPixel;
        }

        //-------------------------------------------------------------------
        public override
            uint
            GetMaxComponentBits()
        {
            return
                RedBits;
        }

        //-------------------------------------------------------------------
    }

    //-----------------------------------------------------------------------
    internal class Format32bppArgb : PixelFormatConverter
    {
        //-------------------------------------------------------------------
        internal static readonly
            Format32bppArgb Instance =
                new Format32bppArgb();

        //-------------------------------------------------------------------
        protected
            Format32bppArgb()
            : base()
        {
            // All four channels, alpha included, have maximum 255.
            AlphaBits =
            RedBits =
            GreenBits =
            BlueBits = 0xFF;

            BitsPerPixel = 32;

            Converter =
                GrayscaleConverter.Instance;
        }

        //-------------------------------------------------------------------
        public override
            void
            ReadPixel(
            uint[] source,
            ref int source_index,
            PixelData
            pixel)
        {
            // Each pixel fills one whole word, so no position check is needed. From low byte to
            // high byte the fields are Brightness, Saturation, Hue and Alpha.
            int
                index =
                    source_index >> 5;

            uint
                pixels =
                    source[index];

            pixel.Brightness =
                pixels & 0xFF;

            pixel.Saturation =
                (pixels & Component8Mask) >> 8;

            pixel.Hue =
                (pixels & Component9Mask) >> 16;

            pixel.Alpha =
                (pixels & Component10Mask) >> 24;

            source_index += BitsPerPixel;
        }

        //-------------------------------------------------------------------
        public override
            void
            WritePixel(
            uint[] destination,
            ref int destination_index,
            PixelData
            pixel)
        {
            // The whole word is overwritten because no other pixel shares it.
            destination[destination_index >> 5] =
                (pixel.Alpha << 24) |
                (pixel.Hue << 16) |
                (pixel.Saturation << 8) |
                (pixel.Brightness);

            destination_index += BitsPerPixel;
        }

        //-------------------------------------------------------------------
        public override
            uint
            GetMaxComponentBits()
        {
            return
                RedBits;
        }


        //-------------------------------------------------------------------
    }
    //-----------------------------------------------------------------------
    internal class Format32bppPArgb : Format32bppArgb
    {
        //-------------------------------------------------------------------
        internal static readonly
            Format32bppPArgb Instance =
                new Format32bppPArgb();

        //-------------------------------------------------------------------
        private
            Format32bppPArgb()
            : base()
        {
            // Keeps the 32-bit ARGB layout and maxima from the base constructor and replaces only
            // the converter. PremultipliedConverter then treats the stored channels as already
            // multiplied by alpha.
            Converter =
                PremultipliedConverter.Instance;
        }


        //-------------------------------------------------------------------
    }

    //-----------------------------------------------------------------------
    internal class Format32bppRgb : PixelFormatConverter
    {
        //-------------------------------------------------------------------
        internal static readonly
            Format32bppRgb
            Instance = new Format32bppRgb();

        //-------------------------------------------------------------------
        protected
            Format32bppRgb()
            : base()
        {
            // Same byte layout as 32-bit ARGB without alpha: ReadPixel leaves Alpha unchanged, and
            // WritePixel leaves the top byte 0 as long as the channels are within 255.
            RedBits =
            GreenBits =
            BlueBits = 0xFF;

            BitsPerPixel = 32;

            Converter =
                GrayscaleConverter.Instance;
        }

        //-------------------------------------------------------------------
        public override
            void
            ReadPixel(
            uint[] source,
            ref int source_index,
            PixelData
            pixel)
        {
            uint
                pixels =
                    source[source_index >> 5];

            pixel.
                Brightness =
                    pixels & 0xFF;

            pixel.
                Saturation =
                    (pixels & Component8Mask) >> 8;

            pixel.
                Hue =
                    (pixels & Component9Mask) >> 16;

            source_index += BitsPerPixel;
        }

        //-------------------------------------------------------------------
        public override
            void
            WritePixel(
            uint[] destination,
            ref int destination_index,
            PixelData
            pixel)
        {
            destination[destination_index >> 5] =
                (pixel.Hue << 16) |
                (pixel.Saturation << 8) |
                (pixel.Brightness);

            destination_index += BitsPerPixel;
        }

        //-------------------------------------------------------------------
        public override
            uint
            GetMaxComponentBits()
        {
            return
                RedBits;
        }



        //-------------------------------------------------------------------
    }
}
