/*
 * Builds the descriptors for the parts of a DOCX package. XmlNamespaces fills a shared map from
 * namespace URI to prefix on first use, and parts use that map when they write their XML.
 * PartFactory registers integer keys against ContentTypeInfo pairs of content type and
 * relationship type. It then looks those keys up to create parts: fixed word paths, numbered
 * header and footer paths, the root relationships part, stream parts, and the resource-backed
 * parts listed in ResourcePart.PartDefinitions. StreamPart copies a stream straight into the
 * output, while ResourcePart writes the text of an embedded assembly resource chosen by the part's
 * file name.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

namespace App.Packaging.Writing
{
    class XmlNamespaces
    {
        /// <summary>
        /// Shared by every caller; it starts empty and is filled on the first GetNamespaces call.
        /// </summary>
        static Dictionary<string, string>   namespaces   = new Dictionary<string, string>(16);

        /// <summary>
        /// Reads go through GetNamespaces, so a dictionary assigned through the setter still
        /// receives the defaults if it is empty, while a non-empty assigned dictionary is returned
        /// as it is.
        /// </summary>
        public static Dictionary<string, string> Namespaces
        {
            get
            {
                return GetNamespaces();
            }
            set { namespaces = value; }
        }

        public static Dictionary<string, string> GetNamespaces()
        {
            // A count of zero marks the map as not yet filled, so the defaults are written once
            // and later calls return the same instance.
            if (namespaces.Count == 0)
            {
                namespaces["http://schemas.openxmlformats.org/markup-compatibility/2006"] = "ve";
                namespaces["urn:schemas-microsoft-com:office:office"] = "o";
                namespaces["http://schemas.openxmlformats.org/officeDocument/2006/relationships"] = "r";
                namespaces["http://schemas.openxmlformats.org/officeDocument/2006/math"] = "m";
                namespaces["urn:schemas-microsoft-com:vml"] = "v";
                namespaces["http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"] = "wp";
                namespaces["urn:schemas-microsoft-com:office:word"] = "w10";
                namespaces["http://schemas.openxmlformats.org/wordprocessingml/2006/main"] = "w";
                namespaces["http://schemas.microsoft.com/office/word/2006/wordml"] = "wne";
                namespaces["http://schemas.microsoft.com/aml/2001/core"] = "aml";
                namespaces["http://schemas.microsoft.com/office/2006/xmlPackage"] = "pkg";
                namespaces["http://schemas.openxmlformats.org/package/2006/relationships"] = "";
                namespaces["http://schemas.openxmlformats.org/drawingml/2006/main"] = "a";
                namespaces["http://schemas.openxmlformats.org/officeDocument/2006/extended-properties"] = "";
                namespaces["http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes"] = "vt";
                namespaces["http://schemas.openxmlformats.org/package/2006/metadata/core-properties"] = "cp";
                namespaces["http://purl.org/dc/elements/1.1/"] = "dc";
                namespaces["http://purl.org/dc/terms/"] = "dcterms";
                namespaces["http://purl.org/dc/dcmitype/"] = "dcmitype";
                namespaces["http://www.w3.org/2001/XMLSchema-instance"] = "xsi";
            }
            return namespaces;
        }
    }

    // класс описывающиый конфигурацию ссылки на другой файл
    class ContentTypeInfo
    {
        // Тип файла
        public Dalronia.Packaging.ContentType            ContentType = (Dalronia.Packaging.ContentType)0;
        // Attribyte Type
        public Dalronia.Packaging.RelationshipType       RelationshipType = (Dalronia.Packaging.RelationshipType)0;

        public ContentTypeInfo(Dalronia.Packaging.ContentType contentType, Dalronia.Packaging.RelationshipType relationshipType)
        {
            ContentType = contentType;
            RelationshipType = relationshipType;
        }
    }

    /// <summary>
    /// Maps each integer part key to a ContentTypeInfo and creates parts by key; the header and
    /// footer counters belong to the instance, so each new factory restarts the numbering.
    /// </summary>
    class PartFactory
    {
        // список комплектов сущностей
        public  Dictionary<int,ContentTypeInfo>     ContentTypes       = new Dictionary<int,ContentTypeInfo>(16);
        // текущие ID номера колонтитулов
        protected int                               FooterCount          = 1;
        protected int                               HeaderCount          = 1;
        protected int                               NextPartNumber    = 1;


        public PartFactory()
        {
            // Flat table read three ints at a time as key, relationship type and content type: the
            // first triple 0, 22, 115 registers key 0 with relationship type 22 and content type
            // 115. Each key appears once in the table.
            int[] values = new int[] {  0,   22, 115,
                                        1,    0,  17,
                                        3,   23, 112,
                                        4,  110, 111,
                                        5,  108, 108,
                                        6,  105, 105,
                                        7,  106, 106,
                                        8,  103, 103,
                                        9,  104, 104,
                                     1000,    0,   0,
                                       10,  112, 113,
                                       13,   14,  13,
                                       14,   12,  11,
                                       12,    0,   0,
                                       18,   16,   0,
                                       11,  102, 102,
                                     };
            RegisterAll(values);
        }

        void Register(int Type, int relationshipType, int contentType)
        {
            // Uses indexer assignment, so registering a key twice keeps the later pair instead of
            // throwing.
            ContentTypes[Type] = new ContentTypeInfo((Dalronia.Packaging.ContentType)contentType, (Dalronia.Packaging.RelationshipType)relationshipType);
        }

        void RegisterAll(params int[] values)
        {
            // Integer division drops any trailing one or two values that do not form a full
            // triple; the 48-value table gives 16 registrations.
            for (int i = 0; i < values.Length / 3; i++)
                Register(values[3*i], values[3*i + 1], values[3*i + 2]);
        }

        // Формирует вспомогательные комплекты
        public PackagePart[] CreateDefaultParts()
        {
            // Initialize must run first so that PartDefinitions is filled before its Count sizes
            // the array.
            App.Packaging.Writing.Parts.ResourcePart.Initialize();

            PackagePart[] result = new PackagePart[App.Packaging.Writing.Parts.ResourcePart.PartDefinitions.Count];
            int i       = 0;
            PackagePart tmp;
            foreach (var item in App.Packaging.Writing.Parts.ResourcePart.PartDefinitions)
            {
                // Value[0] of each definition is the ContentTypes key for the part itself; every
                // Value[0] in PartDefinitions (11, 10, 13, 14) is registered by the constructor
                // table, so these lookups find an entry.
                tmp     = new App.Packaging.Writing.Parts.ResourcePart(item.Key, this.ContentTypes[item.Value[0]].ContentType, this.ContentTypes[item.Value[0]].RelationshipType);
                result[i++] = tmp;
            }

            return result;
        }

        /// <summary>
        /// Each supported key yields a new part at a fixed path, except keys 5 and 6, which consume
        /// the header and footer counters so that every call gives a distinct file name. Key 18 is
        /// registered but reachable only through CreateStreamPart; it and any other key fall
        /// through to the exception.
        /// </summary>
        public PackagePart Create(int Type)
        {
            switch (Type)
            {
                case 0:
                    return new RelationshipsPart("/word/document.xml", ContentTypes[Type]);
                case 1:
                    return new PackagePart("[Content_Types].xml", ContentTypes[Type]);
                case 6:
                    return new RelationshipsPart(string.Format("/word/footer{0}.xml", FooterCount++), ContentTypes[Type]);
                case 8:
                    return new RelationshipsPart("/word/endnotes.xml", ContentTypes[Type]);
                case 7:
                    return new RelationshipsPart("/word/footnotes.xml", ContentTypes[Type]);
                case 5:
                    return new RelationshipsPart(string.Format("/word/header{0}.xml", HeaderCount++), ContentTypes[Type]);
                case 4:
                    return new RelationshipsPart("/word/numbering.xml", ContentTypes[Type]);
                case 3:
                    return new PackagePart("/word/styles.xml", ContentTypes[Type]);
                case 10:
                    return new PackagePart("/word/webSettings.xml", ContentTypes[Type]);
                case 9:
                    return new PackagePart("/word/fontTable.xml", ContentTypes[Type]);
                case 12:
                    // Built without a ContentTypeInfo, so its content type stays zero and
                    // WriteOverride writes no Override entry for it.
                    return new RootRelationshipsPart("/_rels/.rels");
                case 18:
                default:
                    throw new Exception("Can`t find proper type of Doc");
            }
        }

        public PackagePart CreateStreamPart(string Name, System.IO.Stream stream)
        {
            // Every stream part shares the key 18 entry, whatever its Name.
            return new App.Packaging.Writing.Parts.StreamPart(Name, stream, ContentTypes[18]);
        }
    }

    // Фабрика дополнительных сущностей
    namespace Parts
    {
        /// <summary>
        /// Part whose bytes come from a stream supplied by the caller rather than from an XML tree.
        /// </summary>
        class StreamPart : PackagePart
        {
            protected Stream                                ContentStream       = null;

            public string FontName
            {
                get
                {
                    // Until a value is found, each read rescans Root's attributes; if several have
                    // local name "name", the last one wins. Reading requires Root to be set.
                    if (fontName == "")
                    {
                        foreach (var item in Root.Attributes)
                        {
                            if(item.Key.LocalName.Name == "name") 
                                fontName = item.Value.ToString();
                        }
                    }
                    return fontName;
                }
                set
                { 
                    fontName = value; 
                }
            }
            string fontName = "";


            public StreamPart(string uri, Stream stream) : base(uri)
            {
                this.ContentStream = stream;
            }

            public StreamPart(string Uri, Stream stream, Dalronia.Packaging.ContentType contentType, Dalronia.Packaging.RelationshipType relationshipType)
                : base(Uri, contentType, relationshipType)
            {
                this.ContentStream = stream;
            }

            public StreamPart(string Uri, Stream stream, ContentTypeInfo info)
                : base(Uri, info)
            {
                this.ContentStream = stream;
            }

            public override bool WriteTo(System.Xml.XmlTextWriter writer)
            {
                // Copies straight to the writer's BaseStream, bypassing the XmlTextWriter, so the
                // stream content is written byte for byte.
                Dalronia.Document.Transform.Streams.Copying.StreamCopier.CopyStream(ContentStream, writer.BaseStream);
                return true;
            }
        }
        /// <summary>
        /// Part whose XML is a fixed template embedded in the assembly.
        /// </summary>
        class ResourcePart : PackagePart
        {
            /// <summary>
            /// Maps a part URI to two ContentTypes keys: [0] for the part's own types and [1] for
            /// the content type whose media type marks the parts that must reference it, as used in
            /// DocxPackageWriter.Save. It is static, so every factory shares it.
            /// </summary>
            public static Dictionary<string, int[]>     PartDefinitions       = new Dictionary<string, int[]>();
            public static bool                          initialized        = false;


            public ResourcePart(string uri, Dalronia.Packaging.ContentType contentType, Dalronia.Packaging.RelationshipType relationshipType) : base(uri, contentType, relationshipType) { }

            public static void Initialize()
            {
                // The flag guards against a second call, where Dictionary.Add would throw
                // ArgumentException on the URIs already present.
                if (!initialized)
                {
                    PartDefinitions.Add("/word/settings.xml", new int[] { 11, 0 });
                    PartDefinitions.Add("/word/webSettings.xml", new int[] { 10, 0 });

                    PartDefinitions.Add("/docProps/app.xml", new int[] { 13, 12 });
                    PartDefinitions.Add("/docProps/core.xml", new int[] { 14, 12 });
                }
                initialized = true;
            }

            public override bool WriteTo(System.Xml.XmlTextWriter writer)
            {
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                // The resource name is the fixed prefix plus the file name only; for example,
                // /docProps/core.xml looks up the resource ending in XPages.core.xml. A missing
                // resource gives a null stream, and the StreamReader constructor then throws.
                Stream myStream = myAssembly.GetManifestResourceStream("Dalronia.MsOffice.Office2003.Xml2DocX.XPackager.XPages." + Path.GetFileName(Name));
                StreamReader sr = new StreamReader(myStream);
                // WriteRaw inserts the text without escaping, so the resource must already hold
                // the finished XML for that part.
                writer.WriteRaw(sr.ReadToEnd());
                return true;
            }
        }
    }

}
