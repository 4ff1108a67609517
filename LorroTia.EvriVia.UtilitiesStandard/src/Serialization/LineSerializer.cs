/*
 * Converts objects of one type to and from JSON text with a DataContractJsonSerializer that is
 * built once per instance and used in both directions. Serializing writes into an in-memory
 * stream, rewinds it and reads the bytes back as UTF-8 text. Deserializing encodes the text as
 * UTF-8 bytes and reads the object from them. Failures in either direction are logged and then
 * rethrown.
 */
namespace LorroTia.EvriVia.UtilitiesStandard.Serialization {
    using System;
    using System.IO;
    using System.Runtime.Serialization.Json;
    using System.Text;

    using LorroTia.EvriVia.Logging;

    public class LineSerializer<T> {
        private readonly DataContractJsonSerializer serializer;

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(LineSerializer<T>));

        public LineSerializer() {
            this.serializer = new DataContractJsonSerializer(typeof(T));
        }

        public string LineSerialize(T objectToSerialize) {
            // A null input returns an empty string instead of JSON text and skips the serializer.
            if (objectToSerialize == null) {
                return string.Empty;
            }

            try {
                string result;

                using (MemoryStream stream = new MemoryStream()) {
                    this.serializer.WriteObject(stream, objectToSerialize);
                    // The stream is rewound after writing; otherwise the reader would start at the
                    // end and return an empty string.
                    stream.Position = 0;
                    using (StreamReader readerStream = new StreamReader(stream, Encoding.UTF8)) {
                        result = readerStream.ReadToEnd();
                    }
                }
                return result;
            } catch (Exception exception) {
                Logger.Error("cannot serialize", exception);
                // A bare throw keeps the original exception and stack trace for the caller after
                // logging.
                throw;
            }
        }

        public T LineDeSerialize(string serializeToObject) {
            try {
                using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(serializeToObject))) {
                    return (T)this.serializer.ReadObject(stream);
                }
            } catch (Exception exception) {
                Logger.Error("cannot deserialize", exception);
                throw;
            }
        }
    }
}
