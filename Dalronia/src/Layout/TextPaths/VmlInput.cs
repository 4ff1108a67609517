/*
 * Input source named "VML" that turns a parsed XML node into an InputDocument with one page.
 * Process applies CSS styles over the node tree, makes sure the node carries the property table,
 * then draws the node as a shape through an ElementRenderer into a new page while an output
 * element is open, and discards that element afterwards.
 */
using System;
using Dalronia.Collections;
using Dalronia.Publisher.Input;
using Dalronia.Xml;
using Dalronia.Xml.Css;

namespace Dalronia.Layout.TextPaths
{
    using Dalronia.IO;
    using Dalronia.Publisher;
    using Dalronia.Publisher.Output;
    using Dalronia.Publishing;
    using Dalronia.Xml;
    
    
    internal class VmlInput : IDocumentSource, IInputNode
    {
        
        /// <summary>
        /// Choice types taken from the schema loader at construction.
        /// </summary>
        private readonly ElementDefinition[] nodes;
        
        private readonly UriResolver uriResolver;
        
        private readonly CoreSchemaLoader schemaLoader;
        
        private readonly InputFormatRegistry registry;
        
        /// <summary>
        /// Starts empty and is handed out as is by Tags.
        /// </summary>
        private readonly ChainedDictionary<Tag, Tag> tags = new ChainedDictionary<Tag, Tag>();
        
        public VmlInput(CoreSchemaLoader schemaLoader, InputFormatRegistry registry)
        {
            this.schemaLoader = schemaLoader;
            this.registry = registry;
            // Stream resolution comes from the registry and is passed to each renderer.
            this.uriResolver = registry.Streams;
            this.nodes = schemaLoader.ChoiceTypes;
        }

        public string Name
        {
            get
            {
                return "VML";
            }
        }
        
        public bool IsVisible
        {
            get
            {
                return true;
            }
        }
        
        public ChainedDictionary<Tag, Tag> Tags
        {
            get
            {
                return this.tags;
            }
        }
        
        public ElementDefinition[] Nodes
        {
            get
            {
                return this.nodes;
            }
        }
        
        public InputDocument Process(IXmlNode node, StyleSheet styleSheet, IOutputContext output, Log log, BoundingRect bounds)
        {
            InputDocument document = new InputDocument(node.Info.Source);
            CssParser parser = new CssParser(this.registry.ItemTable, this.registry.XmlIndex.Entries);
            CssCascade cascade = new CssCascade(node.Info.TextState, this.schemaLoader.nullTagElement, parser);
            // Styles are applied across the node tree before rendering reads them.
            cascade.ApplyStylesRecursive(node, PrintFlags.Default, true);
            // The property table is added only when missing, so processing the same node again
            // keeps its existing entry.
            if (!node.Info.Extensions.Keys.Contains(NodeKind.PropertyTable))
            {
                node.Info.Extensions.Add(NodeKind.PropertyTable, this.registry.XmlIndex);
            }
            // The renderer gets the caller's bounds; the page and output element below get a fresh
            // inverted rectangle instead.
            ElementRenderer renderer = new ElementRenderer(node.Info, bounds, this.schemaLoader, this.uriResolver, output.Resources.Configuration, output.Log);
            bounds = BoundingRect.CreateInverted();
            DrawingContext page = new DrawingContext(document, bounds);
            int element = output.BeginElement(bounds, page);
            // Without a destination nothing is drawn, but the page is still added to the document.
            if ((output.Dest != null))
            {
                renderer.Output = output.Dest;
                renderer.SetInput(page);
                ((ShapeElement)node).Draw(renderer);
            }
            // The output element opened above is discarded once drawing is done.
            output.Discard(element);
            document.Pages.Add(page);
            return document;
        }
        
        public string[] Children
        {
            get
            {
                // No child names are reported.
                return null;
            }
        }
    }
}
