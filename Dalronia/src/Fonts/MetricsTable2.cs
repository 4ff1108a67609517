/*
 * Keeps a fixed 22-byte table verbatim so it can be written back unchanged: a Fixed version
 * followed by nine signed 16-bit values, none of which is interpreted or altered here.
 */
using System;
using System.IO;
namespace Dalronia.Fonts
{
    class MetricsTable2 : IFontWriter
    {
        private double version;
        private int word4;
        private int word6;
        private int word8;
        private int word10;
        private int word12;
        private int word14;
        private int word16;
        private int word18;
        private int word20;
        public MetricsTable2(Stream stream)
        {
            // One 22-byte read. The version takes offsets 0 to 3, and each wordN field comes from
            // byte offset N, so word4 is bytes 4 and 5 and word20 is bytes 20 and 21.
            byte[] us = new byte[22];
            stream.Read(us, 0, 22);
            version = BigEndianReader.ReadFixed(us);
            word4 = BigEndianReader.ReadInt16(us, 4);
            word6 = BigEndianReader.ReadInt16(us, 6);
            word8 = BigEndianReader.ReadInt16(us, 8);
            word10 = BigEndianReader.ReadInt16(us, 10);
            word12 = BigEndianReader.ReadInt16(us, 12);
            word14 = BigEndianReader.ReadInt16(us, 14);
            word16 = BigEndianReader.ReadInt16(us, 16);
            word18 = BigEndianReader.ReadInt16(us, 18);
            word20 = BigEndianReader.ReadInt16(us, 20);
        }
        [SinceVersion]
        public double FontVersion { get { return version; } }
        [SinceVersion]
        public int Word4 { get { return word4; } }
        [SinceVersion]
        public int Word6 { get { return word6; } }
        [SinceVersion]
        public int Word8 { get { return word8; } }
        [SinceVersion]
        public int Word10 { get { return word10; } }
        [SinceVersion]
        public int Word12 { get { return word12; } }
        [SinceVersion]
        public int Word14 { get { return word14; } }
        [SinceVersion]
        public int Word16 { get { return word16; } }


        [SinceVersion]
        public int LastWord16 { get { return word16; } }
        [SinceVersion]
        public int Word20 { get { return word20; } }


        /// <summary>
        /// Reads the same stored value as FontVersion.
        /// </summary>
        public double Version { get { return version; } }

        /// <summary>
        /// Writes the fields in the order they were read, 4 + 9 * 2 = 22 bytes, so an unmodified
        /// table round-trips at the same length.
        /// </summary>
        public void Save(Stream stream, IFontInfo fontInfo)
        {
            BigEndianWriter.WriteFixed(stream, version);
            BigEndianWriter.WriteInt16(stream, word4);
            BigEndianWriter.WriteInt16(stream, word6);
            BigEndianWriter.WriteInt16(stream, word8);
            BigEndianWriter.WriteInt16(stream, word10);
            BigEndianWriter.WriteInt16(stream, word12);
            BigEndianWriter.WriteInt16(stream, word14);
            BigEndianWriter.WriteInt16(stream, word16);
            BigEndianWriter.WriteInt16(stream, word18);
            BigEndianWriter.WriteInt16(stream, word20);
        }


    }
}
