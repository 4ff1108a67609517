/*
 * Converts objects to and from byte arrays with BinaryFormatter over an in-memory stream. Each
 * direction has an overload taking a SerializationBinder, which is set on the formatter only when
 * not null; the shorter overloads pass null. Null input throws ArgumentNullException before any
 * stream is created.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin
{
    public static class BinarySerializer
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(Serializer));

        public static byte[] SerializeBinary(object objectToSerialize, SerializationBinder binder)
        {
            if (objectToSerialize == null)
            {
                throw new ArgumentNullException(nameof(objectToSerialize));
            }

            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();

                if (binder != null)
                {
                    binaryFormatter.Binder = binder;
                }

                binaryFormatter.Serialize(stream, objectToSerialize);
                // ToArray returns only the bytes written, not the stream's whole buffer capacity.
                return stream.ToArray();
            }
        }

        public static byte[] SerializeBinary(object objectToSerialize)
        {
            return SerializeBinary(objectToSerialize, null);
        }

        public static T DeserializeBinary<T>(byte[] streamBytes, SerializationBinder binder)
        {
            if (streamBytes == null)
            {
                throw new ArgumentNullException(nameof(streamBytes));
            }

            using (MemoryStream stream = new MemoryStream(streamBytes))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();

                if (binder != null)
                {
                    binaryFormatter.Binder = binder;
                }

                // The cast throws InvalidCastException when the root of the stored graph is not a
                // T.
                return (T)binaryFormatter.Deserialize(stream);
            }
        }

        public static T DeserializeBinary<T>(byte[] streamBytes)
        {
            return DeserializeBinary<T>(streamBytes, null);
        }
    }
}
