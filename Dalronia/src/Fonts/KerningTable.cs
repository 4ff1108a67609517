/*
 * Parses a kern table into a CodeMap of kerning pairs keyed by each subtable's coverage flags, and
 * writes it back. It accepts either header form: a USHORT version 0 with a USHORT count, or a
 * Fixed 1.0 with a ULONG count. Save always writes the short form and emits one subtable per
 * coverage key, so subtables with equal flags come out merged.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dalronia.Fonts
{
    class KerningTable : IFontWriter
    {
        private double version ;

        private CodeMap kerningData = new CodeMap();
        public KerningTable(Stream stream)
        {

            // The four header bytes are decoded twice: first as a USHORT version, and only when
            // that is nonzero, as a Fixed over all four bytes.
            byte[] us = new byte[4];
            stream.Read(us, 0, 4);

            // Table version: a USHORT 0, otherwise a Fixed 1.0 followed by a ULONG table count.
            version = BigEndianReader.ReadUInt16(us);
            
            int subtableCount;
            if (version == 0)
            {
                subtableCount = (int)BigEndianReader.ReadUInt16(us, 2);
            }
            else
            {
                version = BigEndianReader.ReadFixed(us);
                if (version == 1)
                {
                    subtableCount = (int)BigEndianReader.ReadUInt32(stream);
                }
                else
                {
                    throw new Exception("Incorrect KERN Table format");
                }
            }
            if (stream.Length == 4)
            {
                return;
            }
            int nTablesLength;
            int low;
            // Decided once before the loop, since the short-form branch below overwrites version
            // with each subtable's own version number.
            bool longHeader = version == 1;
            for (int i = 0; i < subtableCount; i++)
            {

                if (longHeader)
                {
                    //  The length of the subtable, in bytes, as a ULONG.
                    BigEndianReader.ReadUInt32(stream);
                    //  Circumstances under which this table is used.
                    low = (int)BigEndianReader.ReadUInt16(stream);
                    //  The tuple index.
                    BigEndianReader.ReadUInt16(stream);
                }
                else
                {
                // The version number of the subtable.
                version = (int)BigEndianReader.ReadUInt16(stream);

                //  The length of the subtable, in bytes 
                BigEndianReader.ReadUInt16(stream);
                //  Circumstances under which this table is used.
                //  The high byte holds the subtable format, the low byte the coverage flags.
                low = (int)BigEndianReader.ReadUInt16(stream);
                }
                // The coverage word splits in two. The high byte, kept in nTablesLength, must be 0
                // or 0x80. The low byte, e.g. 0x01 from 0x0001, becomes the key this subtable's
                // pairs are stored under.
                nTablesLength = low >> 8;
                low &= 0xff;

                if (nTablesLength != 0 && nTablesLength != 0x80)
                {
                    throw new Exception("Kern table has unknown format or doesn't supported by windows");
                }

                int nPairCount = (int)BigEndianReader.ReadUInt16(stream);
                // A subtable with no pairs ends parsing of the whole table, so any subtables after
                // it are not read.
                if (nPairCount == 0)
                {
                    return;
                }

                // Skips the three USHORT binary-search fields that follow the pair count; Save
                // recomputes them.
                stream.Seek(6, SeekOrigin.Current);
                for (int j = 0; j < nPairCount; j++)
                {
                    //Left and right glyph index values in kerning pair. 
                    int leftL = (int)BigEndianReader.ReadUInt32(stream);

                    // kerning value
                    int right = BigEndianReader.ReadInt16(stream);
                    // Both glyph indices stay packed in one 32-bit key with the left glyph in the
                    // high half, so glyphs 3 and 7 give key 0x00030007.
                    kerningData.Add(leftL, right, low);
                }
            }

        }

        

        public void Reorder(List<int> glyphIds)
        {
            kerningData.Restrict(glyphIds);
        }

        [SinceVersion]
        public double Version { get { return  version; } }


        [SinceVersion]
        public CodeMap KerningData { get { return (kerningData); } }

        public void Save(Stream stream, IFontInfo fontInfo)
        {
            BigEndianWriter.WriteUInt16(stream, 0);
            int[] rn = kerningData.GetKeys();
            int count = rn.Length;
            BigEndianWriter.WriteUInt16(stream, (uint)count);
            for (int i = 0; i < count; i++)
            {
                BigEndianWriter.WriteUInt16(stream, 0);

                PlaneMap subTable = kerningData.GetPlane(rn[i]);

                int pairCount = subTable.Count;
                // Subtable length is a 6-byte subtable header, plus the 8-byte pair header, plus 6
                // bytes per pair; 10 pairs give 14 + 60 = 74.
                int paires = 14 + pairCount * 6;

                BigEndianWriter.WriteUInt16(stream, (uint)paires);
                //  coverage
                BigEndianWriter.WriteUInt16(stream, (uint)rn[i]);
                //  The number of kerning pairs in this subtable
                BigEndianWriter.WriteUInt16(stream, (uint)pairCount);

                // entrySelector is floor(log2 pairCount) and nCount is the matching search range
                // in bytes. For 10 pairs this gives 3, then 6 * 8 = 48, then a rangeShift of 60 -
                // 48 = 12.
                int entrySelector = (int)(Math.Log(pairCount) / Math.Log(2.0));
                int nCount = (int)(6.0 * Math.Pow(2.0, entrySelector));
                int rangeShift = (pairCount * 6) - nCount;
                BigEndianWriter.WriteUInt16(stream, (uint)nCount);
                BigEndianWriter.WriteUInt16(stream, (uint)entrySelector);
                BigEndianWriter.WriteUInt16(stream, (uint)rangeShift);

                // Pairs are written in ToSortedList order, which the binary-search fields above
                // describe as ordered by the packed key.
                var l = subTable.ToSortedList();
                foreach (var wR in l)
                {
                    BigEndianWriter.WriteUInt32(stream, (uint)wR.Key);
                    BigEndianWriter.WriteInt16(stream, (short)wR.Value);
                }


            }



        }

    }
}
