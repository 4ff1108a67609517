/*
 * Writes an uncompressed BMP file from rows of 8-bit gray or palette indices, RGB or RGBA pixels.
 * The order is SetParameters, BeginWrite, one WriteRow per row from the top, then Finish. Rows are
 * held in memory until Finish, which writes the 14-byte file header, the info header, for indexed
 * formats a 256-entry palette, and then the pixels bottom row first. Color channels are reordered
 * to BGR or BGRA as rows are stored.
 */
namespace Imaging.Core
{
    using Imaging.Core.Codecs;
    using System;
    using System.IO;

    internal class BmpWriter : IImageWriter
    {
        private Stream output;
        /// <summary>
        /// Stored by byte column: columns[b][y] is byte b of padded row y, so WritePixels can emit
        /// rows in any order.
        /// </summary>
        private byte[][] columns;
        private int rowStride;
        private int currentRow;
        private BitmapParameters parameters;

        public BmpWriter(Stream output)
        {
            this.output = output;
        }

        public Stream Output
        {
            get
            {
                return output;
            }
        }

        public void SetParameters(BitmapParameters parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            this.parameters = parameters;
        }

        public void BeginWrite()
        {
            // BMP rows are padded to a multiple of 4 bytes; width 5 at 3 bytes per pixel gives 15,
            // rounded to 16. Pad bytes stay zero because new arrays start zeroed.
            rowStride = parameters.Width * parameters.BytesPerPixel;

            while (rowStride % 4 != 0)
            {
                rowStride++;
            }

            columns = new byte[rowStride][];

            for (int i = 0; i < rowStride; i++)
            {
                columns[i] = new byte[parameters.Height];
            }

            currentRow = 0;
        }

        public void WriteRow(byte[] row)
        {
            // Gray and paletted rows copy one byte per pixel.
            if (parameters.PixelFormat == PixelFormat2.Grayscale || parameters.HasPalette)
            {
                CopyIndexedRow(row);
            }
            else if (parameters.PixelFormat == PixelFormat2.Rgba)
            {
                CopyRgbaRow(row);
            }
            else
            {
                CopyRgbRow(row);
            }

            // Nothing bounds the row count; more than Height calls run off the column arrays and
            // throw.
            currentRow++;
        }

        public void Finish()
        {
            // The headers need rowStride and Height, so BeginWrite must have run first.
            WriteHeaders();
            WritePixels();
            output.Flush();
        }

        private void CopyIndexedRow(byte[] row)
        {
            for (int x = 0; x < parameters.Width; x++)
            {
                columns[x][currentRow] = row[x];
            }
        }

        private void CopyRgbRow(byte[] row)
        {
            for (int x = 0; x < parameters.Width; x++)
            {
                int index = x * 3;

                byte red = row[index];
                byte green = row[index + 1];
                byte blue = row[index + 2];

                // BMP stores 24-bit pixels as blue, green, red.
                columns[index][currentRow] = blue;
                columns[index + 1][currentRow] = green;
                columns[index + 2][currentRow] = red;
            }
        }

        private void CopyRgbaRow(byte[] row)
        {
            for (int x = 0; x < parameters.Width; x++)
            {
                int index = x * 4;

                // Same swap for 32-bit pixels, giving blue, green, red, alpha.
                columns[index][currentRow] = row[index + 2];
                columns[index + 1][currentRow] = row[index + 1];
                columns[index + 2][currentRow] = row[index];
                columns[index + 3][currentRow] = row[index + 3];
            }
        }

