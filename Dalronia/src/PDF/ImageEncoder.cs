// Written from its callers (ResourceNames, which writes image samples, alpha and mask planes): packs
// an image's samples into the bytes of a PDF image stream, row by row, optionally deflated.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Dalronia.Publisher.Configuration;

namespace Dalronia.PDF
{
    internal class ImageEncoder
    {
        private readonly ConformanceMode filter;
        private readonly MemoryStream output;
        private int bits;
        private int bitCount;

        public ImageEncoder(ConformanceMode filter, Bitmap source, int bufferSize)
        {
            this.filter = filter;
            int size = source == null ? bufferSize : Math.Max(bufferSize, source.Width * source.Height);
            output = new MemoryStream(size);
        }

        /// <summary>An encoder holding data that is already encoded (such as a transcoded TIFF).</summary>
        public ImageEncoder(ConformanceMode filter, Bitmap source, MemoryStream encoded)
            : this(filter, null, (int)encoded.Length)
        {
            encoded.WriteTo(output);
        }

        public void WriteByte(byte value)
        {
            JoinByte();
            output.WriteByte(value);
        }

        /// <summary>Writes a colour's red, green and blue samples.</summary>
        public void Write(Color color)
        {
            WriteByte(color.R);
            WriteByte(color.G);
            WriteByte(color.B);
        }

        /// <summary>Writes a palette index in as many bits as the pixel format holds per pixel.</summary>
        public void Write(int index, PixelFormat format)
        {
            int size = Image.GetPixelFormatSize(format);
            if (size >= 8)
            {
                WriteByte((byte)index);
                return;
            }
            for (int bit = size - 1; bit >= 0; bit--)
                WriteBit(((index >> bit) & 1) != 0);
        }

        /// <summary>Writes one bit, most significant first.</summary>
        public void WriteBit(bool value)
        {
            bits = (bits << 1) | (value ? 1 : 0);
            if (++bitCount == 8)
            {
                output.WriteByte((byte)bits);
                bits = 0;
                bitCount = 0;
            }
        }

        /// <summary>Pads the bits written since the last whole byte with zeros (a row's end).</summary>
        public void JoinByte()
        {
            if (bitCount > 0)
            {
                output.WriteByte((byte)(bits << (8 - bitCount)));
                bits = 0;
                bitCount = 0;
            }
        }

        public void Flush()
        {
            JoinByte();
        }

        /// <summary>The encoded samples, deflated in zlib form when the filter is Flate.</summary>
        public Stream GetOutput()
        {
            Flush();
            byte[] data = output.ToArray();
            if (filter != ConformanceMode.Flate)
                return new MemoryStream(data);
            MemoryStream packed = new MemoryStream();
            using (Dalronia.Compression2.Zlib.FlateEncodeStream zlib = new Dalronia.Compression2.Zlib.FlateEncodeStream(packed, new Dalronia.Compression2.CompressionSettings(9, false)) { OwnsStream = false })
                zlib.Write(data, 0, data.Length);
            packed.Position = 0;
            return packed;
        }
    }
}
