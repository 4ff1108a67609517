using System;
using System.IO;
using Dalronia.Text;

namespace Dalronia.IO {
    /// <summary> A subset of a stream. 
    /// An instance of the SubStream class provides random access to one subset/section of a larger
    /// stream.  The stream that was the basis for the sub-stream can not be accessed while in use
    /// by the instance.
    /// </summary>
    internal class SubStream : Stream {
        // The goal of this class is to provide random-access to a subset/section of a stream.
        //
        // N.B. SubStream is not thread-safe, if concurrent access is available you must provide
        // your own mutual exclusion.
        //
        // The underlying stream must support seeking, but we dont care what kind of seeking it is.
        // 
        // The SubStream class uses very little memory.  It maintains an array of bytes to
        // cache the access profile.
        byte[] buffer;
        int
         bufferStart, cacheCount, cachePosition, baseOffset, cacheOffset, length;
        Stream
         stream;

        internal SubStream(
        Stream stream) {
            this.stream = stream;
            }
            

        /// <summary>
        /// Creates a SubStream object. The sub-stream acts as substream of the 
        /// stream passed in. The valid range is passed in to the constructor
        /// because it maybe at an offset of the context stream.
        /// </summary>
        /// <param name="stream">The encapsulated or context stream.</param>
        /// <param name="offset">The offset into the context stream.</param>
        /// <param name="count">The max range into the context stream that is valid to this sub-stream.</param>
        /// <returns>The SubStream intance.</returns>
        public static SubStream
         Create(Stream stream,
         int offset,
         int count) {
            // FillCache and Position depend on absolute seeks into the source stream.
            if
             (!stream.CanSeek)
                throw
                 new InvalidOperationException(

                    "Stream must support seeking.");

            SubStream
             subStream = new SubStream(stream);

            MemoryStream
             memoryStream = stream
            as
            MemoryStream;
            if
             (memoryStream != null) {
                // A MemoryStream's own array is used as the cache, so no copy is made and the Read
                // path never refills it while the cache covers the range.
                subStream.buffer = memoryStream.GetBuffer();
                // cacheOffset -offset maps array index to sub-stream position: with offset 100,
                // array index 100 is position 0.
                subStream.cacheOffset = -offset;
                subStream.bufferStart = offset;
                // cacheCount is the array index just past the range: offset 100, count 50 gives
                // 150.
                subStream.cacheCount = count + offset;
                subStream.cachePosition = offset;
                subStream.length = count;
            } else {
                subStream.buffer = null;
                subStream.cacheOffset = 0;
                subStream.bufferStart = 0;
                // A negative count marks a cache not yet allocated; FillCache flips the sign and
                // allocates at most 4096 bytes on first use.
                subStream.cacheCount = -
                Math.Min(4096, count);
                subStream.cachePosition = 0;
                subStream.length = count;
            }
            subStream.baseOffset = offset;
            return
             subStream;
        }

        bool
         FillCache() {
            // Position within the sub-stream, as the value before the refill.
            int
             position = cacheOffset + cachePosition;
            // Are we at EOF?
            if
             (position >= length || position < 0) {
                return
                 false;
            }

            // Only the first fill allocates; later fills reuse the same array.
            if
             (buffer == null &&
             cacheCount < 0) {
                cacheCount =
                 -cacheCount;
                buffer = new
                 byte[
                cacheCount];
            }
            // Don't read too much past the end of the range.
            cacheOffset = Math.Min(position,
            length - buffer.Length);

            // Seek every time, since the source may have been moved by others between reads.
            stream.Seek(baseOffset + cacheOffset,
             SeekOrigin.Begin);
            // Don't ask for too much past the end of the range.
            cacheCount = stream.Read(buffer, 0, Math.Min(length -
            cacheOffset, buffer.Length));

            // The offset to our position within the cache.
            cachePosition = position - cacheOffset;
            return
             true;
        }

        // Writes the sub stream to the specified stream.
        public void
                 WriteTo(
            Stream stream) {
            // Only when the whole range sits in the cache can it be written in one call.
            if
             (buffer != null && length == cacheCount - bufferStart) {
                stream.Write(buffer, bufferStart, length);
            } else {
                // Position is reset to 0 and then advanced a cache at a time; the setter refills
                // when it leaves the cache.
                Position = 0;
                while
                 (Position < length) {
                    FillCache();
                    int chunk = cacheCount - cachePosition;
                    stream.Write(buffer, cachePosition, chunk);
                    Position +=
                     chunk;
                }
            }
        }

     
        public
        override
         bool
                 CanRead {
            get {
                return
                 true;
            }
        }

        
        public
        override
         bool
                 CanSeek {
            get {
                return
                 true;
            }
        }

        
        public
        override
         bool
                 CanWrite {
            get {
                return
                 false;
            }
        }
        

