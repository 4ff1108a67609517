/*
 * Reads and writes the font header table. The constructor takes one 54-byte block, checks the
 * version, picks each field at a fixed offset and turns the two 64-bit timestamps into DateTime
 * values. Save writes the fields back in the same order. The created timestamp is written from its
 * raw read value, while the modified slot gets the FontInfo creation time or the current clock,
 * and Save does not use the DateTime properties. FontFlags wraps the 16-bit flags word and gives a
 * text label for each set bit.
 */
namespace Dalronia.Fonts
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;

    internal class HeadTable : IFontWriter
    {
        private double format;
        /// <summary>
        /// Held as a long so the full unsigned 32-bit range read from offset 8 fits; Save casts it
        /// back to uint.
        /// </summary>
        private long checkSumAdjustment;
        private long magicNumber;
        private FontFlags flags;
        private int unitsPerEm;
        /// <summary>
        /// Raw second counts as read; Save writes created back but does not use modified.
        /// </summary>
        private long created, modified;
        private int xMin, xMax, yMin, yMax, macStyle, lowestRecPPEM;
        private int fontDirectionHint;
        private int indexToLocFormat, glyphDataFormat;
        /// <summary>
        /// Converted forms of the two timestamps; each stays at its default unless the value read
        /// passes the range checks below.
        /// </summary>
        private DateTime createdDatetime, modifiedDatetime;
        private double fontRevision;

        public HeadTable(Stream stream)
        {
            byte[] bytes = new byte[54];
            stream.Read(bytes, 0, 54);
            this.format = BigEndianReader.ReadFixed(bytes);
            // Exact comparison with 1.0 as a 16.16 fixed value; any other version throws before
            // the rest of the block is used.
            if (this.format != 1)
            {
                throw new Exception("Unknown HEAD table format");
            }

            this.fontRevision = BigEndianReader.ReadFixed(bytes, 4);
            this.checkSumAdjustment = BigEndianReader.ReadUInt32(bytes, 8);
            this.magicNumber = BigEndianReader.ReadUInt32(bytes, 12);
            this.flags = new FontFlags((int)BigEndianReader.ReadUInt16(bytes, 16));
            this.unitsPerEm = (int)BigEndianReader.ReadUInt16(bytes, 18);
            this.created = BigEndianReader.ReadInt64(bytes, 20);
            this.modified = BigEndianReader.ReadInt64(bytes, 28);
            this.createdDatetime = DateTime.MinValue;
            TimeSpan span;
            if (this.created >= 0L)
            {
                // Timestamps count seconds and a .NET tick is 100 nanoseconds, so multiplying by
                // 10,000,000 gives ticks; for example, 86,400 seconds becomes one day.
                span = new TimeSpan(10000000L * this.created);
                // Only spans of 1 to 99,999 whole days are converted, so a zero or very large
                // value leaves the date at MinValue instead of overflowing DateTime.
                if ((span.Days > 0) && (span.Days < 100000))
                {
                    this.createdDatetime = new DateTime(1904, 1, 1, 11, 0, 0) + span;
                }
            }
            else
            {
                this.modifiedDatetime = DateTime.MinValue;
            }

            if (this.modified >= 0L)
            {
                span = new TimeSpan(10000000L * this.modified);
                // Unlike the created date, a span shorter than one day is accepted here, so a zero
                // value yields the epoch itself.
                if (span.Days < 100000)
                {
                    this.modifiedDatetime = new DateTime(1904, 1, 1, 11, 0, 0) + span;
                }
            }

            this.xMin = BigEndianReader.ReadInt16(bytes, 36);
            this.yMin = BigEndianReader.ReadInt16(bytes, 38);
            this.xMax = BigEndianReader.ReadInt16(bytes, 40);
            this.yMax = BigEndianReader.ReadInt16(bytes, 42);
            this.macStyle = (int)BigEndianReader.ReadUInt16(bytes, 44);
            this.lowestRecPPEM = (int)BigEndianReader.ReadUInt16(bytes, 46);
            this.fontDirectionHint = BigEndianReader.ReadInt16(bytes, 48);
            this.indexToLocFormat = BigEndianReader.ReadInt16(bytes, 50);
            this.glyphDataFormat = BigEndianReader.ReadInt16(bytes, 52);
        }

        public HeadTable()
        {
        }

        /// <summary>
        /// Width and height are found by subtracting the minimums, so a box from (-100, -200) to
        /// (900, 800) becomes a 1000 by 1000 rectangle at (-100, -200).
        /// </summary>
        public Rectangle FontBBox => new Rectangle(this.xMin, this.yMin, this.xMax - this.xMin, this.yMax - this.yMin);

        [SinceVersion] public double Version { get => this.format; set => this.format = value; }

        [SinceVersion] public double FontRevision { get => this.fontRevision; set => this.fontRevision = value; }

        [SinceVersion] public long CheckSumAdjustment { get => this.checkSumAdjustment; set => this.checkSumAdjustment = value; }

        [SinceVersion] public long MagicNumber { get => this.magicNumber; set => this.magicNumber = value; }

        [SinceVersion] public FontFlags Flags { get => this.flags; set => this.flags = value; }

        [SinceVersion] public int UnitsPerEm { get => this.unitsPerEm; set => this.unitsPerEm = value; }

        [SinceVersion] public DateTime Created { get => this.createdDatetime; set => this.createdDatetime = value; }

        [SinceVersion] public DateTime Modified { get => this.modifiedDatetime; set => this.modifiedDatetime = value; }

        [SinceVersion] public int XMin { get => this.xMin; set => this.xMin = value; }

        [SinceVersion] public int YMin { get => this.yMin; set => this.yMin = value; }

        [SinceVersion] public int XMax { get => this.xMax; set => this.xMax = value; }

        [SinceVersion] public int YMax { get => this.yMax; set => this.yMax = value; }

        [SinceVersion] public int MacStyle { get => this.macStyle; set => this.macStyle = value; }

        [SinceVersion] public int LowestRecPpem { get => this.lowestRecPPEM; set => this.lowestRecPPEM = value; }

        [SinceVersion] public int FontDirectionHint { get => this.fontDirectionHint; set => this.fontDirectionHint = value; }

        [SinceVersion] public int IndexToLocFormat { get => this.indexToLocFormat; set => this.indexToLocFormat = value; }

        [SinceVersion] public int GlyphDataFormat { get => this.glyphDataFormat; set => this.glyphDataFormat = value; }

        public void Save(Stream stream, IFontInfo fontInfo)
        {
            BigEndianWriter.WriteFixed(stream, this.format);
            BigEndianWriter.WriteFixed(stream, this.fontRevision);
            BigEndianWriter.WriteUInt32(stream, (uint)this.checkSumAdjustment);
            // Four constant bytes are written where the magic number was read; the magicNumber
            // field itself is not saved.
            byte[] buffer = new byte[] { 0x5f, 15, 0x3c, 0xf5 };
            stream.Write(buffer, 0, 4);
            BigEndianWriter.WriteUInt16(stream, (uint)this.flags.Value);
            BigEndianWriter.WriteUInt16(stream, (uint)this.unitsPerEm);
            // Tick count of the epoch date built here, subtracted below so that the stored value
            // counts from that epoch.
            long epochTicks = new DateTime(0x770, 1, 1, 11, 0, 0, 0).Ticks;
            long ticks;
            // When a FontInfo is given, its creation time is used; otherwise the current local
            // time is used.
            if (fontInfo != null)
            {
                ticks = fontInfo.CreationTime.Ticks;
            }
            else
            {
                ticks = DateTime.Now.Ticks;
            }

            ticks -= epochTicks;
            // Dividing by 10,000,000 turns 100-nanosecond ticks into whole seconds and drops any
            // fraction.
            ticks /= 10000000L;
            // The created field is written exactly as it was read, so a header made with the empty
            // constructor writes zero here.
            BigEndianWriter.WriteInt64(stream, this.created);
            // The value computed above goes into the modified slot.
            BigEndianWriter.WriteInt64(stream, ticks);
            BigEndianWriter.WriteInt16(stream, this.xMin);
            BigEndianWriter.WriteInt16(stream, this.yMin);
            BigEndianWriter.WriteInt16(stream, this.xMax);
            BigEndianWriter.WriteInt16(stream, this.yMax);
            BigEndianWriter.WriteUInt16(stream, (uint)this.macStyle);
            BigEndianWriter.WriteUInt16(stream, (uint)this.lowestRecPPEM);
            BigEndianWriter.WriteInt16(stream, this.fontDirectionHint);
            BigEndianWriter.WriteInt16(stream, this.indexToLocFormat);
            BigEndianWriter.WriteInt16(stream, this.glyphDataFormat);
        }

        /// <summary>
        /// Thin wrapper over the 16-bit flags word; Save writes Value back as it is.
        /// </summary>
        public struct FontFlags
        {
            public int Value;
            public FontFlags(int value)
            {
                this.Value = value;
            }

            /// <summary>
            /// Checks bits 0 through 12 in order and adds one label for each set bit, so a value of
            /// 3 gives two entries. Bits above 12 add nothing, and bits 0, 5 and 6 all give the
            /// same label.
            /// </summary>
            public List<string> Description()
            {
                var list = new List<string>();
                if ((this.Value & 1) != 0)
                {
                    list.Add("<baseline for font at y=0>");
                }

                if ((this.Value & 2) != 0)
                {
                    list.Add("<left sidebearing at x=0>");
                }

                if ((this.Value & 4) != 0)
                {
                    list.Add("<instructions may depend on point size>");
                }

                if ((this.Value & 8) != 0)
                {
                    list.Add("<force ppem to integer values for all internal scaler math>");
                }

                if ((this.Value & 0x10) != 0)
                {
                    list.Add("<instructions may alter advance width>");
                }

                if ((this.Value & 0x20) != 0)
                {
                    list.Add("<baseline for font at y=0>");
                }

                if ((this.Value & 0x40) != 0)
                {
                    list.Add("<baseline for font at y=0>");
                }

                if ((this.Value & 0x80) != 0)
                {
                    list.Add("<font requires layout for correct linguistic rendering>");
                }

                if ((this.Value & 0x100) != 0)
                {
                    list.Add("<GX font which has one or more metamorphosis effects designated as happening by default>");
                }

                if ((this.Value & 0x200) != 0)
                {
                    list.Add("<font contains any strong right-to-left glyphs>");
                }

                if ((this.Value & 0x400) != 0)
                {
                    list.Add("<font contains Indic-style rearrangement effects>");
                }

                if ((this.Value & 0x800) != 0)
                {
                    list.Add("<font data is 'lossless'>");
                }

                if ((this.Value & 0x1000) != 0)
                {
                    list.Add("<font converted>");
                }

                return list;
            }
        }
    }
}
