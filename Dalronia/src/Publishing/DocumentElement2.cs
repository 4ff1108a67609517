/*
 * A parsed XML element node that keeps its definition, parent, children, attributes and parse
 * context, with the line position captured at creation. It writes itself back to XML, taking
 * namespace prefixes from a map the caller supplies and handling some marker local names
 * specially. Helpers search direct children by hash key, definition or local name code, and chain
 * those searches into paths. Style, base URI and part lookups read the context's UserData, which
 * when set is a PackagePart.
 */
namespace Dalronia.Publishing {
    using Dalronia.Documents.Theme;
    using Dalronia.Packaging;
    using Dalronia.Publisher.Logs;
    using Dalronia.Xml;
    using Dalronia.Xml.Attributes;
    using Dalronia.Xml.Collections;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;

    internal class DocumentElement2 : IXmlNode {
        /// <summary>
        /// The element's definition. Its LocalName and Namespace tags drive writing and all the
        /// child lookups.
        /// </summary>
        private readonly ElementDefinition name;
        /// <summary>
        /// Stored as given by callers; nothing here computes it from the parent chain.
        /// </summary>
        private int depth;
        private AttributeCollection2 attributes;
        private readonly IList<IXmlNode> children;
        private IXmlNode parent;
        private Style style;
        /// <summary>
        /// Context shared with the rest of the parse. Its UserData, when set, is cast to
        /// PackagePart.
        /// </summary>
        private readonly ParseContext info;
        private readonly int lineNumber;
        private readonly int linePosition;

        internal DocumentElement2(ElementDefinition name, IXmlNode parent, ParseContext info) {
            this.name = name;
            this.parent = parent;
            this.info = info;
            this.attributes = new AttributeCollection2(this);
            this.children = new List<IXmlNode>();
            // Line info is read at construction, so it records where the parser was when this node
            // was created. A value of -1 means the position is unknown.
            if (info.HasLineInfo()) {
                this.lineNumber = info.LineNumber;
                this.linePosition = info.LinePosition;
            } else {
                this.lineNumber = this.linePosition = -1;
            }
        }

        public ElementDefinition Name {
            get {
                return this.name;
            }
        }

        public int Depth {
            get {
                return this.depth;
            }
            set {
                this.depth = value;
            }
        }

        public AttributeCollection2 Attributes {
            get {
                return this.attributes;
            }
            set {
                this.attributes = value;
            }
        }

        public IList<IXmlNode> Children3 {
            get {
                return this.children;
            }
        }

        public IXmlNode Parent {
            get {
                return this.parent;
            }
            set {
                this.parent = value;
            }
        }

        /// <summary>
        /// Returns NaN when the attribute is absent, so a missing value is told apart from zero.
        /// The cast throws if the attribute exists but is not a LengthAttribute.
        /// </summary>
        public double GetLength(int attributeId) {
            LengthAttribute attribute = (LengthAttribute) this.Attributes[attributeId];
            if (attribute == null) {
                return double.NaN;
            }
            return attribute.GetLength(AttributeKind.None, null, null);
        }

        public double GetLength(AttributeDefinition attributeId) {
            LengthAttribute attribute = (LengthAttribute) this.Attributes[attributeId];
            if (attribute == null) {
                return double.NaN;
            }
            return attribute.GetLength(AttributeKind.None, null, null);
        }

        /// <summary>
        /// Owner returns the same node as Parent. FindInheritedAttribute walks upward through it.
        /// </summary>
        public IXmlNode Owner {
            get {
                return this.parent;
            }
        }

        public ParseContext Info {
            get {
                return this.info;
            }
        }

        public int LineNumber {
            get {
                return this.lineNumber;
            }
        }

        public int LinePosition {
            get {
                return this.linePosition;
            }
        }

