/*
 * Loads a format-0 device record table, with one row per pixel size holding a maximum width and
 * one width byte per glyph. Callers can reorder the rows to a new glyph order, and the rows are
 * written back on save. Construction needs the font's glyph count, because the row length is taken
 * from it and not from the table. ReorderGlyphs changes that count, and Save then uses the new
 * value for both the record size and the bytes written per row.
 */
namespace Dalronia.Fonts
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    internal class HdmxTable : IFontWriter
    {
        public class DeviceRecord
        {
            private byte ppem;
            private byte maxWidth;
            private byte[] arr;
            public byte PixelSize
            {
                get => this.ppem;
                set => this.ppem = value;
            }

            public byte MaxWidth
            {
                get => this.maxWidth;
                set => this.maxWidth = value;
            }

            public byte[] Widths
            {
                get => this.arr;
                set => this.arr = value;
            }

            public DeviceRecord()
            {
            }
        }

        private int format;
        private int numRecords;
        private int sizeDeviceRecord;
        private int glyphCount;
        private List<DeviceRecord> records = new List<DeviceRecord>();

        public HdmxTable(Stream stream, int glyphCount)
        {
            this.glyphCount = glyphCount;
            this.format = BigEndianReader.ReadInt16(stream);
            if (this.format != 0)
            {
                throw new Exception("Unknown HDMX table format");
            }

            this.numRecords = (int)BigEndianReader.ReadUInt16(stream);
            this.sizeDeviceRecord = (int)BigEndianReader.ReadUInt32(stream);
            // Rejects the table before allocating when the rows cannot fit in the rest of the
            // stream; for example, 3 records and 100 glyphs need 3 * 102 = 306 bytes after the
            // header. The long arithmetic keeps the product from overflowing int.
            if (this.glyphCount < 0 || (long)this.numRecords * (this.glyphCount + 2L) > stream.Length - stream.Position)
            {
                throw new Exception("Invalid HDMX table");
            }

            for (int i = 0; i < this.numRecords; i++)
            {
                var row = new DeviceRecord();
                row.PixelSize = (byte)stream.ReadByte();
                row.MaxWidth = (byte)stream.ReadByte();
                row.Widths = new byte[this.glyphCount];
                stream.Read(row.Widths, 0, this.glyphCount);
                // Records declared longer than 2 + glyphCount carry padding, which is skipped so
                // the next record starts at the right place; the padding is not kept.
                if (this.sizeDeviceRecord > this.glyphCount + 2)
                {
                    stream.Position += this.sizeDeviceRecord - (this.glyphCount + 2);
                }

                this.records.Add(row);
            }
        }

        /// <summary>
        /// Entry i of the list is the old glyph index whose width moves to new position i, so the
        /// list [2, 0] builds a two-glyph row from old widths 2 and 0. Every index must be below
        /// the old row length.
        /// </summary>
        public void ReorderGlyphs(List<int> oldFormatNewFormat)
        {
            this.glyphCount = oldFormatNewFormat.Count;
            foreach (var arr in this.records)
            {
                var buffer = new byte[this.glyphCount];
                for (int i = 0; i < this.glyphCount; i++)
                {
                    buffer[i] = arr.Widths[oldFormatNewFormat[i]];
                }

                arr.Widths = buffer;
            }
        }

        /// <summary>
        /// Returns the format number, which is 0 after any successful load.
        /// </summary>
        [SinceVersion]
        public double Version => this.format;

        [SinceVersion]
        public int RecordCount => this.numRecords;

        public int DeviceRecordSize => this.sizeDeviceRecord;

        [SinceVersion]
        public List<DeviceRecord> Records => this.records;

        public void Save(Stream stream, IFontInfo fontInfo)
        {
            BigEndianWriter.WriteInt16(stream, this.format);
            BigEndianWriter.WriteUInt16(stream, (uint)this.numRecords);
            // The record size is recomputed from the current glyph count rather than taken from
            // the size read, since padding was dropped on load.
            BigEndianWriter.WriteUInt32(stream, (uint)(this.glyphCount + 2));
            foreach (var row in this.Records)
            {
                stream.WriteByte(row.PixelSize);
                stream.WriteByte(row.MaxWidth);
                stream.Write(row.Widths, 0, this.glyphCount);
            }
        }
    }
}
