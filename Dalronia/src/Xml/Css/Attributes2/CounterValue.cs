/*
 * Value of a counter(name[, style]) item in content: an identifier plus the list style used to
 * render it. Two values are equal when both the identifier and the style match. ToString prints
 * the pair back in function notation.
 */
using System;

namespace Dalronia.Xml.Css.Attributes2
{
    internal class CounterValue : Dalronia.Xml.Attributes.IAttributeValue, IEquatable<Dalronia.Xml.Attributes.IAttributeValue>
    {
        private readonly string identifier;
        private readonly ValueKind type;
        internal CounterValue(string identifier, ValueKind type)
        {
            this.identifier = identifier;
            this.type = type;
        }


        /// <summary>
        /// Only another CounterValue can be equal; any other IAttributeValue, including null, gives
        /// false.
        /// </summary>
        public bool Equals(Dalronia.Xml.Attributes.IAttributeValue other)
        {
            CounterValue value = other as CounterValue;
            if (value == null)
            {
                return false;
            }

            if (value.identifier == identifier && value.type == type)
            {
                return true;
            }

            return false;
        }

        public int Type
        {
            // 7 matches ContentParser.Counter.
            get { return 7; }
        }

        /// <summary>
        /// Writes the "counters(" prefix for every style handled here. Decimal writes only the
        /// identifier, while the other listed styles add their keyword after a comma. Example:
        /// identifier "item" with LowerRoman gives counters(item, lower-roman). A ValueKind not in
        /// the switch appends nothing.
        /// </summary>
        public void ToString(TextBuilder builder)
        {
            switch (type)
            {
                case ValueKind.Decimal:
                    builder.Append(string.Format("counters({0})", identifier));
                    break;
                case ValueKind.Armenian:
                    builder.Append(string.Format("counters({0}, armenian)", identifier));
                    break;
                case ValueKind.Circle:
                    builder.Append(string.Format("counters({0}, circle)", identifier));
                    break;
                case ValueKind.DecimalLeadingZero:
                    builder.Append(string.Format("counters({0}, decimal-leading-zero)", identifier));
                    break;
                case ValueKind.Disc:
                    builder.Append(string.Format("counters({0}, disc)", identifier));
                    break;
                case ValueKind.Georgian:
                    builder.Append(string.Format("counters({0}, georgian)", identifier));
                    break;
                case ValueKind.LowerAlpha:
                    builder.Append(string.Format("counters({0}, lower-alpha)", identifier));
                    break;
                case ValueKind.LowerGreek:
                    builder.Append(string.Format("counters({0}, lower-greek)", identifier));
                    break;
                case ValueKind.LowerLatin:
                    builder.Append(string.Format("counters({0}, lower-latin)", identifier));
                    break;
                case ValueKind.LowerRoman:
                    builder.Append(string.Format("counters({0}, lower-roman)", identifier));
                    break;
                case ValueKind.None:
                    builder.Append(string.Format("counters({0}, none)", identifier));
                    break;
                case ValueKind.Square:
                    builder.Append(string.Format("counters({0}, square)", identifier));
                    break;
                case ValueKind.UpperAlpha:
                    builder.Append(string.Format("counters({0}, upper-alpha)", identifier));
                    break;
                case ValueKind.UpperLatin:
                    builder.Append(string.Format("counters({0}, upper-latin)", identifier));
                    break;
                case ValueKind.UpperRoman:
                    builder.Append(string.Format("counters({0}, upper-roman)", identifier));
                    break;
            }
        }

        public string Identifier
        {
            get { return identifier; }
        }

        public ValueKind ListStyle
        {
            get { return type; }
        }
    }
}
