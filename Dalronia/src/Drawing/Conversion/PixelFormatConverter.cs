/*
 * Abstract codec that moves pixels between packed 32-bit words and PixelData objects for one
 * System.Drawing pixel format. Implicit conversions map each supported PixelFormat to a singleton
 * instance and back. ReadBlocks and WriteBlocks step row by row through a byte stride, and Read
 * and Write step pixel by pixel within a row. ReadPixel and WritePixel, which concrete formats
 * override, handle a single pixel and advance a bit offset passed by reference. BitmapConverter
 * relies on the singleton identity and on BitsPerPixel, and the effect transforms reach each
 * format's ColorConverter through Converter.
 */
namespace Dalronia.Drawing.Conversion
{
    using System;
    using System.Drawing.Imaging;
    using Dalronia.Drawing.Conversion.Formats;

    internal abstract class PixelFormatConverter
    {
        public const uint Component1Mask = 31u;
        public const uint Component2Mask = 992u;
        public const uint Component3Mask = 31744u;
        public const uint Component4Mask = 2031616u;
        public const uint Component5Mask = 65798144u;
        public const uint Component6Mask = 2080374784u;
        /// <summary>
        /// Masks 7 to 10 each select one byte of a 32-bit word, from low to high, and masks 11 and
        /// 12 select the low and high 16-bit halves.
        /// </summary>
        public const uint Component7Mask = 255u;
        public const uint Component8Mask = 65280u;
        public const uint Component9Mask = 16711680u;
        public const uint Component10Mask = 4278190080u;
        public const uint Component11Mask = 65535u;
        public const uint Component12Mask = 4294901760u;

        /// <summary>
        /// BitsPerPixel sizes bands in BitmapConverter.Prepare, GetMaxComponentBits compares the
        /// colour widths, and Converter is the ColorConverter the effects call for ConvertToArgb
        /// and FromArgb.
        /// </summary>
        internal uint AlphaBits;
        internal uint RedBits;
        internal uint GreenBits;
        internal uint BlueBits;
        internal uint ExtraBits;
        internal ColorConverter Converter;
        internal int BitsPerPixel;

        protected PixelFormatConverter()
        {
        }

        /// <summary>
        /// Read and Write never move bitOffset themselves, so an override must advance it past the
        /// pixel it handles or every pixel in a row would land on the same bits.
        /// </summary>
        public virtual void ReadPixel(uint[] data, ref int bitOffset, PixelData pixel)
        {
            // Colour-space descriptors (BitsPerPixel -1) have no stored pixel layout.
            throw new System.NotSupportedException();
        }

        public virtual void WritePixel(uint[] data, ref int bitOffset, PixelData pixel)
        {
            // Colour-space descriptors (BitsPerPixel -1) have no stored pixel layout.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Each row starts at offset plus a multiple of stride bytes, so padding at the end of a row is
        /// skipped. Pixels are stored densely, width per row.
        /// </summary>
        public void ReadBlocks(uint[] data, int offset, PixelData[] pixels, int pixelOffset, int width, int height, int stride)
        {
            // Offset is counted in words and stride in bytes, and both are turned into bits: with
            // offset 0 and stride 3000, rows start at bits 0, 24000 and 48000, while pixelIndex
            // advances by width each row.
            int rowBits = stride * 8;
            int pixelIndex = pixelOffset;
            int bitOffset = offset * 32;
            for (int row = 0; row < height; row++)
            {
                Read(data, bitOffset, pixels, pixelIndex, width);
                bitOffset += rowBits;
                pixelIndex += width;
            }
        }

        public void WriteBlocks(uint[] data, int offset, PixelData[] pixels, int pixelOffset, int width, int height, int stride)
        {
            // Uses the same row starts as ReadBlocks, with Write encoding into data instead of
            // decoding from it.
            int rowBits = stride * 8;
            int pixelIndex = pixelOffset;
            int bitOffset = offset * 32;
            for (int row = 0; row < height; row++)
            {
                Write(data, bitOffset, pixels, pixelIndex, width);
                bitOffset += rowBits;
                pixelIndex += width;
            }
        }

        /// <summary>
        /// bitOffset is a by-value copy here, so the per-pixel advance stays local and ReadBlocks
        /// sets each row start itself.
        /// </summary>
        public virtual void Read(uint[] data, int bitOffset, PixelData[] pixels, int pixelOffset, int count)
        {
            for (int end = pixelOffset + count, i = pixelOffset; i < end; i++)
            {
                ReadPixel(data, ref bitOffset, pixels[i]);
            }
        }

        public virtual void Write(uint[] data, int bitOffset, PixelData[] pixels, int pixelOffset, int count)
        {
            for (int end = pixelOffset + count, i = pixelOffset; i < end; i++)
            {
                WritePixel(data, ref bitOffset, pixels[i]);
            }
        }

        /// <summary>
        /// BitmapConverter.Prepare relies on this conversion, so any PixelFormat outside these
        /// eight cases, such as an indexed format, throws NotSupportedException before any pixels
        /// are touched.
        /// </summary>
        public static implicit operator PixelFormatConverter(PixelFormat format)
        {
            switch (format)
            {
                case PixelFormat.Format16bppRgb555:
                    return Format16bppRgb555.Instance;
                case PixelFormat.Format16bppRgb565:
                    return Format16bppRgb565.Instance;
                case PixelFormat.Format24bppRgb:
                    return Format24bppRgb.Instance;
                case PixelFormat.Format32bppRgb:
                    return Format32bppRgb.Instance;
                case PixelFormat.Format16bppArgb1555:
                    return Format16bppArgb1555.Instance;
                case PixelFormat.Format16bppGrayScale:
                    return Format16bppGrayScale.Instance;
                case PixelFormat.Format32bppPArgb:
                    return Format32bppPArgb.Instance;
                case PixelFormat.Format32bppArgb:
                    return Format32bppArgb.Instance;
                default:
                    throw new NotSupportedException("Unsupported pixel format: " + format);
            }
        }

        public static implicit operator PixelFormat(PixelFormatConverter format)
        {
            // Matching is by reference, so only the eight singleton instances map back and any
            // other PixelFormatConverter object throws.
            if (ReferenceEquals(format, Format16bppArgb1555.Instance))
            {
                return PixelFormat.Format16bppArgb1555;
            }
            if (ReferenceEquals(format, Format16bppGrayScale.Instance))
            {
                return PixelFormat.Format16bppGrayScale;
            }
            if (ReferenceEquals(format, Format16bppRgb555.Instance))
            {
                return PixelFormat.Format16bppRgb555;
            }
            if (ReferenceEquals(format, Format16bppRgb565.Instance))
            {
                return PixelFormat.Format16bppRgb565;
            }
            if (ReferenceEquals(format, Format24bppRgb.Instance))
            {
                return PixelFormat.Format24bppRgb;
            }
            if (ReferenceEquals(format, Format32bppArgb.Instance))
            {
                return PixelFormat.Format32bppArgb;
            }
            if (ReferenceEquals(format, Format32bppPArgb.Instance))
            {
                return PixelFormat.Format32bppPArgb;
            }
            if (ReferenceEquals(format, Format32bppRgb.Instance))
            {
                return PixelFormat.Format32bppRgb;
            }
            throw new NotSupportedException("Unsupported pixel format.");
        }

        public virtual uint GetMaxComponentBits()
        {
            // AlphaBits is left out: with red, green, blue and extra widths of 5, 6, 5 and 0, the
            // result is 6 whatever the alpha width.
            return Math.Max(RedBits, Math.Max(GreenBits, Math.Max(BlueBits, ExtraBits)));
        }
    }
}
