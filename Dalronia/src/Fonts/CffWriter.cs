/*
 * Writes CFF data: the header, INDEX structures and a top dictionary. Dictionary entries whose
 * operands are offsets get 4-byte zero placeholders, and the place of each placeholder is recorded
 * in a table. Once the target data has been written, PatchOffset and PatchPrivateDict go back,
 * fill those placeholders and restore the stream position. Patching therefore only works after
 * WriteTopDict has run on the same writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;

namespace Dalronia.Fonts
{
    internal class CffWriter
    {
        private Stream stream;
        /// <summary>
        /// Keys whose operands are offsets into the font. Their dictionary values are ignored and
        /// replaced by placeholders.
        /// </summary>
        private static ArrayList ParamOff = null;
        static CffWriter()
        {
            ParamOff = new ArrayList();
            ParamOff.Add(CffConstants.DictKey.Charset);
            ParamOff.Add(CffConstants.DictKey.Encoding);
            ParamOff.Add(CffConstants.DictKey.CharStrings);
            ParamOff.Add(CffConstants.DictKey.Private);
            ParamOff.Add(CffConstants.DictKey.FDArray);
        }

        private Hashtable offsetMap = new Hashtable();

        public CffWriter(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// The CFF header: version 1.0, a header size of 4, and 2 as the absolute offset size.
        /// </summary>
        public void WriteHeader()
        {
            byte[] b = { 1, 0, 4, 2 };
            this.stream.Write(b, 0, 4);
        }

        /// <summary>
        /// Writes the low offSize bytes of v big-endian. For example, offSize 2 with v=300 writes
        /// 0x01 0x2C. Higher bytes are dropped.
        /// </summary>
        private void WriteNumber(int offSize, long v)
        {
            byte[] b = new byte[offSize];
            for (int i = 0; i < offSize; i++)
            {
                b[i] = (byte)(v % 256);
                v = v / 256;
            }

            for (int i = offSize - 1; i >= 0; i--)
            {
                stream.WriteByte(b[i]);
            }
        }

        public void WriteIndex(CffIndex map)
        {
            UInt32 Count = (UInt32)map.Count;

            BigEndianWriter.WriteUInt16(stream, Count);

            if (Count == 0)
                return;

            long[] offsets = new long[(long)(Count + 1)];
            // Offsets are 1-based. Items of 10 and 300 bytes give offsets 1, 11 and 311, which
            // CffReader.ReadIndex reads back.
            offsets[0] = 1;

            for (int i = 1; i < (long)(Count + 1); i++)
                offsets[i] = offsets[i - 1] + map[i - 1].Length;

            byte offSize;

            // The offset size is chosen by the last offset: below 256 uses 1 byte, below 65536
            // uses 2, and anything larger uses 4. The 3-byte size is never chosen. In the example
            // above, 311 needs 2 bytes.
            if (offsets[Count] < 0x00000100)
                offSize = 1;
            else if (offsets[Count] < 0x00010000)
                offSize = 2;
            else
                offSize = 4;

            stream.WriteByte(offSize);

            for (int i = 0; i < (long)(Count + 1); i++)
                WriteNumber((int)offSize, offsets[i]);

            // Each item stream is rewound before it is copied, so its current position does not
            // matter.
            for (int i = 0; i < (long)Count; i++)
            {
                byte[] mapPiece = new byte[map[i].Length];

                map[i].Seek(0, SeekOrigin.Begin);
                map[i].Read(mapPiece, 0, mapPiece.Length);

                stream.Write(mapPiece, 0, mapPiece.Length);
            }
        }

        public void WriteTopDict(CffDictionary dict)
        {
            double operand;
            foreach (KeyValuePair<CffConstants.DictKey, List<Double>> de in dict)
            {
                if (ParamOff.Contains(de.Key))
                {
                    // Operand 29 introduces a 4-byte integer. The position recorded is that of its
                    // zero value, which PatchOffset later overwrites.
                    stream.WriteByte(29);
                    offsetMap[de.Key] = (int)stream.Position;
                    BigEndianWriter.WriteInt32(stream, 0);

                    // Private takes two operands, size then offset. Only the first placeholder's
                    // position is recorded, and PatchPrivateDict rewrites both from there.
                    if (de.Key == CffConstants.DictKey.Private)
                    {
                        stream.WriteByte(29);
                        BigEndianWriter.WriteInt32(stream, 0);
                    }
                }
                else
                {
                    foreach (Double value in de.Value)
                    {
                        operand = (Double)value;
                        Operand(operand);
                    }
                }

                Operator(de.Key);
            }
        }

        /// <summary>
        /// Splits a key made by CffReader.parse_operator back into bytes. For example, 4352 writes
        /// 17, and 3102 writes 12 30.
        /// </summary>
        private void Operator(CffConstants.DictKey op)
        {
            int oper = (int)op;
            byte B0 = (byte)(oper / 256);

            if (B0 != 12)
            {
                stream.WriteByte(B0);
                return;
            }
            stream.WriteByte(12);
            stream.WriteByte((byte)(oper % 256));
        }

        /// <summary>
        /// Whole values use the smallest integer form that CffReader.parse_operand decodes. Other
        /// values use the nibble-coded real form.
        /// </summary>
        private void Operand(double value)
        {
            if (Math.Round(value) == value)
            {
                if (value >= -107 && value <= 107)
                {
                    stream.WriteByte((byte)(value + 139));
                    return;
                }
                // The division is floating-point and the byte cast truncates. For 1000 this gives
                // (byte)(892/256+247) = 250 and 892%256 = 124, and the reader rebuilds
                // 3*256+124+108 = 1000.
                if (value >= 108 && value <= 1131)
                {
                    stream.WriteByte((byte)(((value - 108) / 256) + 247));
                    stream.WriteByte((byte)((value - 108) % 256));
                    return;
                }
                if (value <= -108 && value >= -1131)
                {
                    stream.WriteByte((byte)(((-value - 108) / 256) + 251));
                    stream.WriteByte((byte)((-value - 108) % 256));
                    return;
                }
                if (value >= -32768 && value <= 32767)
                {
                    stream.WriteByte((byte)28);
                    BigEndianWriter.WriteInt16(stream, (int)value);
                    return;
                }
                stream.WriteByte((byte)29);
                BigEndianWriter.WriteInt32(stream, (int)value);
            }
            else
            {
                // The decimal text of the value is turned into nibbles. A custom format sets the
                // decimal separator to '.', so the output does not depend on the current culture.
                stream.WriteByte((byte)30);
                System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
                nfi.NumberDecimalSeparator = ".";
                string str = value.ToString(nfi);
                int len = str.Length;
                byte[] bytes = new byte[len + 5];
                int k = 0;
                for (int i = 0; i < len; i++)
                {
                    switch (str[i])
                    {
                        case '.':
                            bytes[k] = 0xa;
                            k++;
                            break;
                        // The sign after 'E' is consumed here, so an exponent's '-' becomes 0xc
                        // rather than the 0xe used for a minus sign. For example, "1E-05" becomes
                        // 1 c 0 5.
                        case 'E':
                            i++;
                            if (str[i] == '+') bytes[k] = 0xb;
                            else bytes[k] = 0xc;
                            k++;
                            break;
                        case '-':
                            bytes[k] = 0xe;
                            k++;
                            break;
                        default:
                            bytes[k] = (byte)((byte)str[i] - 48);
                            k++;
                            break;
                    }
                }
                // An end nibble is added, plus a zero pad when needed, so the count stays even.
                // For example, "2.5" becomes 2 a 5 f, written as 0x2A 0x5F.
                if (k % 2 == 0)
                {
                    bytes[k] = 15;
                    bytes[k + 1] = 0;
                    k += 2;
                }
                else
                {
                    bytes[k] = 15;
                    k++;
                }
                byte[] bytes2 = new byte[k / 2];
                for (int i = 0; i < k; i += 2)
                {
                    bytes2[i / 2] = (byte)((bytes[i] << 4) | (bytes[i + 1]));
                }
                stream.Write(bytes2, 0, bytes2.Length);
            }
        }

        /// <summary>
        /// Does nothing when the key was never written as an offset placeholder. Otherwise it
        /// writes the value big-endian and returns to where it was.
        /// </summary>
        public void PatchOffset(CffConstants.DictKey op, int offset)
        {
            if (offsetMap[op] == null) return;

            int pos = (int)offsetMap[op];
            long currentPosition = stream.Position;

            stream.Seek(pos, SeekOrigin.Begin);
            BigEndianWriter.WriteInt32(stream, offset);
            stream.Seek(currentPosition, SeekOrigin.Begin);
        }

        /// <summary>
        /// Rewrites the Private placeholders as [size][29][offset], starting at the recorded
        /// position of the first one.
        /// </summary>
        public void PatchPrivateDict(int size, int offset)
        {
            if (offsetMap[CffConstants.DictKey.Private] == null) return;

            int pos = (int)offsetMap[CffConstants.DictKey.Private];
            long currentPosition = stream.Position;

            stream.Seek(pos, SeekOrigin.Begin);
            BigEndianWriter.WriteInt32(stream, size);
            stream.WriteByte(29);
            BigEndianWriter.WriteInt32(stream, offset);

            stream.Seek(currentPosition, SeekOrigin.Begin);
        }

        /// <summary>
        /// Builds a new table with every recorded position moved by add. PatchOffset and
        /// PatchPrivateDict then seek to the moved places.
        /// </summary>
        public void ShiftOffsets(int add)
        {
            Hashtable map = new Hashtable();
            foreach (DictionaryEntry entry in offsetMap)
                map[entry.Key] = (int)entry.Value + add;
            offsetMap = map;
        }

        public Hashtable OffsetPositions
        {
            get { return offsetMap; }
            set { offsetMap = value; }
        }
    }
}
