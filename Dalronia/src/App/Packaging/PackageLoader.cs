/*
 * Parses a package file into a ParseContext tree, using a schema loader, tag table and tag map
 * held in static fields that every loader shares. The constructor opens the file from a path and
 * calls ParsePackage, which calls Initialize first so the shared state exists before the parser is
 * built. The Initialize overloads let a caller supply its own schema or table before a load;
 * otherwise a default schema is loaded once into a new table.
 */
namespace App.Packaging {
    using Dalronia;
    using Dalronia.Collections;
    using Dalronia.IO;
    using Dalronia.Publisher;
    using Dalronia.Publishing;
    using Dalronia.Xml;

    internal class PackageLoader {
        private ParseContext document;
        /// <summary>
        /// Shared by every instance. While it is null, Initialize builds the default schema
        /// together with a fresh shared table.
        /// </summary>
        private static CoreSchemaLoader sharedStyles;
        protected static ChainedDictionary<Tag, Tag> tagMap;
        protected static TagTable sharedBuffer;
        protected InputSource PackageFile;

        public ParseContext Document {
            get {
                return this.document;
            }
        }

        public static CoreSchemaLoader SharedStyles {
            get {
                return sharedStyles;
            }
        }

        /// <summary>
        /// Runs from the base constructor, so an override in a subclass executes before that
        /// subclass's constructor body.
        /// </summary>
        protected virtual void ParsePackage() {
            Initialize();
            XmlTreeParser parser = new XmlTreeParser(sharedStyles.AllTypes, sharedBuffer, null, tagMap);
            this.document = parser.Parse(this.PackageFile, log);
        }

        public static void Initialize() {
            if (sharedStyles == null) {
                sharedBuffer = new TagTable(0x800, true);
                sharedStyles = new CoreSchemaLoader();
                sharedStyles.Load(sharedBuffer, null);
            }
            // The tag map is checked separately from the schema, so it is created even when a
            // caller supplied the schema.
            if (tagMap == null) {
                tagMap = new ChainedDictionary<Tag, Tag>(1);
            }
        }

        public static void Initialize(CoreSchemaLoader schema) {
            // Passing null here makes Initialize load the default schema and replace the shared
            // table. A new schema affects only loads that start afterwards.
            sharedStyles = schema;
            Initialize();
        }

        /// <summary>
        /// The table argument is stored as the shared tag table; a new one is created only when no schema
        /// was given.
        /// </summary>
        public static void Initialize(CoreSchemaLoader schema, TagTable table) {
            sharedStyles = schema;
            sharedBuffer = table;
            Initialize();
        }

        public PackageLoader(string uri) {
            // Parsing happens inside the constructor, so Document is already set once construction
            // returns.
            this.PackageFile = InputSource.CreateFromFile(uri, null, null);
            this.ParsePackage();
        }

        /// <summary>
        /// One log is shared by all loaders and receives the messages from every parse.
        /// </summary>
        protected static Dalronia.Log log = new Dalronia.Log();
    }
}
