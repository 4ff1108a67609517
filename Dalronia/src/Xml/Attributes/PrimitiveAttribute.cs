/*
 * Holds a raw text value taken verbatim from a style value, together with the source location and
 * a "#line#column" position where it was found. It prints as that text. Equality and hashing look
 * only at the text, so equal strings from different places compare equal.
 */
using System;

namespace Dalronia.Xml.Attributes
{
    internal class PrimitiveAttribute : IAttributeValue, IEquatable<IAttributeValue>, IEquatable<PrimitiveAttribute>
    {
        private readonly string value;
        private readonly string source;
        private readonly string position;
        public PrimitiveAttribute(string value, string source, string position)
        {
            this.value = value;
            this.source = source;
            this.position = position;
        }

        public string Value
        {
            get { return value; }
        }

        public string Position
        {
            get { return position; }
        }

        public string Source
        {
            get { return source; }
        }

        public int Type
        {
            // Type -7 marks this as a raw primitive for code that switches on
            // IAttributeValue.Type.
            get { return -7; }
        }

        public void ToString(TextBuilder builder)
        {
            builder.Append(value);
        }

        public bool Equals(IAttributeValue other)
        {
            return Equals(other as PrimitiveAttribute);
        }

        /// <summary>
        /// Source and Position take no part in equality, which keeps Equals consistent with
        /// GetHashCode.
        /// </summary>
        public bool Equals(PrimitiveAttribute other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            return value.Equals(other.value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PrimitiveAttribute);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value;
        }
    }
}
