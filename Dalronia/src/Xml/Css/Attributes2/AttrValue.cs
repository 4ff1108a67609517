/*
 * Value of an attr(name) item in content, naming an attribute whose value is looked up elsewhere.
 * Equality compares the names with ordinal string equality, and printing restores the attr(name)
 * form.
 */
using System;

namespace Dalronia.Xml.Css.Attributes2
{
    internal class AttrValue : Dalronia.Xml.Attributes.IAttributeValue, IEquatable<Dalronia.Xml.Attributes.IAttributeValue>
    {
        private readonly string attributeName;
        internal AttrValue(string attributeName)
        {
            this.attributeName = attributeName;
        }


        public bool Equals(Dalronia.Xml.Attributes.IAttributeValue other)
        {
            AttrValue value = other as AttrValue;
            if (value == null)
            {
                return false;
            }

            if (value.attributeName == attributeName)
            {
                return true;
            }

            return false;
        }

        public int Type
        {
            // 10 matches ContentParser.Attr.
            get { return 10; }
        }

        public void ToString(TextBuilder builder)
        {
            builder.Append(string.Format("attr({0})", attributeName));
        }

        /// <summary>
        /// Returns the attribute name, not a Tag object.
        /// </summary>
        public string Tag
        {
            get { return attributeName; }
        }
    }
}