        public virtual void WriteTo(XmlWriter xml, IDictionary<string, string> prefixes) {
            // An element named nullTagE or #empty writes nothing. One named nullTagAlpha writes
            // only its children, with no element around them.
            if (name.LocalName.Name != "nullTagE") {
                if (this.name.LocalName.Name == "#empty") {
                    return;
                }
                string str;
                TextBuilder builder;
                if (this.name.LocalName.Name == "nullTagAlpha") {
                    foreach (IXmlNode child in this.children) {
                        child.WriteTo(xml, prefixes);
                    }
                } else {
                    // Without a namespace, or with a namespace missing from the prefix map, the
                    // element is written with an empty prefix.
                    if ((this.name.Namespace == null) || !prefixes.TryGetValue(this.name.Namespace.Name, out str)) {
                        str = "";
                    }
                    xml.WriteStartElement(str, this.name.LocalName.Name, (this.name.Namespace == null) ? null : this.name.Namespace.Name);
                    foreach (KeyValuePair<AttributeDefinition, IAttributeValue> pair in this.attributes) {
                        // Each value is rendered into a fresh TextBuilder before the name checks,
                        // including values whose attributes end up skipped.
                        builder = new TextBuilder();
                        pair.Value.ToString(builder);
                        // Attributes named nullTagA are not written.
                        if (pair.Key.LocalName.Name != "nullTagA") {
                            // Namespaces with a code of 0 or less are treated as no namespace. A
                            // namespaced attribute whose namespace has no prefix in the map is
                            // dropped.
                            if ((pair.Key.Namespace != null) && (pair.Key.Namespace.Code > 0)) {
                                if (prefixes.TryGetValue(pair.Key.Namespace.Name, out str)) {
                                    xml.WriteAttributeString(str, pair.Key.LocalName.Name, pair.Key.Namespace.Name, builder.ToString());
                                }
                            } else {
                                xml.WriteAttributeString(pair.Key.LocalName.Name, builder.ToString());
                            }
                        }
                    }
                    // Children come after the attributes because XmlWriter accepts attributes only
                    // before an element's content.
                    foreach (IXmlNode child2 in this.children) {
                        child2.WriteTo(xml, prefixes);
                    }
                    xml.WriteEndElement();
                }
            }
        }

        public APLogWarningType UnknownAttribute {
            get {
                return APLogWarningType.Unknown;
            }
        }

        public Style AppliedStyle {
            get;
            set;
        }

        public int NameId {
            get {
                return this.Name.LocalName.Code;
            }
        }

        /// <summary>
        /// Built on first read and cached. It is a CascadedStyle when the context's part belongs to
        /// a package in Cascade mode, and a plain Style otherwise. Assigning null makes the next
        /// read build a new one.
        /// </summary>
        public Style ElementStyle {
            get {
                if (style != null) {
                    return style;
                }
                // The cast throws if UserData is set but is not a PackagePart.
                if (info.UserData != null && ((PackagePart) info.UserData).ParentPackage.Mode == ResultCode.Cascade) {
                    style = new CascadedStyle(this);
                } else {
                    style = new Style(this);
                }
                return style;
            }
            set {
                style = value;
            }
        }

        public IAttributeValue this[AttributeValueParser parser] {
            get {
                return parser.GetAttribute(this);
            }
        }

        public override string ToString() {
            // For elements with this local name code, the result joins the children's strings in
            // order; TextElement children contribute their text. Every other element returns its
            // local name.
            if (this.name.LocalName.Code == 5302) {
                StringBuilder builder = new StringBuilder();
                foreach (IXmlNode child in this.children) {
                    builder.Append(child.ToString());
                }
                return builder.ToString();
            }
            return this.name.LocalName.Name;
        }

        /// <summary>
        /// text and preserveSpace are ignored; the signature matches TextElement.Create.
        /// </summary>
        internal static DocumentElement2 Create(ElementDefinition name, IXmlNode parent, ParseContext info, string text, bool preserveSpace) {
            return new DocumentElement2(name, parent, info);
        }

