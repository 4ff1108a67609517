namespace LorroTia.EvriVia.UtilitiesStandard.Serialization {
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Equality by comparing XmlSerializer output, so only members that XmlSerializer writes take
    /// part.
    /// </summary>
    public static class SerializeComparer {
        /// <summary>
        /// Compares two objects by serializing them and returning if either
        /// not equal, this only works for Serializable objects
        /// </summary>
        /// <typeparam name="T"> type of both instances </typeparam>
        /// <param name="reference"> </param>
        /// <param name="objectToCompare"> </param>
        /// <returns> </returns>
        public static bool Equals<T>(T reference, T objectToCompare) where T : class {
            // check for null arguments

            if (reference == null) {
                throw new ArgumentNullException(nameof(reference));
            }

            if (objectToCompare == null) {
                throw new ArgumentNullException(nameof(objectToCompare));
            }

            // check to see if the class is serializable
            if (!typeof(T).IsSerializable) {
                // Checks the [Serializable] flag of the static type T, not the runtime type of
                // either argument.
                throw new InvalidOperationException();
            }

            // Both sides are serialized as T, so a derived runtime type must be known to
            // XmlSerializer for T or serialization throws.
            string first = SerializeObject(reference);
            string second = SerializeObject(objectToCompare);

            // Ordinal comparison: output must match exactly, including member order and
            // whitespace.
            return string.CompareOrdinal(first, second) == 0;
        }

        /// <summary>
        /// Serializes an object and returns the result as a string
        /// </summary>
        /// <param name="objectToSerialize"> object to serialize </param>
        /// <returns> a serialized xml for the object </returns>
        private static string SerializeObject<T>(T objectToSerialize) {
            StringBuilder stringBuilder = new StringBuilder();

            // Settings are the same for both sides, so the declared encoding in the header does
            // not affect the result.
            XmlWriterSettings xmlSettings = new XmlWriterSettings {
                                                                      Encoding = Constants.DefaultEncoding,
                                                                      Indent = true
                                                                  };

            using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, xmlSettings)) {
                XmlSerializer serializer = new XmlSerializer(typeof(T));

                serializer.Serialize(xmlWriter, objectToSerialize);
            }

            return stringBuilder.ToString();
        }
    }
}
