/*
 * Registers XSL-FO as an input format and turns a parsed FO tree into a laid-out document. The
 * constructor creates the document reader first, because the schema is built from the reader's
 * schema. It then maps the "fo" prefix to the XSL-FO namespace and exposes the schema root as the
 * single top-level element. Process hands the node to a layout builder, drives it through
 * building, output writing and running in that order, and returns the builder itself as the input
 * document.
 */
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Formatting.Elements;
using Dalronia.Xml.Css;
using Dalronia.Collections;
using Dalronia.Publisher.Input;
using Dalronia.Publisher;
using Dalronia.Publisher.Input.Elements;
using Dalronia.Xml.Fo.Formatting;
using Dalronia.Publisher.Output;
using Dalronia.Publisher.Configuration;
using Dalronia.Configuration;
using Dalronia.Annotations;

namespace Dalronia.Xml.FoInput {
    class FoInput2 : IDocumentSource, IInputNode {
        private readonly XslFoSchema schema;
        private readonly ChainedDictionary<Tag, Tag> namespaces;
        private readonly ElementDefinition[] nodes;
        private readonly InputFormatRegistry registry;
        private readonly AltDocumentReader reader;

        /// <summary>
        /// The registry's item table supplies the tags, and the registry is kept for every later
        /// Process call.
        /// </summary>
        public FoInput2([Inject] InputFormatRegistry config) {
            var nameTable = config.ItemTable;

            reader = new AltDocumentReader(config);

            schema = new XslFoSchema(nameTable, config, reader.Schema);
            registry = config;
            Tag foTag = nameTable.RegisterTag("fo", 2153);
            // The namespace map holds one entry, from the fo prefix tag to the tag for the XSL-FO
            // namespace name.
            namespaces = new ChainedDictionary<Tag, Tag> { { foTag, nameTable.LookupTag("http://www.w3.org/1999/XSL/Format") } };
            nodes = new ElementDefinition[] { schema.Root };
        }

        public AltDocumentReader Options {
            get {
                return reader;
            }
        }

        public string Name {
            get {
                return "XSL-FO";
            }
        }

        public bool IsVisible {
            get {
                return false;
            }
        }

        public ElementDefinition[] Nodes {
            get {
                return nodes;
            }
        }

        public ChainedDictionary<Tag, Tag> Tags {
            get {
                return namespaces;
            }
        }

        /// <summary>
        /// Returns null rather than an empty array, so callers must handle null.
        /// </summary>
        public string[] Children {
            get {
                return null;
            }
        }

        /// <summary>
        /// node must be a FormattingElement or the cast throws, and the FO input settings are
        /// looked up in the output configuration on each call. The builder's steps run in a fixed
        /// order: BuildDocument logs into log, WriteOutput writes to the output resources and
        /// annotations, and Run comes last.
        /// </summary>
        public InputDocument Process(IXmlNode node, StyleSheet styleSheet, IOutputContext output, Log log, BoundingRect bounds) {
            FoLayoutBuilder formattingEngine = new FoLayoutBuilder((FormattingElement) node, schema, (FoInputSettings)output.Resources.Configuration[SettingsSection.FoInputSettings], registry, output, bounds);
            formattingEngine.BuildDocument(log);
            formattingEngine.WriteOutput(output.Resources, output.Resources.Annotations);
            formattingEngine.Run();
            return formattingEngine;
        }
    }
}
