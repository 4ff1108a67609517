using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Session
{
    /// <summary>
    /// Class BinarySerializer.
    /// </summary>
    /// <threadsafety static="true" instance="false" />
    public static class BinarySerializer
    {
        /// <summary>
        ///     The logger instance.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(Serializer));

        #region Binary

        /// <summary>
        ///     Serializes the specified object into byte[].
        /// </summary>
        /// <param name="objectToSerialize">objectToSerialize.</param>
        /// <param name="binder">binder.</param>
        /// <returns>The serialized byte[].</returns>
        /// <exception cref="ArgumentNullException">If objectToSerialize is null.</exception>
        /// <exception cref="SerializationException">If object couldn't be serialized.</exception>
        public static byte[] SerializeBinary(object objectToSerialize, SerializationBinder binder)
        {
            if (objectToSerialize == null)
            {
                throw new ArgumentNullException("objectToSerialize");
            }

            using (var outStream = new MemoryStream())
            {
                var bf = new BinaryFormatter();
                if (binder != null)
                {
                    bf.Binder = binder;
                }
                bf.Serialize(outStream, objectToSerialize);
                return outStream.ToArray();
            }
        }

        /// <summary>
        ///     Serializes the specified object into byte[].
        /// </summary>
        /// <param name="objectToSerialize">objectToSerialize.</param>
        /// <returns>The serialized byte[].</returns>
        /// <exception cref="ArgumentNullException">If objectToSerialize is null.</exception>
        public static byte[] SerializeBinary(this object objectToSerialize)
        {
            return SerializeBinary(objectToSerialize, null);
        }

        /// <summary>
        ///     DeSerializes the specified stream to type T
        /// </summary>
        /// <param name="streamBytes">The stream containing serialized data.</param>
        /// <returns>Deserialized data.</returns>
        /// <exception cref="ArgumentNullException">If stream is null.</exception>
        /// <exception cref="SerializationException">If object couldn't be deserialized.</exception>
        /// <exception cref="InvalidCastException">If deserialized data could not be casted/converted into given type.</exception>
        public static T DeserializeBinary<T>(byte[] streamBytes, SerializationBinder binder)
        {
            if (streamBytes == null)
            {
                throw new ArgumentNullException("streamBytes");
            }

            using (var outStream = new MemoryStream(streamBytes))
            {
                var bf = new BinaryFormatter();
                if (binder != null)
                {
                    bf.Binder = binder;
                }
                return (T)bf.Deserialize(outStream);
            }
        }

        /// <summary>
        ///     DeSerializes the specified stream to type T
        /// </summary>
        /// <param name="streamBytes">The stream containing serialized data.</param>
        /// <returns>Deserialized data.</returns>
        /// <exception cref="ArgumentNullException">If stream is null.</exception>
        /// <exception cref="SerializationException">If object couldn't be deserialized.</exception>
        /// <exception cref="InvalidCastException">If deserialized data could not be casted/converted into given type.</exception>
        public static T DeserializeBinary<T>(this byte[] streamBytes)
        {
            return DeserializeBinary<T>(streamBytes, null);
        }

        #endregion
    }

}
