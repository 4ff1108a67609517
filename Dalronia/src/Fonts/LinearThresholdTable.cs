/*
 * Holds a version 0 LTSH table as a glyph count and one byte per glyph, and rebuilds that byte
 * array when glyphs are renumbered.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dalronia.Fonts
{
    class LinearThresholdTable : IFontWriter
    {
        private int version;
        private int dataLength;
        private byte[] data;
        public LinearThresholdTable(Stream stream)
        {
            version = (int)BigEndianReader.ReadUInt16(stream);
            if (version != 0)
            {
                throw new Exception("Unknown LTSH table format");
            }
            dataLength = (int)BigEndianReader.ReadUInt16(stream);
            data = new byte[DataLength];
            stream.Read(Data, 0, DataLength);
        }
        [SinceVersion]
        public double Version { get { return (version); } }

        [SinceVersion]
        public int DataLength { get { return (dataLength); } }

        [SinceVersion]
        public byte[] Data { get { return data; } }

        /// <summary>
        /// glyphIds lists old glyph ids in their new order: entry i of the result is old entry
        /// glyphIds[i]. So [0, 5, 2] yields [data[0], data[5], data[2]] and a count of 3.
        /// </summary>
        public void Reorder(List<int> glyphIds)
        {
            dataLength = glyphIds.Count;
            byte[] ai = new byte[dataLength];
            for (int i = 0; i < dataLength; i++)
            {
                ai[i] = data[glyphIds[i]];
            }
            data = ai;
        }
        public void Save(Stream stream, IFontInfo fontInfo)
        {
            BigEndianWriter.WriteUInt16(stream, (uint)version);
            // The count is taken from the array, which matches dataLength after construction or
            // Reorder.
            BigEndianWriter.WriteUInt16(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
}
