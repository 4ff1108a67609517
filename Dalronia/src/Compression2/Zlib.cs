// Written from its caller (PDF FlateFilter): a stream that writes zlib data (RFC 1950: header,
// deflate data from System.IO.Compression, Adler-32), as PDF's FlateDecode filter reads it.
using System;
using System.IO;
using System.IO.Compression;

namespace Dalronia.Compression2
{
    /// <summary>How data is deflated: a level from 0 (stored) to 9 (best), and whether the zlib wrapper is left off.</summary>
    internal class CompressionSettings
    {
        public CompressionSettings(int level, bool raw)
        {
            Level = level;
            Raw = raw;
        }

        public int Level { get; }
        public bool Raw { get; }
    }

    internal static class Zlib
    {
        /// <summary>
        /// Writes a two-byte header, then the deflate data, then the Adler-32 of the uncompressed
        /// bytes. With Raw set, only the deflate data is written.
        /// </summary>
        internal class FlateEncodeStream : Stream
        {
            private readonly Stream output;
            private readonly CompressionSettings settings;
            private DeflateStream deflate;
            private uint adlerA = 1, adlerB;
            private bool closed;

            public FlateEncodeStream(Stream output, CompressionSettings settings)
            {
                this.output = output;
                this.settings = settings;
                OwnsStream = true;
            }

            /// <summary>Whether closing this stream also closes the one beneath.</summary>
            public bool OwnsStream { get; set; }

            public override void Write(byte[] buffer, int offset, int count)
            {
                // The header and the deflater are made on the first write, so the header always
                // comes before any deflate output.
                if (deflate == null)
                {
                    if (!settings.Raw)
                    {
                        output.WriteByte(0x78);
                        // The second byte is chosen so that the two header bytes, read as a
                        // big-endian number, are a multiple of 31, which zlib readers check. For
                        // example, 0x789C is 30876 = 31 × 996.
                        output.WriteByte(settings.Level == 0 ? (byte)0x01 : settings.Level < 6 ? (byte)0x5E : (byte)0x9C);
                    }
                    // Levels map as 0 to NoCompression, 1 to 5 to Fastest, and 6 and up to
                    // Optimal, matching the level hint in the header byte.
                    System.IO.Compression.CompressionLevel level = settings.Level == 0 ? System.IO.Compression.CompressionLevel.NoCompression : settings.Level < 6 ? System.IO.Compression.CompressionLevel.Fastest : System.IO.Compression.CompressionLevel.Optimal;
                    // leaveOpen is true, so disposing the deflater leaves output open for the
                    // Adler-32 trailer.
                    deflate = new DeflateStream(output, level, true);
                }
                for (int i = offset; i < offset + count; i++)
                {
                    // Both sums are reduced on every byte, so they stay below 65521 and never
                    // overflow.
                    adlerA = (adlerA + buffer[i]) % 65521;
                    adlerB = (adlerB + adlerA) % 65521;
                }
                deflate.Write(buffer, offset, count);
            }

            public override void Close()
            {
                if (!closed)
                {
                    closed = true;
                    // Closing without any write still emits a header and an empty deflate stream,
                    // so the output is a complete zlib stream.
                    if (deflate == null)
                        Write(new byte[0], 0, 0);
                    // Disposing the deflater writes its final block, which has to come before the
                    // trailer.
                    deflate.Dispose();
                    if (!settings.Raw)
                    {
                        // The checksum is written big-endian. Empty input leaves A at 1 and B at
                        // 0, giving the bytes 00 00 00 01.
                        uint adler = (adlerB << 16) | adlerA;
                        output.WriteByte((byte)(adler >> 24));
                        output.WriteByte((byte)(adler >> 16));
                        output.WriteByte((byte)(adler >> 8));
                        output.WriteByte((byte)adler);
                    }
                    if (OwnsStream)
                        output.Close();
                }
                base.Close();
            }

            public override void Flush()
            {
                output.Flush();
            }

            public override bool CanRead { get { return false; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return true; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position
            {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }
            public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
        }
    }
}
