/*
 * Reads a table made of a 6-byte header, one 4-byte descriptor per subtable, one 2-byte offset per
 * subtable, and subtables of 6-byte entries, each holding a glyph and its x and y adjustments. The
 * reader jumps to each subtable and back. Offsets are measured from the start of the stream, so
 * the stream must begin at the table. Save writes the same order and recomputes the offsets from
 * the data.
 */
namespace Dalronia.Fonts
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    internal class VerticalDeviceMetricsTable : IFontWriter
    {
        public struct KerningSubtable
        {
            public byte CharSet;
            public byte platform;
            public byte encoding;
            public byte language;
            public int pairCount;
            public byte coverage;
            public byte auxiliary;
            public KerningPair[] pairs;
        }

        public struct KerningPair
        {
            public int glyph;
            public int adjustmentX;
            public int adjustmentY;
        }

        private int version;
        private int format;
        private int tablesCount;
        private List<KerningSubtable> tables = new List<KerningSubtable>();

        public VerticalDeviceMetricsTable(Stream stream)
        {
            // A null or empty stream leaves every count at zero and the list empty; Save then
            // writes a six-byte header of zeros.
            if (stream == null || stream.Length == 0L)
            {
                return;
            }

            this.version = (int)BigEndianReader.ReadUInt16(stream);
            this.format = (int)BigEndianReader.ReadUInt16(stream);
            this.tablesCount = (int)BigEndianReader.ReadUInt16(stream);
            if (this.tablesCount > 0)
            {
                // All descriptors are read in one block, which leaves the stream at the offset
                // array; the loop then reads one offset per pass.
                byte[] buffer = new byte[this.tablesCount * 4];
                stream.Read(buffer, 0, this.tablesCount * 4);
                for (int i = 0; i < this.tablesCount; i++)
                {
                    KerningSubtable item = new KerningSubtable();
                    item.CharSet = buffer[i * 4];
                    item.platform = buffer[(i * 4) + 1];
                    item.encoding = buffer[(i * 4) + 2];
                    item.language = buffer[(i * 4) + 3];
                    int subtableOffset = (int)BigEndianReader.ReadUInt16(stream);
                    // The position after this offset is saved so that, once the subtable has been
                    // read, the next pass resumes at the next offset.
                    long position = stream.Position;
                    stream.Seek(subtableOffset, SeekOrigin.Begin);
                    item.pairCount = (int)BigEndianReader.ReadUInt16(stream);
                    item.coverage = (byte)stream.ReadByte();
                    item.auxiliary = (byte)stream.ReadByte();
                    // Each entry takes 6 bytes, so 10 pairs need 60 bytes after the subtable's
                    // 4-byte header; a short stream throws before the array is allocated.
                    if (item.pairCount * 6L > stream.Length - stream.Position)
                    {
                        throw new Exception("Invalid KERN table");
                    }
                    item.pairs = new KerningPair[item.pairCount];
                    for (int j = 0; j < item.pairCount; j++)
                    {
                        item.pairs[j] = new KerningPair();
                        item.pairs[j].glyph = (int)BigEndianReader.ReadUInt16(stream);
                        item.pairs[j].adjustmentX = BigEndianReader.ReadInt16(stream);
                        item.pairs[j].adjustmentY = BigEndianReader.ReadInt16(stream);
                    }

                    stream.Seek(position, SeekOrigin.Begin);
                    this.tables.Add(item);
                }
            }
        }

        [SinceVersion]
        public double Version => this.version;

        [SinceVersion]
        public int TableFlags => this.format;

        [SinceVersion]
        public int RecordCount => this.tablesCount;

        [SinceVersion]
        public List<KerningSubtable> Records => this.tables;

        public void Save(Stream stream, IFontInfo fontInfo)
        {
            BigEndianWriter.WriteUInt16(stream, (uint)this.version);
            BigEndianWriter.WriteUInt16(stream, (uint)this.format);
            // The count read is written rather than tables.Count, so the list must keep that many
            // entries for the layout to stay consistent.
            BigEndianWriter.WriteUInt16(stream, (uint)this.tablesCount);
            foreach (KerningSubtable table in this.tables)
            {
                stream.WriteByte(table.CharSet);
                stream.WriteByte(table.platform);
                stream.WriteByte(table.encoding);
                stream.WriteByte(table.language);
            }

            // The first subtable starts after the 6-byte header plus 4 descriptor bytes and 2
            // offset bytes per subtable; with 2 subtables that is 6 * 3 = 18. Each subtable then
            // adds 4 header bytes and 6 bytes per pair.
            int offset = 6 * (this.tablesCount + 1);
            foreach (KerningSubtable table in this.tables)
            {
                BigEndianWriter.WriteUInt16(stream, (uint)offset);
                offset += 4 + (6 * table.pairs.Length);
            }

            foreach (KerningSubtable table in this.tables)
            {
                // The stored pairCount is written here, but the loop below and the offsets above
                // use the array length, so the two must agree for the offsets to match.
                BigEndianWriter.WriteUInt16(stream, (uint)table.pairCount);
                stream.WriteByte(table.coverage);
                stream.WriteByte(table.auxiliary);
                for (int i = 0; i < table.pairs.Length; i++)
                {
                    BigEndianWriter.WriteUInt16(stream, (uint)table.pairs[i].glyph);
                    BigEndianWriter.WriteInt16(stream, table.pairs[i].adjustmentX);
                    BigEndianWriter.WriteInt16(stream, table.pairs[i].adjustmentY);
                }
            }
        }
    }
}