        /// <summary>
        /// Returns the first direct child whose definition HashKey matches, or null. If that first
        /// match is not a DocumentElement2, the result is also null; the search does not go on.
        /// </summary>
        public DocumentElement2 FindChild(int hashKey) {
            foreach (IXmlNode child in this.children) {
                if (child.Name.HashKey == hashKey) {
                    return child as DocumentElement2;
                }
            }
            return null;
        }

        /// <summary>
        /// Same as the hash-key search, but it matches the child's definition itself.
        /// </summary>
        public DocumentElement2 FindChild(ElementDefinition definition) {
            foreach (IXmlNode child in this.children) {
                if (child.Name == definition) {
                    return child as DocumentElement2;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the part in the context's UserData when it is set. Otherwise it climbs from this
        /// node to the nearest node with local name code 0xF75 and uses the text of one of that
        /// node's attributes as the key into the package. That climb requires this node or an
        /// ancestor to carry that code.
        /// </summary>
        public PackagePart ResolveStyle(Package source) {
            if (this.Info.UserData != null) {
                return (PackagePart) this.Info.UserData;
            }
            IXmlNode node = this;
            while (node.Name.LocalName.Code != 0xF75) {
                node = node.Parent;
            }
            string key = node.Attributes[0x8000DD1].ToString();
            return source[key];
        }

        /// <summary>
        /// Searches from the end, so the last matching direct child wins.
        /// </summary>
        public DocumentElement2 FindLastChild(int code) {
            for (int i = this.children.Count - 1; i >= 0; i--) {
                if (this.children[i].Name.LocalName.Code == code) {
                    return this.children[i] as DocumentElement2;
                }
            }
            return null;
        }

        /// <summary>
        /// Each step looks only among the current element's direct children and takes the first
        /// match. A missing step returns null, and an empty path returns this element. For example,
        /// SelectSingleNode(a, b) finds the first child keyed a, then that child's first child
        /// keyed b.
        /// </summary>
        public DocumentElement2 SelectSingleNode(params int[] path) {
            DocumentElement2 element = this;
            foreach (int key in path) {
                element = element.FindChild(key);
                if (element == null) {
                    return null;
                }
            }
            return element;
        }

        /// <summary>
        /// The same walk, keyed by definitions instead of hash keys.
        /// </summary>
        public DocumentElement2 SelectSingleNode(params ElementDefinition[] path) {
            DocumentElement2 element = this;
            foreach (ElementDefinition definition in path) {
                element = element.FindChild(definition);
                if (element == null) {
                    return null;
                }
            }
            return element;
        }

        /// <summary>
        /// The part's absolute URI when the context carries a part, otherwise the location of the
        /// parse source.
        /// </summary>
        public string BaseURI {
            get {
                if (this.Info.UserData != null) {
                    return ((PackagePart) this.Info.UserData).Uri.AbsoluteUri;
                }
                return this.Info.Source.Location;
            }
        }

        /// <summary>
        /// Walks from this node up through Owner to the root and returns the first attribute with
        /// this code whose Type is nonzero. Attributes with Type 0 and nodes without an attribute
        /// collection are passed over, and null comes back when nothing qualifies.
        /// </summary>
        public IAttributeValue FindInheritedAttribute() {
            bool walkToRoot = true;
            IXmlNode node = this;
            do {
                AttributeCollection2 collection = node.Attributes;
                IAttributeValue attribute = (collection == null) ? null : collection.Get(0x100137E);
                if (attribute == null) {
                    // walkToRoot is never cleared, so this break never runs and the walk continues to
                    // the root.
                    if (!walkToRoot) {
                        break;
                    }
                } else {
                    if (attribute.Type != 0) {
                        return attribute;
                    }
                    walkToRoot = true;
                }
                node = node.Owner;
            }
            while (node != null);
            return null;
        }
    }
}
