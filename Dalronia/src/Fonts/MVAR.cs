/*
 * Holds per-glyph advance widths and side bearings for a metrics table in which only the first
 * longMetricCount glyphs store a width and the rest repeat the last one. Loading expands the data
 * to one width and one bearing per glyph. Reordering and saving compress it again through TrimEnd,
 * which works out how many leading entries need a stored width.
 */
namespace Dalronia.Fonts
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    internal abstract class MetricsTableBase : IFontWriter
    {
        public struct UIntPair
        {
            private uint first;
            private uint second;
            public uint First
            {
                get => this.first;
                set => this.first = value;
            }

            public uint Second
            {
                get => this.second;
                set => this.second = value;
            }
        }

        private int tablesCount;
        private int glyphCount;
        private int defaultWidth;
        protected List<int> advanceWidths = new List<int>();
        protected List<int> leftSideBearings = new List<int>();

        /// <summary>
        /// Glyphs past the long metrics carry only a bearing and take the last stored width. With 5
        /// glyphs, 3 long metrics and widths 500, 600 and 700, the two extra glyphs get 700.
        /// </summary>
        public MetricsTableBase(Stream stream, int longMetricCount, int glyphCount)
        {
            this.tablesCount = longMetricCount;
            this.glyphCount = glyphCount;
            byte[] buffer = new byte[this.tablesCount * 4];
            stream.Read(buffer, 0, this.tablesCount * 4);
            for (int i = 0; i < this.tablesCount; i++)
            {
                this.advanceWidths.Add((int)BigEndianReader.ReadUInt16(buffer, i * 4));
                this.leftSideBearings.Add(BigEndianReader.ReadInt16(buffer, (i * 4) + 2));
            }

            if (this.tablesCount > 0)
            {
                this.defaultWidth = this.advanceWidths[this.tablesCount - 1];
            }

            // Math.Max keeps the count at zero when there are more long metrics than glyphs.
            int remainingCount = Math.Max(0, this.glyphCount - this.tablesCount);
            buffer = new byte[remainingCount * 2];
            stream.Read(buffer, 0, remainingCount * 2);
            for (int j = 0; j < remainingCount; j++)
            {
                this.leftSideBearings.Add(BigEndianReader.ReadInt16(buffer, j * 2));
                this.advanceWidths.Add(this.defaultWidth);
            }
        }

        public MetricsTableBase(int glyphCount)
        {
            this.glyphCount = glyphCount;
        }

        /// <summary>
        /// Entry i names the old glyph that moves to position i. The value returned is the
        /// long-metric count for the new order after trimming.
        /// </summary>
        public int ReorderGlyphsAndCount(List<int> oldFormatNewFormat)
        {
            this.glyphCount = oldFormatNewFormat.Count;
            var list = new List<int>();
            var bearings = new List<int>();
            for (int i = 0; i < this.glyphCount; i++)
            {
                list.Add(this.advanceWidths[oldFormatNewFormat[i]]);
                bearings.Add(this.leftSideBearings[oldFormatNewFormat[i]]);
            }

            this.advanceWidths = list;
            this.leftSideBearings = bearings;
            this.TrimEnd();
            return this.tablesCount;
        }

        /// <summary>
        /// Counts back from the end while the next width down equals the last one. Widths 500, 700,
        /// 700, 700 trim from 4 to 2, because only 500 differs. At least one entry stays whenever
        /// there are glyphs.
        /// </summary>
        private void TrimEnd()
        {
            this.tablesCount = this.glyphCount;
            if (this.tablesCount > 0)
            {
                this.defaultWidth = this.advanceWidths[this.tablesCount - 1];
            }

            while ((this.tablesCount > 1) && (this.advanceWidths[this.tablesCount - 2] == this.defaultWidth))
            {
                this.tablesCount--;
            }
        }

        protected int GetAdvanceWidth(int index)
        {
            // An index at or above glyphCount gives 0 rather than throwing.
            if (index < this.glyphCount)
            {
                return this.advanceWidths[index];
            }
            return 0;
        }

        /// <summary>
        /// Reading this property trims first, so it changes tablesCount as a side effect.
        /// </summary>
        public int LongMetricCount
        {
            get
            {
                this.TrimEnd();
                return this.tablesCount;
            }
        }

        public void Save(Stream stream, IFontInfo fontInfo)
        {
            this.TrimEnd();
            for (int i = 0; i < this.tablesCount; i++)
            {
                BigEndianWriter.WriteUInt16(stream, (uint)this.advanceWidths[i]);
                BigEndianWriter.WriteInt16(stream, this.leftSideBearings[i]);
            }

            // Glyphs beyond the long metrics get only their bearing, matching the layout the
            // constructor reads.
            for (int j = this.tablesCount; j < this.glyphCount; j++)
            {
                BigEndianWriter.WriteInt16(stream, this.leftSideBearings[j]);
            }
        }

        public double Version => 0.0;
    }

    internal class MetricsTable : MetricsTableBase
    {
        public MetricsTable(Stream stream, int longMetricCount, int glyphCount) : base(
            stream, 
            longMetricCount, 
            glyphCount)
        {
        }

        public MetricsTable(int glyphCount) : base(glyphCount)
        {
        }

        public int GetWidth(int index)
        {
            return this.GetAdvanceWidth(index);
        }

        [SinceVersion]
        public List<int> Widths => this.advanceWidths;

        [SinceVersion]
        public List<int> LeftSideBearings => this.leftSideBearings;
    }
}
