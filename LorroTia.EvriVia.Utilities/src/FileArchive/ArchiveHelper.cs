/*
 * Converts between strings, byte arrays, streams and serialized objects for archive entry content.
 * Text becomes bytes and back through a caller-given encoding, with Constants.DefaultEncoding as
 * the fallback, so both directions must use the same encoding for text to round-trip. An object
 * goes through Serializer into a string and then through the string conversion, and
 * ConvertToObject walks that path backwards. Serializer failures are logged and rethrown
 * unchanged.
 */
using System;
using System.IO;
using System.Text;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.EvriVia.Logging;

namespace LorroTia.EvriVia.Utilities.FileArchive
{
    public static class ArchiveHelper
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ArchiveHelper));

        public static byte[] ConvertToByteArray(this string str, Encoding encoding = null)
        {
            // A null encoding falls back to the shared default, which ConvertToString also uses,
            // so bytes produced here decode back to the same text.
            if (encoding == null)
            {
                encoding = Constants.DefaultEncoding;
            }

            return encoding.GetBytes(str);
        }

        public static string ConvertToString(this byte[] arr, Encoding encoding = null)
        {
            if (encoding == null)
            {
                encoding = Constants.DefaultEncoding;
            }

            return encoding.GetString(arr);
        }

        public static Stream ConvertToMemoryStream(this byte[] value)
        {
            return new MemoryStream(value);
        }

        public static byte[] ConvertToByteArray(this Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // A seekable stream is read from its start and then returned to its old position. A
            // non-seekable one is read from its current point and left at its end.
            long originalPosition = 0;

            if (stream.CanSeek)
            {
                originalPosition = stream.Position;
                stream.Position = 0;
            }

            try
            {
                var readBuffer = new byte[4096];
                var totalBytesRead = 0;

                int bytesRead;

                // Reads into the unused tail of the buffer until Read returns 0. For a 5000-byte
                // stream, the first 4096 bytes fill the buffer, the probe below finds byte 4097,
                // and the buffer grows to 8192. Later reads bring the total to 5000.
                while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
                {
                    totalBytesRead += bytesRead;

                    if (totalBytesRead == readBuffer.Length)
                    {
                        // A full buffer is probed with one extra byte. If the stream is at its
                        // end, the next Read asks for 0 bytes, returns 0 and ends the loop without
                        // growing the buffer.
                        var nextByte = stream.ReadByte();

                        if (nextByte != -1)
                        {
                            var doubledBuffer = new byte[readBuffer.Length * 2];

                            Buffer.BlockCopy(readBuffer, 0, doubledBuffer, 0, readBuffer.Length);
                            Buffer.SetByte(doubledBuffer, totalBytesRead, (byte)nextByte);

                            readBuffer = doubledBuffer;
                            totalBytesRead++;
                        }
                    }
                }

                var buffer = readBuffer;

                // Trims the oversized buffer to the bytes actually read. An empty stream gives an
                // empty array.
                if (readBuffer.Length != totalBytesRead)
                {
                    buffer = new byte[totalBytesRead];
                    Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
                }

                return buffer;
            }
            finally
            {
                if (stream.CanSeek)
                {
                    stream.Position = originalPosition;
                }
            }
        }

        public static byte[] ConvertToByteArray(object value)
        {
            string serialized;
            try
            {
                serialized = Serializer.Serialize(value);
            }
            catch (Exception e)
            {
                Logger.Error("Entry cannot be serialized", e);
                throw;
            }

            // This call binds to the string overload, because string is more specific than object,
            // so the serialized text is encoded with the default encoding.
            return ConvertToByteArray(serialized);
        }

        public static T ConvertToObject<T>(byte[] value)
        {
            var serialized = ConvertToString(value);
            try
            {
                return Serializer.Deserialize<T>(serialized);
            }
            catch (Exception e)
            {
                Logger.Error("Entry cannot be deserialized", e);
                throw;
            }
        }
    }
}
