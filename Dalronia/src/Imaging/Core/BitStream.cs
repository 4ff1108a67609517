/*
 * Reads and writes single bits over a MemoryStream, most significant bit of each byte first. The
 * bit position is the byte position times 8 plus bitOffset; when a read or write stops partway
 * through a byte, the stream is moved back onto that byte so it always points at the byte holding
 * the next bit. Writes append bytes as needed and record the highest bit position reached in size.
 */
namespace Imaging.Core
{
    using System;
    using System.IO;

    internal class BitStream : IDisposable
    {
        private const int BitsPerByte = 8;
        private bool disposed = false;
        private Stream stream;
        /// <summary>
        /// Bit index 0..7 within the current byte, counted from the most significant bit.
        /// </summary>
        private int bitOffset;
        /// <summary>
        /// Length in bits: the full buffer for the byte-array constructor, otherwise the highest
        /// bit position written so far.
        /// </summary>
        private int size;

        public BitStream()
        {
            stream = new MemoryStream();
        }

        public BitStream(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            stream = new MemoryStream(buffer);
            size = GetBitLength();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing && stream != null)
                {
                    stream.Dispose();
                }

                stream = null;

                disposed = true;
            }
        }

        public int Size()
        {
            return size;
        }

        public Stream BaseStream
        {
            get
            {
                return stream;
            }
        }

        public virtual int Read(int bitCount)
        {
            // The bound is the stream's whole byte length in bits, not size.
            if (GetBitPosition() + bitCount > GetBitLength())
            {
                throw new ArgumentOutOfRangeException("bitCount");
            }

            return ReadBits(bitCount);
        }

        public int Write(int value, int bitCount)
        {
            if (bitCount == 0)
            {
                return 0;
            }

            if (bitCount > 32)
            {
                throw new ArgumentOutOfRangeException("bitCount");
            }

            for (int i = 0; i < bitCount; i++)
            {
                // Picks bit (bitCount - 1 - i) of value, most significant first; value 5 with
                // bitCount 3 writes 1, 0, 1.
                byte bit = (byte)(((uint)value << (32 - (bitCount - i))) >> 31);

                // WriteBit returns true on every path, so the loop runs all bitCount steps.
                if (!WriteBit(bit))
                {
                    return i;
                }
            }

            return bitCount;
        }

        public void Seek(int position, System.IO.SeekOrigin origin)
        {
            switch (origin)
            {
                case System.IO.SeekOrigin.Begin:
                    {
                        SeekAbsolute(position);

                        break;
                    }

                case System.IO.SeekOrigin.Current:
                    {
                        SeekRelative(position);

                        break;
                    }

                case System.IO.SeekOrigin.End:
                    {
                        // End counts from size, so a negative position steps back from the last
                        // written bit.
                        SeekAbsolute(Size() + position);

                        break;
                    }
            }
        }

        public int GetBitPosition()
        {
            return (int)stream.Position * 8 + bitOffset;
        }

        private int GetBitLength()
        {
            return (int)stream.Length * 8;
        }

        private int ReadBits(int bitsCount)
        {
            if (bitsCount < 0 || bitsCount > 32)
            {
                throw new ArgumentOutOfRangeException("bitsCount");
            }

            if (bitsCount == 0)
            {
                return 0;
            }

            int bitsRead = 0;
            int result = 0;

            byte[] single = new byte[1];

            // Reads whole bytes big-endian until the bits past bitOffset cover bitsCount. Example:
            // bitOffset 3 and bitsCount 7 read two bytes; the new bitOffset is 2, shifting right
            // by 6 leaves 10 bits, the mask keeps the low 7, and the stream steps back onto the
            // second byte.
            for (; bitsRead == 0 || bitsRead - bitOffset < bitsCount; bitsRead += 8)
            {
                stream.Read(single, 0, 1);

                result <<= 8;
                result += single[0];
            }

            bitOffset = (bitOffset + bitsCount) % 8;

            if (bitOffset != 0)
            {
                result >>= (8 - bitOffset);
                stream.Seek(-1, SeekOrigin.Current);
            }

            // At 32 no mask is applied, since in C# 1 << 32 on an int equals 1.
            if (bitsCount < 32)
            {
                int mask = (1 << bitsCount) - 1;

                result &= mask;
            }

            return result;
        }

        private bool WriteBit(byte bit)
        {
            // At end of stream a new byte is appended with the bit in its top position, and the
            // stream steps back onto it.
            if (stream.Position == stream.Length)
            {
                byte[] newByte = new byte[] { (byte)(bit << 7) };

                stream.Write(newByte, 0, 1);
                stream.Seek(-1, SeekOrigin.Current);
            }
            else
            {
                byte[] current = new byte[1];

                stream.Read(current, 0, 1);
                stream.Seek(-1, SeekOrigin.Current);

                // The bit is merged with OR at shift 7 - bitOffset, so a bit that is already 1
                // stays 1 whatever is written.
                int shift = (8 - bitOffset - 1) % 8;
                byte mask = (byte)(bit << shift);

                current[0] |= mask;

                stream.Write(current, 0, 1);
                stream.Seek(-1, SeekOrigin.Current);
            }

            // Advancing one bit goes through SeekRelative, whose bound check passes because the
            // byte now exists.
            Seek(1, SeekOrigin.Current);

            int position = GetBitPosition();
            if (position > size)
            {
                size = position;
            }

            return true;
        }

        private void SeekAbsolute(int position)
        {
            if (position < 0)
            {
                throw new ArgumentOutOfRangeException("pos");
            }

            // Splits into byte and bit: position 13 gives byte 1, bit 5. Unlike SeekRelative there
            // is no upper bound check.
            int byteIndex = position / 8;

            stream.Seek(byteIndex, System.IO.SeekOrigin.Begin);
            int bitIndex = position - byteIndex * 8;
            bitOffset = bitIndex;
        }

        private void SeekRelative(int position)
        {
            int target = GetBitPosition() + position;

            if (target < 0 || target > GetBitLength())
            {
                throw new ArgumentOutOfRangeException("pos");
            }

            SeekAbsolute(target);
        }
    }
}
