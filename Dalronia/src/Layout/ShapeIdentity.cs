/*
 * Identifies a placeholder shape by the index and type attributes of its placeholder element, so a
 * slide shape can be matched with the same placeholder on its template and take that template's
 * bounds when it has none of its own.
 */
using System;
using Dalronia.Collections;
using Dalronia.Publisher.Input;
using Dalronia.Publishing;
using Dalronia.Xml;

namespace Dalronia.Layout
{
    internal class ShapeIdentity
    {
    	DocumentElement2 element;
        string index;
        string type;
        public string Index { get { return index; } }
        public string Type { get { return type; } }
        public ShapeIdentity(DocumentElement2 element)
        {
            this.element = element;
            index = element.Attributes[2627] == null ? null : element.Attributes[2627].ToString();
            type = element.Attributes[5695] == null ? null : element.Attributes[5695].ToString();
        }

        /// <summary>
        /// Two identities match when their index strings are equal or their type strings are equal;
        /// string == compares values, and two missing (null) values also count as equal.
        /// </summary>
        public bool Equals(ShapeIdentity other)
        {
            if (this.index == other.index ||
            this.type == other.type)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any object that is not a ShapeIdentity, null included, is unequal; every other object
        /// goes to the typed overload.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (!(obj is ShapeIdentity))
            {
                return false;
            }
            ShapeIdentity other = (ShapeIdentity)obj;
            return Equals(other);
        }

        /// <summary>
        /// The hash is zero for every identity, since two identities may be equal through either
        /// the index or the type alone.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;
            if (this.index != null)
            {
                hash = this.index.GetHashCode();
            }
            else if (this.type != null)
            {
                hash += this.type.GetHashCode();
            }
            return 0;
        }
    }
}
