using System;

namespace Dalronia.Xml.Css.Attributes2
{
    /// <summary>
    /// A counters(name, separator, style) value of the content property: all nested values of
    /// the counter, joined by the separator. Type 8 (counter() without a separator is
    /// CounterValue, type 7).
    /// </summary>
    internal class CounterAttribute : Dalronia.Xml.Attributes.IAttributeValue, IEquatable<Dalronia.Xml.Attributes.IAttributeValue>
    {
        private readonly string identifier;
        private readonly string separator;
        private readonly ValueKind style;

        internal CounterAttribute(string identifier, string separator, ValueKind style)
        {
            this.identifier = identifier;
            this.separator = separator;
            this.style = style;
        }

        public string Identifier
        {
            get { return identifier; }
        }

        public string Separator
        {
            get { return separator; }
        }

        public ValueKind Style
        {
            get { return style; }
        }

        public int Type
        {
            get { return 8; }
        }

        public bool Equals(Dalronia.Xml.Attributes.IAttributeValue other)
        {
            CounterAttribute value = other as CounterAttribute;
            // Compares both strings and the style. A null separator equals only another null
            // separator.
            return value != null && value.identifier == identifier && value.separator == separator && value.style == style;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Dalronia.Xml.Attributes.IAttributeValue);
        }

        public override int GetHashCode()
        {
            // The separator is not part of the hash. Values that differ only in separator share a
            // hash code, and Equals still tells them apart. A null identifier hashes like an empty
            // string.
            return (identifier ?? string.Empty).GetHashCode() ^ (int)style;
        }

        public void ToString(TextBuilder builder)
        {
            // The style is written as its enum name in lower case.
            builder.Append(string.Format("counters({0}, \"{1}\", {2})", identifier, separator, style.ToString().ToLowerInvariant()));
        }
    }
}
