/*
 * Wraps a stream and runs every byte read or written through an RC4 keystream keyed at
 * construction, tracking its own position. Because the keystream only moves forward, seeking works
 * only forward and is done by reading and discarding bytes. Reset restarts the keystream from the
 * key without moving the inner stream. Reads and writes draw on one keystream, so mixing them on
 * one instance shifts both.
 */
namespace Dalronia.IO
{
    using System.IO;
    using System.Security.Cryptography;

    internal class TransformStream : Stream
    {
        protected Stream innerStream;

        protected long position;

        /// <summary>
        /// Shared scratch space for skipped bytes; its contents are never used.
        /// </summary>
        private static byte[] skipBuffer = new byte[4096];

        private byte[] key;

        private ICryptoTransform transform;

        public override bool CanRead
        {
            get
            {
                return innerStream.CanRead;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return innerStream.CanWrite;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return true;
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
                if (value < position)
                {
                    throw new System.Exception("Backwards seeking is not supported on Decoder Streams");
                }

                // Skipped bytes are read and decrypted in chunks of at most 4096 so the keystream
                // stays aligned with the data; end of stream before the target throws. Example:
                // moving from 0 to 10000 reads 4096, 4096 and 1808 bytes.
                long remaining = value - position;

                while (remaining > 0)
                {
                    int read = Read(skipBuffer, 0, (int)(remaining > 4096 ? 4096 : remaining));

                    if (read == 0)
                    {
                        throw new IOException("Seek out of range");
                    }

                    remaining -= read;
                }

                // Read already advanced position, so this leaves it equal to value.
                position = value;
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            long target = 0;

            switch (origin)
            {
                case SeekOrigin.Begin:
                    {
                        target = offset;

                        break;
                    }

                case SeekOrigin.Current:
                    {
                        target = position + offset;

                        break;
                    }

                case SeekOrigin.End:
                    {
                        throw new System.InvalidOperationException("Decoder streams don't support seeking from end since the stream length is unknown");
                    }

                default:
                    {
                        throw new System.ArgumentException("Unsupported seek origin");
                    }
            }

            if (target < position)
            {
                throw new System.Exception("Backwards seeking is not supported on Decoder Streams");
            }

            return Position = target;
        }

        public override long Length
        {
            get
            {
                return innerStream.Length;
            }
        }

        public override void Flush()
        {
            innerStream.Flush();
        }

        public override void SetLength(long Length)
        {
            innerStream.SetLength(Length);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // TransformFinalBlock returns a new array of count bytes, leaving the caller's buffer
            // untouched; writes do not advance position.
            innerStream.Write(transform.TransformFinalBlock(buffer, offset, count), 0, count);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = innerStream.Read(buffer, offset, count);

            // Decrypts in place only the bytes actually read.
            transform.TransformBlock(buffer, offset, read, buffer, offset);

            position += read;

            return read;
        }

        /// <summary>
        /// Neither innerStream nor position moves, so decrypting from the start again also needs
        /// the inner stream rewound by the caller.
        /// </summary>
        public void Reset()
        {
            transform = new Rc4Transform(key);
        }

        public TransformStream(Stream stream, byte[] key)
        {
            innerStream = stream;
            // Cloned so later changes to the caller's array cannot alter what Reset uses.
            this.key = (byte[])key.Clone();
            Reset();
        }

        public override void Close()
        {
            // Only flushes; the inner stream stays open.
            Flush();
        }
    }
}
