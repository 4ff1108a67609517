namespace LorroTia.EvriVia.UtilitiesStandard.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager => resourceMan ?? (resourceMan = new ResourceManager("LorroTia.EvriVia.UtilitiesStandard.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized string similar to Der Inhalt &apos;{0}&apos; kann nicht in das Dokument geschrieben werden..
        /// </summary>
        internal static string ErrorMessageCannotLoadFile => ResourceManager.GetString("ErrorMessageCannotLoadFile", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to XML Dokumentinhalt kann nicht geladen werden..
        /// </summary>
        internal static string ErrorMessageCannotLoadXMLContent => ResourceManager.GetString("ErrorMessageCannotLoadXMLContent", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Der Datenkern muss genau einmal vorkommen..
        /// </summary>
        internal static string ErrorMessageDataModelInvalid => ResourceManager.GetString("ErrorMessageDataModelInvalid", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Die Vorlagen passen nicht zur Übergabedatei..
        /// </summary>
        internal static string ErrorMessageDataNotCompatible => ResourceManager.GetString("ErrorMessageDataNotCompatible", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Das Property &apos;{0}&apos; wird nicht gesetzt..
        /// </summary>
        internal static string ErrorMessagePropertyNotSet => ResourceManager.GetString("ErrorMessagePropertyNotSet", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Der Knoten &apos;{0}&apos; wurde in der Übergabedatei nicht gefunden..
        /// </summary>
        internal static string ErrorMessageRequiredPropertyDoesNotExists => ResourceManager.GetString("ErrorMessageRequiredPropertyDoesNotExists", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Der Wert &apos;{0}&apos; konnte im Knoten &apos;{1}&apos; nicht gelesen werden..
        /// </summary>
        internal static string ErrorMessageValueCouldNotBeRead => ResourceManager.GetString("ErrorMessageValueCouldNotBeRead", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Die Übergabedatei kann nicht verarbeitet werden. Prüfen Sie, ob im Zielordner alle Berechtigungen zum gespeicherten Suchprofil der aktuellen Umgebung vorliegen und dass das gewüschte Blankett nicht bereits im Zielordner existiert..
        /// </summary>
        internal static string ErrorMessageXmlFileInvalid => ResourceManager.GetString("ErrorMessageXmlFileInvalid", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Cannot clone type &apos;{0}&apos; because it is not marked as Serializable..
        /// </summary>
        internal static string ExceptionTextCloneObjectNotSerializable => ResourceManager.GetString("ExceptionTextCloneObjectNotSerializable", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Failed to convert &quot;{1}&quot;. Value {0} of enum {2} is undefined..
        /// </summary>
        internal static string ExceptionTextEnumConversionFailed => ResourceManager.GetString("ExceptionTextEnumConversionFailed", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to &apos;{0}&apos; cannot be deserialized..
        /// </summary>
        internal static string ExceptionTextPersistenceDeserialize => ResourceManager.GetString("ExceptionTextPersistenceDeserialize", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to &apos;{0}&apos; is null..
        /// </summary>
        internal static string ExceptionTextPersistenceSerializeArgumentNull => ResourceManager.GetString("ExceptionTextPersistenceSerializeArgumentNull", resourceCulture);
    }
}
