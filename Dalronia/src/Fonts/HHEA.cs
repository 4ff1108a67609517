/*
 * Parses and rewrites the 36-byte header record shared by both classes. The base constructor reads
 * the whole record into a buffer and picks each field at a fixed byte offset, and Save writes the
 * fields back in the same order. HorizontalHeader exposes every field for reading and writing, so
 * a header can be edited or built from scratch. VerticalHeader exposes the same fields read-only.
 * The metric count is the field that can be changed after loading on either class, through
 * SetNumberOfHMetrics or, on HorizontalHeader, NumberOfHMetrics.
 */
namespace Dalronia.Fonts
{
    using System.IO;

    internal abstract class HorizontalHeaderBase : IFontWriter
    {
        /// <summary>
        /// Fixed 16.16 version, read from offset 0 and written back with WriteFixed.
        /// </summary>
        protected double version;
        protected int ascent;
        protected int descent;
        protected int lineGap;
        protected int advanceWidthMax;
        protected int minLeftSideBearing;
        protected int minRightSideBearing;
        protected int xMaxExtent;
        protected int caretSlopeRise;
        protected int caretSlopeRun;
        protected int caretOffset;
        protected int metricDataFormat;
        protected int numberOfHMetrics;

        public HorizontalHeaderBase(Stream stream)
        {
            // One read of 0x24 (36) bytes; offsets 24 to 31 are never looked at.
            byte[] bytes = new byte[0x24];
            stream.Read(bytes, 0, 0x24);
            this.version = BigEndianReader.ReadFixed(bytes);
            this.ascent = BigEndianReader.ReadInt16(bytes, 4);
            this.descent = BigEndianReader.ReadInt16(bytes, 6);
            this.lineGap = BigEndianReader.ReadInt16(bytes, 8);
            // Unlike the signed fields around it, the maximum advance is read as unsigned, so
            // values from 32768 to 65535 stay positive.
            this.advanceWidthMax = (int)BigEndianReader.ReadUInt16(bytes, 10);
            this.minLeftSideBearing = BigEndianReader.ReadInt16(bytes, 12);
            this.minRightSideBearing = BigEndianReader.ReadInt16(bytes, 14);
            this.xMaxExtent = BigEndianReader.ReadInt16(bytes, 16);
            this.caretSlopeRise = BigEndianReader.ReadInt16(bytes, 18);
            this.caretSlopeRun = BigEndianReader.ReadInt16(bytes, 20);
            this.caretOffset = BigEndianReader.ReadInt16(bytes, 22);
            this.metricDataFormat = BigEndianReader.ReadInt16(bytes, 0x20);
            this.numberOfHMetrics = (int)BigEndianReader.ReadUInt16(bytes, 34);
        }

        /// <summary>
        /// Leaves every field at zero, so a header built this way saves as zeros except for
        /// whatever the setters change.
        /// </summary>
        public HorizontalHeaderBase()
        {
        }

        /// <summary>
        /// Overwrites the count that Save writes at offset 34 with the given value, without a range
        /// check.
        /// </summary>
        public void SetNumberOfHMetrics(int glyphCount)
        {
            this.numberOfHMetrics = glyphCount;
        }

        public void Save(Stream stream, IFontInfo fontInfo)
        {
            BigEndianWriter.WriteFixed(stream, this.version);
            BigEndianWriter.WriteInt16(stream, this.ascent);
            BigEndianWriter.WriteInt16(stream, this.descent);
            BigEndianWriter.WriteInt16(stream, this.lineGap);
            BigEndianWriter.WriteUInt16(stream, (uint)this.advanceWidthMax);
            BigEndianWriter.WriteInt16(stream, this.minLeftSideBearing);
            BigEndianWriter.WriteInt16(stream, this.minRightSideBearing);
            BigEndianWriter.WriteInt16(stream, this.xMaxExtent);
            BigEndianWriter.WriteInt16(stream, this.caretSlopeRise);
            BigEndianWriter.WriteInt16(stream, this.caretSlopeRun);
            BigEndianWriter.WriteInt16(stream, this.caretOffset);
            // The ten zero bytes cover offsets 24 through 33, the span where the reader skipped 24
            // to 31 and took metricDataFormat from 32, so numberOfHMetrics lands at offset 34 just
            // as it was read.
            byte[] buffer;
            byte[] buffer2 = new byte[10];
            buffer = buffer2;
            stream.Write(buffer, 0, 10);
            BigEndianWriter.WriteUInt16(stream, (uint)this.numberOfHMetrics);
        }

