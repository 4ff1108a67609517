/*
 * Describes an element kind by namespace and local-name tags, and holds the child element and
 * attribute definitions allowed inside it in integer-keyed tables. Children come either from the
 * Add methods or, after UseScope, from the registry's shared root element set; the two modes
 * exclude each other. Nodes are built by the Factory delegate and appended to their parent.
 */
using System;
using System.Collections.Generic;

namespace Dalronia.Xml
{
    internal class ElementDefinition : System.IEquatable<ElementDefinition>
    {
        private Tag namespaceTag;
        private Tag localNameTag;
        /// <summary>
        /// Must be assigned before the base CreateInstance or CreateNamedInstance runs, since both
        /// call it unconditionally.
        /// </summary>
        public NodeFactory Factory;
        /// <summary>
        /// Once UseScope sets this, childElements is the registry's shared set, and every child Add
        /// method throws.
        /// </summary>
        private bool scopeBound;
        private Dalronia.Collections.IntDictionary<ElementDefinition> childElements;

        /// <summary>
        /// Stays null until the first AddAttribute, and FindAttribute treats null as having no
        /// attributes.
        /// </summary>
        internal Dalronia.Collections.IntDictionary<AttributeDefinition> Attributes;

        public ElementDefinition()
        {
        }

        public ElementDefinition(Tag namespaceTag, Tag localNameTag, Dalronia.Collections.IntDictionary<AttributeDefinition> attributes)
        {
            this.namespaceTag = namespaceTag;
            this.localNameTag = localNameTag;
            this.Attributes = attributes;
        }

        public Tag Namespace
        {
            get { return namespaceTag; }
            set { namespaceTag = value; }
        }
        public Tag LocalName
        {
            get { return localNameTag; }
            set { localNameTag = value; }
        }

        /// <summary>
        /// Compares against null by reference rather than through the overloaded ==.
        /// </summary>
        public bool Equals(ElementDefinition other)
        {
            if (object.ReferenceEquals(other, null))
                return false;
            return localNameTag.Equals(other.localNameTag) && CommonUtilities.Equals(namespaceTag, other.namespaceTag);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ElementDefinition);
        }

        public override int GetHashCode()
        {
            return CommonUtilities.GetHashCode(namespaceTag) ^ localNameTag.GetHashCode();
        }

        public int HashKey
        {
            get { return CommonUtilities.GetHashCode(namespaceTag) ^ localNameTag.GetHashCode(); }
        }
        public int LocalNameHash
        {
            get { return localNameTag.Code; }
        }

        /// <summary>
        /// Goes through CommonUtilities.Equals rather than reference identity.
        /// </summary>
        public static bool operator ==(ElementDefinition a, ElementDefinition b)
        {
            return CommonUtilities.Equals(a, b);
        }

        public static bool operator !=(ElementDefinition a, ElementDefinition b)
        {
            return !CommonUtilities.Equals(a, b);
        }

        public override string ToString()
        {
            return localNameTag.ToString();
        }

        /// <summary>
        /// Throws if children were already added, then adopts the registry's root element set in
        /// place of an own table.
        /// </summary>
        public void UseScope(Dalronia.Publisher.InputFormatRegistry registry)
        {
            if (childElements != null && childElements.Count > 0)
                throw new InvalidOperationException();
            childElements = registry.rootElementSet;
            scopeBound = true;
        }

        /// <summary>
        /// Creates a small table on first use and stores the child under child.GetHashCode().
        /// </summary>
        public void AddChild(ElementDefinition child)
        {
            if (scopeBound)
                throw new InvalidOperationException();
            if (object.ReferenceEquals(childElements, null))
                childElements = new Dalronia.Collections.IntDictionary<ElementDefinition>(3);
            childElements.Set(child.GetHashCode(), child);
        }

        /// <summary>
        /// Null entries are skipped, and a new table is presized to the array length.
        /// </summary>
        public void AddChildren(params ElementDefinition[] children)
        {
            if (scopeBound)
                throw new InvalidOperationException();
            if (object.ReferenceEquals(childElements, null))
                childElements = new Dalronia.Collections.IntDictionary<ElementDefinition>(children.Length);
            foreach (ElementDefinition child in children)
                if (child != null)
                    AddChild(child);
        }

        /// <summary>
        /// Each item is either an ElementDefinition or an enumerable of them, which is flattened
        /// into the table.
        /// </summary>
        public void AddChildren(params object[] children)
        {
            if (scopeBound)
                throw new InvalidOperationException();
            if (object.ReferenceEquals(childElements, null))
                childElements = new Dalronia.Collections.IntDictionary<ElementDefinition>(children.Length);
            foreach (object item in children)
                if (item is ElementDefinition)
                    AddChild((ElementDefinition)item);
                else
                    foreach (ElementDefinition child in (System.Collections.IEnumerable)item)
                        AddChild(child);
        }

        /// <summary>
        /// The key is the sum of the tag codes, with a null namespace counting as 0, as in
        /// AttributeDefinition.Hash. The method returns null when there is no match or no table.
        /// </summary>
        public virtual ElementDefinition FindChild(Tag localName, Tag ns)
        {
            if (childElements != null)
            {
                ElementDefinition child;
                if (childElements.TryGetValue(localName.Code + (ns == null ? 0 : ns.Code), out child))
                    return child;
            }
            return null;
        }

        public void AddAttribute(AttributeDefinition attribute)
        {
            if (object.ReferenceEquals(Attributes, null))
                Attributes = new Dalronia.Collections.IntDictionary<AttributeDefinition>(10);

            Attributes.Set(attribute.GetHashCode(), attribute);
        }

        public void AddAttributes(params AttributeDefinition[] attributes)
        {
            if (!object.ReferenceEquals(attributes, null))
                foreach (AttributeDefinition attribute in attributes)
                    AddAttribute(attribute);
        }

        public void AddAttributes(params object[] attributes)
        {
            foreach (object item in attributes)
                if (item is AttributeDefinition)
                    AddAttribute((AttributeDefinition)item);
                else
                    foreach (AttributeDefinition attribute in (System.Collections.IEnumerable)item)
                        AddAttribute(attribute);
        }

        /// <summary>
        /// Uses the same key scheme as FindChild, applied to the attribute table.
        /// </summary>
        public virtual AttributeDefinition FindAttribute(Tag localName, Tag ns)
        {
            if (Attributes != null)
            {
                AttributeDefinition attribute;
                if (Attributes.TryGetValue(localName.Code + (ns == null ? 0 : ns.Code), out attribute))
                    return attribute;
            }
            return null;
        }

        /// <summary>
        /// Calls Factory with null text and rawText false. A null parent leaves the node detached.
        /// </summary>
        public virtual IXmlNode CreateInstance(IXmlNode parent, System.Xml.IXmlLineInfo lineInfo, ParseContext context)
        {
            IXmlNode node = Factory(this, parent, context, null, false);
            if (parent != null)
                parent.Children3.Add(node);
            return node;
        }

        /// <summary>
        /// Passes the text to Factory and does not return the node.
        /// </summary>
        public virtual void CreateNamedInstance(String text, bool rawText, IXmlNode parent, System.Xml.IXmlLineInfo lineInfo, ParseContext context)
        {
            IXmlNode node = Factory(this, parent, context, text, rawText);
            if (parent != null)
                parent.Children3.Add(node);
        }

    }
}