        public
        override
         void
                 Flush(

            ) {
        }

        
        public
        override
         long
                 Length {
            get {
                return
                 length;
            }
        }
        

        public
        override
         long
                 Position {
            get {
                // cachePosition is relative to the cache start, so adding cacheOffset gives the
                // sub-stream position.
                return
                 cachePosition + cacheOffset;
            }
            set {
                // value equal to length is allowed, to stand at end of stream.
                if
                 (value < 0 || value > length)
                    throw
                     new ArgumentOutOfRangeException("value");
                cachePosition = -cacheOffset + (
int
 )value;
                // Refill only when the new position falls outside the bytes now cached.
                if
                 (cachePosition < 0 || cachePosition >= cacheCount)
                    FillCache();
            }
        }
        
        
        
        
             /// <summary>
             /// Returns fewer than count bytes only when the range runs out, and 0 at end of range.
             /// </summary>
             public
        override
         int
                 Read(
            byte[]
             buffer,
             int
             offset,
             int
             count) {

            // If we don't have any data, grab some.
            if
             (cachePosition < 0 || cachePosition >= cacheCount) {
                // If this is still false there is no more data to be read.
                if
                 (!
                FillCache())
                    
                     return
                     0;
            }
            int
             total = 0;

            // If the read extends past the end of our cache, read 
            // from the cache until EOF, fetch the next cache and repeat.
            while
             (count > 0) {
                // Either read the rest of the data in the cache or the 
                // entire non-cached range, whichever is less.
                int
                 chunk = Math.Min(count,
                cacheCount - cachePosition);
                // this.buffer is the cache; the buffer parameter is the caller's destination.
                Buffer.BlockCopy(this.buffer,
                cachePosition, buffer, offset, chunk);
                offset += chunk;
                cachePosition += chunk;
                count -= chunk;
                total += chunk;

                // Now see if we have more to read and read from the 
                // stream if we have to.
                if
                 (count > 0) {
                    // A false FillCache means the range is exhausted, so the bytes copied so far
                    // are returned.
                    if
                     (!
                    FillCache())
                        return
                         total;
                }
            }
            return
             total;
        }

        
        public
        override
         long
                 Seek(
            long
             offset,
             SeekOrigin
             origin) {
            // Move the cache position.
            int
             previous = cachePosition;
            switch
             (origin) {
            case
             SeekOrigin.Begin:
                cachePosition =
                 (int)offset -
                cacheOffset; break;
            // Here offset is relative to the end: length 50 and offset -10 give position 40.
            case
             SeekOrigin.End:
                cachePosition =
                 length + (int)offset -
                cacheOffset; break;
            case
             SeekOrigin.Current:
            default
            :
                cachePosition +=
                 (int)offset;
                break;
            }
            // Don't let the user go outside the range of the cache.
            if
             (cachePosition < 0 || cachePosition > cacheCount) {
                // Going outside the cache refills at the new position; if that position is outside
                // the range, the old position is restored before throwing.
                if
                 (!
                FillCache() && cacheOffset + cachePosition != length) {
                     cachePosition
                     = previous;
                    throw
                     new ArgumentOutOfRangeException("offset");
                }
            }

            // Returns the new position within the sub-stream, not in the source stream.
            return
             cacheOffset + cachePosition;
        }
        
        
        
        
             public
        override
         void
                 SetLength(

             long
              value) {
            throw
             new InvalidOperationException(
                "SetLength is not supported by Dalronia.IO.SubStream.");
        }

             public
        override
         void
                 Write(byte[]
             buffer,
             int
             offset,
             int
             count) {
            throw
             new InvalidOperationException(

                    "Write is not supported by Dalronia.IO.SubStream.");
        }
    
        #region ReadByte Members

    
        /// <summary>
        /// Returns the byte as 0 to 255, or -1 at end of range.
        /// </summary>
        public
        override
         int
                 ReadByte(

            ) {
            // If we dont have any data, grab some.
            if
             (cachePosition < 0 || cachePosition >= cacheCount) {
                // If this is still false there is no more data to be read.
                if
                 (!
                FillCache())
                     return
                     -1;
            }
            int
             value = buffer[cachePosition];
            cachePosition++;
            return
             value;
        }

        #endregion
    }
}
