/*
 * Loads input documents for one output context through the format registry, caching results so
 * repeated requests reuse a document. Fonts are resolved from the context's font settings over the
 * registry's font cache. Each load renders into a new single-page output. Dispose disposes the
 * sources of cached documents and makes later loads throw.
 */
using System;
using Dalronia.Collections;
using Dalronia.Fonts.Layout;
using Dalronia.IO;
using Dalronia.Publisher.Configuration;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Text;
using Dalronia.Xml;
using Dalronia.Xml.Css;

namespace Dalronia.Publisher {
	internal class InputSession : IDisposable {
		private readonly OutputContext context;
		internal readonly InputFormatRegistry registry;
		private readonly FontResolver fontManager;
		private readonly StringSegmentTable<InputDocument> documents;
		private bool disposed;

		public InputSession(OutputContext context, InputFormatRegistry registry) {
			this.context = context;
			this.registry = registry;
			fontManager = new FontResolver((Configuration.FontsSettings) context.config[Dalronia.Configuration.SettingsSection.FontsSettings], registry.Fonts);
			// The cache starts empty.
			documents = new StringSegmentTable<InputDocument>(false, new NamedValue<InputDocument>[0]);
		}

		public FontResolver FontManager {
			get { return fontManager; }
		}

		public InputDocument LoadDocument(InputSource source, Log log, BoundingRect options) {
			if (disposed)
				throw new InvalidOperationException("Object have been already disposed");
			InputDocument result;
			// Only marked sources with a non-empty id are stored below, so any other source is
			// read again on every call.
			if (source != null && documents.TryGetValue(source.SourceId, out result))
				return result;
			var c = new SinglePageOutput(options, context, log);
			result = Append(source, c, log, options);
			if (source != null && !string.IsNullOrEmpty(source.SourceId) && source.IsMarked)
				documents[source.SourceId] = result;
			return result;
		}

		public InputDocument LoadXmlElement(IXmlNode node, StyleSheet styles, Log log, BoundingRect options, InputDocument parent) {
			if (disposed)
				throw new InvalidOperationException("Object have been already disposed");
			// The key looks like "doc.xml#12#5", so elements at the same base URI, line and column
			// share one cached result.
			string key = string.Format("{0}#{1}#{2}", node.BaseURI, node.LineNumber, node.LinePosition);
			
			InputDocument result;
			if (documents.TryGetValue(key, out result))
				return result;
			// Parent links the embedded document to the document that contains it.
			var c = new SinglePageOutput(options, context, log) {
				Parent = parent
			};
			result = registry.Append(node, styles, c, log, options);
			documents[key] = result;
			return result;
		}

		internal InputDocument Append(InputSource source, string formatName, PagesOutput output, Log log, BoundingRect options) {
			return registry.Append(source, formatName, output, log, options);
		}

		public InputDocument Append(InputSource source, IOutputContext output, Log log, BoundingRect options) {
			return registry.Append(source, output, log, options);
		}

		public bool IsMimeTypeSupported(string mimeType) {
			return registry.IsMimeTypeSupported(mimeType);
		}

		/// <summary>
		/// The first call disposes each cached document's source. Later calls only suppress
		/// finalization, and loads after disposal throw.
		/// </summary>
		public void Dispose() {
			if (!disposed) {
				foreach (InputDocument v in documents.Values)
					v.Source.Dispose();
				disposed = true;
			}
			GC.SuppressFinalize(this);
		}
	}
}
