/*
 * Wraps BinaryReader so that each overridden read adds the bytes it consumes to a running count,
 * which Position exposes as an offset from where reading began. The amounts are fixed per type: 1
 * for bytes, booleans and sbytes, 2, 4 and 8 for the integer sizes, and 16 for decimals.
 */
using System.IO;

namespace Dalronia.Drawing.WMF
{
    /// <summary>
    /// A binary reader that keeps count of the bytes read.
    /// </summary>
    internal class PositionReader : BinaryReader
    {
        int position;

        public int Position {
            get { return position; }
        }

        public PositionReader(System.IO.Stream stream) : base(stream) {
        }

        public override int Read(byte[] buffer, int index, int count) {
            // Adds the requested count before reading, so a read that returns fewer bytes near the
            // end of the stream still advances Position by the full count.
            position += count;
            return base.Read(buffer, index, count);
        }

        public override int Read(char[] buffer, int index, int count) {
            // Each requested char is counted as two bytes, whatever encoding the reader uses.
            position += count*2;
            return base.Read(buffer, index, count);
        }

        public override bool ReadBoolean() {
            position++;
            return base.ReadBoolean();
        }

        public override byte ReadByte() {
            position++;
            return base.ReadByte();
        }

        public override byte[] ReadBytes(int count) {
            position += count;
            return base.ReadBytes(count);
        }

        public override decimal ReadDecimal() {
            position += 16;
            return base.ReadDecimal();
        }

        public override short ReadInt16() {
            position += 2;
            return base.ReadInt16();
        }

        public override int ReadInt32() {
            position += 4;
            return base.ReadInt32();
        }

        public override long ReadInt64() {
            position += 8;
            return base.ReadInt64();
        }

        public override sbyte ReadSByte() {
            position++;
            return base.ReadSByte();
        }

        public override ushort ReadUInt16() {
            position += 2;
            return base.ReadUInt16();
        }

        public override uint ReadUInt32() {
            position += 4;
            return base.ReadUInt32();
        }

        public override ulong ReadUInt64() {
            position += 8;
            return base.ReadUInt64();
        }
    }
}
