/*
 * Formats a single-file XML word-processing document that has already been parsed into a node. The
 * constructor maps the "w" prefix tag to the document's namespace tag. Process wraps the node's
 * parse info in a WordmlPackage and applies the CSS cascade recursively to the node. It then hooks
 * a WordmlSourceResolver into the parse context, so that references starting with "wordml:" are
 * served from the package's parts. Finally it formats and runs a ContentFormatter on the node,
 * which must be a DocumentElement2.
 */
using System;
using System.IO;
using Dalronia.Collections;
using Dalronia.IO;
using Dalronia.Publisher;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;
using Dalronia.Xml;
using Dalronia.Xml.Css;
using App.Packaging;

namespace Dalronia.Layout.Formatting
{
	internal class Office2003XmlInput : IDocumentSource, IInputNode
	{
		#region Sub classes

		/// <summary>
		/// Serves embedded parts by name from the package's Parts dictionary.
		/// </summary>
		private class WordmlSourceResolver
		{
			private WordmlPackage package;
			public WordmlSourceResolver(WordmlPackage package)
			{
				this.package = package;
			}

			internal InputSource CreateSource(string uri, string systemId, UriResolver resolver, ParseContext context, IXmlNode scope)
			{
				// An empty uri throws. A uri without the prefix, or a name missing from Parts,
				// returns null.
				if (string.IsNullOrEmpty(uri))
					throw new IOException("source cannot be empty!");

				if (uri.StartsWith("wordml:"))
				{
					Stream stream;
					package.Parts.TryGetValue(uri, out stream);
					if (stream == null)
						return null;

					// The same stream object is handed out on every request, so it is rewound to
					// be read again from its start.
					stream.Position = 0;
					InputSource source = InputSource.Create(stream, context.Source.Location, systemId, context.Source, string.Format("{0}#{1}", context.Source.Location, uri.Substring(9)), false, resolver);

					// Without a system id, the extension is taken from the part name and the
					// source is marked resolved.
					if (source != null && string.IsNullOrEmpty(systemId))
					{
						source.Extension = Path.GetExtension(uri.Substring(9));
						source.IsResolved = true;
					}

					return source;
				}
				else
				{
					return null;
				}
			}
		}

		#endregion

		private readonly CoreSchemaLoader format;
		private readonly ChainedDictionary<Tag, Tag> table;
		private readonly ElementDefinition[] _nodes;
		private readonly InputFormatRegistry application;

		#region Constructors

		public Office2003XmlInput(InputFormatRegistry application, CoreSchemaLoader format)
		{
			this.application = application;
			this.format = format;
			_nodes = format.AllTypes;

			// Lets prefixed tags in the document resolve to the namespace tag.
			table = new ChainedDictionary<Tag, Tag>();
			table.Add(application.ItemTable.LookupTag("w"), application.ItemTable.LookupTag("http://schemas.microsoft.com/office/word/2003/wordml"));
		}

		#endregion

		#region Properties

		#region INPUT SOURCE

		public CoreSchemaLoader Settings
		{
			get { return format; }
		}

		public ChainedDictionary<Tag, Tag> Tags
		{
			get { return table; }
		}

		public ElementDefinition[] Nodes
		{
			get { return _nodes; }
		}

		public InputDocument Process(IXmlNode node, StyleSheet styles, IOutputContext output, Log log, BoundingRect bounds)
		{
			WordmlPackage package = new WordmlPackage(node.Info, format);
			System.GC.Collect();

			PropertyTable properties = application.XmlIndex;
			CssParser parser = new CssParser(application.ItemTable, properties.Entries);
			CssCascade cascade = new CssCascade(node.Info.TextState, format.nullTagElement, parser);
			cascade.ApplyStylesRecursive(node, PrintFlags.Default, true);

			// Each Process call adds a new handler, so repeated calls on the same parse context
			// leave several resolvers attached.
			node.Info.SourceResolving += new ParseContext.SourceResolver(new WordmlSourceResolver(package).CreateSource);
			// Unlike the package inputs, this formatter is built from the parse context's source
			// and the schema loader, and it is given the node directly through Format.
			ContentFormatter formatter = new ContentFormatter(node.Info.Source, application, output, bounds, format);
			formatter.Format((DocumentElement2)node);
			formatter.Run();
			return formatter;
		}

		public string Name
		{
			get { return "Office2003Xml"; }
		}

		public bool IsVisible
		{
			get { return false; }
		}

		public string[] Children
		{
			get { return null; }
		}

		#endregion

		#endregion
	}
}
