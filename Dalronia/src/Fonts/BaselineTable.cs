/*
 * Reads and writes a baseline table whose version must be 1. The constructor parses the header
 * and, for format 0 only, a fixed run of 32 unsigned 16-bit deltas. Save writes that same layout
 * back in the same order. Formats 1 to 4 are accepted, but only their format and default baseline
 * are kept.
 */
namespace Dalronia.Fonts
{
    using System;
    using System.IO;

    internal class BaselineTable : IFontWriter
    {
        private int defaultBaseLine;
        private int format;
        private double version;
        /// <summary>
        /// Always 32 entries, matching the 0x20 count read and written for format 0; for any other
        /// format the array stays all zero.
        /// </summary>
        private int[] baseLineDeltas = new int[32];

        public BaselineTable(Stream stream)
        {
            this.version = BigEndianReader.ReadFixed(stream);
            // The version is a 16.16 fixed value compared exactly with 1, and any other value
            // throws before anything else is read.
            if (this.version != 1)
            {
                throw new Exception("Unknown BSLN table format");
            }

            this.format = (int)BigEndianReader.ReadUInt16(stream);
            this.defaultBaseLine = (int)BigEndianReader.ReadUInt16(stream);
            switch (format)
            {
                case 0:
                    for (int i = 0; i < 0x20; i++)
                    {
                        this.baseLineDeltas[i] = (int)BigEndianReader.ReadUInt16(stream);
                    }

                    break;

                case 1:
                case 2:
                case 3:
                case 4:
                    // Parsing stops after the six header bytes, and any format-specific data after
                    // them is left unread in the stream.
                    return;

                default:
                    throw new Exception("Unknown BSLN table format");
            }

            return;
        }

        [SinceVersion]
        public int Format => this.format;

        [SinceVersion]
        public int DefaultBaseline => this.defaultBaseLine;

        [SinceVersion]
        public int[] BaselineOffsets => this.baseLineDeltas;

        public void Save(Stream stream, IFontInfo fontInfo)
        {
            // Formats 1 to 4 produce no bytes at all, not even the header, because their data was
            // not kept on read.
            switch (this.Format)
            {
                case 0:
                    BigEndianWriter.WriteFixed(stream, this.version);
                    BigEndianWriter.WriteUInt16(stream, (uint)this.Format);
                    BigEndianWriter.WriteUInt16(stream, (uint)this.DefaultBaseline);
                    for (int i = 0; i < 0x20; i++)
                    {
                        BigEndianWriter.WriteUInt16(stream, (uint)this.baseLineDeltas[i]);
                    }

                    break;


                default:
                    throw new Exception("Unknown BSLN table format");

                case 1:
                case 2:
                case 3:
                case 4:
                    return;
            }
        }

        public double Version => this.version;
    }
}