        private void WriteHeaders()
        {
            int bitsPerPixel, paletteSize;

            if (parameters.PixelFormat == PixelFormat2.Grayscale || parameters.HasPalette)
            {
                bitsPerPixel = 8;
                paletteSize = 256;
            }
            else
            {
                paletteSize = 0;

                if (parameters.PixelFormat == PixelFormat2.Rgb)
                {
                    bitsPerPixel = 24;
                }
                else if (parameters.PixelFormat == PixelFormat2.Rgba)
                {
                    bitsPerPixel = 32;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }

            byte[] infoHeader = null;

            // Only RGB gets the 40-byte header with paletteSize as colors used; gray, paletted and
            // RGBA get the 108-byte header with colors used 0, while the palette that follows is
            // still located by the data offset.
            if (parameters.PixelFormat == PixelFormat2.Rgb)
            {
                infoHeader = CreateInfoHeader(bitsPerPixel, paletteSize);
            }
            else
            {
                infoHeader = CreateV4Header(bitsPerPixel);
            }

            int infoHeaderSize = infoHeader.Length;
            int paletteBytes = paletteSize * 4;
            // Pixel data starts after the file header, info header and palette. Example: gray with
            // the 108-byte header gives 14 + 108 + 1024 = 1146; width 10 and height 2 then give
            // stride 12 and a file size of 1146 + 24 = 1170.
            int dataOffset = 14 + infoHeaderSize + paletteBytes;
            int fileSize = dataOffset + rowStride * parameters.Height;

            byte[] fileHeader = CreateFileHeader(dataOffset, fileSize);

            output.Write(fileHeader, 0, fileHeader.Length);
            output.Write(infoHeader, 0, infoHeader.Length);

            if (paletteSize > 0)
            {
                WritePalette(paletteSize, 4);
            }
        }

        private static byte[] CreateFileHeader(int dataOffset, int fileSize)
        {
            byte[] header = new byte[14];

            // The "BM" signature; bytes 6 to 9 stay zero.
            header[0] = 0x42;
            header[1] = 0x4D;

            WriteInt32(header, 2, fileSize);

            WriteInt32(header, 10, dataOffset);

            return header;
        }

        private byte[] CreateInfoHeader(int bitsPerPixel, int colorsUsed)
        {
            byte[] header = new byte[40];

            FillInfoHeader(bitsPerPixel, colorsUsed, header);

            return header;
        }

        private void FillInfoHeader(int bitsPerPixel, int colorsUsed, byte[] header)
        {
            // The header size is written as 16 bits; the top two bytes of the 32-bit field are
            // already zero, so 40 and 108 come out right.
            WriteUInt16(header, 0, header.Length);

            WriteInt32(header, 4, parameters.Width);
            WriteInt32(header, 8, parameters.Height);

            // One plane; compression at 16 and image size at 20 stay zero, meaning uncompressed.
            WriteUInt16(header, 12, 1);

            WriteUInt16(header, 14, bitsPerPixel);

            // The resolution fields are pixels per meter, so a per-centimeter value is multiplied
            // by 100; other modes leave them zero.
            if (parameters.ScanlineMode == ScanlineMode.Centimeters)
            {
                WriteInt32(header, 24, parameters.ResolutionX * 100);
                WriteInt32(header, 28, parameters.ResolutionY * 100);
            }

            WriteUInt16(header, 32, colorsUsed);
        }

        private byte[] CreateV4Header(int bitsPerPixel)
        {
            byte[] header = new byte[108];

            FillInfoHeader(bitsPerPixel, 0, header);

            WriteInt32(header, 56, 2);

            return header;
        }

        private void WritePalette(int colorCount, int entrySize)
        {
            byte[][] palette = parameters.Palette;
            int count = parameters.PaletteSize;
            int index = 0;

            if (palette != null)
            {
                // A three-channel palette is indexed palette[channel][entry] and written blue,
                // green, red, then a zero reserved byte.
                if (parameters.PaletteChannels == 3)
                {
                    for (index = 0; index < count; index++)
                    {
                        output.WriteByte(palette[2][index]);
                        output.WriteByte(palette[1][index]);
                        output.WriteByte(palette[0][index]);

                        if (entrySize == 4)
                        {
                            output.WriteByte(0);
                        }
                    }
                }
                else
                {
                    // Any other channel count repeats channel 0 three times, giving gray entries.
                    for (index = 0; index < count; index++)
                    {
                        output.WriteByte(palette[0][index]);
                        output.WriteByte(palette[0][index]);
                        output.WriteByte(palette[0][index]);

                        if (entrySize == 4)
                        {
                            output.WriteByte(0);
                        }
                    }
                }
            }
            else
            {
                // With no palette, a linear gray ramp from 0 to 255 is written.
                for (index = 0; index < 256; index++)
                {
                    output.WriteByte((byte)index);
                    output.WriteByte((byte)index);
                    output.WriteByte((byte)index);
                    if (entrySize == 4)
                    {
                        output.WriteByte(0);
                    }
                }
            }

            // More entries than colorCount throws, after they are written; fewer are padded with
            // black. Example: PaletteSize 16 adds 240 zero entries.
            if (index > colorCount)
            {
                throw new InvalidOperationException("Too many colors");
            }

            while (index < colorCount)
            {
                output.WriteByte(0);
                output.WriteByte(0);
                output.WriteByte(0);

                if (entrySize == 4)
                {
                    output.WriteByte(0);
                }

                index++;
            }
        }

        private void WritePixels()
        {
            // Positive height means bottom-up, so the last stored row goes first.
            for (int y = parameters.Height - 1; y >= 0; y--)
            {
                for (int x = 0; x < rowStride; x++)
                {
                    output.WriteByte(columns[x][y]);
                }
            }
        }

        private static void WriteUInt16(byte[] data, int offset, int value)
        {
            // Little-endian, low byte first.
            data[offset] = (byte)(value & 255);
            data[offset + 1] = (byte)((value >> 8) & 255);
        }

        private static void WriteInt32(byte[] data, int offset, int value)
        {
            data[offset] = (byte)(value & 255);
            data[offset + 1] = (byte)((value >> 8) & 255);
            data[offset + 2] = (byte)((value >> 16) & 255);
            data[offset + 3] = (byte)((value >> 24) & 255);
        }
    }
}
