/*
 * Keeps the input formats known to a publisher and sends each input source to a format that can
 * read it. Formats are indexed by name, by lowercased extension and MIME type for stream formats,
 * and by root element for XML formats. The Append overloads try the format chosen by name, or else
 * the MIME type, the extension, an XML parse dispatched by root element, and then the stream
 * formats in order, before falling back to the unsupported-format handler. The constructor loads
 * the hyphenation catalog from an embedded resource and sets up fonts and the URI resolver.
 * GetXmlParser shares one parser unless the registry is synchronized.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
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
	internal class InputFormatRegistry {
		private readonly TagTable tagTable;
		private readonly PropertyTable xmlIndex;

		/// <summary>
		/// Keys are lowercased extensions from each stream format's SupportedTypes. When a second
		/// format claims a key, the entry is set to null and stays null for any later claimant. For
		/// example, two formats both listing "xml" leave the entry for "xml" null, and lookups that
		/// skip null entries fall through to the next step.
		/// </summary>
		private readonly ChainedDictionary<string, IStreamSource> formatsByExtension = new ChainedDictionary<string, IStreamSource>();
		/// <summary>
		/// Built like the extension map but from each stream format's Children strings, with the
		/// same null marker for keys claimed twice.
		/// </summary>
		private readonly ChainedDictionary<string, IStreamSource> formatsByMimeType = new ChainedDictionary<string, IStreamSource>();
		/// <summary>
		/// Every stream format in registration order, including those whose name was already taken;
		/// Append without a format name probes them in this order as its last step.
		/// </summary>
		private readonly List<IStreamSource> streamFormats = new List<IStreamSource>();
		/// <summary>
		/// Maps each root element definition of an XML format to that format; parsed documents are
		/// dispatched through it by their root element's name.
		/// </summary>
		private readonly ChainedDictionary<ElementDefinition, IDocumentSource> xmlFormats = new ChainedDictionary<ElementDefinition, IDocumentSource>();
		internal IntDictionary<ElementDefinition> rootElementSet = new IntDictionary<ElementDefinition>();
		internal ChainedDictionary<string, IInputNode> formatsByName = new ChainedDictionary<string, IInputNode>();
		/// <summary>
		/// Created on first use and reused only when the registry is not synchronized.
		/// </summary>
		private XmlTreeParser xmlParser;

		private readonly FontCache fontCache;
		private readonly UnsupportedFormat unsupportedFormat;
		private readonly HyphenationCatalog hyphenation;
		private readonly UriResolver streams;
		private readonly List<ElementDefinition> rootElements;
		private readonly ChainedDictionary<Tag, Tag> tagMap;
		private readonly List<string> xmlMimeTypes = new List<string>();
		private readonly bool synchronized;

		public InputFormatRegistry(bool synchronized, UriResolver streams, FontCache fonts) {
			this.synchronized = synchronized;
			unsupportedFormat = new UnsupportedFormat();
			tagTable = new TagTable(4861, true) {SupportIntGetter = true};
			xmlIndex = new PropertyTable(tagTable);
			rootElements = new List<ElementDefinition>(7);
			tagMap = new ChainedDictionary<Tag, Tag>();
			xmlParser = null;

			// Construction fails with InvalidOperationException when the embedded locales.xml
			// resource is absent.
			Stream strm = Assembly.GetExecutingAssembly().GetManifestResourceStream("locales.xml");
			using (strm) {
				if (strm == null)
					throw new InvalidOperationException("Resources don't contain locales.xml");
				XmlReader reader = XmlReader.Create(strm);
				// The catalog reads each element below the root as one language.
				reader.MoveToContent();
				hyphenation = HyphenationCatalog.Create(reader);
			}

			// A missing resolver is replaced by a new one that uses the registry's synchronized
			// flag.
			this.streams = streams ?? new UriResolver(synchronized);
			// A missing font cache is replaced by a new one filled from the system font folder and
			// then the standard fonts.
			if (fonts == null) {
				fonts = new FontCache();
				fonts.AddFolder(FontFolder.CreateSystemFolder(streams, fonts));
				fonts.AddFolder(FontFolder.GetStandardFonts(fonts));
			}
			this.fontCache = fonts;
		}

		public bool IsSynchronized {
			get { return synchronized; }
		}

		public FontCache Fonts {
			get { return fontCache; }
		}

		public UriResolver Streams {
			get { return streams; }
		}

		public TagTable ItemTable {
			get { return tagTable; }
		}

		public PropertyTable XmlIndex {
			get { return xmlIndex; }
		}

		public HyphenationCatalog Hyphenation {
			get { return hyphenation; }
		}

		public void Register(IStreamSource format) {
			if (format == null)
				throw new ArgumentNullException("format");

			// The first format registered under a name keeps it for name lookups, while a later
			// format with the same name still joins the stream list and both maps.
			if (!formatsByName.ContainsKey(format.Name))
				formatsByName.Add(format.Name, format);
			streamFormats.Add(format);

			if (format.SupportedTypes != null) {
				foreach (string a in format.SupportedTypes) {
					string r = a.ToLowerInvariant();
					if (formatsByExtension.ContainsKey(r))
						formatsByExtension[r] = null;
					else
						formatsByExtension.Add(r, format);
				}
			}

			if (format.Children != null) {
				foreach (string a in format.Children) {
					string r = a.ToLowerInvariant();
					if (formatsByMimeType.ContainsKey(r))
						formatsByMimeType[r] = null;
					else
						formatsByMimeType.Add(r, format);
				}
			}
		}

		public IInputNode GetFormat(string formatName) {
			IInputNode result;
			formatsByName.TryGetValue(formatName, out result);
			return result;
		}

		/// <summary>
		/// A format without root elements is rejected before anything is registered. Its root
		/// elements feed the parser's root list, the element map and the hash-keyed set. Its
		/// Children strings are kept only for IsMimeTypeSupported and never drive dispatch in
		/// Append.
		/// </summary>
		public void Register(IDocumentSource format) {
			if (format.Nodes == null)
				throw new InvalidOperationException("IXmlInputFormat should have root elements.");

			if (!formatsByName.ContainsKey(format.Name))
				formatsByName.Add(format.Name, format);

			foreach (ElementDefinition a in format.Nodes) {
				xmlFormats.Add(a, format);
				rootElements.Add(a);
				rootElementSet.Set(a.HashKey, a);
			}

			foreach (KeyValuePair<Tag, Tag> a in format.Tags)
				tagMap.Add(a.Key, a.Value);

			if (format.Children != null) {
				foreach (string a in format.Children)
					xmlMimeTypes.Add(a);
			}
		}

		/// <summary>
		/// For example, "text/html; charset=utf-8" splits into "text/html" and "utf-8". Exactly one
		/// space must follow the semicolon, so "text/html;charset=utf-8" does not match; the whole
		/// string then becomes the MIME type and charset stays null. When the charset part is
		/// absent, charset is an empty string. Case is kept as given.
		/// </summary>
		private static readonly Regex ContentTypePattern = new Regex(@"^(?<mime>[A-Za-z0-9\-]+/[A-Za-z0-9\-]+)(; charset=(?<charset>[A-Za-z0-9\-]+))?$", RegexOptions.Compiled);
		public static void SplitMimeType(string contentType, out string mimeType, out string charset) {
			mimeType = charset = null;
			if (string.IsNullOrEmpty(contentType)) return;
			Match m = ContentTypePattern.Match(contentType);
			if (m.Success) {
				mimeType = m.Groups["mime"].Value;
				charset = m.Groups["charset"].Value;
			} else
				mimeType = contentType;
		}

		/// <summary>
		/// If the named format is both a stream and an XML format, the stream reader runs first,
		/// from position zero when the stream can seek. If that yields null, the source is parsed
		/// as XML, and a parse exception counts as no match. The parse result is used only when its
		/// root element belongs to this same format. An unknown name throws.
		/// </summary>
		public InputDocument Append(InputSource source, string formatName, IOutputContext output, Log log, BoundingRect options) {
			if (source == null) return unsupportedFormat.Process(source, output, log, options);
			IInputNode item;
			if(!formatsByName.TryGetValue(formatName, out item))
				throw new InvalidOperationException("Unknown input format.");
			if (item is IStreamSource) {
				if (item is IDocumentSource && source.GetStream().CanSeek) source.GetStream().Position = 0;
				InputDocument r = ((IStreamSource)item).Process(source, output, log, options);
				if (r != null) return r;
			}
			if (item is IDocumentSource) {
				if (item is IStreamSource) source.EnsureSeekable();
				XmlTreeParser n = GetXmlParser();
				ParseContext za;
				try {
					za = n.Parse(source, log);
				} catch {
					za = null;
				}
				if (za != null && xmlFormats[za.RootNode.Name] == item)
					return Append(za.RootNode, za.TextState, output, log, options);
			}
			return unsupportedFormat.Process(source, output, log, options);
		}

		/// <summary>
		/// A null source, or one whose stream is empty after EnsureSeekable, goes straight to the
		/// unsupported-format handler.
		/// </summary>
		public InputDocument Append(InputSource source, IOutputContext output, Log log, BoundingRect options) {
			if (source == null) return unsupportedFormat.Process(source, output, log, options);
			IStreamSource item;
			string charset, mimeType;

			SplitMimeType(source.ContentType, out mimeType, out charset);
			if (!string.IsNullOrEmpty(mimeType) && formatsByMimeType.TryGetValue(mimeType, out item) && item != null) {
				InputDocument r = item.Process(source, output, log, options);
				if (r != null) return r;
				// When the MIME-type format declines and the source is not resolved, no other
				// reader is tried.
				if (!source.IsResolved) return unsupportedFormat.Process(source, output, log, options);
			}
			if (source.HasExtension && formatsByExtension.TryGetValue(source.Extension, out item) && item != null) {
				InputDocument r = item.Process(source, output, log, options);
				if (r != null)
					return r;
				if (!source.IsResolved) return unsupportedFormat.Process(source, output, log, options);
			}
			source.EnsureSeekable();
			if (source.GetStream().Length == 0)
				return unsupportedFormat.Process(source, output, log, options);

			XmlTreeParser n = GetXmlParser();
			// Exceptions from this parse reach the caller. A null result means the content is not
			// a registered XML document, and probing moves on to the stream formats.
			ParseContext za = n.Parse(source, log);
			if (za != null)
				return Append(za.RootNode, za.TextState, output, log, options);

			foreach (IStreamSource format in streamFormats) {
				source.EnsureSeekable();
				InputDocument r = format.Process(source, output, log, options);
				if (r != null)
					return r;
			}

			return unsupportedFormat.Process(source, output, log, options);
		}

		/// <summary>
		/// Whether the source reads as the given format (APSource.CheckFormat). An XML format
		/// matches when the source parses and its root element belongs to that format; a stream
		/// format matches when the source's MIME type or extension is registered for it. Kinds
		/// with no registered format never match.
		/// </summary>
		internal bool CheckFormat(InputSource source, SourceKind format, Log log) {
			string name;
			switch (format) {
				case SourceKind.FO: name = "XSL-FO"; break;
				case SourceKind.SVG: name = "SVG"; break;
				case SourceKind.SVGZ: name = "SVGZ"; break;
				case SourceKind.XHTML: name = "HTML"; break;
				case SourceKind.Word2003Xml: name = "Office2003Xml"; break;
				case SourceKind.Word2007Xml: name = "OfficeXml"; break;
				case SourceKind.Word2007DocX: name = "WordDocX"; break;
				case SourceKind.Excel2007XlsX: name = "ExcelXlsX"; break;
				case SourceKind.PowerPoint2007PptX: name = "PowerPointPptX"; break;
				case SourceKind.ALT: name = "ALT"; break;
				case SourceKind.MHT: name = "MHT"; break;
				default: return false;
			}
			IInputNode item;
			if (source == null || !formatsByName.TryGetValue(name, out item))
				return false;
			// The stream format matches only when the map entry is this exact format, so a key
			// claimed by several formats (a null entry) never matches. Both keys are lowercased
			// before lookup, as at registration.
			if (item is IStreamSource) {
				IStreamSource byType;
				string charset, mimeType;
				SplitMimeType(source.ContentType, out mimeType, out charset);
				if (!string.IsNullOrEmpty(mimeType) && formatsByMimeType.TryGetValue(mimeType.ToLowerInvariant(), out byType) && byType == item)
					return true;
				if (source.HasExtension && formatsByExtension.TryGetValue(source.Extension.ToLowerInvariant(), out byType) && byType == item)
					return true;
			}
			if (item is IDocumentSource) {
				source.EnsureSeekable();
				ParseContext za;
				try {
					za = GetXmlParser().Parse(source, log);
				} catch {
					za = null;
				}
				// The stream is rewound after probing so the caller reads the source from its
				// start.
				if (source.GetStream().CanSeek) source.GetStream().Position = 0;
				return za != null && xmlFormats[za.RootNode.Name] == item;
			}
			return false;
		}

		/// <summary>
		/// xmlMimeTypes is compared as given, but stream-format keys were lowercased at
		/// registration, so stream types match only when passed in lowercase.
		/// </summary>
		internal bool IsMimeTypeSupported(string mimeType) {
			if (xmlMimeTypes.Contains(mimeType))
				return true;
			return formatsByMimeType.ContainsKey(mimeType);
		}

		/// <summary>
		/// A synchronized registry builds a new parser on every call, so callers never share one.
		/// </summary>
		public XmlTreeParser GetXmlParser() {
			if (synchronized) {
				return new XmlTreeParser(rootElements, tagTable, this, tagMap, xmlIndex.Entries);
			}
			if (xmlParser == null) {
				xmlParser = new XmlTreeParser(rootElements, tagTable, this, tagMap, xmlIndex.Entries);
			}
			return xmlParser;
		}

		/// <summary>
		/// Sends an already parsed element, by its name, to the XML format that registered it, or
		/// else to the unsupported-format handler.
		/// </summary>
		public InputDocument Append(IXmlNode node, StyleSheet styles, IOutputContext output, Log log, BoundingRect options) {
			IDocumentSource item;
			if (xmlFormats.TryGetValue(node.Name, out item))
				return item.Process(node, styles, output, log, options);
			return unsupportedFormat.Process(node, styles, output, log, options);
		}
	}
}
