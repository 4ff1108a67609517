using System;
using System.IO;

namespace Dalronia.PDF
{
    /// <summary>
    /// Enables stream writing and allows writing of unknown length data at the start of the stream. Deferred data is saved in memory until Close
    /// or CommitDeferred is called.
    /// </summary>
    internal class OutputStream : Stream
    {
        /// <summary>
        /// Bytes reach output only through Flush and CommitDeferred; only bytes flushed while not
        /// deferring are hashed by the signature.
        /// </summary>
        private readonly Stream output;
        private readonly MemoryStream deferred;
        private bool deferring;
        private readonly byte[] writeBuffer;
        private int bufferedCount;
        private readonly PdfSignature signature;
        /// <param name="output">Output stream</param>
        /// <param name="bufferSize">Size of the buffer in bytes.</param>
        /// <param name="signature">Signature that hashes the data written to the output, or null.</param>
        public OutputStream(Stream output, long bufferSize, PdfSignature signature)
        {
            this.signature = signature;
            this.output = output;
            // Write and WriteByte need at least one free byte after a flush, so bufferSize must be
            // positive.
            writeBuffer = new byte[bufferSize];
            deferred = new MemoryStream();
        }

        /// <summary>
        /// Gets the current length of the streamed data
        /// </summary>
        public override long Length
        {
            // Bytes still held in writeBuffer are counted, so the length includes data not yet
            // handed to either stream.
            get { return output.Length + deferred.Length + bufferedCount; }
        }

        /// <summary>
        /// Gets the current position within the stream. Setting it is not supported.
        /// </summary>
        public override long Position
        {
            // Buffered bytes are included so that an offset taken now matches where those bytes
            // land once they are flushed.
            get { return output.Position + deferred.Position + bufferedCount; }
            set { throw new NotSupportedException(); }
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (deferring)
            {
                return deferred.Read(buffer, offset, count);
            }
            return output.Read(buffer, offset, count);
        }

        public override bool CanRead
        {
            get
            {
                if (deferring)
                {
                    return deferred.CanRead;
                }
                return output.CanRead;
            }
        }

        public override bool CanSeek
        {
            get
            {
                if (deferring)
                {
                    return deferred.CanSeek;
                }
                return output.CanSeek;
            }
        }

        public override bool CanWrite
        {
            get
            {
                if (deferring)
                {
                    return deferred.CanWrite;
                }
                return output.CanWrite;
            }
        }

        public override void Flush()
        {
            // Deferred bytes go to memory and are not hashed here. The hash only covers bytes sent
            // directly to output.
            if (deferring)
            {
                deferred.Write(writeBuffer, 0, bufferedCount);
            }
            else
            {
                output.Write(writeBuffer, 0, bufferedCount);
                if (signature != null)
                    signature.HashData(writeBuffer, 0, bufferedCount);
            }
            bufferedCount = 0;
        }

        /// <summary>
        /// Sets the position within the current stream.
        /// </summary>
        /// <param name="offset">A byte offset relative to the origin parameter.</param>
        /// <param name="origin">A value of type System.IO.SeekOrigin indicating the reference point 
        /// used to obtain the new position.</param>
        /// <returns>The new position within the current stream.</returns>
        public override long Seek(long offset, SeekOrigin origin)
        {
            // Pending bytes are flushed first so they land at the old position, not at the one
            // being sought.
            Flush();
            switch (origin)
            {
                case SeekOrigin.Begin:
                    // Offsets at or past the end of output map into the deferred memory. For
                    // example, with 100 bytes in output, offset 130 seeks deferred to 30.
                    if (offset >= output.Length)
                    {
                        deferring = true;
                        return deferred.Seek(offset - output.Length, origin);
                    }
                    deferring = false;
                    return output.Seek(offset, origin);

                case SeekOrigin.Current:
                    if (deferring)
                    {
                        // Moving back further than the start of deferred leaves deferred mode. The
                        // remaining distance is applied to output.
                        if (-offset > deferred.Position)
                        {
                            deferring = false;
                            return output.Seek(offset + deferred.Position, origin);
                        }
                        return deferred.Seek(offset, origin);
                    }
                    // The part of the move past the end of output goes into deferred. For example,
                    // with length 100, position 90 and offset 15, deferred moves by 15 - 100 + 90
                    // = 5.
                    if (offset >= output.Length - output.Position)
                    {
                        deferring = true;
                        return deferred.Seek(offset - output.Length + output.Position, origin);
                    }
                    return output.Seek(offset, origin);
                case SeekOrigin.End:
                    // Offsets from the end are measured against the deferred content, which
                    // follows output.
                    if (-offset > deferred.Length)
                    {
                        deferring = false;
                        return output.Seek(offset + deferred.Length, origin);
                    }
                    deferring = true;
                    return deferred.Seek(offset, origin);
                default:
                    throw new ArgumentOutOfRangeException("origin");
            }
        }

        /// <summary>
        /// Writes a block of bytes to the current stream using data read from buffer.
        /// </summary>
        /// <param name="buffer">The buffer to copy the data from.</param>
        /// <param name="offset">The byte offset in <paramref name="buffer"/> at which to begin copying bytes to the current stream.</param>
        /// <param name="count">The number of bytes to be written to the current stream.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                // c is the free room in writeBuffer. When it reaches 0 the buffer is flushed and
                // the loop retries.
                var c = Math.Min(writeBuffer.Length - bufferedCount, count);
                if (c > 0)
                {
                    Buffer.BlockCopy(buffer, offset, writeBuffer, bufferedCount, c);
                    bufferedCount += c;
                    offset += c;
                    count -= c;
                }
                else
                {
                    Flush();
                }
            }
        }

        /// <summary>       
        /// Writes a byte to the current position in the stream and advances the position within the stream by one byte.
        /// </summary>
        public override void WriteByte(byte value)
        {
            if (bufferedCount == writeBuffer.Length)
            {
                Flush();
            }
            writeBuffer[bufferedCount++] = value;
        }

        /// <summary>
        /// Switches to the deferred mode: the content written from now on is kept in memory
        /// until CommitDeferred or Close is called.
        /// </summary>
        public void StartDeferring()
        {
            // Bytes written before this call are flushed to output so that only later bytes are
            // held in memory.
            Flush();
            deferring = true;
        }

        /// <summary>
        /// Copies the content kept in memory to the output stream and leaves the deferred mode.
        /// </summary>
        public void CommitDeferred()
        {
            Flush();
            // The copy starts from the beginning of the memory stream whatever its current
            // position. These bytes go straight to output without passing the signature hash.
            deferred.Seek(0, SeekOrigin.Begin);
            var buffer = new byte[1024];
            int read;
            while ((read = deferred.Read(buffer, 0, buffer.Length)) != 0)
            {
                output.Write(buffer, 0, read);
            }
            deferred.SetLength(0);
            deferring = false;
        }

        /// <summary>
        /// Flushes pending data, writes the signature if there is one, commits the deferred content
        /// and closes the memory buffer.
        /// </summary>
        public override void Close()
        {
            // Everything pending is flushed before the signature writes its contents through this
            // same stream. The deferred data is committed after that. output is flushed but not
            // closed here.
            Flush();
            deferred.Flush();
            output.Flush();
            if (signature != null && signature.HasSignature)
            {
                signature.WriteSignedContents(this);
            }
            if (deferring)
            {
                CommitDeferred();
            }
            deferred.Close();
        }
    }
}
