/*
 * Reads Office XML input by building one CoreSchemaLoader in the constructor from the registry's
 * item table and a resolver, then passing that same loaded instance to every format reader it
 * creates. Process turns an XML node into a Package with those shared settings and hands it to the
 * DocxInput reader exposed as BodyReader. The readers are exposed through properties, of which
 * only DrawingReader and ChartReader can be replaced after construction.
 */
using Dalronia.Collections;
using Dalronia.Diagrams.Import;
using Dalronia.Omml;
using Dalronia.Packaging;
using Dalronia.Publisher;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;
using Dalronia.Spreadsheet.Xlsx;
using Dalronia.Xml;
using Dalronia.Xml.Css;
using Dalronia.Xml.Html;
namespace Dalronia.Layout.Formatting {
    internal class OfficeXmlInput : IDocumentSource, IInputNode {
        /// <summary>
        /// Maps a prefix tag to a namespace tag; the constructor adds a single entry.
        /// </summary>
        private readonly ChainedDictionary<Tag, Tag> tags;
        private readonly ElementDefinition[] nodes;
        private readonly CoreSchemaLoader settings;
        private DocxInput docxInput;
        private Office2003XmlInput office2003Input;
        private LegacyDocInput legacyDocInput;
        private PresetShapeInput presetShapeInput;
        private OmmlInput ommlInput;
        private XlsxInput xlsxInput;
        private PptxInput pptxInput;
        private readonly InputFormatRegistry registry;
        public OfficeXmlInput(InputFormatRegistry registry, Resolver resolver) {
            this.registry = registry;
            settings = new CoreSchemaLoader();
            // Load runs before any reader is constructed, so each reader is given an already
            // loaded settings object.
            settings.Load(registry.ItemTable, resolver);
            docxInput = new DocxInput(registry, settings);
            office2003Input = new Office2003XmlInput(registry, settings);
            legacyDocInput = new LegacyDocInput(registry, settings);
            xlsxInput = new XlsxInput(registry, settings);
            pptxInput = new PptxInput(registry, settings);
            presetShapeInput = new PresetShapeInput(settings, registry);
            nodes = settings.ListItemTypes;
            ommlInput = new OmmlInput(settings, registry);
            tags = new ChainedDictionary<Tag, Tag>();
            // The tag registered as pkg becomes the key for the tag of the xmlPackage namespace
            // URI.
            Tag a = registry.ItemTable.RegisterTag("pkg", 4060);
            tags.Add(a, registry.ItemTable.GetTag2("http://schemas.microsoft.com/office/2006/xmlPackage"));
        }
        public CoreSchemaLoader Settings { get { return settings; } }
        public ChainedDictionary<Tag, Tag> Tags { get { return tags; } }
        public ElementDefinition[] Nodes { get { return nodes; } }
        public InputDocument Process(IXmlNode node, StyleSheet styleSheet, IOutputContext context, Log log, BoundingRect bounds) {
            // The styleSheet argument is not passed on; the result is whatever the DocxInput
            // reader returns for the loaded package and the node's source.
            return BodyReader.Process(Package.Load(node, settings, registry), node.Info.Source, context, log, bounds);
        }
        public string Name { get { return "OfficeXml"; } }
        public bool IsVisible { get { return false; } }
        public DocxInput BodyReader { get { return docxInput; } }
        public Office2003XmlInput RelationsReader { get { return office2003Input; } }
        public LegacyDocInput SharedReader { get { return legacyDocInput; } }
        public XlsxInput ImageReader { get { return xlsxInput; } }
        public PptxInput TableReader { get { return pptxInput; } }
        public PresetShapeInput DrawingReader { get { return presetShapeInput; } set { presetShapeInput = value; } }
        public OmmlInput ChartReader { get { return ommlInput; } set { ommlInput = value; } }
        /// <summary>
        /// Returns null rather than an empty array, so callers must check for null.
        /// </summary>
        public string[] Children { get { return null; } }
    }
}
