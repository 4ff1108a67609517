/*
 * Reads a version, a count and that many pairs of start glyph and range kind, all unsigned 16-bit,
 * and writes them back in the same order. Ranges can be edited through the list, and Save writes
 * the list's current size rather than the count read.
 */
namespace Dalronia.Fonts
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    internal class RangeTable : IFontWriter
    {
        public enum RangeKind
        {
            Normal = 0,
            Variant1 = 1,
            Variant2 = 2,
            Variant3 = 3
        }

        public struct Range
        {
            public int startGlyph;
            public RangeKind kind;
            public Range(int startGlyph, int rangeKind)
            {
                this.startGlyph = startGlyph;
                // The raw value is cast without a check, so numbers above 3 become unnamed
                // RangeKind values and are written back as they came.
                this.kind = (RangeKind)rangeKind;
            }

            public void Save(Stream stream)
            {
                BigEndianWriter.WriteUInt16(stream, (uint)this.startGlyph);
                BigEndianWriter.WriteUInt16(stream, (uint)((int)this.kind));
            }
        }

        private int version;
        private int numRanges;
        private List<Range> ranges = new List<Range>();

        public RangeTable(Stream stream)
        {
            this.version = (int)BigEndianReader.ReadUInt16(stream);
            this.numRanges = (int)BigEndianReader.ReadUInt16(stream);
            for (int i = 0; i < this.numRanges; i++)
            {
                // C# evaluates arguments from left to right, so the first value read is the start
                // glyph and the second is the kind.
                this.ranges.Add(new Range((int)BigEndianReader.ReadUInt16(stream), (int)BigEndianReader.ReadUInt16(stream)));
            }
        }

        [SinceVersion]
        public double Version => this.version;

        /// <summary>
        /// The count as read; it does not follow later changes to Ranges.
        /// </summary>
        [SinceVersion]
        public int RangeCount => this.numRanges;

        [SinceVersion]
        public List<Range> Ranges => this.ranges;

        public void Save(Stream stream, IFontInfo fontInfo)
        {
            BigEndianWriter.WriteUInt16(stream, (uint)this.version);
            BigEndianWriter.WriteUInt16(stream, (uint)this.ranges.Count);
            foreach (Range n in this.ranges)
            {
                n.Save(stream);
            }
        }
    }
}
