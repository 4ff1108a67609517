/*
 * Represents one named part of a package and supplies its content on demand. Raw content comes
 * from a stored stream, the source stream or the archive entry. Alternatively, the part is parsed
 * into an XML tree through the parent package's parser and styled by its cascade. The tree is
 * cached, and CreateSource is attached to it, so references met while parsing resolve through
 * named nodes, package parts, this part's relationships or external locations. Save writes the XML
 * tree if there is one, otherwise the raw content.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalronia.Collections;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Publisher;
using Dalronia.Xml.Css;

using System.IO;
using Toolkit.Support.IO2;
using System.Xml;
using Dalronia.Publishing;
using App.Packaging.Writing;

namespace Dalronia.Packaging
{
    internal class PackagePart
    {
        /// <summary>
        /// New for each instance and appended to the location strings CreateSource builds for
        /// relationship targets.
        /// </summary>
        Guid guid;
        Stream fStream;
        private Dalronia.Xml.IXmlNode xml;
        private Stream stream;
        private Package parentPackage;
        /// <summary>
        /// May start with a slash at construction. XmlContent and ArchiveStream strip that slash
        /// and may switch "/" to "\\" in place, so the name can change after the first lookup.
        /// </summary>
        string name1;
        string entryName;
        /// <summary>
        /// Exposed only through Alias.
        /// </summary>
        string fPath;
        /// <summary>
        /// Base URI, then "/", then the name without its leading slash. Null when the part has no
        /// name, as for RelationshipsPart.Empty.
        /// </summary>
        Uri partUri;
        ContentType contentType;
        internal RelationshipsPart relationships;
        private IO.UriResolver resolver;

        /// <summary>
        /// The package may be null only when the name is null, since a non-null name reads the
        /// package's BaseUri.
        /// </summary>
        public PackagePart(string name, string entryName, Package package, ContentType type)
        {
            fPath = null;
            this.entryName = entryName;
            name1 = name;
            this.parentPackage = package;
            this.contentType = type;
            if (name != null)
            {
                if (name.StartsWith("/")) name = name.Substring(1);
                partUri = new Uri(package.BaseUri + "/" + name);
            }
            guid = Guid.NewGuid();
        }
        /// <summary>
        /// The given stream becomes SourceStream, which XmlContent reads in preference to the
        /// archive.
        /// </summary>
        public PackagePart(string name, Stream fStream, Package package, ContentType type)
        {
            this.fStream = fStream;
            name1 = name;
            this.parentPackage = package;
            this.contentType = type;
            if (name != null)
            {
                if (name.StartsWith("/")) name = name.Substring(1);
                partUri = new Uri(package.BaseUri + "/" + name);
            }
            guid = Guid.NewGuid();
        }

        public Guid Id { get { return guid; } }
        public Package ParentPackage { get { return parentPackage; } }
        public string Name { get { return name1; } set { name1 = value; } }
        public Uri Uri { get { return partUri; } }
        public ContentType Type { get { return contentType; } }
        public RelationshipsPart Relationships { get { return relationships; } }

        /// <summary>
        /// Finds the relationship part stored in "_rels" beside this part. Example:
        /// "/word/document.xml" has directory "\\word" or "/word"; dropping its first character
        /// gives "word", so the key is "/word/_rels/document.xml.rels". Name must still carry its
        /// leading slash for this to hold. The lookup is skipped if
        /// RelationshipsPart.LoadRelationships has already linked this part. A match must be a
        /// RelationshipsPart or the cast throws; no match gives the shared empty set.
        /// </summary>
        public virtual bool LoadRelationships()
        {
            if (relationships == null)
            {
                if (this.ParentPackage[
                    "/" + Path.GetDirectoryName(this.Name).Substring(1) +
                    "/_rels/" + Path.GetFileName(this.Name) + ".rels"] != null)
                {
                    relationships = (RelationshipsPart)this.ParentPackage[
                    "/" + Path.GetDirectoryName(this.Name).Substring(1) +
                    "/_rels/" + Path.GetFileName(this.Name) + ".rels"];
                } 
                else relationships = RelationshipsPart.Empty;
            }
            return true;
        }
        public Stream SourceStream { get { return fStream; } set { fStream = value; } }

        public string Alias
        {
            get { return fPath; }
            set { fPath = value; }
        }
        /// <summary>
        /// Turns a reference met while parsing this part into an input source. The order of tries
        /// is: named nodes for the two prefixed schemes, a package part given by absolute name,
        /// then a relationship id.
        /// </summary>
        internal IO.InputSource CreateSource(string uri, string mediaType, IO.UriResolver resolver, ParseContext context, IXmlNode node)
        {
            this.resolver = resolver;
            if (uri.StartsWith("wordml:") || uri.StartsWith("xPath:"))
            {
                return IO.InputSource.CreateFromData(((Dalronia.Publishing.TextElement)context.NodesByName[uri].Children3[0]).Text,
                    mediaType, string.Format("{0}#{1}", ParentPackage.BaseUri.AbsolutePath, uri.Substring(9)), context.Source, resolver);
            }
            else if (uri.StartsWith("/") && ParentPackage[uri] != null && ParentPackage[uri].Content != null)
            {
                return IO.InputSource.Create(ParentPackage[uri].Content, ParentPackage.BaseUri.AbsolutePath, mediaType, null, string.Format("{0}#{1}", ParentPackage.BaseUri.AbsolutePath, uri.Substring(1)), false, resolver);
            }

            // Without an archive, the owning part is found by walking up from the referring node
            // to the nearest ancestor with the part-node code. If the walk passes the root, this
            // part's relationships are used and the target's SourceStream is returned.
            RelationshipsPart currentRels = this.Relationships;

            if (ParentPackage.Archive == null)
            {
                while (node.Name.LocalName.Code != 3957)
                {
                    node = node.Parent;
                    if (node == null)
                    {
                        if (currentRels[uri] != null)
                        {
                            string partTarget;
                            PackagePart doc = currentRels[uri].GetTargetPart(out partTarget);
                            return IO.InputSource.Create(doc.SourceStream, this.ParentPackage.BaseUri.AbsolutePath, doc.Type.MediaType, null,
                                string.Format("{0}#{1}", ParentPackage.BaseUri.AbsolutePath, uri.Substring(1)), false, resolver);
                        }
                        return null;
                    }
                }
                // That ancestor's name attribute must name a part in this package; otherwise the
                // indexer returns null and reading Relationships throws.
                string ns = node.Attributes[134221265].ToString();
                currentRels = ParentPackage[ns].Relationships;
            }
            if (currentRels[uri] == null)
                return null;
            // External targets are resolved against the package base URI, and only their path is
            // opened.
            if (currentRels[uri].IsExternal)
            {
                string externalTarget = currentRels[uri].Target;
                Uri u = new Uri(ParentPackage.BaseUri, externalTarget);
                return IO.InputSource.CreateOrLog(
                   u.AbsolutePath, string.Empty, null, uri, context.Source.Owner, context.Log);
            }

            string target;
            // GetTargetPart may shorten the stored path when it names no part. If the shortened
            // path still matches nothing, it is opened as an outside location.
            PackagePart targetPart = currentRels[uri].GetTargetPart(out target);
            if (targetPart == null)
            {
                if (!string.IsNullOrEmpty(target))
                {
                    return IO.InputSource.CreateOrLog(target, string.Empty, null, target, context.Source.Owner, context.Log);
                }
                return null;
            }

            if (currentRels[uri] != null)
            {
                string location = null;
                // Archive packages use path#Id. XML-built packages put the relationship id minus
                // its first character in between, e.g. "rId1" gives "path#Id1#" followed by the
                // Guid.
                if (ParentPackage.Archive != null)
                {
                    location = string.Format("{0}#{1}", 
                        targetPart.Uri.AbsolutePath, Id);
                }
                else
                {
                    location = string.Format("{0}#{1}#{2}", 
                        targetPart.Uri.AbsolutePath, uri.Substring(1), Id);
                }
                return IO.InputSource.Create(targetPart.Content, this.ParentPackage.BaseUri.AbsolutePath, targetPart.Type.MediaType, null,
                    location, false, resolver);
            }
            return null;
        }

        /// <summary>
        /// A cached tree is returned after CreateSource and this part are attached to its info.
        /// Otherwise the part is parsed from SourceStream or the archive entry, styled, and cached
        /// as xml.
        /// </summary>
        public IXmlNode XmlContent
        {
            get
            {
                if (xml != null)
                {
                    xml.Info.SourceResolving += CreateSource;
                    xml.Info.UserData = this;
                    return xml;
                }
                // Archive entries are named without the leading slash. If the forward-slash name
                // is missing, the backslash form is tried and kept in Name; if neither exists the
                // result is null.
                if (Name != null && Name.StartsWith("/")) Name = Name.Substring(1);
                if (ParentPackage.Archive != null || this.SourceStream != null)
                {
                    Stream partStream;
                    if (this.SourceStream == null)
                    {
                        Dalronia.Compression.Options.PackagePartName entry = ParentPackage.Archive.GetEntry(Name);
                        if (entry == null)
                        {
                            Name = Name.Replace("/", "\\");
                            entry = ParentPackage.Archive.GetEntry(Name);
                            if (entry == null) return null;
                        }

                        partStream = ParentPackage.Archive.GetInputStream(entry);
                    }
                    else partStream = this.SourceStream;
                    // Parse messages go to a local Log that is discarded once this getter returns.
                    IO.InputSource source = IO.InputSource.Create(partStream, ParentPackage.BaseUri.AbsolutePath, Type.MediaType, null, Name, false, new IO.UriResolver(true));
                    Log log = new Log();
                    ParseContext parseContext = ParentPackage.Parser.Parse(source, log);
                    PropertyTable xmlns = ParentPackage.Context.XmlIndex;
                    CssParser namespaceProvider = new CssParser(ParentPackage.Context.ItemTable, xmlns.Entries);
                    CssCascade transformator = new CssCascade(parseContext.TextState, ParentPackage.schema.nullTagElement, namespaceProvider);
                    transformator.ApplyStylesRecursive(parseContext.RootNode, PrintFlags.Default, true);

                    parseContext.SourceResolving += CreateSource;
                    parseContext.UserData = this;
                    parseContext.UserState = this;
                    return xml = parseContext.RootNode;
                }
                else return null;
            }
            set
            {
                xml = value;
            }
        }

        /// <summary>
        /// Opens a fresh input stream on the archive entry on each call, with the same slash
        /// handling as XmlContent. Returns null without an archive or a matching entry.
        /// </summary>
        public Stream ArchiveStream
        {
            get
            {
                if (Name != null && Name.StartsWith("/"))
                    Name = Name.Substring(1);
                if (ParentPackage.Archive != null)
                {
                    Stream fileStream;
                    Dalronia.Compression.Options.PackagePartName entry = ParentPackage.Archive.GetEntry(Name);
                    if (entry == null)
                    {
                        Name = Name.Replace("/", "\\");
                        entry = ParentPackage.Archive.GetEntry(Name);
                        if (entry == null) return null;
                    }

                    fileStream = ParentPackage.Archive.GetInputStream(entry);
                    if (fileStream != null)
                    {
                        return fileStream;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The stream is returned positioned at its end, so readers must seek to 0 before reading.
        /// </summary>
        private Stream ToXmlStream(IXmlNode node)
        {
            Stream retVal = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(retVal, Encoding.UTF8);
            WriteNode(node, writer);
            writer.Flush();
            return retVal;
        }

        /// <summary>
        /// Text nodes become text, elements are written with their attributes and then their
        /// children recursively, and attribute nodes become attributes. Prefixes come from
        /// XmlNamespaces.Namespaces keyed by namespace name. Any other node kind throws.
        /// </summary>
        private void WriteNode(IXmlNode node, XmlTextWriter writer)
        {
            if (node is TextElement)
            {
                writer.WriteString(node.ToString());
            }
            else if (node is DocumentElement2)
            {
                writer.WriteStartElement(
                    XmlNamespaces.Namespaces[node.Name.Namespace.Name],
                    node.Name.LocalName.Name,
                    node.Name.Namespace.Name);
                foreach (KeyValuePair<AttributeDefinition, IAttributeValue> attribute in node.Attributes)
                {
                    // Attributes without a namespace are written with no prefix.
                    if (attribute.Key.Namespace != null)
                    {
                        writer.WriteAttributeString(
                            XmlNamespaces.Namespaces[attribute.Key.Namespace.Name],
                            attribute.Key.LocalName.Name,
                            attribute.Key.Namespace.Name,
                            attribute.Value.ToString());
                    }
                    else
                    {
                        writer.WriteAttributeString(
                            string.Empty,
                            attribute.Key.LocalName.Name,
                            attribute.Value.ToString());
                    }
                }
                foreach (IXmlNode child in node.Children3)
                {
                    WriteNode(child, writer);
                }
                writer.WriteEndElement();
            }
            else if (node is AttributeValueParser)
            {
                if (node.Name.Namespace != null)
                {
                    writer.WriteAttributeString(
                        XmlNamespaces.Namespaces[node.Name.Namespace.Name],
                        node.Name.LocalName.Name,
                        node.Name.Namespace.Name,
                        node.ToString());
                }
                else
                {
                    writer.WriteAttributeString(
                        string.Empty,
                        node.Name.LocalName.Name,
                        node.ToString());
                }
            }
            else
            {
                throw new NotImplementedException("Undefined type of node");
            }
        }

        /// <summary>
        /// The getter returns only the stored stream. The setter first passes the value through
        /// ContentFormatter.ToSeekableStream.
        /// </summary>
        public Stream Content
        {
            get
            {
                if (stream != null)
                {
                    return stream;
                }
                else if (xml != null)
                {
                    return null;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                stream = Dalronia.Layout.Formatting.ContentFormatter.ToSeekableStream(value);
            }
        }

        /// <summary>
        /// XML takes precedence, and reading XmlContent may parse the part on first access. The XML
        /// is written with a standalone declaration, a newline and no byte-order mark. Otherwise
        /// Content is copied from its current position; a part with neither writes nothing.
        /// </summary>
        internal void Save(System.IO.Stream output, System.Collections.Generic.IDictionary<string, string> prefixes)
        {
            if (XmlContent != null)
            {
                System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(output, new System.Text.UTF8Encoding(false));
                writer.WriteStartDocument(true);
                writer.WriteWhitespace("\n");
                XmlContent.WriteTo(writer, prefixes);
                writer.Flush();
            }
            else if (Content != null)
            {
                CopyStream(Content, output);
            }
        }

        /// <summary>
        /// Copies in 32 KB chunks until Read returns 0 or less. Neither stream is rewound, flushed
        /// or closed.
        /// </summary>
        public static void CopyStream(Stream source, Stream destination)
        {
            byte[] buffer = new byte[32768];
            while (true)
            {
                int read = source.Read(buffer, 0, buffer.Length);
                if (read <= 0)
                {
                    return;
                }
                destination.Write(buffer, 0, read);
            }
        }
    }
}
