/*
 * Plugs HTML input into the format registry, reporting HTML file extensions and MIME types and
 * building an HtmlDtdSchema that links to the MathML and SVG formats found in the registry. A
 * source is parsed into a tree, and the schema is stored in the parse context, where ElementNode
 * later reads it. The embedded default style sheet is parsed before the document itself. The
 * second Process then cascades styles filtered by the configured media type and runs a
 * ContentFormatter, which is returned as the document. Whether one parser is shared or a new one
 * is made per call depends on registry.IsSynchronized.
 */
using System;
using System.IO;
using System.Reflection;
using Dalronia.Publisher;
using Dalronia.Publisher.Configuration;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Logs;
using Dalronia.Publisher.Output;
using Dalronia.Xml.Layout;
using Dalronia.Xml.Svg;
using Dalronia.Xml.Html.Formatting;
using Dalronia.Xml.Forms.Elements;
using Dalronia.Xml.Css;

using Dalronia.Collections;
using Dalronia.IO;
using ElementNode = Dalronia.Xml.Forms.Elements.ElementNode;

namespace Dalronia.Xml.Html {
	internal class Resolver : IStreamSource, IDocumentSource, IInputNode {

		private readonly HtmlDtdSchema schema;

		private readonly PropertyTable propertyTable;
		private readonly InputFormatRegistry registry;
		private readonly HtmlParser sharedParser;

		private readonly ChainedDictionary<Tag, Tag> tags;
		private readonly TagTable tagTable;
		private readonly ElementDefinition[] nodes;
		
		private readonly string[] mimeTypes;
		private readonly string[] extensions = new[] { ".html", ".htm", ".xhtml" };

		public Resolver(InputFormatRegistry registry) {
			this.tagTable = registry.ItemTable;

			// The "as" casts give null when a registered format is not of the expected type, and
			// the schema is then built with null for it.
			var src_xml_formatter = registry.GetFormat(MathMlInput.FormatName);
			var src_block_formatter = registry.GetFormat(SvgInput.DisplayName);
			schema = new HtmlDtdSchema(tagTable, src_xml_formatter as MathMlInput, src_block_formatter as SvgInput);

			tags = new ChainedDictionary<Tag, Tag>();

			nodes = new[]
			{
				schema.RootElement,
			};

			mimeTypes = new[] { "text/html", "application/xhtml+xml" };
			propertyTable = registry.XmlIndex;
			this.registry = registry;
			// The shared parser exists only when the registry is not synchronized. Otherwise
			// GetHtmlParser builds a new parser for each call.
			if (!registry.IsSynchronized) {
				sharedParser = new HtmlParser(schema.RootElement, tagTable, schema.TopLevelElements, propertyTable.Entries);
			}
		}

		#region IStreamSource Members

		/// <summary>
		/// SupportedTypes returns the file extensions, while Children returns the MIME types.
		/// </summary>
		public string[] SupportedTypes {
			get {
				return extensions;
			}
		}

		public string[] Children {
			get {
				return mimeTypes;
			}
		}

		public InputDocument Process(InputSource source, IOutputContext output, Log log, BoundingRect bounds) {
			var htmlParser = GetHtmlParser();
			var parseContext = htmlParser.CreateTree(source, log);
			if (parseContext == null) {
				return null;
			}
			// Registering the schema here makes it available to elements that look it up in the
			// context extensions during later stages.
			parseContext.Extensions.Add(NodeKind.HtmlSchema, schema);

			// Style Sheet Processor init
			using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("default.css")) {
				if (stream == null) {
					throw new InvalidOperationException("Lost Embedded resources");
				}
				var streamReader = new StreamReader(stream);
				htmlParser.ParseString(streamReader.ReadToEnd());
			}
			// Parsing
			htmlParser.Parse();

			if (parseContext.RootNode == null) {
				return null;
			}

			return Process(parseContext.RootNode, parseContext.TextState, output, log, bounds);
		}

		private HtmlParser GetHtmlParser()
		{
			if (registry.IsSynchronized)
				return new HtmlParser(schema.RootElement, tagTable, schema.TopLevelElements, propertyTable.Entries);

			return sharedParser;
		}

		#endregion

		#region IDocumentSource Members

		public string Name {
			get {
				return "HTML";
			}
		}

		public bool IsVisible {
			get {
				return false;
			}
		}

		public ChainedDictionary<Tag, Tag> Tags {
			get {
				return tags;
			}
		}

		public ElementDefinition[] Nodes {
			get {
				return nodes;
			}
		}

		/// <summary>
		/// The root must be an ElementNode because the formatter constructor casts it.
		/// </summary>
		public InputDocument Process(IXmlNode root, StyleSheet styleSheet, IOutputContext output, Log log, BoundingRect bounds) {
			var cssParser = new CssParser(tagTable, propertyTable.Entries);
			var cascade = new CssCascade(root.Info.TextState, schema.StyleAttribute, cssParser);
			var settings = (HtmlInputSettings)output.Resources.Configuration[Configuration.SettingsSection.HtmlInputSettings];

			// The media text from the html-input settings decides which conditional style rules
			// take part in the cascade.
			var conditions = cssParser.ParseMediaTypes(NumberReader.Create(settings.Media));

			cascade.ApplyStylesRecursive(root, conditions, true);
			// Stage 3. Application of formatters

			var formatter = new ContentFormatter((ElementNode)root, schema, propertyTable, registry, output, bounds);
			// The formatter is finished and its output written before Run is called, and the
			// formatter itself is returned as the input document.
			formatter.Finish();
			formatter.WriteOutput(output.Resources, output.Resources.Annotations);

			formatter.Run();
			return formatter;
		}

		public HtmlDtdSchema Context {
			get {
				return schema;
			}
		}

		#endregion
	}
}
