/*
 * Writes a package through the XpsPackageWriter base. Each registered part becomes an XML entry,
 * and a relationships part also gets a sibling _rels entry when it holds relationships. A
 * [Content_Types].xml entry is written last. Content types are kept as a flat list of extension
 * and type pairs, seeded with defaults in the constructor. WriteParts must be the final call,
 * because it closes the base writer.
 */
namespace App.Packaging.Writing {
    using Dalronia.Compression.Options;
    using Dalronia.Publisher.Output;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    internal class PackageWriter : XpsPackageWriter {
        protected ZipPackage DocumentModel;
        private XmlTextWriter writer;
        protected PartFactory PartRegistry;
        protected List<PackagePart> parts;
        /// <summary>
        /// Flat list that alternates extension and content type. Each even index holds an extension
        /// and the next odd index holds its type.
        /// </summary>
        private List<string> contentTypes;

        public PackageWriter(Stream stream) : base(stream, null, false) {
            this.PartRegistry = new PartFactory();
            this.parts = new List<PackagePart>(0x10);
            this.contentTypes = new List<string>();
            this.RegisterDefaultTypes();
        }

        protected void RegisterDefaultTypes() {
            this.RegisterTypes(new string[] { "rels", "application/vnd.openxmlformats-package.relationships+xml", "xml", "application/xml", "jpg", "image/jpeg", "jpeg", "image/jpeg" });
        }

        private void RegisterTypes(params string[] pairs) {
            // Integer division drops a trailing unpaired string. For example, 9 strings give 4
            // pairs.
            for (int i = 0; i < (pairs.Length / 2); i++) {
                this.AddContentType(pairs[2 * i], pairs[(2 * i) + 1]);
            }
        }

        private void AddContentType(string extension, string contentType) {
            this.contentTypes.Add(extension);
            this.contentTypes.Add(contentType);
        }

        protected void WriteContentTypes() {
            this.writer = this.BeginXmlPart("[Content_Types].xml", null);
            this.writer.WriteStartDocument();
            this.writer.WriteStartElement("Types");
            this.writer.WriteAttributeString("xmlns", "http://schemas.openxmlformats.org/package/2006/content-types");
            for (int i = 0; i < (this.contentTypes.Count / 2); i++) {
                this.writer.WriteStartElement("Default");
                this.writer.WriteAttributeString("Extension", this.contentTypes[2 * i]);
                this.writer.WriteAttributeString("ContentType", this.contentTypes[(2 * i) + 1]);
                this.writer.WriteEndElement();
            }
            // Each part adds its Override entry after all the Default entries.
            foreach (PackagePart part in this.parts) {
                part.WriteOverride(this.writer);
            }
            this.writer.WriteEndElement();
            this.EndPart();
        }

        public int WriteParts() {
            int count = 0;
            foreach (PackagePart part in this.parts) {
                // Drops the first character of the part name, so a name like /word/document.xml is
                // written as the entry word/document.xml.
                this.writer = this.BeginXmlPart(part.Name.Substring(1), null);
                part.WriteTo(this.writer);
                this.EndPart();
                count++;
                // Root relationships parts get no extra entry here, and a relationships part with
                // zero relationships writes no .rels entry.
                if ((part as RelationshipsPart != null) && (((RelationshipsPart) part).RelationshipCount > 0) && !(part is RootRelationshipsPart)) {
                    // Places the entry in a _rels folder beside the part, named after the part's
                    // file name plus .rels. The leading character is then dropped, as for the part
                    // itself.
                    string str = Path.GetDirectoryName(part.Name) + "/_rels/" + Path.GetFileName(part.Name) + ".rels";
                    this.writer = this.BeginXmlPart(str.Substring(1), null);
                    ((RelationshipsPart) part).WriteRelationships(this.writer);
                    this.EndPart();
                    count++;
                }
            }
            this.WriteContentTypes();
            base.Close();
            // The count covers part entries and .rels entries, but not [Content_Types].xml.
            return count;
        }
    }
}
