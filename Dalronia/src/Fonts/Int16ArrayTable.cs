/*
 * Treats a whole table as a flat array of signed 16-bit big-endian values, reading them into
 * Values and writing them back unchanged and in order.
 */
namespace Dalronia.Fonts
{
    using System.Collections.Generic;
    using System.IO;

    internal class Int16ArrayTable : IFontWriter
    {
        private List<int> subTableOffsets = new List<int>();

        public Int16ArrayTable(Stream stream)
        {
            // The count comes from the stream's total length, not from the bytes left, so reading
            // expects the stream to start at the table. A 9-byte stream gives 4 values, and its
            // last byte is ignored.
            int length = (int)stream.Length / 2;
            byte[] bytes = new byte[2];
            for (int i = 0; i < length; i++)
            {
                stream.Read(bytes, 0, 2);
                this.Values.Add(BigEndianReader.ReadInt16(bytes));
            }
        }

        [SinceVersion]
        public List<int> Values => this.subTableOffsets;

        public void Save(Stream stream, IFontInfo fontInfo)
        {
            for (int i = 0; i < this.Values.Count; i++)
            {
                BigEndianWriter.WriteInt16(stream, this.Values[i]);
            }
        }

        public double Version => 0.0;
    }
}
