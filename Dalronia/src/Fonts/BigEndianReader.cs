/*
 * Decodes big-endian integers and fixed-point numbers from byte arrays, either at index 0 or at a
 * given offset, or from a stream, building each value from its most significant byte down. All the
 * stream overloads read into one shared 4-byte static buffer and lock on it, so concurrent callers
 * cannot overwrite each other's bytes before they are decoded. The signed variants first build the
 * unsigned value in an int and then cast it to short or int, which turns the top bit into the
 * sign.
 */
using System.IO;

namespace Dalronia.Fonts {
    internal class BigEndianReader {
        /// <summary>
        /// Four bytes covers the widest stream read here, 32 bits; a wider stream overload would
        /// need a larger buffer.
        /// </summary>
        private static byte[] buffer = new byte[4];
        public static int ReadSByte(byte[] data) {
            return (sbyte)data[0];
        }
        public static int ReadSByte(byte[] data, int offset) {
            return (sbyte)data[offset];
        }
        public static int ReadSByte(Stream stream) {
            return (sbyte)stream.ReadByte();
        }
        public static uint ReadUInt16(byte[] data) {
            return (uint)((data[0] << 8) + data[1]);
        }
        public static int ReadInt16(byte[] data) {
            // The sum lies in 0..65535, and the cast to short reinterprets it: bytes FF FE give
            // 65534, which becomes -2.
            return (short)((data[0] << 8) + data[1]);
        }
        public static uint ReadUInt32(byte[] data) {
            return (uint)((data[0] << 24) + (data[1] << 16) + (data[2] << 8) + data[3]);
        }
        public static int ReadInt32(byte[] data) {
            // A first byte of 0x80 or more shifts into the int's sign bit, so FF FF FF FF yields
            // -1 with no explicit sign handling; ReadUInt32 casts the same bits to uint instead.
            return (int)((data[0] << 24) + (data[1] << 16) + (data[2] << 8) + data[3]);
        }
        /// <summary>
        /// чтение 32-битного с фиксированной точкой
        /// </summary>
        public static double ReadFixed(byte[] data) {
            return (short)((data[0] << 8) + data[1]) + (uint)((data[2] << 8) + data[3]) / 40960d;
        }
        public static uint ReadUInt16(byte[] data, int offset) {
            return (uint)((data[offset] << 8) + data[offset + 1]);
        }
        public static int ReadInt16(byte[] data, int offset) {
            return (short)((data[offset] << 8) + data[offset + 1]);
        }
        public static uint ReadUInt32(byte[] data, int offset) {
            return (uint)((data[offset] << 24) + (data[offset + 1] << 16) + (data[offset + 2] << 8) + data[offset + 3]);
        }
        public static int ReadInt32(byte[] data, int offset) {
            return (int)((data[offset] << 24) + (data[offset + 1] << 16) + (data[offset + 2] << 8) + data[offset + 3]);
        }
        public static long ReadInt64(byte[] data, int offset) {
            long v = 0;
            // Each byte is widened to long before shifting, so no sign extension occurs; the first
            // byte lands in bits 56-63 and the last in bits 0-7, e.g. 00 00 00 00 00 00 01 00
            // gives 256.
            for (int i = 56; i >= 0; i -= 8) {
                long v1 = data[offset++];
                v1 <<= i;
                v |= v1;
            }
            return v;
        }
        /// <summary>
        /// чтение 32-битного с фиксированной точкой
        /// </summary>
        public static double ReadFixed(byte[] data, int offset) {
            return (short)((data[offset] << 8) + data[offset + 1]) +
                (uint)((data[offset + 2] << 8) + data[offset + 3]) / 40960d;
        }
        public static uint ReadUInt16(Stream stream) {
            lock (buffer) {
                stream.Read(buffer, 0, 2);
                return (uint)((buffer[0] << 8) + buffer[1]);
            }
        }
        public static int ReadInt16(Stream stream) {
            lock (buffer) {
                stream.Read(buffer, 0, 2);
                return (short)((buffer[0] << 8) + buffer[1]);
            }
        }
        public static uint ReadUInt32(Stream stream) {
            lock (buffer) {
                stream.Read(buffer, 0, 4);
                return (uint)((buffer[0] << 24) + (buffer[1] << 16) + (buffer[2] << 8) + buffer[3]);
            }
        }
        public static int ReadInt32(Stream stream) {
            lock (buffer) {
                stream.Read(buffer, 0, 4);
                return (int)((buffer[0] << 24) + (buffer[1] << 16) + (buffer[2] << 8) + buffer[3]);
            }
        }
        /// <summary>
        /// чтение 32-битного с фиксированной точкой
        /// </summary>
        public static double ReadFixed(Stream stream) {
            lock (buffer) {
                stream.Read(buffer, 0, 4);
                // The whole part is the signed first word and the fraction is the unsigned second
                // word over 65536: bytes 00 01 80 00 give 1 + 32768/65536 = 1.5.
                return (short)((buffer[0] << 8) + buffer[1]) + (uint)((buffer[2] << 8) + buffer[3]) / 65536d;
            }
        }
        /// <summary>
        /// Reads a 2.14 fixed-point number stored as a sign bit, one integer bit and 14 fraction bits.
        /// </summary>
        /// <returns>The <see cref="double"/> value.</returns>
        public static double ReadF2Dot14(Stream stream) {
            lock (buffer) {
                double v;
                stream.Read(buffer, 0, 2);

                // Bit 6 holds the integer part, bit 7 the sign.
                if ((buffer[0] & 0x40) != 0)
                    v = 1;
                else
                    v = 0;

                // The low 14 bits are the fraction over 0x4000: bytes 0x60 0x00 give 1 +
                // 0x2000/0x4000 = 1.5, and bytes 0xE0 0x00 give -1.5 after the sign step below.
                v += ((buffer[0] & 0x3F) * 256 + buffer[1]) / (double)(0x4000);

                // The sign is applied last, to the whole magnitude, so this is sign-and-magnitude
                // rather than two's complement; BigEndianWriter.WriteF2Dot14 writes the same
                // layout.
                if ((buffer[0] & 0x80) != 0)
                    v *= -1;

                return v;
            }
        }
    }
}
