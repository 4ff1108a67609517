/*
 * Encodes integers and fixed-point numbers as big-endian bytes onto a stream, mirroring the
 * layouts BigEndianReader decodes. Each signed integer writer has two branches. For negative
 * values, it lowers C#'s truncating quotient by one at each byte so that every byte equals the
 * two's-complement byte. For non-negative values, it uses plain division and modulo. Write copies
 * a whole source stream after rewinding it.
 */
using System;
using System.IO;

namespace Dalronia.Fonts {
    internal class BigEndianWriter {
        /// <summary>
        /// 2 signed bits
        /// 14 fractional bits
        /// </summary>
        public static void WriteF2Dot14(Stream stream, double value) {
            byte[] b = new byte[2] { 0, 0 };

            // The sign goes to bit 7 and the rest is encoded from the absolute value. For -1.5,
            // this step sets 0x80, the next sets 0x40, and 0.5 * 0x4000 = 0x2000 puts 0x20 in the
            // high byte, so the bytes are E0 00.
            if (value < 0) {
                b[0] |= 0x80;
                value = Math.Abs(value);
            }
            if (value >= 1) {
                b[0] |= 0x40;
                value--;
            }

            // The truncating cast drops any fraction finer than 1/0x4000; the high 6 bits of v
            // join the flags in the first byte and the low 8 bits form the second.
            int v = (int)(value * 0x4000);
            b[0] |= (byte)(v / 0x0100);
            b[1] = (byte)(v % 0x0100);

            stream.Write(b, 0, 2);
        }

        public static void WriteInt8(Stream stream, int value) {
            stream.WriteByte((byte)value);
        }

        /// <summary>
        /// 16 integer bits (signed)
        /// 16 fractional bits
        /// </summary>
        public static void WriteFixed(Stream stream, double value) {
            // Floor keeps the fraction positive: -1.25 is written as whole part -2 and fraction
            // 0.75, scaled by 40960, the same constant the byte-array ReadFixed overloads divide
            // by.
            WriteInt16(stream, (int)Math.Floor(value));
            WriteUInt16(stream, (uint)((value - Math.Floor(value)) * 40960));
        }

        public static void WriteInt16(Stream stream, int value) {
            if (value < 0) {
                // Integer division truncates toward zero, so for a negative value that is not a
                // multiple of 256 the quotient is one too high and is lowered by one: -2 gives 0 -
                // 1, which casts to byte 0xFF.
                if (value % 0x100 != 0) {
                    stream.WriteByte((byte)((value / 0x100) - 1));
                } else {
                    stream.WriteByte((byte)(value / 0x100));
                }
            } else {
                stream.WriteByte((byte)(value / 0x100));
            }
            // The remainder left after the truncated quotient is still negative and casts to the
            // right low byte: -2 gives 0xFE, so -2 is written FF FE, and -256 is written FF 00.
            stream.WriteByte((byte)(value - (value / 0x100) * 0x100));
        }

        public static void WriteInt32(Stream stream, int value) {
            if (value < 0) {
                // This applies the WriteInt16 correction at each byte. After each byte the
                // truncated quotient is removed, so the next step sees the negative remainder, and
                // -2 comes out as FF FF FF FE.
                if (value % 0x1000000 != 0) {
                    stream.WriteByte((byte)((value / 0x1000000) - 1));
                } else {
                    stream.WriteByte((byte)(value / 0x1000000));
                }
                value -= (value / 0x1000000) * 0x1000000;

                if (value % 0x10000 != 0) {
                    stream.WriteByte((byte)((value / 0x10000) - 1));
                } else {
                    stream.WriteByte((byte)(value / 0x10000));
                }
                value -= (value / 0x10000) * 0x10000;

                if (value % 0x100 != 0) {
                    stream.WriteByte((byte)((value / 0x100) - 1));
                } else {
                    stream.WriteByte((byte)(value / 0x100));
                }
                stream.WriteByte((byte)(value - (value / 0x100) * 0x100));
            } else {
                // Non-negative values are split by plain division and modulo, most significant
                // byte first: 0x01020304 gives 01 02 03 04.
                stream.WriteByte((byte)(value / 0x1000000));
                value %= 0x1000000;
                stream.WriteByte((byte)(value / 0x10000));
                value %= 0x10000;
                stream.WriteByte((byte)(value / 0x100));
                stream.WriteByte((byte)(value % 0x100));
            }
        }

