/*
 * Maps package part names to content types using the package's content-types part. Loading walks
 * that part's XML children and fills two tables: one keyed by file extension and one keyed by
 * exact part name. A lookup tries the exact name first and then the extension. LoadRelationships
 * must run before GetContentType, because it is the only place the tables are created.
 */
using System;
using System.Collections;
using System.IO;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;

namespace Dalronia.Packaging
{
    internal class ContentTypesPart : PackagePart
    {

        /// <summary>
        /// Archive-backed variant: the part name carries a leading slash, the entry name does not.
        /// </summary>
        public ContentTypesPart(Package package)
            : base("/[Content_Types].xml", "[Content_Types].xml", package, ContentType.Unknown)
        {
        }
        /// <summary>
        /// Stream-backed variant, used when parts come from named streams rather than an archive.
        /// </summary>
        public ContentTypesPart(Package package, Stream fStream)
            : base("/[Content_Types].xml", fStream, package, ContentType.Unknown)
        {
        }

        /// <summary>
        /// Keyed by extension without its dot, because lookups strip the dot; overrideTypes is
        /// keyed by the exact name attribute value.
        /// </summary>
        private Hashtable extensionTypes;
        private Hashtable overrideTypes;

        public ContentType GetContentType(PackagePart part)
        {
            return this.GetContentType(part.Name);
        }
        public ContentType GetContentType(string partName)
        {
            if (partName == null) return ContentType.Unknown;
            // An exact-name entry wins over any extension entry, and is matched against the name
            // as passed, leading slash included.
            object value = overrideTypes[partName];
            if (value != null)
            {
                return (ContentType)value;
            }

            // Example: "/word/document.xml" becomes "word/document.xml", its extension is ".xml",
            // and the table is queried with "xml".
            if (partName.StartsWith("/")) partName = partName.Substring(1);
            string ext = System.IO.Path.GetExtension(partName);
            // A name with no extension gives Unknown without touching the extension table.
            if (string.IsNullOrEmpty(ext)) return ContentType.Unknown;
            value = extensionTypes[ext.Substring(1)];
            if (value != null)
            {
                return (ContentType)value;
            }
            return ContentType.Unknown;
        }

        public override bool LoadRelationships()
        {
            // The content-types part has no relationships of its own. Each call rebuilds both
            // tables from scratch.
            relationships = RelationshipsPart.Empty;
            extensionTypes = new Hashtable();
            overrideTypes = new Hashtable();

            var root = XmlContent;
            foreach (var node in root.Children3)
            {
                // Children are told apart by local-name code, and any other code is skipped. A
                // repeated key overwrites the earlier entry. The key attributes are located
                // through the parent package's schema, so that schema must be set.
                switch (node.Name.LocalName.Code)
                {
                    case 1418:
                        extensionTypes[((StringAttribute)node.Attributes[ParentPackage.schema.schemaLocationElement]).Value] =
                            ContentType.Create(((StringAttribute)node.Attributes[1089]).Value);
                        break;
                    case 3872:
                        overrideTypes[((StringAttribute)node.Attributes[ParentPackage.schema.namespaceElement]).Value] =
                            ContentType.Create(((StringAttribute)node.Attributes[1089]).Value);
                        break;
                }

            }
            return true;
        }
    }
}
