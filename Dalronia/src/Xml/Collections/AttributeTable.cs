/*
 * Table of identifier values keyed by name; Add builds an IdentifierAttribute from the name and
 * id, stores it under the name and returns it.
 */
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Collections
{
    internal class AttributeTable : Dalronia.Collections.StringSegmentTable<IAttributeValue>
    {
        public AttributeTable() : base(7, true)
        {
        }

        public IAttributeValue Add(string name, int id)
        {
            IAttributeValue entry = new IdentifierAttribute(id, name);
            Add(name, entry);
            return entry;
        }
    }
}
