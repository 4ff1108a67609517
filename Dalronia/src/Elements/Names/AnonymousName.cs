namespace Dalronia.Elements.Names
{
    /// <summary>
    /// Definition built on demand for a child element the schema does not name (SchemaElement.FindChild);
    /// the layout code tells such elements apart by this type. The definition it was found under is not kept.
    /// </summary>
    internal class AnonymousName : Dalronia.Xml.ElementDefinition
    {
        public AnonymousName(Tag localName, Tag namespaceTag, Dalronia.Xml.ElementDefinition parent, Dalronia.Collections.IntDictionary<Dalronia.Xml.AttributeDefinition> attributes)
            : base(namespaceTag, localName, attributes)
        {
        }
    }
}