        public double Version => this.version;
    }

    internal class HorizontalHeader : HorizontalHeaderBase
    {
        public HorizontalHeader(Stream stream) : base(stream)
        {
        }

        public HorizontalHeader()
        {
        }

        [SinceVersion]
        public new double Version
        {
            get => base.Version;
            set => this.version = value;
        }

        [SinceVersion]
        public int Ascent
        {
            get => this.ascent;
            set => this.ascent = value;
        }

        [SinceVersion]
        public int Descent
        {
            get => this.descent;
            set => this.descent = value;
        }

        [SinceVersion]
        public int LineGap
        {
            get => this.lineGap;
            set => this.lineGap = value;
        }

        [SinceVersion]
        public int AdvanceWidthMax
        {
            get => this.advanceWidthMax;
            set => this.advanceWidthMax = value;
        }

        [SinceVersion]
        public int MinLeftSideBearing
        {
            get => this.minLeftSideBearing;
            set => this.minLeftSideBearing = value;
        }

        [SinceVersion]
        public int MinRightSideBearing
        {
            get => this.minRightSideBearing;
            set => this.minRightSideBearing = value;
        }

        [SinceVersion]
        public int XMaxExtent
        {
            get => this.xMaxExtent;
            set => this.xMaxExtent = value;
        }

        [SinceVersion]
        public int CaretSlopeRise
        {
            get => this.caretSlopeRise;
            set => this.caretSlopeRise = value;
        }

        [SinceVersion]
        public int CaretSlopeRun
        {
            get => this.caretSlopeRun;
            set => this.caretSlopeRun = value;
        }

        [SinceVersion]
        public int CaretOffset
        {
            get => this.caretOffset;
            set => this.caretOffset = value;
        }

        [SinceVersion]
        public int MetricDataFormat
        {
            get => this.metricDataFormat;
            set => this.metricDataFormat = value;
        }

        [SinceVersion]
        public int NumberOfHMetrics
        {
            get => this.numberOfHMetrics;
            set => this.numberOfHMetrics = value;
        }
    }

    /// <summary>
    /// Reuses the horizontal layout unchanged. Only the stream constructor exists, so a vertical
    /// header always comes from parsed data. Its own properties are read-only, though the inherited
    /// SetNumberOfHMetrics can still change the count.
    /// </summary>
    internal class VerticalHeader : HorizontalHeaderBase
    {
        public VerticalHeader(Stream stream) : base(stream)
        {
        }

        [SinceVersion]
        public new double Version => base.Version;

        [SinceVersion]
        public int Ascent => this.ascent;

        [SinceVersion]
        public int Descent => this.descent;

        [SinceVersion]
        public int LineGap => this.lineGap;

        [SinceVersion]
        public int AdvanceWidthMax => this.advanceWidthMax;

        [SinceVersion]
        public int MinLeftSideBearing => this.minLeftSideBearing;

        [SinceVersion]
        public int MinRightSideBearing => this.minRightSideBearing;

        [SinceVersion]
        public int XMaxExtent => this.xMaxExtent;

        [SinceVersion]
        public int CaretSlopeRise => this.caretSlopeRise;

        [SinceVersion]
        public int CaretSlopeRun => this.caretSlopeRun;

        [SinceVersion]
        public int CaretOffset => this.caretOffset;

        [SinceVersion]
        public int MetricDataFormat => this.metricDataFormat;

        [SinceVersion]
        public int NumberOfHMetrics => this.numberOfHMetrics;
    }
}
