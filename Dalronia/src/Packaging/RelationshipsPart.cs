/*
 * A package part whose XML lists relationships, kept in a dictionary by id. Loading works out from
 * its own name which part it belongs to and links itself there, or to the package for the root
 * set. It then builds a PackageRelationship for each child element. The shared Empty instance has
 * no name, package or items and is used wherever a part has no relationships.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Toolkit.Support.IO2;


namespace Dalronia.Packaging
{
    internal class RelationshipsPart : PackagePart, IEnumerable<KeyValuePair<string, PackageRelationship>>
    {
        Dictionary<string, PackageRelationship> items;

        internal RelationshipsPart(string name, string entryName, Package package, ContentType contentType)
            : base(name, entryName, package, contentType)
        {
        }

        internal RelationshipsPart(string name, Stream partStream, Package package, ContentType contentType)
            : base(name, partStream, package, contentType)
        {
        }

        /// <summary>
        /// Returns null for an unknown id, and for any id before loading, while items is still
        /// null.
        /// </summary>
        public PackageRelationship this[string id]
        {
            get
            {
                PackageRelationship doc;
                if (items != null && items.TryGetValue(id, out doc))
                {
                    return doc;
                }
                return null;
            }
        }

        /// <summary>
        /// Shared by every part without relationships; it enumerates as empty and returns null for
        /// any id.
        /// </summary>
        public static readonly RelationshipsPart Empty = new RelationshipsPart(null, (string)null, null, ContentType.Relationships);

        public override bool LoadRelationships()
        {
            PackagePart sourcePart = null;

            #region DirectoryName
            // Example: "/word/_rels/document.xml.rels" loses its slash; taking the directory twice
            // gives "word", and adding the file name minus ".rels" gives "/word/document.xml". The
            // root "/_rels/.rels" yields an empty directory and name, so "//", which marks
            // package-level relationships.
            string sourceName = Name.Substring(1);
            sourceName = "/" + Path.GetDirectoryName(
                Path.GetDirectoryName(sourceName)).Replace("\\", "/") +
                "/" + Path.GetFileNameWithoutExtension(sourceName);
            if (sourceName != "//")
            {
                // A source name not found in the package still loads the relationships, but with
                // no source part, relative targets only get a slash prefix.
                if ((sourcePart = this.ParentPackage[sourceName]) != null)
                {
                    sourcePart.relationships = this;
                }
            }
            else
            {
                this.ParentPackage.relationships = this;
            }
            #endregion

            // Relationship parts have no relationships of their own, and items is rebuilt on every
            // call.
            relationships = Empty;
            items = new Dictionary<string, PackageRelationship>();

            foreach (IXmlNode node in XmlContent.Children3)
            {
                // Each child must carry type, target and id attributes. The external flag counts
                // only when its attribute's Type is 2, and a repeated id keeps the last entry.
                string relationshipType = ((StringAttribute)node.Attributes[5696]).Value;
                string target = ((StringAttribute)node.Attributes[5390]).Value;
                bool isExternal = node.Attributes[5395] != null ?
                    node.Attributes[5395].Type == 2 : false;

                PackageRelationship re = new PackageRelationship(this, relationshipType, target, isExternal, sourcePart);
                this.items[((StringAttribute)node.Attributes[2616]).Value] = re;
            }
            return true;
        }

        public int Count { get { return items == null ? 0 : items.Count; } }
        #region IEnumerable<KeyValuePair<string,PackageRelationship>> Members

        IEnumerator<KeyValuePair<string, PackageRelationship>> IEnumerable<KeyValuePair<string, PackageRelationship>>.GetEnumerator()
        {
            // A fresh empty dictionary lets enumeration work before loading.
            return (items ?? new Dictionary<string, PackageRelationship>()).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (items ?? new Dictionary<string, PackageRelationship>()).GetEnumerator();
        }

        #endregion
    }
}
