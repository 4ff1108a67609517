/*
 * Wraps a readable stream and keeps every byte pulled from it in a growing in-memory array, so
 * callers can seek backward anywhere within what has been read. Reads and position changes fetch
 * bytes from the wrapped stream on demand, up to the requested index. After StopBuffering, CanSeek
 * turns false: bytes already held are still served from the array, reads beyond them go straight
 * to the wrapped stream, and positions outside the array are refused.
 */
namespace Dalronia.IO
{
    using System;
    using System.IO;

    internal class BufferedSeekStream : Stream
    {
        private Stream stream;

        /// <summary>
        /// Number of bytes held; after each EnsureBuffered call it equals buffer.Length, and buffer
        /// stays null while this is 0.
        /// </summary>
        private long bufferedLength = 0;

        private byte[] buffer;

        private long position = 0;

        private bool buffering = true;

        public BufferedSeekStream(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Grows the array to cover indices 0..index, reading only the missing bytes; if the
        /// wrapped stream ends early the length shrinks to what actually arrived. Example: 10 bytes
        /// held and index 15 gives a 16-byte array with 10 copied and up to 6 read; if only 4
        /// arrive, bufferedLength becomes 14.
        /// </summary>
        private void EnsureBuffered(long index)
        {
            if (index < bufferedLength)
            {
                return;
            }

            if (bufferedLength == 0)
            {
                bufferedLength = index + 1;
                buffer = new byte[bufferedLength];
                bufferedLength = ReadFully(buffer, 0, (int)bufferedLength);
                Array.Resize(ref buffer, (int)bufferedLength);
            }
            else
            {
                bufferedLength = index + 1;

                byte[] enlarged = new byte[bufferedLength];

                Array.Copy(buffer, 0, enlarged, 0, buffer.Length);

                bufferedLength = buffer.Length + ReadFully(enlarged, buffer.Length, (int)bufferedLength - buffer.Length);
                Array.Resize(ref enlarged, (int)bufferedLength);
                buffer = enlarged;
            }
        }

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than asked; it stops at the first
        /// result of zero or less, so the total falls short of count only at end of stream.
        /// </summary>
        private int ReadFully(byte[] target, int offset, int count)
        {
            int total = 0;

            while (total < count)
            {
                int read = stream.Read(target, offset + total, count - total);

                if (read <= 0)
                {
                    break;
                }

                total += read;
            }

            return total;
        }

        /// <summary>
        /// The array is kept, not released, so later reads below bufferedLength are still served
        /// from it.
        /// </summary>
        public void StopBuffering()
        {
            buffering = false;
        }

        public Stream BaseStream
        {
            get
            {
                return stream;
            }
        }

        public override void Close()
        {
            stream.Close();
        }

        public override int ReadByte()
        {
            // position advances before the read and is rolled back at end of stream, so a read
            // that finds no byte leaves Position unchanged.
            position++;

            if (buffering)
            {
                EnsureBuffered(position - 1);

                if (position - 1 >= bufferedLength)
                {
                    position--;
                    return -1;
                }

                return buffer[position - 1];
            }
            else
            {
                if (position - 1 < bufferedLength)
                {
                    return buffer[position - 1];
                }
                else
                {
                    // The wrapped stream sits just after the last buffered byte, so direct reads
                    // carry on from there.
                    return stream.ReadByte();
                }
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return buffering;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override void Flush()
        {
            stream.Flush();
        }

        public override long Length
        {
            get
            {
                return stream.Length;
            }
        }

        public override long Position
        {
            get
            {
                return position;
            }

            set
            {
                // While buffering, setting Position reads ahead up to that index; a target past
                // end of stream is accepted, but reads from it then return nothing. After
                // stopping, only positions inside the array are allowed.
                if (buffering)
                {
                    EnsureBuffered(value);
                }
                else if (value >= bufferedLength)
                {
                    throw new Exception("Buffering is stopped");
                }

                position = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            long lastIndex = position + count - 1;

            count = (int)(lastIndex - position + 1);

            if (buffering)
            {
                EnsureBuffered(lastIndex);
                // Clamps to the bytes actually held and never below zero. Example: position 8,
                // count 10 and a 12-byte stream copy 4 bytes.
                count = (int)Math.Max(Math.Min(count, bufferedLength - position), 0);
                if (count > 0)
                {
                    Array.Copy(this.buffer, position, buffer, offset, count);
                }
            }
            else
            {
                // Serves the part still held in the array first, then asks the wrapped stream for
                // the rest.
                int buffered = (int)Math.Min(Math.Max(bufferedLength - position, 0), count);

                if (buffered != 0)
                {
                    Array.Copy(this.buffer, position, buffer, offset, buffered);
                }

                int read = stream.Read(buffer, offset + buffered, count - buffered);

                position += read + buffered;

                return read + buffered;
            }

            position += count;

            return count;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            long origin0 = 0;

            switch (origin)
            {
                case SeekOrigin.Current:
                    {
                        origin0 = position;

                        break;
                    }

                case SeekOrigin.End:
                    {
                        origin0 = stream.Length;

                        break;
                    }
            }

            // Begin keeps origin0 at 0. The target is capped at the wrapped stream's length and
            // assigned through Position, so the buffering rules apply; Seek(-4, End) on a 100-byte
            // stream lands at 96.
            return Position = Math.Min(origin0 + offset, stream.Length);
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}
