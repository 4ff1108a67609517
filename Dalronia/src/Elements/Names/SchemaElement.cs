/*
 * Defines an element definition that hands node creation, and any attribute lookup it cannot
 * answer itself, to a fallback definition. For an unknown child name outside namespace code 1, it
 * creates a new child definition.
 */
namespace Dalronia.Elements.Names
{
    class SchemaElement : Dalronia.Xml.ElementDefinition
    {
        /// <summary>
        /// Must be set before any instance creation or unresolved attribute lookup, since those
        /// calls go straight to it; the parameterless constructor leaves it null.
        /// </summary>
        public Dalronia.Xml.ElementDefinition Fallback;

        public SchemaElement()
        {
        }

        public SchemaElement(Tag namespaceTag, Tag localName, Dalronia.Collections.IntDictionary<Dalronia.Xml.AttributeDefinition> attributes, Dalronia.Xml.ElementDefinition fallback)
            : base(namespaceTag, localName, attributes)
        {
            this.Fallback = fallback;
        }

        /// <summary>
        /// Instances are built entirely by the fallback definition.
        /// </summary>
        public override Dalronia.Xml.IXmlNode CreateInstance(Dalronia.Xml.IXmlNode parent, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
        {
            return Fallback.CreateInstance(parent, lineInfo, context);
        }

        public override void CreateNamedInstance(string text, bool flag, Dalronia.Xml.IXmlNode parent, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
        {
            Fallback.CreateNamedInstance(text, flag, parent, lineInfo, context);
        }

        /// <summary>
        /// A name the base does not resolve gets a new definition that uses
        /// DocumentElement2.Create; it is built afresh on every call and not cached. For namespace
        /// code 1, the null result is returned.
        /// </summary>
        public override Dalronia.Xml.ElementDefinition FindChild(Tag namespaceTag, Tag localName)
        {
            Dalronia.Xml.ElementDefinition a = base.FindChild(namespaceTag, localName);

            if (a == null && namespaceTag.Code != 1)
                a = new AnonymousName(localName, namespaceTag, this, null) { Factory = new Dalronia.Xml.NodeFactory(Dalronia.Publishing.DocumentElement2.Create) };
            return a;
        }

        /// <summary>
        /// This definition's own attributes take precedence; otherwise the fallback's result,
        /// possibly null, is returned.
        /// </summary>
        public override Dalronia.Xml.AttributeDefinition FindAttribute(Tag namespaceTag, Tag localName)
        {
            Dalronia.Xml.AttributeDefinition attribute = base.FindAttribute(namespaceTag, localName);
            if (attribute != null)
                return attribute;

            return Fallback.FindAttribute(namespaceTag, localName);
        }
    }
}
