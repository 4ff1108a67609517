/*
 * Registers SVG as an input format and turns a parsed SVG tree into an InputDocument with one
 * page. The constructor takes the tag table, the property index and the stream resolver from the
 * registry, and maps the svg prefix to the SVG namespace. Process runs the CSS cascade over the
 * tree and prepares the root's text builder. It then draws the tree through an SvgRenderer into
 * the output destination inside a saved graphics state, and takes the page box from what was drawn
 * if none was set.
 */
using Dalronia.Collections;
using Dalronia.Configuration;
using Dalronia.IO;
using Dalronia.Publisher;
using Dalronia.Publisher.Configuration;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;

namespace Dalronia.Xml.Svg
{
    using Dalronia.Xml.Css;
    using Dalronia.Xml.Svg.Elements;

    internal class SvgInput : IDocumentSource, IInputNode
    {
        internal readonly SvgSchema StyleResolver;
        private readonly TagTable tagTable;
        private readonly PropertyTable propertyTable;
        private readonly UriResolver uriResolver;

        private readonly ChainedDictionary<Tag, Tag> namespaces;
        private readonly ElementDefinition[] elements;
        private readonly string[] contentTypes = new[] { "image/svg+xml" };

        public static string DisplayName = "SVG";

        public SvgInput(InputFormatRegistry registry)
        {
            tagTable = registry.ItemTable;
            StyleResolver = new SvgSchema(tagTable);
            propertyTable = registry.XmlIndex;

            namespaces = new ChainedDictionary<Tag, Tag>
            {
                { tagTable.LookupTag("svg"), tagTable.LookupTag("http://www.w3.org/2000/svg") }
            };

            elements = new ElementDefinition[] { StyleResolver.SvgElement };

            uriResolver = registry.Streams;
        }

        #region IDocumentSource Members

        public string Name { get { return DisplayName; } }
        public bool IsVisible { get { return true; } }

        public ElementDefinition[] Nodes { get { return elements; } }
        public string[] Children { get { return contentTypes; } }

        ChainedDictionary<Tag, Tag> IDocumentSource.Tags { get { return namespaces; } }

        /// <summary>
        /// When bounds is null, it is taken from the page size minus the crops. For example, Width
        /// 600, CropLeft 10 and CropRight 20 give a left edge of 10 and a width of 570.
        /// </summary>
        public InputDocument Process(IXmlNode node, StyleSheet styleSheet, IOutputContext output, Log log, BoundingRect bounds)
        {
            var parser = new CssParser(tagTable, propertyTable.Entries);
            var cascade = new CssCascade(node.Info.TextState, StyleResolver.Style, parser);

            cascade.ApplyStylesRecursive(node, PrintFlags.Default, false);

            var root = (RootElement)node;
            root.CreateTextBuilder(output.Resources.Configuration);

            if (bounds == null)
            {
                var pageSettings = (PageSettings)output.Resources.Configuration[SettingsSection.PageSettings];

                bounds = new BoundingRect(pageSettings.CropLeft, pageSettings.CropTop, (pageSettings.Width - pageSettings.CropLeft - pageSettings.CropRight), (pageSettings.Height - pageSettings.CropTop - pageSettings.CropBottom));
            }

            var document = new InputDocument(node.Info.Source);
            var page = new DrawingContext(document, null);
            document.Pages.Add(page);

            // The mark from BeginElement is passed to Discard before returning, whether or not a
            // destination exists.
            int mark = output.BeginElement(null, page);

            if (output.Dest != null)
            {
                // The renderer is made the text builder's resolver before Render. RestoreTo then
                // returns the destination to the state saved here, so the graphics state set while
                // drawing the SVG does not outlast this call.
                int state = output.Dest.Save();

                var renderer = new SvgRenderer(output.Dest, bounds, log, uriResolver, node.Info.Source, 0, StyleResolver) { Input = document };

                root.TextBuilder.Resolver = renderer;
                root.Render(renderer);

                output.Dest.RestoreTo(state);

                // Pages[0] is the page added above, so its BBox is taken from the destination only
                // when rendering did not already set one.
                if (document.Pages[0].BBox == null)
                    page.BBox = output.Dest.BBox;
            }

            output.Discard(mark);

            return document;
        }

        #endregion
    }
}