        public static void WriteInt64(Stream stream, long value) {
            if (value < 0) {
                // The same per-byte correction runs over eight bytes, removing each truncated
                // quotient before the next, lower byte.
                if (value % 0x100000000000000 != 0) {
                    stream.WriteByte((byte)((value / 0x100000000000000) - 1));
                } else {
                    stream.WriteByte((byte)(value / 0x100000000000000));
                }
                value -= (value / 0x100000000000000) * 0x100000000000000;

                if (value % 0x1000000000000 != 0) {
                    stream.WriteByte((byte)((value / 0x1000000000000) - 1));
                } else {
                    stream.WriteByte((byte)(value / 0x1000000000000));
                }
                value -= (value / 0x1000000000000) * 0x1000000000000;

                if (value % 0x10000000000 != 0) {
                    stream.WriteByte((byte)((value / 0x10000000000) - 1));
                } else {
                    stream.WriteByte((byte)(value / 0x10000000000));
                }
                value -= (value / 0x10000000000) * 0x10000000000;

                if (value % 0x100000000 != 0) {
                    stream.WriteByte((byte)((value / 0x100000000) - 1));
                } else {
                    stream.WriteByte((byte)(value / 0x100000000));
                }
                value -= (value / 0x100000000) * 0x100000000;

                if (value % 0x1000000 != 0) {
                    stream.WriteByte((byte)((value / 0x1000000) - 1));
                } else {
                    stream.WriteByte((byte)(value / 0x1000000));
                }
                value -= (value / 0x1000000) * 0x1000000;

                if (value % 0x10000 != 0) {
                    stream.WriteByte((byte)((value / 0x10000) - 1));
                } else {
                    stream.WriteByte((byte)(value / 0x10000));
                }
                value -= (value / 0x10000) * 0x10000;

                if (value % 0x100 != 0) {
                    stream.WriteByte((byte)((value / 0x100) - 1));
                } else {
                    stream.WriteByte((byte)(value / 0x100));
                }
                stream.WriteByte((byte)(value - (value / 0x100) * 0x100));
            } else {
                stream.WriteByte((byte)(value / 0x100000000000000));
                value %= 0x100000000000000;
                stream.WriteByte((byte)(value / 0x1000000000000));
                value %= 0x1000000000000;
                stream.WriteByte((byte)(value / 0x10000000000));
                value %= 0x10000000000;
                stream.WriteByte((byte)(value / 0x100000000));
                value %= 0x100000000;
                stream.WriteByte((byte)(value / 0x1000000));
                value %= 0x1000000;
                stream.WriteByte((byte)(value / 0x10000));
                value %= 0x10000;
                stream.WriteByte((byte)(value / 0x100));
                stream.WriteByte((byte)(value % 0x100));
            }
        }

        public static void WriteUInt16(Stream stream, uint value) {
            // The high byte is written before the low byte: 0x1234 gives 12 34.
            stream.WriteByte((byte)(value / 0x100));
            stream.WriteByte((byte)(value % 0x100));
        }

        public static void WriteUInt32(Stream stream, uint value) {
            byte[] b = new byte[4];
            // Bytes are collected least significant first; the loop below writes them in reverse,
            // giving big-endian order.
            for (int i = 0; i < 4; i++) {
                b[i] = (byte)(value % 0x100);
                value /= 0x100;
            }
            for (int i = 3; i >= 0; i--) {
                stream.WriteByte(b[i]);
            }
        }

        public static void Write(Stream stream, Stream source) {
            byte[] buffer = new byte[10240];
            // Rewinding means the whole source is copied whatever its current position; the length
            // is read once, before copying starts.
            source.Position = 0;

            long length = source.Length;
            // The loop runs at least once; an empty source reads 0 bytes, writes nothing and
            // stops, because 0 is not greater than position 0.
            do {
                stream.Write(buffer, 0, source.Read(buffer, 0, 10240));
            } while (length > source.Position);
        }
    }
}
