/*
 * Holds a package of named parts and builds it from one of three sources: a zip archive, a list of
 * named streams, or an already parsed XML tree. For archive and stream sources, the content-types
 * part is loaded first so every other entry can be given a content type, and relationship entries
 * become RelationshipsPart objects. Each loader ends the same way: every part other than the
 * content-types part loads its relationships, iterating over a copy of the part table. Save writes
 * every part back as a deflated zip entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Dalronia.Collections;
using Dalronia.Xml;
using Dalronia.Xml.Css;
using Dalronia.Publishing;
using Dalronia.IO;
using Dalronia.Publisher;
using Toolkit;
using Toolkit.Support;
using Toolkit.Support.IO2;

namespace Dalronia.Packaging
{
	internal class Package : IEnumerable
	{
		#region variables

		/// <summary>
		/// Root of the XML tree describing the parts; set only by Load(IXmlNode, ...).
		/// </summary>
		private Dalronia.Xml.IXmlNode xml;
		/// <summary>
		/// Part streams keyed by the names passed in; set only by CreateFromParts.
		/// </summary>
		private Dictionary<string, Stream> partStreams;

		private ResultCode mode;

		private XmlTreeParser parser;
		/// <summary>
		/// Internal so parts can reach schema-derived attribute keys and the null tag element while
		/// parsing and loading.
		/// </summary>
		internal CoreSchemaLoader schema;

		#endregion

		private ZipArchive archive;
		private System.Uri baseUri;
		/// <summary>
		/// Set by the archive and stream loaders; stays null for a package built from an XML tree.
		/// </summary>
		ContentTypesPart contentTypes;

		private InputFormatRegistry context;
		private UriResolver streamOptions;
		/// <summary>
		/// Package-level relationships. RelationshipsPart.LoadRelationships replaces this when it
		/// loads the root relationship part; otherwise it stays the shared empty instance.
		/// </summary>
		internal RelationshipsPart relationships = RelationshipsPart.Empty;

		/// <summary>
		/// Part name to PackagePart; the archive and stream loaders prefix names with a slash and
		/// replace this table once content types are read.
		/// </summary>
		Hashtable parts = new Hashtable();

		internal Package()
		{
		}

		/// <summary>
		/// The base URI is the archive's full path with "//" appended; part URIs are built by
		/// adding "/" and the part name to it.
		/// </summary>
		public static Package Open(String path)
		{
			Package package = new Package();
			package.baseUri = new Uri(new FileInfo(path).FullName + "//");
			package.archive = new ZipArchive(path);
			package.LoadFromArchive();
			return package;
		}

		public static Package Open(Stream stream, Boolean closeStream,
			CoreSchemaLoader schema, TagTable tagTable, UriResolver resolver, InputFormatRegistry context, ElementDefinition[] elements)
		{
			return Open(stream, closeStream, schema, tagTable, resolver, context, elements,
			             ResultCode.Default);
		}

		/// <summary>
		/// A FileStream supplies the base URI from its file name; any other stream falls back to
		/// the temp directory. The parser must exist before LoadFromArchive, because the
		/// content-types part parses its XML through Parser as soon as it loads.
		/// </summary>
		public static Package Open(Stream stream, Boolean closeStream,
			CoreSchemaLoader schema, TagTable tagTable, UriResolver resolver, InputFormatRegistry context, ElementDefinition[] elements, ResultCode type)
		{
			Package re = new Package();

			re.mode = type;

			if (stream is FileStream)
			{
				re.baseUri = new Uri(((FileStream) stream).Name);
			}
			else
			{
				re.baseUri = new Uri(Path.GetTempPath());
			}
			re.archive = new ZipArchive(stream, closeStream);
			re.schema = schema;
			re.StreamOptions = resolver;
			re.context = context;
			re.parser = new XmlTreeParser(elements, tagTable, context,
			                               new ChainedDictionary<Tag, Tag>(), context.XmlIndex.Entries);

			re.LoadFromArchive();
			return re;
		}

		/// <summary>
		/// Sets only the base URI; with no XML root set, LoadXml just runs the relationship pass
		/// over the current part table.
		/// </summary>
		public static Package Load(String path)
		{
			Package package = new Package();
			package.baseUri = new Uri(new FileInfo(path).FullName + "//");
			package.LoadXml();
			return package;
		}

		public static Package Load(Stream stream)
		{
			Package package = new Package();
			package.baseUri = new Uri(Path.GetTempPath());
			package.LoadXml();
			return package;
		}

		/// <summary>
		/// Schema and context must be set before LoadXml, which uses both for the style cascade
		/// over the tree.
		/// </summary>
		public static Package Load(IXmlNode root, CoreSchemaLoader schema, InputFormatRegistry context)
		{
			Package re = new Package();
			re.baseUri = new Uri(Path.GetTempPath());
			re.xml = root;
			re.schema = schema;
			re.context = context;
			re.LoadXml();
			return re;
		}

		/// <summary>
		/// When a name repeats, the first stream is kept and later ones are ignored without being
		/// rewound. Each kept stream is rewound to position 0 so parsing starts at its beginning.
		/// </summary>
		public static Package CreateFromParts(List<KeyValuePair<String, Stream>> partStreams,
			CoreSchemaLoader schema, TagTable tagTable, UriResolver resolver,
			InputFormatRegistry context)
		{
			Package re = new Package();

			re.baseUri = new Uri(Path.GetTempPath());

			re.context = context;
			re.schema = schema;
			re.StreamOptions = resolver;
			re.parser = new XmlTreeParser(schema.CoreTypes, tagTable, context, null, context.XmlIndex.Entries);
			re.partStreams = new Dictionary<string, Stream>(partStreams.Count);
			foreach (KeyValuePair<string, Stream> pair in partStreams)
			{
				if (!re.partStreams.ContainsKey(pair.Key))
				{
					re.partStreams.Add(pair.Key, pair.Value);
					pair.Value.Position = 0;
				}
			}
			re.LoadFromStreams();
			return re;
		}

		private void LoadFromStreams()
		{
			try
			{
				// The list must contain a key of exactly "[Content_Types].xml"; otherwise the
				// dictionary lookup throws, and the catch below rethrows it wrapped.
				contentTypes = new ContentTypesPart(this, partStreams["[Content_Types].xml"]);
				if (contentTypes.LoadRelationships())
				{
					parts = new Hashtable();
					parts[contentTypes.Name] = contentTypes;
					foreach (KeyValuePair<string, Stream> pair in partStreams)
					{
						// Example: key "word\\document.xml" becomes "/word/document.xml". The
						// content-types key maps to "/[Content_Types].xml", which is already in
						// the table, so it is not created twice.
						string partName = "/" + pair.Key.Replace('\\', '/');
						PackagePart doc = parts[partName] as PackagePart;
						if (doc == null)
						{
							ContentType type = contentTypes.GetContentType(partName);
							if (type == ContentType.Relationships)
							{
								doc = new RelationshipsPart(partName, pair.Value, this, type);
							}
							else
							{
								doc = new PackagePart(partName, pair.Value, this, type);
							}
							parts[doc.Name] = doc;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure while reading content types or creating parts surfaces as one
				// exception with the original inside. The relationship pass below is then skipped.
				throw new Exception("Error loading .doc file", ex);
			}

			// Relationships are linked only after every part exists, because each part finds its
			// relationship part by name through this package's indexer.
			Hashtable snapshot = new Hashtable(parts);
			foreach (PackagePart doc in snapshot.Values)
			{
				if (doc != contentTypes)
				{
					doc.LoadRelationships();
				}
			}
		}

		private void LoadXml()
		{
			if(xml != null)
			{
				// Styles are cascaded over the whole tree before it is read. Each child of the
				// root then describes one part, with one attribute giving its content type and
				// another its name.
				PropertyTable propertyTable = Context.XmlIndex;
				CssParser namespaceProvider = new CssParser(Context.ItemTable, propertyTable.Entries);
				CssCascade transformator = new CssCascade(
				    xml.Info.TextState, schema.nullTagElement, namespaceProvider);
				transformator.ApplyStylesRecursive(xml, PrintFlags.Default, true);
				foreach(IXmlNode node in xml.Children3)
				{
					ContentType contentType = ContentType.Create(
					    node.Attributes[134218816].ToString());
					string name = node.Attributes[134221265].ToString();
					PackagePart part;
					switch (contentType)
					{
						// For these types, the binary content comes from the first child with the
						// matching local-name code; that child's first child must be a text node
						// holding base64. The other types store no Content here.
						case ContentType.Document:
						case ContentType.Styles:
						case ContentType.Settings:
						case ContentType.FontTable:
						case ContentType.Numbering:
						case ContentType.Header:
						case ContentType.Footer:
						case ContentType.Footnotes:
						case ContentType.Endnotes:
						case ContentType.WebSettings:
							{
								part = new PackagePart(name, (string) null, this, contentType);
								foreach(IXmlNode subNode in node.Children3)
								{
									if(subNode.Name.LocalName.Code == 468)
									{
										part.Content = new MemoryStream(
										    Convert.FromBase64String(((TextElement) subNode.Children3[0]).Text));
										break;
									}
								}
							}
							break;
						case ContentType.Relationships:
							{
								part = new RelationshipsPart(name, (string) null, this, contentType);
							}
							break;
						default:
							part = new PackagePart(name, (string) null, this, contentType);
							break;
					}
					// The part's XML is the first child of the part node's first child. A part
					// node without children, or with an empty first child, gets null XML.
					if (node.Children3.Count > 0 && node.Children3[0].Children3.Count > 0)
					{
						part.XmlContent = node.Children3[0].Children3[0];
					}
					else
					{
						part.XmlContent = null;
					}
					// A later part node with the same name replaces the earlier one.
					parts[part.Name] = part;
				}
			}
			Hashtable snapshot = new Hashtable(parts);
			foreach (PackagePart doc in snapshot.Values)
			{
				if (doc != contentTypes)
				{
					doc.LoadRelationships();
				}
			}
		}

		private void LoadFromArchive()
		{
			try
			{
				// Content types are read before any other entry, because each entry's type decides
				// which part class is created.
				contentTypes = new ContentTypesPart(this);
				if (contentTypes.LoadRelationships())
				{
					parts = new Hashtable();
					parts[contentTypes.Name] = contentTypes;
					foreach (Dalronia.Compression.Options.PackagePartName header in archive)
					{
						// Directories and encrypted entries are skipped. The content-types entry
						// is skipped explicitly because its part is already in the table.
						if (header.IsFile && !header.IsEncrypted)
						{
							string partName = "/" + header.Name.Replace('\\', '/');
							if (partName == "/[Content_Types].xml")
							{
								continue;
							}
							PackagePart doc = parts[partName] as PackagePart;
							if (doc == null)
							{
								ContentType type = contentTypes.GetContentType(partName);
								switch (type)
								{
									case ContentType.Relationships:
										doc = new RelationshipsPart(partName, header.Name, this, type);
										break;
									// For these types the entry's input stream is stored through
									// the Content setter right away. Other types only record the
									// entry name and are read later through XmlContent or
									// ArchiveStream.
									case ContentType.Document:
									case ContentType.Styles:
									case ContentType.Settings:
									case ContentType.FontTable:
									case ContentType.Numbering:
									case ContentType.Header:
									case ContentType.Footer:
									case ContentType.Footnotes:
									case ContentType.Endnotes:
									case ContentType.Comments:
									case ContentType.WebSettings:
										doc = new PackagePart(partName, header.Name, this, type);
										Dalronia.Compression.Options.PackagePartName entry = archive.GetEntry(header.Name);
										doc.Content = archive.GetInputStream(entry);
										break;
									default:
										doc = new PackagePart(partName, header.Name, this, type);
										break;
								}
								parts[doc.Name] = doc;
							}
						}
					}

				}
			}
			catch
			{
				//do nothing if we can't load all (here we can safley continue)
			}
			// This pass runs even after a swallowed failure, over whatever parts had been added by
			// then.
			Hashtable snapshot = new Hashtable(parts);
			foreach (PackagePart doc in snapshot.Values)
			{
				if (doc != contentTypes)
				{
					doc.LoadRelationships();
				}
			}
		}

		#region Properties

		public ResultCode Mode
		{
			get
			{
				return mode;
			}
		}

		public XmlTreeParser Parser
		{
			get
			{
				return parser;
			}
		}

		public InputFormatRegistry Context
		{
			get
			{
				return context;
			}
		}

		public ZipArchive Archive
		{
			get
			{
				return archive;
			}
		}

		public Uri BaseUri
		{
			get
			{
				return baseUri;
			}
		}

		public ContentTypesPart ContentTypes
		{
			get
			{
				return contentTypes;
			}
		}

		public UriResolver StreamOptions
		{
			get
			{
				return streamOptions;
			}
			set
			{
				streamOptions = value;
			}
		}

		/// <summary>
		/// Lookup is by exact key, so callers must use the slash-prefixed form the loaders store;
		/// an unknown name gives null.
		/// </summary>
		public PackagePart this[String name]
		{
			get
			{
				return parts[name] as PackagePart;
			}
		}

		public RelationshipsPart Relationships
		{
			get
			{
				return relationships;
			}
		}

		public IXmlNode XmlRoot
		{
			get
			{
				return xml;
			}
		}

		#endregion

		/// <summary>
		/// Yields DictionaryEntry pairs of name and part, not the parts themselves.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return parts.GetEnumerator();
		}

		/// <summary>
		/// Each part is rendered into a memory stream, then copied into its own deflated entry.
		/// Leading slashes are dropped from entry names, so "/word/document.xml" is stored as
		/// "word/document.xml".
		/// </summary>
		internal void Save(string path)
		{
			FileStream fileStream = new FileStream(path, FileMode.Create);
			Dalronia.Compression.Options.ZipPackage writer = new Dalronia.Compression.Options.ZipPackage(fileStream);
			writer.SetLevel(5);
			// Keeps the file stream open so it can be flushed and closed explicitly at the end.
			writer.CloseBaseStream = false;

			// One namespace-URI-to-prefix table, passed to every part's XML writer.
			Dictionary<string, string> d = new Dictionary<string, string>();
			d.Add(@"http://schemas.openxmlformats.org/package/2006/metadata/core-properties", "cp");
			d.Add(@"http://purl.org/dc/elements/1.1/", "dc");
			d.Add(@"http://purl.org/dc/terms/", "dcterms");
			d.Add(@"http://purl.org/dc/dcmitype/", "dcmitype");
			d.Add(@"http://www.w3.org/2001/XMLSchema-instance", "xsi");
			d.Add(@"http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes", "vt");
			d.Add(@"http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing", "xdr");
			d.Add(@"http://schemas.openxmlformats.org/drawingml/2006/main", "a");
			d.Add(@"http://schemas.openxmlformats.org/officeDocument/2006/relationships", "r");

			foreach (DictionaryEntry pair in parts)
			{
				string entryName = pair.Key.ToString();
				if (entryName.StartsWith("/"))
					entryName = entryName.Substring(1);
				Dalronia.Compression.Options.PackagePartName header = new Dalronia.Compression.Options.PackagePartName(entryName);
				header.Method = Dalronia.Compression.Options.CompressionMethod.Deflated;
				writer.BeginPart(header);
				MemoryStream stream = new MemoryStream();
				((PackagePart)pair.Value).Save(stream, d);

				stream.Seek(0, SeekOrigin.Begin);
				stream.WriteTo(writer);
				stream = null;
				writer.EndPart();
			}
			writer.EndPart();
			writer.Close();
			fileStream.Flush();
			fileStream.Close();
		}
	}
}
