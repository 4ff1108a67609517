namespace LorroTia.EvriVia.UtilitiesStandard.Serialization {
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    using LorroTia.EvriVia.Logging;
    using LorroTia.EvriVia.UtilitiesStandard.Exceptions;
    using LorroTia.EvriVia.UtilitiesStandard.Properties;

    /// <summary>
    /// XML serialization to and from strings, with a header that names UTF-8.
    /// </summary>
    public static class Serializer {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(Serializer));

        /// <summary>
        /// This function will serialize the object to a string using UTF8
        /// encoding
        /// </summary>
        /// <param name="objectToSerialize"> </param>
        /// <returns> </returns>
        public static string Serialize(object objectToSerialize) {
            if (objectToSerialize == null) {
                Logger.ErrorFormat(Resources.ExceptionTextPersistenceSerializeArgumentNull, "objectToSerialize");
                throw new SerializeArgumentNullException(
                                                          string.Format(
                                                                         CultureInfo.CurrentCulture,
                                                                         Resources.ExceptionTextPersistenceSerializeArgumentNull,
                                                                         "objectToSerialize"));
            }

            StringBuilder stringBuilder = new StringBuilder();

            //Instead of StringBuilder we could use any stream instance, say, a FileStream instance and save serialized XML right to file
            XmlWriterSettings xmlSettings = new XmlWriterSettings {
                                                                      Encoding = Constants.DefaultEncoding
                                                                  };

            // Serializer is built from the runtime type, so derived objects write their own
            // members.
            using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, xmlSettings)) {
                XmlSerializer serializer = new XmlSerializer(objectToSerialize.GetType());

                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                // An empty prefix and namespace stop the xsi and xsd declarations from being
                // written on the root.
                namespaces.Add(string.Empty, string.Empty);

                serializer.Serialize(xmlWriter, objectToSerialize, namespaces);
            }

            //Prepare the result string to replace the Unicode encoding header with UTF-8
            //This is needed in case if we call XmlSerializer.Serialize(XmlWriter, object) : we receive Unicode string
            //In case if we call StringWriter inside XmlWriter, we will receive a string with UTF-8 header with no encoding at all.

            stringBuilder.Replace(Encoding.Unicode.WebName, Constants.DefaultEncoding.WebName, 0, Math.Min(56, stringBuilder.Length));

            return stringBuilder.ToString();
        }

        /// <summary>
        /// This function will deserialize an object from the string contents passed
        /// to it.  The string contents are assumed to be an returned from
        /// an earlier call to the Serialize() method.
        /// </summary>
        /// <typeparam name="T"> </typeparam>
        /// <param name="dataString"> string that contains the objects serialized data </param>
        /// <returns> object deserialized from data string </returns>
        public static T Deserialize<T>(string dataString) {
            if (dataString == null) {
                Logger.ErrorFormat(Resources.ExceptionTextPersistenceSerializeArgumentNull, "dataString");
                throw new SerializeArgumentNullException(
                                                          string.Format(
                                                                         CultureInfo.CurrentCulture,
                                                                         Resources.ExceptionTextPersistenceSerializeArgumentNull,
                                                                         "dataString"));
            }

            // Set to null once the XmlTextReader owns it, so the finally block disposes it only
            // when that reader was never created.
            TextReader textReader = new StringReader(dataString);

            try {
                using (XmlTextReader xmlReader = new XmlTextReader(textReader)) {
                    {
                        // Do not need 2 StringReaders
                        textReader = null;

                        Type type = typeof(T);

                        // Only significant whitespace is kept, and Normalization normalizes line
                        // breaks and attribute values.
                        xmlReader.WhitespaceHandling = WhitespaceHandling.Significant;
                        xmlReader.Normalization = true;
                        // A null resolver stops external entities and DTDs from being fetched.
                        xmlReader.XmlResolver = null;

                        // Just a note- we do not place an XML validation object
                        // here because we want to allow for different format for
                        // serialization, which would fail during validation.
                        // Additionally validation of arbitrary Xml type would be
                        // difficult as XmlReaders don't seek back.

                        XmlSerializer serializer = new XmlSerializer(type);

                        // CanDeserialize checks that the root element matches T; on a mismatch
                        // this logs and throws SerializeException instead of an
                        // InvalidOperationException from XmlSerializer.
                        if (serializer.CanDeserialize(xmlReader)) {
                            return (T)serializer.Deserialize(xmlReader);
                        }

                        Logger.ErrorFormat(Resources.ExceptionTextPersistenceDeserialize, type);
                        throw new SerializeException(
                                                      string.Format(
                                                                     CultureInfo.CurrentCulture,
                                                                     Resources.ExceptionTextPersistenceDeserialize,
                                                                     type));
                    }
                }
            } finally {
                textReader?.Dispose();
            }
        }

        /// <summary>
        /// Reports only whether the root element fits T; the body is not validated, so Deserialize
        /// can still fail. A null string throws and does not return false.
        /// </summary>
        public static bool CanDeserialize<T>(string dataString) {
            if (dataString == null) {
                Logger.ErrorFormat(Resources.ExceptionTextPersistenceSerializeArgumentNull, "dataString");
                throw new SerializeArgumentNullException(
                                                          string.Format(
                                                                         CultureInfo.CurrentCulture,
                                                                         Resources.ExceptionTextPersistenceSerializeArgumentNull,
                                                                         "dataString"));
            }

            TextReader textReader = new StringReader(dataString);
            try {
                using (XmlTextReader xmlReader = new XmlTextReader(textReader)) {
                    {
                        // Do not need 2 StringReaders
                        textReader = null;

                        Type type = typeof(T);

                        xmlReader.WhitespaceHandling = WhitespaceHandling.Significant;
                        xmlReader.Normalization = true;
                        xmlReader.XmlResolver = null;

                        // Just a note- we do not place an XML validation object
                        // here because we want to allow for different format for
                        // serialization, which would fail during validation.
                        // Additionally validation of arbitrary Xml type would be
                        // difficult as XmlReaders don't seek back.

                        XmlSerializer serializer = new XmlSerializer(type);

                        return serializer.CanDeserialize(xmlReader);
                    }
                }
            } finally {
                textReader?.Dispose();
            }
        }
    }
}
