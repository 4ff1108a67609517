/*
 * Flattens a WordprocessingML package whose main document embeds alternative-format chunks into
 * one package, with each chunk's body inlined where its w:altChunk element stood. ResolveAltChunks
 * returns the package unchanged when the main part has no chunk relationship. Otherwise a
 * DocumentMerger streams the main package, and recursively each chunk package it reaches, into
 * in-memory parts: one shared document, styles and numbering part, plus copied images, headers,
 * footers and other parts with their relationship files. Each merged package gets a random prefix
 * added to its relationship ids, copied part names, chunk style ids and numbering keys, so equal
 * names from different packages do not collide. The merger must run in the order BeginParts,
 * MergePackage, WriteContentTypes, BuildPackageStream, and the zipped result is reopened as a new
 * Package.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Dalronia.Packaging;
using Dalronia.Publishing;

namespace Dalronia.OpenXml.Docx.Formatting
{
    internal static class AltChunkFlattener
    {
        /// <summary>
        /// Finds the main document part through the package-level OfficeDocument relationship and
        /// throws InvalidOperationException when there is none. Only that part's own relationships
        /// are searched for an AFChunk. If one exists, the whole package is rebuilt through
        /// DocumentMerger and reopened from the merged stream with the original context's item
        /// table and streams; otherwise the same package object is returned.
        /// </summary>
        public static Package ResolveAltChunks(Package package, CoreSchemaLoader schema, Log log) {
            bool hasAltChunk = false;
            PackagePart mainPart = null;
            foreach (KeyValuePair<string, PackageRelationship> r in package.Relationships) {
                switch (r.Value.Type) {
                    case (RelationshipType.OfficeDocument):
                    mainPart = r.Value.GetTargetPart();
                    break;
                }
            }
            if (mainPart == null) {
                throw new InvalidOperationException();
            }
            foreach (KeyValuePair<string, PackageRelationship> r in mainPart.Relationships) {
                if (r.Value.Type == RelationshipType.AFChunk) {
                    hasAltChunk = true;
                    break;
                }
            }
            if (hasAltChunk) {
                Dalronia.Publisher.InputFormatRegistry context = package.Context;
                DocumentMerger merger = new DocumentMerger(schema, context, log);
                // The order matters. BeginParts opens the document, styles and numbering roots
                // that MergePackage writes into. WriteContentTypes ends and flushes every part
                // writer, and BuildPackageStream needs that before it zips the buffered streams.
                merger.BeginParts();
                merger.MergePackage(package);
                merger.WriteContentTypes();
                return Package.Open(merger.BuildPackageStream(), false, schema, context.ItemTable, context.Streams, context, schema.CoreTypes);
            }
            return package;
        }
        /// <summary>
        /// Accumulates the output package in memory. Each part is a MemoryStream keyed by its
        /// absolute part name, and generated XML parts also have an XmlTextWriter kept beside it.
        /// The id maps and counters below persist across the main package and all nested chunk
        /// packages, so renumbering stays consistent within one merge.
        /// </summary>
        private class DocumentMerger
        {
            public DocumentMerger(CoreSchemaLoader schema, Dalronia.Publisher.InputFormatRegistry context, Log log) {
                this.schema = schema;
                this.context = context;
                this.log = log;
            }
            /// <summary>
            /// Block size used by CopyStream.
            /// </summary>
            private const int BufferSize = 1024;
            private CoreSchemaLoader schema;
            private Dalronia.Publisher.InputFormatRegistry context;
            private Log log;
            private NamespaceAwareWriter documentWriter;
            private NamespaceAwareWriter stylesWriter;
            private NamespaceAwareWriter numberingWriter;
            /// <summary>
            /// Every output part, keyed by an absolute path such as /word/document.xml;
            /// BuildPackageStream zips exactly these entries, and CopyPart uses the key to copy a
            /// part only once.
            /// </summary>
            private Dictionary<string, MemoryStream> partStreams = new Dictionary<string, MemoryStream>();
            /// <summary>
            /// Writers for the generated parts in partStreams; WriteContentTypes ends and flushes
            /// each of them.
            /// </summary>
            private Dictionary<string, XmlTextWriter> partWriters = new Dictionary<string, XmlTextWriter>();
            /// <summary>
            /// Extension to content type, filled by ReadDefaultContentTypes; the first package that
            /// declares an extension decides its default.
            /// </summary>
            private Dictionary<string, string> defaultContentTypes = new Dictionary<string, string>();
            /// <summary>
            /// Part name to content type, for copied parts whose type differs from their
            /// extension's default and for each merged header or footer.
            /// </summary>
            private Dictionary<string, string> overrideContentTypes = new Dictionary<string, string>();
            /// <summary>
            /// Number of random letters in a package prefix, before its trailing underscore.
            /// </summary>
            private const int PrefixLength = 6;
            /// <summary>
            /// One generator shared by all merges and used only by CreatePrefix.
            /// </summary>
            private static Random random = new Random();
            /// <summary>
            /// Fixed absolute names of the generated parts; the merged document, styles and
            /// numbering always get these names, whatever the source packages called them.
            /// </summary>
            private const string ContentTypesPath = "/[content_types].xml";
            private const string DocumentPath = "/word/document.xml";
            private const string StylesPath = "/word/styles.xml";
            private const string NumberingPath = "/word/numbering.xml";
            private const string DocumentContentType = @"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml";
            private const string StylesContentType = @"application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml";
            private const string NumberingContentType = @"application/vnd.openxmlformats-officedocument.wordprocessingml.numbering+xml";
            private const string ContentTypesNamespace = @"http://schemas.openxmlformats.org/package/2006/content-types";
            private const string RelationshipsNamespace = @"http://schemas.openxmlformats.org/package/2006/relationships";
            private const string WordNamespace = @"http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            private const string OfficeRelationshipsNamespace = @"http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            private const string RsidDelAttribute = "rsidDel";
            /// <summary>
            /// Cleared after the first styles relationship is written, so the document
            /// relationships hold a single styles entry although each package's styles are folded
            /// into the one styles part.
            /// </summary>
            private bool stylesRelationshipPending = true;
            /// <summary>
            /// Same one-time guard for the numbering relationship.
            /// </summary>
            private bool numberingRelationshipPending = true;
            /// <summary>
            /// Maps (package prefix, source w:numPicBulletId) to the renumbered id, with
            /// nextPicBulletId as the counter. The abstractNum and num pairs below work the same
            /// way, and the prefix in the key keeps id 0 of the main package apart from id 0 of a
            /// chunk.
            /// </summary>
            private Dictionary<KeyValuePair<string, string>, string> picBulletIds = new Dictionary<KeyValuePair<string, string>, string>();
            private int nextPicBulletId;
            private Dictionary<KeyValuePair<string, string>, string> abstractNumIds = new Dictionary<KeyValuePair<string, string>, string>();
            private int nextAbstractNumId;
            private Dictionary<KeyValuePair<string, string>, string> numIds = new Dictionary<KeyValuePair<string, string>, string>();
            private int nextNumId;
            /// <summary>
            /// True from a section boundary (a w:body node or the end of a w:sectPr) until the next
            /// start element of any kind.
            /// </summary>
            private bool atSectionStart;
            /// <summary>
            /// Set when that next element is a w:altChunk; it stays set until a chunk w:sectPr
            /// consumes it by receiving the alternate rsidDel marker.
            /// </summary>
            private bool altChunkAtSectionStart;
            /// <summary>
            /// Creates the three shared parts and leaves each root element open; merged content is
            /// appended under them, and WriteContentTypes later closes the roots through
            /// WriteEndDocument.
            /// </summary>
            public void BeginParts() {
                documentWriter = new NamespaceAwareWriter(CreatePartWriter(DocumentPath));
                stylesWriter = new NamespaceAwareWriter(CreatePartWriter(StylesPath));
                numberingWriter = new NamespaceAwareWriter(CreatePartWriter(NumberingPath));
                documentWriter.WriteStartDocument();
                documentWriter.WriteStartElement("w", "document", WordNamespace);
                stylesWriter.WriteStartDocument();
                stylesWriter.WriteStartElement("w", "styles", WordNamespace);
                numberingWriter.WriteStartDocument();
                numberingWriter.WriteStartElement("w", "numbering", WordNamespace);
            }
            /// <summary>
            /// Merges the main package straight into the shared document writer with isMain set,
            /// which keeps its w:body wrapper, its document defaults and its package-level parts.
            /// </summary>
            public void MergePackage(Package package) {
                MergePackage(package, documentWriter, true);
            }
            /// <summary>
            /// Writes the content types part from the collected defaults and overrides plus fixed
            /// overrides for the three shared parts. It must run after all merging, because it also
            /// finishes every part writer, including its own, which CreatePartWriter registered in
            /// partWriters. WriteEndDocument closes any element still open, such as the w:document,
            /// w:styles, w:numbering and Relationships roots, and Flush pushes the text into the
            /// part's MemoryStream.
            /// </summary>
            public void WriteContentTypes() {
                XmlTextWriter writer = CreatePartWriter(ContentTypesPath);
                writer.WriteStartDocument();
                writer.WriteStartElement("Types", ContentTypesNamespace);
                foreach (KeyValuePair<string, string> r in defaultContentTypes) {
                    writer.WriteStartElement("Default");
                    writer.WriteAttributeString("Extension", r.Key);
                    writer.WriteAttributeString("ContentType", r.Value);
                    writer.WriteEndElement();
                }
                foreach (KeyValuePair<string, string> r in overrideContentTypes) {
                    WriteOverride(writer, r.Key, r.Value);
                }
                WriteOverride(writer, DocumentPath, DocumentContentType);
                WriteOverride(writer, StylesPath, StylesContentType);
                WriteOverride(writer, NumberingPath, NumberingContentType);
                foreach (KeyValuePair<string, XmlTextWriter> r in partWriters) {
                    r.Value.WriteEndDocument();
                    r.Value.Flush();
                }
            }
            /// <summary>
            /// Zips each buffered part under its name without the leading slash; CopyStream rewinds
            /// each MemoryStream first, since writing left it positioned at the end.
            /// </summary>
            public Stream BuildPackageStream() {
                MemoryStream ms = new MemoryStream();
                // The returned stream is read again, so closing the package leaves it open.
                Dalronia.Compression.Options.ZipPackage w = new Dalronia.Compression.Options.ZipPackage(ms) { CloseBaseStream = false };
                foreach (KeyValuePair<string, MemoryStream> r in partStreams) {
                    w.BeginPart(new Dalronia.Compression.Options.PackagePartName(r.Key.Substring(1)));
                    CopyStream(r.Value, w);
                    w.EndPart();
                }
                w.Close();
                return ms;
            }
            private void WriteRelationship(XmlTextWriter writer, string id, string type, string target) {
                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id", id);
                writer.WriteAttributeString("Type", type);
                writer.WriteAttributeString("Target", target);
                writer.WriteEndElement();
            }
            /// <summary>
            /// Same as WriteRelationship, but marks the target as an external URI rather than a
            /// part name.
            /// </summary>
            private void WriteExternalRelationship(XmlTextWriter writer, string id, string type, string target) {
                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id", id);
                writer.WriteAttributeString("Type", type);
                writer.WriteAttributeString("Target", target);
                writer.WriteAttributeString("TargetMode", "External");
                writer.WriteEndElement();
            }
            private void WriteOverride(XmlTextWriter writer, string path, string type) {
                writer.WriteStartElement("Override");
                writer.WriteAttributeString("PartName", path);
                writer.WriteAttributeString("ContentType", type);
                writer.WriteEndElement();
            }
            /// <summary>
            /// Each package, main or chunk, gets a fresh prefix. Its extension defaults are
            /// collected before its relationships are walked from the package root, whose
            /// relationship file is /_rels/.rels.
            /// </summary>
            private void MergePackage(Package package, NamespaceAwareWriter writer, bool isMain) {
                string prefix = CreatePrefix();
                ReadDefaultContentTypes(package.ContentTypes);
                MergeRelationships(package.Relationships, writer, "/", prefix, isMain);
            }
            /// <summary>
            /// Only Default entries are read; CopyPart and MergeHeaderFooter derive overrides from
            /// each copied part's own type instead.
            /// </summary>
            private void ReadDefaultContentTypes(ContentTypesPart contentTypes) {
                XmlTextReader r = new XmlTextReader(contentTypes.ArchiveStream);
                r.XmlResolver = null;
                while (r.Read()) {
                    if (r.NodeType == XmlNodeType.Element && r.Name == "Default") {
                        string key = r.GetAttribute("Extension");
                        string contentType = r.GetAttribute("ContentType");
                        // First declaration wins, so the main package's defaults take precedence
                        // over a chunk's.
                        if (!defaultContentTypes.ContainsKey(key)) {
                            defaultContentTypes[key] = contentType;
                        }
                    }
                }
            }
            /// <summary>
            /// Registers a fresh buffer under the path, replacing any earlier buffer with the same
            /// name.
            /// </summary>
            private XmlTextWriter CreatePartWriter(string path) {
                partStreams[path] = new MemoryStream();
                partWriters[path] = new XmlTextWriter(partStreams[path], Encoding.UTF8);
                return partWriters[path];
            }
            /// <summary>
            /// Reuses the writer when the relationship file is already open, which is how the
            /// relationships of the main document and of each chunk's document end up together in
            /// /word/_rels/document.xml.rels. A new writer gets a standalone declaration and an
            /// open Relationships root that stays open until WriteContentTypes.
            /// </summary>
            private XmlTextWriter GetRelationshipsWriter(string path) {
                if (partWriters.ContainsKey(path)) {
                    return partWriters[path];
                }
                XmlTextWriter result = CreatePartWriter(path);
                result.WriteStartDocument(true);
                result.WriteStartElement("Relationships", RelationshipsNamespace);
                return result;
            }
            /// <summary>
            /// Reproduces one relationship file in the output, where source is the output name of
            /// the part that owns it, or / for the package root. The first pass handles every
            /// target except the main document, and the second pass handles the OfficeDocument
            /// target. As a result, package-level parts and their relationships are written before
            /// the document body is streamed.
            /// </summary>
            private void MergeRelationships(RelationshipsPart relationships, NamespaceAwareWriter writer, string source, string prefix, bool isMain) {
                // A part without relationships creates no .rels file.
                if (relationships == null || relationships.Count == 0) {
                    return;
                }
                // For example, / gives /_rels/.rels and /word/document.xml gives
                // /word/_rels/document.xml.rels.
                var path = GetRelationshipsPath(source);
                var relationshipsWriter = GetRelationshipsWriter(path);
                foreach (KeyValuePair<string, PackageRelationship> r in relationships) {
                    // External targets are not copied; only the id is prefixed, so it still
                    // matches the prefixed r: attributes that CopyContent writes.
                    if (r.Value.IsExternal) {
                        WriteExternalRelationship(relationshipsWriter, prefix + r.Key, r.Value.Type.Name, r.Value.Target);
                        continue;
                    }
                    var targetPart = r.Value.GetTargetPart();
                    switch (r.Value.Type) {
                        // Chunk relationships are resolved when CopyContent meets the w:altChunk
                        // element, and the document part is handled in the second pass; core and
                        // extended properties are not carried into the output.
                        case RelationshipType.AFChunk:
                        case RelationshipType.CoreProperties:
                        case RelationshipType.OfficeDocument:
                        case RelationshipType.ExtendedProperties:
                        break;
                        // Styles of every package go into the one shared styles part. The
                        // relationship is written only for the first package that has one, and it
                        // keeps the source id unprefixed.
                        case RelationshipType.Styles:
                        MergeStyles(targetPart, prefix, isMain);
                        if (stylesRelationshipPending) {
                            WriteRelationship(relationshipsWriter, r.Key, r.Value.Type.Name, StylesPath);
                            stylesRelationshipPending = false;
                        }
                        break;
                        // Images are copied under a prefixed name, so an image1.png from the main
                        // package and one from a chunk become two distinct parts.
                        case RelationshipType.Image:
                        WriteRelationship(relationshipsWriter, prefix + r.Key, r.Value.Type.Name, CopyPart(targetPart, writer, prefix, isMain));
                        break;
                        // Headers and footers are rewritten by MergeHeaderFooter, so their content
                        // gets the same prefixing and chunk inlining as the body.
                        case RelationshipType.WordprocessingTypes.Header:
                        case RelationshipType.WordprocessingTypes.Footer:
                        WriteRelationship(relationshipsWriter, prefix + r.Key, r.Value.Type.Name, MergeHeaderFooter(targetPart, prefix, isMain));
                        break;
                        // Font table, settings and theme come from the main package only and are
                        // copied under their original names with an empty prefix; a chunk's copies
                        // are dropped.
                        case RelationshipType.WordprocessingTypes.FontTable:
                        case RelationshipType.WordprocessingTypes.DocumentSettings:
                        case RelationshipType.Theme:
                        if (isMain) {
                            WriteRelationship(relationshipsWriter, prefix + r.Key, r.Value.Type.Name, CopyPart(targetPart, writer, isMain));
                        }
                        break;
                        // The numbering part's own relationships are merged into
                        // /word/_rels/numbering.xml.rels before its content, so the prefixed r:
                        // ids written by CopyNumberingContent have targets.
                        case RelationshipType.WordprocessingTypes.Numbering:
                        MergeRelationships(targetPart.Relationships, writer, NumberingPath, prefix, isMain);
                        MergeNumbering(targetPart, prefix, isMain);
                        if (numberingRelationshipPending) {
                            WriteRelationship(relationshipsWriter, r.Key, r.Value.Type.Name, NumberingPath);
                            numberingRelationshipPending = false;
                        }
                        break;
                        case RelationshipType.WordprocessingTypes.WebSettings:
                        case RelationshipType.WordprocessingTypes.GlossaryDocument:
                        case RelationshipType.WordprocessingTypes.CustomXml:
                        if (isMain) {
                            WriteRelationship(relationshipsWriter, prefix + r.Key, r.Value.Type.Name, CopyPart(targetPart, writer, isMain));
                        }
                        break;
                        // Any other relationship type is kept for the main package and dropped for
                        // chunks.
                        default:
                        if (isMain) {
                            WriteRelationship(relationshipsWriter, prefix + r.Key, r.Value.Type.Name, CopyPart(targetPart, writer, isMain));
                        }
                        break;
                    }
                }
                // The document part's own relationships are merged first. This fills the styles
                // and numbering maps, numIds in particular, before MergeDocumentBody needs them to
                // remap w:numId. Only the main package records the document relationship; a
                // chunk's body is inlined into the caller's writer.
                foreach (KeyValuePair<string, PackageRelationship> r in relationships) {
                    var targetPart = r.Value.GetTargetPart();
                    switch (r.Value.Type) {
                        case RelationshipType.OfficeDocument:
                        MergeRelationships(targetPart.Relationships, writer, DocumentPath, prefix, isMain);
                        MergeDocumentBody(targetPart, writer, prefix, isMain);
                        if (isMain) {
                            WriteRelationship(relationshipsWriter, prefix + r.Key, r.Value.Type.Name, DocumentPath);
                        }
                        break;
                    }
                }
            }
            /// <summary>
            /// Copies a part without renaming it; used for parts taken only from the main package.
            /// </summary>
            private string CopyPart(PackagePart part, NamespaceAwareWriter writer, bool isMain) {
                return CopyPart(part, writer, string.Empty, isMain);
            }
            /// <summary>
            /// Copies the part's bytes once per output name and returns that name. An override is
            /// recorded when the part's type differs from the default for its extension, and the
            /// part's own relationships are merged beside it. The extension is the text after the
            /// last dot, for example png for /word/media/ABCDEF_image1.png, and it must already be
            /// present in defaultContentTypes.
            /// </summary>
            private string CopyPart(PackagePart part, NamespaceAwareWriter writer, string prefix, bool isMain) {
                string path = PrefixFileName(part.Name, prefix);
                if (!partStreams.ContainsKey(path)) {
                    partStreams[path] = ToMemoryStream(part.ArchiveStream);
                    int extensionStart = path.LastIndexOf('.') + 1;
                    string extension = path.Substring(extensionStart, path.Length - extensionStart);
                    ContentType contentType = part.Type;
                    if (contentType.MediaType != defaultContentTypes[extension]) {
                        overrideContentTypes[path] = part.Type.MediaType;
                    }
                    MergeRelationships(part.Relationships, writer, path, prefix, isMain);
                }
                return path;
            }
            /// <summary>
            /// Locates w:body in the document part and copies its children through CopyContent. The
            /// main package writes the w:body element itself. For a chunk only the children are
            /// emitted, so they land inside whatever element is open on the writer where the
            /// w:altChunk stood. Nodes after the body are read and ignored.
            /// </summary>
            private void MergeDocumentBody(PackagePart part, NamespaceAwareWriter writer, string prefix, bool isMain) {
                XmlTextReader reader = new XmlTextReader(part.ArchiveStream);
                reader.XmlResolver = null;
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.Element) {
                        if (reader.NamespaceURI == WordNamespace && reader.LocalName == "body") {
                            if (isMain) {
                                writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                            }
                            CopyContent(reader, writer, WordNamespace, "body", part, prefix, isMain);
                            if (isMain) {
                                writer.WriteEndElement();
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Appends the numPicBullet, abstractNum and num definitions of one numbering part to
            /// the shared numbering part, each under a new sequential id. The counters are shared
            /// by all packages and advance even for a duplicate key, so a repeated id within one
            /// package leaves a gap while its second definition is skipped. Example: main
            /// abstractNum 0 and 1 become 0 and 1, and a chunk's abstractNum 0 then becomes 2 under
            /// the key (chunk prefix, 0).
            /// </summary>
            private void MergeNumbering(PackagePart numberingPart, string prefix, bool isMain) {
                XmlTextReader r = new XmlTextReader(numberingPart.ArchiveStream);
                r.XmlResolver = null;
                while (r.Read()) {
                    if (r.NodeType == XmlNodeType.Element) {
                        if (r.NamespaceURI == WordNamespace && r.LocalName == "numPicBullet") {
                            string lastpicbulletid = (nextPicBulletId++).ToString();
                            string numpicbulletid = r.GetAttribute("numPicBulletId", WordNamespace);
                            var kv = new KeyValuePair<string, string>(prefix, numpicbulletid);
                            if (!picBulletIds.ContainsKey(kv)) {
                                picBulletIds.Add(kv, lastpicbulletid);
                                // The start element is rebuilt with only the new id, and
                                // CopyNumberingContent then copies the children up to the matching
                                // end element.
                                numberingWriter.WriteStartElement("w", "numPicBullet", WordNamespace);
                                numberingWriter.WriteAttributeString("w", "numPicBulletId", WordNamespace, lastpicbulletid);
                                CopyNumberingContent(r, numberingWriter, WordNamespace, "numPicBullet", numberingPart, prefix, isMain);
                                numberingWriter.WriteEndElement();
                            }
                            else {
                                r.Skip();
                            }
                        }
                        if (r.NamespaceURI == WordNamespace && r.LocalName == "abstractNum") {
                            string lastabstractnumid = (nextAbstractNumId++).ToString();
                            string abstractNumId = r.GetAttribute("abstractNumId", WordNamespace);
                            var kv = new KeyValuePair<string, string>(prefix, abstractNumId);
                            if (!abstractNumIds.ContainsKey(kv)) {
                                abstractNumIds.Add(kv, lastabstractnumid);
                                numberingWriter.WriteStartElement("w", "abstractNum", WordNamespace);
                                numberingWriter.WriteAttributeString("w", "abstractNumId", WordNamespace, lastabstractnumid);
                                CopyNumberingContent(r, numberingWriter, WordNamespace, "abstractNum", numberingPart, prefix, isMain);
                                numberingWriter.WriteEndElement();
                            }
                            else {
                                r.Skip();
                            }
                        }
                        if (r.NamespaceURI == WordNamespace && r.LocalName == "num") {
                            string lastnumid = (nextNumId++).ToString();
                            string numId = r.GetAttribute("numId", WordNamespace);
                            var kv = new KeyValuePair<string, string>(prefix, numId);
                            if (!numIds.ContainsKey(kv)) {
                                numIds.Add(kv, lastnumid);
                                numberingWriter.WriteStartElement("w", "num", WordNamespace);
                                numberingWriter.WriteAttributeString("w", "numId", WordNamespace, lastnumid);
                                CopyNumberingContent(r, numberingWriter, WordNamespace, "num", numberingPart, prefix, isMain);
                                numberingWriter.WriteEndElement();
                            }
                            else {
                                r.Skip();
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Writes a header or footer under a prefixed name with its own override. It copies the
            /// w:hdr or w:ftr root and its content through CopyContent, so r: ids, chunk style
            /// references and nested chunks are handled as in the body. Because this writer is not
            /// the document writer, section properties inside inlined chunks are dropped here. The
            /// part's relationships are merged after its content, into its own .rels file.
            /// </summary>
            private string MergeHeaderFooter(PackagePart part, string prefix, bool isMain) {
                string path = PrefixFileName(part.Name, prefix);
                overrideContentTypes[path] = part.Type.MediaType;
                XmlTextReader reader = new XmlTextReader(part.ArchiveStream);
                reader.XmlResolver = null;
                NamespaceAwareWriter writer = new NamespaceAwareWriter(CreatePartWriter(path));
                writer.WriteStartDocument();
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.Element && reader.NamespaceURI == WordNamespace) {
                        if (reader.LocalName == "hdr" || reader.LocalName == "ftr") {
                            writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                            CopyContent(reader, writer, WordNamespace, reader.LocalName, part, prefix, isMain);
                            writer.WriteEndElement();
                        }
                    }
                }
                MergeRelationships(part.Relationships, writer, path, prefix, isMain);
                return path;
            }
            /// <summary>
            /// Streams nodes from the reader to the writer until the end element
            /// endNamespace:endLocalName, which is consumed but not written, so the caller decides
            /// about the wrapper. Empty start elements are closed at once; other start elements are
            /// closed when their end tag arrives. Text, whitespace and CDATA are copied, and other
            /// node kinds such as comments are dropped.
            /// </summary>
            private void CopyContent(XmlTextReader reader, NamespaceAwareWriter writer, string endNamespace, string endLocalName, PackagePart part, string prefix, bool isMain) {
                while (reader.Read()) {
                    if (reader.NamespaceURI == WordNamespace) {
                        // Because a chunk's body ends with </w:body>, a w:altChunk that directly
                        // follows another chunk also counts as being at section start.
                        if (reader.LocalName == "body" || (reader.LocalName == "sectPr" && reader.NodeType == XmlNodeType.EndElement)) {
                            atSectionStart = true;
                        }
                    }
                    if (reader.NodeType == XmlNodeType.Element) {
                        if (reader.NamespaceURI == WordNamespace && atSectionStart && reader.LocalName == "altChunk") {
                            altChunkAtSectionStart = true;
                        }
                        // Any start element ends the boundary window, so only an altChunk that is
                        // the very next element is flagged.
                        atSectionStart = false;
                        // The chunk is opened as a package of its own and merged recursively into
                        // this same writer with isMain false, so its body content takes the place
                        // of the w:altChunk element. The relationship id must exist among the
                        // owning part's relationships.
                        if (reader.NamespaceURI == WordNamespace && reader.LocalName == "altChunk") {
                            string id = reader.GetAttribute("id", OfficeRelationshipsNamespace);
                            PackagePart chunkPart = part.Relationships[id].GetTargetPart();
                            Package chunkPackage = Package.Open(ToMemoryStream(chunkPart.ArchiveStream), false, schema, context.ItemTable, context.Streams, context, schema.CoreTypes);
                            MergePackage(chunkPackage, writer, false);
                        }
                        else if (reader.NamespaceURI == WordNamespace && !isMain && (reader.LocalName == "tblStyle" || reader.LocalName == "pStyle")) {
                            // A chunk's paragraph and table style references get the chunk prefix
                            // on w:val to match the ids that WritePrefixedStyle gave its styles,
                            // for example Heading1 becomes ABCDEF_Heading1.
                            writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                            if (reader.HasAttributes) {
                                while (reader.MoveToNextAttribute()) {
                                    if (reader.NamespaceURI == WordNamespace && reader.LocalName == "val") {
                                        writer.WriteAttributeString(reader.Prefix, reader.LocalName, reader.NamespaceURI, prefix + reader.Value);
                                    }
                                    else {
                                        writer.WriteAttributeString(reader.Prefix, reader.LocalName, reader.NamespaceURI, reader.Value);
                                    }
                                }
                                reader.MoveToElement();
                            }
                            writer.WriteEndElement();
                        }
                        else if (reader.NamespaceURI == WordNamespace && reader.LocalName == "numId") {
                            // List references are remapped through numIds using this package's
                            // prefix; an id with no definition is logged as a warning and the
                            // w:numId element is left out.
                            string oldId = reader.GetAttribute("val", WordNamespace);
                            var kv = new KeyValuePair<string, string>(prefix, oldId);
                            if (numIds.ContainsKey(kv)) {
                                writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                                writer.WriteAttributeString("w", "val", WordNamespace, numIds[kv]);
                                writer.WriteEndElement();
                            }
                            else {
                                log.Warning(Dalronia.Publisher.Logs.APLogWarningType.Unknown, "Invalid <w:numId> reference.", part);
                            }
                            reader.MoveToElement();
                        }
                        else {
                            // Section properties are kept only when writing the main document
                            // part; for header and footer output the whole subtree is skipped. The
                            // counter tracks non-empty child start elements, so it drops below
                            // zero exactly at the sectPr's own end tag. For example, <w:pgSz/>
                            // leaves it at 0, <w:cols> raises it to 1, </w:cols> lowers it to 0
                            // and </w:sectPr> takes it to -1. An empty sectPr is not skipped and
                            // is copied like any other element.
                            if (reader.NamespaceURI == WordNamespace && reader.LocalName == "sectPr" && writer != documentWriter) {
                                int nestinglevel;
                                if (!reader.IsEmptyElement) {
                                    nestinglevel = 0;
                                    while (reader.Read()) {
                                        if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement) {
                                            nestinglevel++;
                                        }
                                        else if (reader.NodeType == XmlNodeType.EndElement) {
                                            nestinglevel--;
                                            if (nestinglevel < 0) {
                                                break;
                                            }
                                        }
                                    }
                                    // Skipping the end-element handling below keeps it from
                                    // closing an element that was never opened.
                                    continue;
                                }
                            }
                            writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                            bool isChunkSection = false;
                            bool hasRsidDel = false;
                            // A w:sectPr that comes from a chunk is marked through rsidDel below.
                            if (reader.NamespaceURI == WordNamespace && reader.LocalName == "sectPr" && !isMain) {
                                isChunkSection = true;
                            }
                            if (reader.HasAttributes) {
                                while (reader.MoveToNextAttribute()) {
                                    // Relationship attributes such as r:id get the package prefix
                                    // to match the prefixed ids that MergeRelationships wrote.
                                    if (reader.NamespaceURI == OfficeRelationshipsNamespace) {
                                        writer.WriteAttributeString(reader.Prefix, reader.LocalName, reader.NamespaceURI, prefix + reader.Value);
                                    }
                                    else {
                                        string value = reader.Value;
                                        // Any rsidDel copied from a source element is overwritten
                                        // with the fixed marker value.
                                        if (reader.LocalName == RsidDelAttribute) {
                                            value = "FFFFFF";
                                            hasRsidDel = true;
                                        }
                                        writer.WriteAttributeString(reader.Prefix, reader.LocalName, reader.NamespaceURI, value);
                                    }
                                }
                                // The next chunk w:sectPr without its own rsidDel after a
                                // section-start altChunk gets the alternate marker and clears the
                                // flag; other chunk sections get the regular marker just below.
                                if (altChunkAtSectionStart) {
                                    if (isChunkSection && !hasRsidDel) {
                                        writer.WriteAttributeString(reader.Prefix, RsidDelAttribute, reader.NamespaceURI, "FFFFFE");
                                        altChunkAtSectionStart = false;
                                        hasRsidDel = true;
                                    }
                                }
                                if (isChunkSection && !hasRsidDel) {
                                    writer.WriteAttributeString(reader.Prefix, RsidDelAttribute, reader.NamespaceURI, "FFFFFF");
                                }
                                reader.MoveToElement();
                            }
                            // Empty elements have no end tag to read, so they are closed here; any
                            // other element is closed later by its end tag.
                            if (reader.IsEmptyElement) {
                                writer.WriteEndElement();
                            }
                        }
                    }
                    // The end tag of the element that started this copy stops the loop without
                    // being written.
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        if (reader.NamespaceURI == endNamespace && reader.LocalName == endLocalName) {
                            break;
                        }
                        writer.WriteEndElement();
                    }
                    if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.Whitespace || reader.NodeType == XmlNodeType.SignificantWhitespace) {
                        writer.WriteString(reader.Value);
                    }
                    if (reader.NodeType == XmlNodeType.CDATA) {
                        writer.WriteCData(reader.Value);
                    }
                }
            }
            /// <summary>
            /// Runs the same streaming copy as CopyContent over the children of one numbering
            /// definition. It renumbers w:lvlPicBulletId and w:abstractNumId through the maps
            /// filled by MergeNumbering and adds the prefix to r: attributes. The referenced
            /// definition must already be registered from earlier in the same numbering part;
            /// otherwise the dictionary indexer throws KeyNotFoundException.
            /// </summary>
            private void CopyNumberingContent(XmlTextReader reader, NamespaceAwareWriter writer, string endNamespace, string endLocalName, PackagePart part, string prefix, bool isMain) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.Element) {
                        if (reader.NamespaceURI == WordNamespace && reader.LocalName == "lvlPicBulletId") {
                            string oldId = reader.GetAttribute("val", WordNamespace);
                            string newId = picBulletIds[new KeyValuePair<string, string>(prefix, oldId)];
                            numberingWriter.WriteStartElement("w", "lvlPicBulletId", WordNamespace);
                            numberingWriter.WriteAttributeString("w", "val", WordNamespace, newId);
                            numberingWriter.WriteEndElement();
                        }
                        else if (reader.NamespaceURI == WordNamespace && reader.LocalName == "abstractNumId") {
                            string oldId = reader.GetAttribute("val", WordNamespace);
                            string newId = abstractNumIds[new KeyValuePair<string, string>(prefix, oldId)];
                            numberingWriter.WriteStartElement("w", "abstractNumId", WordNamespace);
                            numberingWriter.WriteAttributeString("w", "val", WordNamespace, newId);
                            numberingWriter.WriteEndElement();
                        }
                        else {
                            writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                            if (reader.HasAttributes) {
                                while (reader.MoveToNextAttribute()) {
                                    if (reader.NamespaceURI == OfficeRelationshipsNamespace) {
                                        writer.WriteAttributeString(reader.Prefix, reader.LocalName, reader.NamespaceURI, prefix + reader.Value);
                                    }
                                    else {
                                        writer.WriteAttributeString(reader.Prefix, reader.LocalName, reader.NamespaceURI, reader.Value);
                                    }
                                }
                                reader.MoveToElement();
                            }
                            if (reader.IsEmptyElement) {
                                writer.WriteEndElement();
                            }
                        }
                    }
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        if (reader.NamespaceURI == endNamespace && reader.LocalName == endLocalName) {
                            break;
                        }
                        writer.WriteEndElement();
                    }
                    if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.Whitespace || reader.NodeType == XmlNodeType.SignificantWhitespace) {
                        writer.WriteString(reader.Value);
                    }
                    if (reader.NodeType == XmlNodeType.CDATA) {
                        writer.WriteCData(reader.Value);
                    }
                }
            }
            /// <summary>
            /// Folds one styles part into the shared styles part. The main package's docDefaults
            /// and styles are copied unchanged. A chunk's docDefaults become two ordinary styles,
            /// and its styles are renamed with the prefix. latentStyles are copied for every
            /// package, and any other element reached here is skipped.
            /// </summary>
            private void MergeStyles(PackagePart stylesPart, string prefix, bool isMain) {
                XmlTextReader reader = new XmlTextReader(stylesPart.ArchiveStream);
                reader.XmlResolver = null;
                // WriteNode and Skip leave the reader on the node after the one consumed; testing
                // NodeType first lets the loop handle that node when it is already a start
                // element, instead of reading past it.
                while (reader.NodeType == XmlNodeType.Element || reader.Read()) {
                    if (reader.NodeType == XmlNodeType.Element) {
                        if (reader.NamespaceURI == WordNamespace && reader.LocalName == "styles") {
                            // Steps into the root; its start tag is not copied because BeginParts
                            // already wrote the shared w:styles root.
                            reader.Read();
                        }
                        else if (reader.NamespaceURI == WordNamespace && reader.LocalName == "docDefaults") {
                            if (isMain) {
                                // WriteNode goes straight to the underlying XmlTextWriter without
                                // the prefix bookkeeping of NamespaceAwareWriter, copying the
                                // element with its whole subtree.
                                stylesWriter.WriteNode(reader);
                            }
                            else {
                                WriteDocDefaultStyles(reader, prefix);
                            }
                        }
                        else if (reader.NamespaceURI == WordNamespace && reader.LocalName == "latentStyles") {
                            stylesWriter.WriteNode(reader);
                        }
                        else if (reader.NamespaceURI == WordNamespace && reader.LocalName == "style") {
                            if (isMain) {
                                stylesWriter.WriteNode(reader);
                            }
                            else {
                                WritePrefixedStyle(reader, prefix);
                            }
                        }
                        else {
                            reader.Skip();
                        }
                    }
                }
            }
            /// <summary>
            /// Copies one chunk style with w:styleId prefixed and w:default dropped, and prefixes
            /// w:basedOn as well. A style without w:basedOn is based on the chunk's generated
            /// default style. For prefix ABCDEF_, a paragraph style Heading1 becomes
            /// ABCDEF_Heading1 based on ABCDEF_pPrDefault, a character style is based on
            /// ABCDEF_rPrDefault, and other style types get no basedOn.
            /// </summary>
            private void WritePrefixedStyle(XmlTextReader reader, string prefix) {
                string styleType = string.Empty;
                stylesWriter.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                reader.MoveToFirstAttribute();
                do {
                    string value;
                    if (reader.NamespaceURI != WordNamespace || reader.LocalName != "default") {
                        if (reader.NamespaceURI == WordNamespace && reader.LocalName == "styleId") {
                            value = prefix + reader.Value;
                        }
                        else {
                            if (reader.NamespaceURI == WordNamespace && reader.LocalName == "type") {
                                styleType = reader.Value;
                            }
                            value = reader.Value;
                        }
                        stylesWriter.WriteAttributeString(reader.Prefix, reader.LocalName, reader.NamespaceURI, value);
                    }
                } while (reader.MoveToNextAttribute());
                reader.MoveToElement();
                reader.Read();
                bool hasBasedOn = false;
                // Reads children until </w:style> and steps over non-element nodes; WriteNode
                // already leaves the reader on the following node, so that branch needs no extra
                // Read.
                while (reader.NodeType != XmlNodeType.EndElement || (!(reader.NamespaceURI == WordNamespace) || !(reader.LocalName == "style"))) {
                    if (reader.NodeType == XmlNodeType.Element) {
                        if (reader.NamespaceURI == WordNamespace && reader.LocalName == "basedOn") {
                            stylesWriter.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                            reader.MoveToFirstAttribute();
                            // The first attribute of w:basedOn is taken as its value and written
                            // back as w:val.
                            stylesWriter.WriteAttributeString(reader.Prefix, "val", reader.NamespaceURI, prefix + reader.Value);
                            stylesWriter.WriteEndElement();
                            hasBasedOn = true;
                            reader.Read();
                        }
                        else {
                            stylesWriter.WriteNode(reader);
                        }
                    }
                    else {
                        reader.Read();
                    }
                }
                // The added basedOn is appended after the copied children.
                if (!hasBasedOn) {
                    string refid = string.Empty;
                    if (styleType == "paragraph") {
                        refid = prefix + "pPrDefault";
                    }
                    else if (styleType == "character") {
                        refid = prefix + "rPrDefault";
                    }
                    if (!string.IsNullOrEmpty(refid)) {
                        stylesWriter.WriteStartElement(reader.Prefix, "basedOn", reader.NamespaceURI);
                        stylesWriter.WriteAttributeString(reader.Prefix, "val", reader.NamespaceURI, refid);
                        stylesWriter.WriteEndElement();
                    }
                }
                stylesWriter.WriteEndElement();
            }
            /// <summary>
            /// Turns a chunk's w:docDefaults into styles named prefix + rPrDefault and prefix +
            /// pPrDefault, the targets that WritePrefixedStyle points basedOn at, and stops at
            /// &lt;/w:docDefaults&gt;.
            /// </summary>
            private void WriteDocDefaultStyles(XmlTextReader reader, string prefix) {
                while (reader.Read() && (reader.NodeType != XmlNodeType.EndElement || (!(reader.NamespaceURI == WordNamespace) || !(reader.LocalName == "docDefaults")))) {
                    if (reader.NodeType == XmlNodeType.Element) {
                        if (reader.NamespaceURI == WordNamespace && reader.LocalName == "rPrDefault") {
                            WriteDefaultStyle(reader, prefix, "rPrDefault", "w:rPr", "character");
                        }
                        else if (reader.NamespaceURI == WordNamespace && reader.LocalName == "pPrDefault") {
                            WriteDefaultStyle(reader, prefix, "pPrDefault", "w:pPr", "paragraph");
                        }
                    }
                }
            }
            /// <summary>
            /// Emits one style of the given type for a w:rPrDefault or w:pPrDefault element. An
            /// empty element yields a style without properties; otherwise the loop reads forward to
            /// the w:rPr or w:pPr child and wraps a copy of it. Both name checks compare qualified
            /// names, so they match only when the source uses the w prefix. Reaching the element's
            /// end tag without finding the child writes nothing.
            /// </summary>
            private void WriteDefaultStyle(XmlTextReader reader, string prefix, string elementName, string contentElementName, string styleType) {
                while (true) {
                    if (reader.IsEmptyElement && reader.LocalName == elementName) {
                        stylesWriter.WriteStartElement(reader.Prefix, "style", reader.NamespaceURI);
                        stylesWriter.WriteAttributeString(reader.Prefix, "styleId", reader.NamespaceURI, prefix + elementName);
                        stylesWriter.WriteAttributeString(reader.Prefix, "type", reader.NamespaceURI, styleType);
                        stylesWriter.WriteEndElement();
                        return;
                    }
                    if (reader.Name == contentElementName) {
                        stylesWriter.WriteStartElement(reader.Prefix, "style", reader.NamespaceURI);
                        stylesWriter.WriteAttributeString(reader.Prefix, "styleId", reader.NamespaceURI, prefix + elementName);
                        stylesWriter.WriteAttributeString(reader.Prefix, "type", reader.NamespaceURI, styleType);
                        stylesWriter.WriteNode(reader);
                        stylesWriter.WriteEndElement();
                        return;
                    }
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "w:" + elementName) {
                        return;
                    }
                    reader.Read();
                }
            }
            /// <summary>
            /// Rewinds seekable sources so that a MemoryStream just written is copied from its
            /// start, then copies in BufferSize blocks until Read returns 0.
            /// </summary>
            private static void CopyStream(Stream src, Stream destination) {
                if (src.CanSeek) {
                    src.Seek(0, SeekOrigin.Begin);
                }
                var buffer = new byte[BufferSize];
                int count;
                while ((count = src.Read(buffer, 0, BufferSize)) > 0) {
                    destination.Write(buffer, 0, count);
                }
                destination.Flush();
            }
            /// <summary>
            /// Buffers a part's stream so it can be kept in partStreams or reopened as a chunk
            /// package; the copy is left positioned at its end.
            /// </summary>
            private static MemoryStream ToMemoryStream(Stream src) {
                MemoryStream ms = new MemoryStream();
                CopyStream(src, ms);
                return ms;
            }
            /// <summary>
            /// Inserts the prefix before the file name and ensures a leading slash. For example,
            /// /word/media/image1.png with prefix ABCDEF_ gives /word/media/ABCDEF_image1.png, and
            /// word/header1.xml gives /word/ABCDEF_header1.xml; an empty prefix only adds the slash
            /// where it is missing.
            /// </summary>
            private static string PrefixFileName(string path, string prefix) {
                int autoIndex = path.LastIndexOf('/') + 1;
                if (path.StartsWith("/")) {
                    return path.Substring(0, autoIndex) + prefix + path.Substring(autoIndex, path.Length - autoIndex);
                }
                return '/' + path.Substring(0, autoIndex) + prefix + path.Substring(autoIndex, path.Length - autoIndex);
            }
            private static string GetRelationshipsPath(string path) {
                int nameStart = path.LastIndexOf('/') + 1;
                return path.Substring(0, nameStart) + "_rels/" + path.Substring(nameStart, path.Length - nameStart) + ".rels";
            }
            /// <summary>
            /// Builds six random capital letters from the shared generator followed by an
            /// underscore, for example QKZMTA_.
            /// </summary>
            private static string CreatePrefix() {
                char[] chars = new char[PrefixLength + 1];
                for (int i = 0; i < PrefixLength; i++) {
                    chars[i] = (char)('A' + random.Next(26));
                }
                chars[PrefixLength] = '_';
                return new string(chars);
            }
            /// <summary>
            /// Wraps an XmlTextWriter and chooses namespace prefixes itself. For each open element
            /// depth it keeps the namespaces declared on that element, reuses an in-scope prefix
            /// for a namespace already declared, and otherwise declares the namespace on the
            /// current element. Source xmlns attributes are dropped, so declarations in the output
            /// come only from this bookkeeping.
            /// </summary>
            private class NamespaceAwareWriter
            {
                public NamespaceAwareWriter(XmlTextWriter writer) {
                    this.writer = writer;
                }
                private XmlTextWriter writer;
                private int depth;
                /// <summary>
                /// Keyed by element depth; entries above the current depth are stale and ignored
                /// until WriteStartElement resets them.
                /// </summary>
                private Dictionary<int, List<Namespace>> namespaceScopes = new Dictionary<int, List<Namespace>>();
                private struct Namespace
                {
                    public Namespace(string prefix, string namespaceUri) {
                        NamespaceUri = namespaceUri;
                        Prefix = prefix;
                    }
                    public string NamespaceUri;
                    public string Prefix;
                }
                /// <summary>
                /// Searches the open depths from the root down for the namespace URI and returns
                /// the prefix already bound to it, ignoring the requested one. If none is bound, it
                /// records the requested prefix on the current element, which must be open because
                /// the entry goes to depth - 1, and sets isNew so the caller writes the xmlns
                /// declaration. Example: with w bound on the root, a WordNamespace element written
                /// with any prefix comes out as w: with no new declaration.
                /// </summary>
                private string ResolvePrefix(string prefix, string namespaceUri, out bool isNew) {
                    isNew = false;
                    if (prefix == "xml") {
                        return prefix;
                    }
                    for (int i = 0; i < depth; i++) {
                        if (namespaceScopes[i] != null) {
                            foreach (Namespace n in namespaceScopes[i]) {
                                if (n.NamespaceUri == namespaceUri) {
                                    return n.Prefix;
                                }
                            }
                        }
                    }
                    isNew = true;
                    if (namespaceScopes[depth - 1] == null) {
                        namespaceScopes[depth - 1] = new List<Namespace>();
                    }
                    namespaceScopes[depth - 1].Add(new Namespace(prefix, namespaceUri));
                    return prefix;
                }
                public void WriteStartDocument() {
                    writer.WriteStartDocument(true);
                }
                public void WriteStartElement(string prefix, string localName, string namespaceUri) {
                    // Resets this depth's list so declarations of an earlier, already closed
                    // sibling are not treated as in scope.
                    namespaceScopes[depth++] = null;
                    // Elements without a namespace are written unqualified but still count toward
                    // depth, keeping WriteEndElement balanced.
                    if (string.IsNullOrEmpty(namespaceUri)) {
                        writer.WriteStartElement(localName);
                        return;
                    }
                    bool isNew;
                    prefix = ResolvePrefix(prefix, namespaceUri, out isNew);
                    writer.WriteStartElement(prefix + ":" + localName);
                    if (isNew) {
                        writer.WriteAttributeString("xmlns:" + prefix, namespaceUri);
                    }
                }
                public void WriteAttributeString(string prefix, string localName, string namespaceUri, string value) {
                    // Namespace declarations from the source are dropped; ResolvePrefix emits the
                    // ones needed.
                    if (prefix == "xmlns") {
                        return;
                    }
                    if (string.IsNullOrEmpty(namespaceUri)) {
                        writer.WriteAttributeString(localName, value);
                        return;
                    }
                    bool isNew;
                    prefix = ResolvePrefix(prefix, namespaceUri, out isNew);
                    writer.WriteAttributeString(prefix + ":" + localName, value);
                    if (isNew) {
                        writer.WriteAttributeString("xmlns:" + prefix, namespaceUri);
                    }
                }
                public void WriteEndElement() {
                    // Declarations at the closed depth are left in place; the next
                    // WriteStartElement at this depth clears them.
                    depth--;
                    writer.WriteEndElement();
                }
                public void WriteString(string text) {
                    writer.WriteString(text);
                }
                public void WriteCData(string text) {
                    writer.WriteCData(text);
                }
                /// <summary>
                /// Copies the reader's current node and its subtree directly, without updating
                /// depth or the namespace scopes.
                /// </summary>
                public void WriteNode(XmlReader reader) {
                    writer.WriteNode(reader, false);
                }
            }
        }
    }
}
