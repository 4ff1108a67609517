/*
 * Turns a parsed source document into DOCX package parts. The constructor opens the output file
 * and loads the source. Save first wraps each embedded stream as a media part, then walks the XML
 * tree with ProcessNode, cutting out subtrees such as document, styles, headers and footers as
 * separate parts, while a stack tracks the enclosing part that must hold each new relationship.
 * Elements that point at media or at a detached header or footer get their reference rewritten to
 * an rId, and finally the resource-backed default parts are appended and linked from parts of
 * matching media type. PackagePart, RelationshipsPart and RootRelationshipsPart carry each part's
 * name, types and XML, and write its content, Override entry or relationships XML.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace App.Packaging.Writing
{
    class DocxPackageWriter : PackageWriter
    {
        protected Dalronia.Xml.ParseContext                  SourceDocument;
        protected PackageLoader                             Reader;
        protected Dalronia.Publishing.CoreSchemaLoader       Vocabulary;
        /// <summary>
        /// The bottom entry is the root relationships part pushed in Save; each part created during
        /// the walk sits above its enclosing part while its subtree is processed.
        /// </summary>
        protected Stack<PackagePart>                        PartStack         = new Stack<PackagePart>(4);
        protected Dictionary<string, int>                   PartTypeCodes     = new Dictionary<string, int>(16);
        /// <summary>
        /// Keyed by the original embedded-stream name, as referenced from imagedata and fill
        /// attributes, not by the /word/media path.
        /// </summary>
        protected Dictionary<string, PackagePart>           MediaParts        = new Dictionary<string, PackagePart>();


        /// <summary>
        /// FileMode.Create truncates an existing output file; the loader must exist before
        /// SourceDocument and Vocabulary are taken.
        /// </summary>
        public DocxPackageWriter(string sourcePath, string outputPath) : base(new FileStream(outputPath, FileMode.Create))
        {
            this.Reader = new PackageLoader(sourcePath);

            this.SourceDocument = Reader.Document;
            this.Vocabulary = PackageLoader.SharedStyles;
        }

        public void Save()
        {
            DocumentRewriter convertor = new DocumentRewriter(this.SourceDocument, this.Vocabulary);
            string fName;
            PackagePart entity;

            foreach (var item in convertor.EmbeddedStreams)
            {
                fName   = item.Key;
                if (fName.IndexOf("://") != -1)
                    fName = fName.Substring(fName.IndexOf("://") + 3);

                fName   = "/word/media/" + fName;

                entity  = PartRegistry.CreateStreamPart(fName, item.Value);
                MediaParts.Add(item.Key, entity);
                parts.Add(entity);
            }

            // Key 12 gives the root relationships part. Pushing it first means Peek in ProcessNode
            // always finds an enclosing part, so top-level parts become its relationships.
            PackagePart main    = PartRegistry.Create(12);
            main.Root           = SourceDocument.RootNode;
            PartStack.Push(main);
            ProcessNode(SourceDocument.RootNode);

            // Every push during the walk is matched by a pop, so only the root part remains here,
            // and it is added after all parts found in the tree.
            if (PartStack.Count > 0)
            {
                main = PartStack.Pop();
                parts.Add(main);
            }

            PackagePart[] implicits = PartRegistry.CreateDefaultParts();
            // Captured before the loop so that each implicit part is matched only against parts
            // that existed before any implicit part was appended.
            int lenght = parts.Count;
            foreach (App.Packaging.Writing.Parts.ResourcePart imp in implicits)
            {
                // A part gets a relationship to the implicit part when it is a RelationshipsPart
                // and its media type equals that of the ContentTypes entry named by
                // PartDefinitions[...][1]. For example, settings.xml has [11, 0], so it is linked
                // from parts sharing key 0's media type, such as the part made for the document
                // element.
                for (int i = 0; i < lenght; i++)
                if (parts[i].ContentType.MediaType == PartRegistry.ContentTypes[App.Packaging.Writing.Parts.ResourcePart.PartDefinitions[imp.Name][1]].ContentType.MediaType)
                if (parts[i] is RelationshipsPart)
                {
                    (parts[i] as RelationshipsPart).AddRelationship(imp);
                }
                parts.Add(imp);
            }
        }

        /// <summary>
        /// Depth-first walk that returns true when the node became its own part and was therefore
        /// detached from its parent.
        /// </summary>
        bool ProcessNode(Dalronia.Xml.IXmlNode node)
        {
            bool isMy    = false;
            PackagePart item      = CreatePartForElement(node);

            if (item != null)
            {
                PartStack.Push(item);
                isMy = true;
            }

            for (int i = 0; i < node.Children3.Count; i++)
            {
                // A detached child shifts the next sibling into index i, so the index steps back
                // to avoid skipping it.
                if (ProcessNode(node.Children3[i]))
                    i--;
            }

            if (isMy)
            {
                item = PartStack.Pop();
                // The part now on top of the stack is the enclosing one; if it is a plain
                // PackagePart, the as-cast gives null and no relationship is recorded. For headers
                // and footers this repeats the AddRelationship call made in CreatePartForElement,
                // which returns the existing index instead of adding a duplicate.
                RelationshipsPart result = PartStack.Peek() as RelationshipsPart;
                if (result != null)
                    result.AddRelationship(item);
            }

            // Item is null here only when no part was created, because a created part is popped
            // back into item.
            if (item != null)
                return true;
            return false;
        }

        /// <summary>
        /// Creates the part for a known element name, registers it in parts and detaches the
        /// element as that part's root; it also rewrites media references to rIds. Returns null for
        /// other elements.
        /// </summary>
        protected PackagePart CreatePartForElement(Dalronia.Xml.IXmlNode node)
        {
            PackagePart result          = null;

            switch (node.Name.LocalName.Name)
            {
                case "fonts":
                    result      = PartRegistry.Create(9);
                    break;
                case "endnotes":
                    result      = PartRegistry.Create(8);
                    break;
                case "ftr":
                    result      = PartRegistry.Create(6);
                    // The relationship is added now, before the walk reaches the part's own
                    // subtree, to learn the rId for the replacement element appended to the
                    // parent. The enclosing part on the stack must be a RelationshipsPart.
                    int foot    = (PartStack.Peek() as RelationshipsPart).AddRelationship(result);
                    Dalronia.Publishing.DocumentElement2 footer = new Dalronia.Publishing.DocumentElement2(Vocabulary.extensionType, node.Parent, node.Info);
                    footer.Attributes[Vocabulary.attributeAttribute]   = new Dalronia.Xml.Attributes.StringAttribute(string.Format("rId{0}", foot));
                    footer.Attributes[Vocabulary.groupAttribute]         = node.Attributes[486544959];
                    // Appended at the end of the parent's children, so the parent's running loop
                    // in ProcessNode still visits it after the current child.
                    node.Parent.Children3.Add(footer);
                    break;
                case "hdr":
                    result      = PartRegistry.Create(5);
                    int header  = (PartStack.Peek() as RelationshipsPart).AddRelationship(result);
                    Dalronia.Publishing.DocumentElement2 eder = new Dalronia.Publishing.DocumentElement2(Vocabulary.listType, node.Parent, node.Info);
                    eder.Attributes[Vocabulary.attributeAttribute]     = new Dalronia.Xml.Attributes.StringAttribute(string.Format("rId{0}", header));
                    eder.Attributes[Vocabulary.groupAttribute]           = node.Attributes[486544959];
                    node.Parent.Children3.Add(eder);
                    break;
                case "footnotes":
                    result          = PartRegistry.Create(7);
                    break;
                case "numbering":
                    result          = PartRegistry.Create(4);
                    break;
                case "webSettings":
                    result          = PartRegistry.Create(10);
                    break;
                case "styles":
                    result          = PartRegistry.Create(3);
                    break;
                case "document":
                    result          = PartRegistry.Create(0);
                    break;
                // binData is matched but creates no part, so it stays in the tree.
                case "binData":
                    break;
            }

            if (result != null)
            {
                result.Root         = node;
                if (node.Parent != null)
                {
                    // Removing the node keeps its subtree out of the enclosing part's XML; it is
                    // written only as this part's Root.
                    node.Parent.Children3.Remove(node);
                }
                parts.Add(result);
            }

            switch (node.Name.LocalName.Name)
            {
                case "imagedata":
                    // The text of attribute 5071 is the key into MediaParts; a missing attribute
                    // or an unknown key leaves the element unchanged.
                    string imgFile       = node.Attributes[5071] != null ? node.Attributes[5071].ToString() : null;
                    if (imgFile != null && MediaParts.ContainsKey(imgFile))
                    {
                        PackagePart img    = MediaParts[imgFile];
                        int id       = (PartStack.Peek() as RelationshipsPart).AddRelationship(img);
                        // Vocabulary.anyAttribute is removed and attributeAttribute set to rId{n},
                        // n being the 1-based index AddRelationship returned; for example, the
                        // second distinct media part related from the same part becomes rId2.
                        node.Attributes.Remove(Vocabulary.anyAttribute);
                        node.Attributes[Vocabulary.attributeAttribute] = new Dalronia.Xml.Attributes.StringAttribute(string.Format("rId{0}", id));
                    }
                    break;
                // Same rewrite as imagedata, applied to fill elements.
                case "fill":
                    if (node.Attributes[5071] != null)
                    {
                        string fillSrc = node.Attributes[5071].ToString();
                        if (MediaParts.ContainsKey(fillSrc))
                        {
                            PackagePart img = MediaParts[fillSrc];
                            int id = (PartStack.Peek() as RelationshipsPart).AddRelationship(img);
                            node.Attributes.Remove(Vocabulary.anyAttribute);
                            node.Attributes[Vocabulary.attributeAttribute] = new Dalronia.Xml.Attributes.StringAttribute(string.Format("rId{0}", id));
                        }
                    }
                    break;
            }

            return result;
        }
    }

    #region Classes

    /// <summary>
    /// Base part: a package path, the content and relationship types, and an XML root that WriteTo
    /// serializes.
    /// </summary>
    class PackagePart
    {
        protected string                                name;                 // имя(идентификатор) сущности
        Dalronia.Packaging.ContentType                   contentType;          // тип сущности(OpenXML типы)
        Dalronia.Packaging.RelationshipType              relationshipType;     // ссылка в rels на сущности
             
        protected Dalronia.Xml.IXmlNode                  root;                 // XML документ, откуда взялась сущность

        public Dalronia.Packaging.ContentType ContentType
        {
            get { return contentType; }
            set { contentType = value; }
        }
        public Dalronia.Packaging.RelationshipType RelationshipType
        {
            get { return relationshipType; }
            set { relationshipType = value; }
        }
        public Dalronia.Xml.IXmlNode Root
        {
            get { return root; }
            set { root = value; }
        }

        public PackagePart(string Uri)
        {
            name = Uri;
            contentType = (Dalronia.Packaging.ContentType)0;
            relationshipType = (Dalronia.Packaging.RelationshipType)0;
        }

        public PackagePart(string Uri, Dalronia.Packaging.ContentType contentType, Dalronia.Packaging.RelationshipType relationshipType)
        {
            name = Uri;
            this.contentType = contentType;
            this.relationshipType = relationshipType;
        }

        public PackagePart(string Uri, App.Packaging.Writing.ContentTypeInfo info)
        {
            name = Uri;
            contentType = info.ContentType;
            relationshipType = info.RelationshipType;
        }

        // Имя ака ID документа
        public string Name
        {
            get { return name; }
        }

        public bool WriteOverride(System.Xml.XmlTextWriter writer)
        {
            // A zero content type means no Override entry; the return value tells whether one was
            // written.
            if (contentType != (Dalronia.Packaging.ContentType)0)
            {
                writer.WriteStartElement("Override");
                writer.WriteAttributeString("PartName", Name);
                writer.WriteAttributeString("ContentType", contentType.MediaType);
                writer.WriteEndElement();

                return true;
            }
            return false;
        }

        // Определяет содержимое документа
        public virtual bool WriteTo(System.Xml.XmlTextWriter writer)
        {
            if (writer == null) return false;

            // Root is serialized with the shared namespace-to-prefix map from XmlNamespaces.
            Root.WriteTo(writer, XmlNamespaces.GetNamespaces());

            return true;
        }
    }

    /// <summary>
    /// Part that also owns an ordered list of related parts; each part's position in the list
    /// defines its rId.
    /// </summary>
    class RelationshipsPart : PackagePart
    {
        protected List<PackagePart>                     relationships   = new List<PackagePart>();


        public RelationshipsPart(string Uri) : base(Uri) { }

        public RelationshipsPart(string Uri, Dalronia.Packaging.ContentType contentType, Dalronia.Packaging.RelationshipType relationshipType) : base(Uri, contentType, relationshipType) { }

        public RelationshipsPart(string Uri, App.Packaging.Writing.ContentTypeInfo info) : base(Uri, info.ContentType, info.RelationshipType) { }

        public int RelationshipCount
        {
            get { return this.ComputeRelationshipCount(); }
        }

        protected virtual int ComputeRelationshipCount()
        {
            return relationships.Count;
        }

        /// <summary>
        /// Duplicates are found by Name, not by reference, and the returned id is 1-based: adding A
        /// then B gives 1 and 2, and adding A again gives 1 without growing the list.
        /// </summary>
        public int AddRelationship(PackagePart part)
        {
            for (int i = 0; i < relationships.Count; i++)
            {
                if (relationships[i].Name == part.Name)
                    return i+1;
            }

            relationships.Add(part);
            // The new part's id equals the count only while ComputeRelationshipCount returns the
            // list size.
            return RelationshipCount;
        }

        // Сохранение XML документа с ссылками
        public bool WriteRelationships(System.Xml.XmlTextWriter writer)
        {
            // An empty list writes nothing, not even the XML declaration, and returns false.
            if (RelationshipCount == 0)
                return false;

            writer.WriteStartDocument();

            writer.WriteStartElement("Relationships");
            writer.WriteAttributeString("xmlns","http://schemas.openxmlformats.org/package/2006/relationships");

            for (int i = 0; i < relationships.Count; i++)
            {
                writer.WriteStartElement("Relationship");
                // Ids follow list order, matching the numbers AddRelationship handed out.
                writer.WriteAttributeString("Id", "rId" + (i+1).ToString());
                writer.WriteAttributeString("Type", relationships[i].RelationshipType.Name);
                writer.WriteAttributeString("Target", relationships[i].Name);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            return true;
        }
    }

    /// <summary>
    /// Root relationships part written purely as relationships XML; its Root is never serialized.
    /// </summary>
    class RootRelationshipsPart : RelationshipsPart
    {
        public RootRelationshipsPart(string Uri) : base(Uri) { }

        public RootRelationshipsPart(string Uri, Dalronia.Packaging.ContentType contentType, Dalronia.Packaging.RelationshipType relationshipType) : base(Uri, contentType, relationshipType) { }

        public RootRelationshipsPart(string Uri, App.Packaging.Writing.ContentTypeInfo info) : base(Uri, info.ContentType, info.RelationshipType) { }

        public override bool WriteTo(System.Xml.XmlTextWriter writer)
        {
            // Returns true even when WriteRelationships wrote nothing because the list was empty.
            WriteRelationships(writer);
            return true;
        }
    }

    #endregion

}
