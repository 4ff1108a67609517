/*
 * Describes one attribute by its namespace and local-name tags and turns the attribute's raw text
 * into values. Equality, hashing and ToString all derive from that tag pair. The parsing helpers
 * share one protocol: each takes a NumberReader and a position passed by ref, moves the position
 * past what it reads, and signals failure with null or None. ParseExpression drives the others by
 * precedence climbing, calling ParseNumber, ParseFunction and ParseOperator, which derived
 * definitions can override. The static CreateValueTable helpers build name-to-value tables of
 * identifiers.
 */
using System;

namespace Dalronia.Xml
{
    internal class AttributeDefinition : System.IEquatable<AttributeDefinition>
    {
        /// <summary>
        /// Hash counts a null namespace as 0. The local-name tag is dereferenced by Hash, Equals,
        /// GetHashCode and ToString, so it must be set.
        /// </summary>
        private Tag namespaceTag;
        private Tag localNameTag;

        public AttributeDefinition()
        {
        }

        public AttributeDefinition(Tag namespaceTag, Tag localNameTag)
        {
            this.namespaceTag = namespaceTag;
            this.localNameTag = localNameTag;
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

        public int LocalNameHash
        {
            get { return localNameTag.Code; }
        }
        /// <summary>
        /// Sum of the two tag codes. For example, codes 7 and 12 give 19.
        /// ElementDefinition.FindAttribute builds its lookup key the same way.
        /// </summary>
        public int Hash
        {
            get { return (namespaceTag == null ? 0 : namespaceTag.Code) + localNameTag.Code; }
        }

        /// <summary>
        /// The reference check keeps a null argument from being dereferenced; a null namespace is
        /// compared through CommonUtilities.Equals.
        /// </summary>
        public bool Equals(AttributeDefinition other)
        {
            if (object.ReferenceEquals(other, null))
                return false;
            return localNameTag.Equals(other.localNameTag) && CommonUtilities.Equals(namespaceTag, other.namespaceTag);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AttributeDefinition);
        }

        /// <summary>
        /// ElementDefinition.AddAttribute uses this XOR of the tag hashes as its table key.
        /// </summary>
        public override int GetHashCode()
        {
            return CommonUtilities.GetHashCode(namespaceTag) ^ localNameTag.GetHashCode();
        }

        public override string ToString()
        {
            return localNameTag.ToString();
        }

        public virtual Dalronia.Xml.Attributes.IAttributeValue GetAttribute(IXmlNode node)
        {
            return node.Attributes.Get(localNameTag, namespaceTag);
        }

        public virtual Dalronia.Xml.Attributes.IAttributeValue GetAttribute(IXmlNode node, Dalronia.Xml.Attributes.IAttributeValue defaultValue)
        {
            return node.Attributes.Get(localNameTag, namespaceTag);
        }

        /// <summary>
        /// Logs a fixed warning through context.Log, passing node.UnknownAttribute, the node,
        /// lineInfo, the buffer and this definition.
        /// </summary>
        protected void ReportUnknownValue(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context)
        {
            context.Log.WarningInXml(node.UnknownAttribute, "Unknown attribute value", node, lineInfo, buffer, this);
        }

        /// <summary>
        /// Accepts grad, deg or rad only when the next character is not a letter or digit, so
        /// "degx" fails. For example, "90deg" at position 2 moves position to 5 and returns Degree.
        /// With no match, position is unchanged and the method returns None.
        /// </summary>
        protected virtual Dalronia.Xml.Attributes.AttributeKind ParseAngleUnit(NumberReader buffer, ref int position)
        {
            switch (buffer[position])
            {
                case 'g':
                    if (buffer[position + 1] == 'r' && buffer[position + 2] == 'a' && buffer[position + 3] == 'd' &&
                        !Char.IsLetterOrDigit(buffer[position + 4]))
                    {
                        position += 4;
                        return Dalronia.Xml.Attributes.AttributeKind.Gradian;
                    }
                    break;
                case 'd':
                    if (buffer[position + 1] == 'e' && buffer[position + 2] == 'g' &&
                        !Char.IsLetterOrDigit(buffer[position + 3]))
                    {
                        position += 3;
                        return Dalronia.Xml.Attributes.AttributeKind.Degree;
                    }
                    break;
                case 'r':
                    if (buffer[position + 1] == 'a' && buffer[position + 2] == 'd' &&
                        !Char.IsLetterOrDigit(buffer[position + 3]))
                    {
                        position += 3;
                        return Dalronia.Xml.Attributes.AttributeKind.Radian;
                    }
                    break;
            }
            return Dalronia.Xml.Attributes.AttributeKind.None;
        }

        /// <summary>
        /// minPrecedence is the strength of the operator to the left, and the loop takes only
        /// operators that bind tighter than it. allowSign permits a sign on this operand alone.
        /// signedOperands is passed down so that right-hand and nested operands may also carry a
        /// sign. On success, position ends after the last operand consumed.
        /// </summary>
        protected Dalronia.Xml.Attributes.LengthAttribute ParseExpression(NumberReader buffer, ref int position, int minPrecedence, bool allowSign, bool whitespaceSensitive, bool signedOperands)
        {
            // SkipWhitespace writes straight to position; if it reports false, the parse fails.
            if (!buffer.SkipWhitespace(ref position))
                return null;

            // current scans ahead. position advances to it only after each complete operand, so an
            // unusable trailing operator is left for the caller.
            int current = position;
            bool negate = false;
            bool plus = false;

            // A right-hand operand has allowSign false, so it takes a sign only when
            // signedOperands is set, as in "2*-3".
            if (allowSign || signedOperands)
            {
                switch (buffer[current])
                {
                    case '-':
                        current++;
                        negate = true;
                        break;
                    case '+':
                        current++;
                        plus = true;
                        break;
                }
            }

            Dalronia.Xml.Attributes.LengthAttribute result;

            switch (buffer[current])
            {
                case '.':
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    Dalronia.Xml.Attributes.NumberAttribute number = this.ParseNumber(buffer, ref current);
                    result = number;
                    if (number == null)
                        return null;
                    break;
                // The group is parsed afresh with minPrecedence 0 and must be closed by ')'. A
                // leading minus is allowed, but a leading plus rejects the group.
                case '(':
                    if (plus)
                        return null;
                    current++;
                    if ((result = this.ParseExpression(buffer, ref current, 0, true, false, signedOperands)) == null || !buffer.SkipWhitespace(ref current) || buffer[current++] != ')')
                        return null;
                    break;
                // Anything else must start with a letter and is parsed as a function call.
                default:
                    if (plus || !char.IsLetter(buffer[current]) || (result = ParseFunction(buffer, ref current, -1)) == null)
                        return null;
                    break;
            }

            // A number is negated in place and keeps its unit. Any other operand becomes a
            // subtraction with a null left side.
            if (negate)
            {
                if (result is Dalronia.Xml.Attributes.NumberAttribute)
                    result = new Dalronia.Xml.Attributes.NumberAttribute(-(result as Dalronia.Xml.Attributes.NumberAttribute).Number, (result as Dalronia.Xml.Attributes.NumberAttribute).Unit);
                else
                    result = new Dalronia.Xml.Attributes.BinaryOperationAttribute(null, ArithmeticOperator.Subtract, result);
            }

            // For "1-2-3": after 1 the minus (precedence 1) is taken, and the right side, parsed
            // at minPrecedence 1, stops at the second minus because 1 <= 1. This yields (1-2)-3,
            // so equal precedences associate left. For "1+2*3" the inner call accepts '*' (2 > 1)
            // and returns 2*3 first.
            while (true)
            {
                position = current;

                ArithmeticOperator op;
                int precedence;
                // ParseOperator may move current past whitespace even when it fails. position was
                // already set, so the returned end excludes that whitespace.
                if (!ParseOperator(buffer, ref current, out op, out precedence, whitespaceSensitive))
                    return result;
                if (precedence <= minPrecedence)
                    return result;

                // If the right operand fails, the result so far is returned with position still
                // before the operator.
                Dalronia.Xml.Attributes.LengthAttribute right = ParseExpression(buffer, ref current, precedence, false, whitespaceSensitive, signedOperands);
                if (right != null)
                    result = new Dalronia.Xml.Attributes.BinaryOperationAttribute(result, op, right);
                else
                    return result;
            }
        }

        /// <summary>
        /// Parses name(arg, ...), where each argument is a full, possibly signed expression. A
        /// negative nameLength means the identifier length is counted from the buffer. On success,
        /// position is past ')' and the result carries the arguments and a tag looked up from the
        /// name text. Otherwise position is reset to the name's start and the method returns null.
        /// </summary>
        protected virtual Dalronia.Xml.Attributes.LengthAttribute ParseFunction(NumberReader buffer, ref int position, int nameLength)
        {
            if (!buffer.SkipWhitespace(ref position))
                return null;

            if (nameLength < 0)
                nameLength = buffer.CountIdentifierChars(position);

            int start = position;
            position += nameLength;
            buffer.SkipWhitespace(ref position);

            Dalronia.Xml.Attributes.LengthAttribute argument;
            Dalronia.Xml.Attributes.MultipleAttribute arguments = new Dalronia.Xml.Attributes.MultipleAttribute();

            // A name without '(' after it falls through to the reset.
            if (buffer[position] == '(')
            {
                position++;
                // Arguments are collected until one fails or no comma follows, so "f()" gives an
                // empty list.
                while ((buffer.SkipWhitespace(ref position) && ((argument = ParseExpression(buffer, ref position, 0, true, false, true)) != null)))
                {
                    arguments.Children.Add((Dalronia.Xml.Attributes.IAttributeValue)argument);
                    if (!(buffer.TryExpectChar(',', ref position)))
                        break;
                }

                if ((buffer.SkipWhitespace(ref position) && buffer[position] == ')'))
                {
                    position++;
                    return new Dalronia.Xml.Attributes.Functions.ProportionalColumnWidthAttribute(arguments, Dalronia.Xml.Attributes.Functions.ProportionalColumnWidthAttribute.Functions.LookupTag(buffer.ToString(start, nameLength)));
                }
            }

            position = start;
            return null;
        }

        /// <summary>
        /// + and - get precedence 1, and *, mod and div get 2; position moves past the operator.
        /// With whitespaceSensitive set, + or - after whitespace is refused, so "10 -5" stops after
        /// 10 while "10-5" subtracts.
        /// </summary>
        protected virtual bool ParseOperator(NumberReader buffer, ref int position, out ArithmeticOperator op, out int precedence, bool whitespaceSensitive)
        {
            bool spaced = whitespaceSensitive && char.IsWhiteSpace(buffer[position]);
            buffer.SkipWhitespace(ref position);
            switch (buffer[position])
            {
                case '+':
                    if (spaced)
                        break;
                    op = ArithmeticOperator.Add;
                    precedence = 1;
                    position++;
                    return true;
                case '-':
                    if (spaced)
                        break;
                    op = ArithmeticOperator.Subtract;
                    precedence = 1;
                    position++;
                    return true;
                case '*':
                    op = ArithmeticOperator.Multiply2;
                    precedence = 2;
                    position++;
                    return true;
                case 'm':
                    if (!buffer.StartsWith("od", position + 1))
                        break;
                    op = ArithmeticOperator.Modulo;
                    precedence = 2;
                    position += 3;
                    return true;
                case 'd':
                    if (!buffer.StartsWith("iv", position + 1))
                        break;
                    op = ArithmeticOperator.Divide;
                    precedence = 2;
                    position += 3;
                    return true;
            }

            // These out values exist only to satisfy the language. ParseExpression returns without
            // reading them.
            op = ArithmeticOperator.Subtract;
            precedence = 0;
            return false;
        }

        /// <summary>
        /// The base accepts no unit and leaves position unchanged.
        /// </summary>
        protected virtual Dalronia.Xml.Attributes.AttributeKind ParseNumberUnit(NumberReader buffer, ref int position)
        {
            return Dalronia.Xml.Attributes.AttributeKind.None;
        }

        /// <summary>
        /// The unit is read right after the digits, and the method returns null when no number
        /// parses.
        /// </summary>
        protected Dalronia.Xml.Attributes.NumberAttribute ParseNumber(NumberReader buffer, ref int position)
        {
            double value;
            if (buffer.TryParseDouble(ref position, out value))
                return new Dalronia.Xml.Attributes.NumberAttribute(value, ParseNumberUnit(buffer, ref position));
            else
                return null;
        }

        /// <summary>
        /// By default the whole raw buffer is stored as a string value under this definition;
        /// lineInfo and context are ignored.
        /// </summary>
        public virtual void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context)
        {
            node.Attributes[this] = new Dalronia.Xml.Attributes.StringAttribute(buffer.ToString());
        }

        public virtual void OnAttach(IXmlNode node)
        {
        }

        /// <summary>
        /// Each fixed-size overload maps every name to an IdentifierAttribute holding its code and
        /// name.
        /// </summary>
        public static Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> CreateValueTable(int code1, string name1)
        {
            return new Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue>(true, new Dalronia.Collections.NamedValue<Dalronia.Xml.Attributes.IAttributeValue>[] {
                new Dalronia.Collections.NamedValue<Dalronia.Xml.Attributes.IAttributeValue>(name1, new Dalronia.Xml.Attributes.IdentifierAttribute(code1, name1)) });
        }
        public static Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> CreateValueTable(int code1, string name1, int code2, string name2)
        {
            return new Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue>(true, new Dalronia.Collections.NamedValue<Dalronia.Xml.Attributes.IAttributeValue>[] {
                new Dalronia.Collections.NamedValue<Dalronia.Xml.Attributes.IAttributeValue>(name1, new Dalronia.Xml.Attributes.IdentifierAttribute(code1, name1)),
                new Dalronia.Collections.NamedValue<Dalronia.Xml.Attributes.IAttributeValue>(name2, new Dalronia.Xml.Attributes.IdentifierAttribute(code2, name2)) });
        }
        public static Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> CreateValueTable(int code1, string name1, int code2, string name2, int code3, string name3)
        {
            return new Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue>(true, new Dalronia.Collections.NamedValue<Dalronia.Xml.Attributes.IAttributeValue>[] {
                new Dalronia.Collections.NamedValue<Dalronia.Xml.Attributes.IAttributeValue>(name1, new Dalronia.Xml.Attributes.IdentifierAttribute(code1, name1)),
                new Dalronia.Collections.NamedValue<Dalronia.Xml.Attributes.IAttributeValue>(name2, new Dalronia.Xml.Attributes.IdentifierAttribute(code2, name2)),
                new Dalronia.Collections.NamedValue<Dalronia.Xml.Attributes.IAttributeValue>(name3, new Dalronia.Xml.Attributes.IdentifierAttribute(code3, name3)) });
        }
        public static Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> CreateValueTable(int code1, string name1, int code2, string name2, int code3, string name3, int code4, string name4)
        {
            return new Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue>(true, new Dalronia.Collections.NamedValue<Dalronia.Xml.Attributes.IAttributeValue>[] {
                new Dalronia.Collections.NamedValue<Dalronia.Xml.Attributes.IAttributeValue>(name1, new Dalronia.Xml.Attributes.IdentifierAttribute(code1, name1)),
                new Dalronia.Collections.NamedValue<Dalronia.Xml.Attributes.IAttributeValue>(name2, new Dalronia.Xml.Attributes.IdentifierAttribute(code2, name2)),
                new Dalronia.Collections.NamedValue<Dalronia.Xml.Attributes.IAttributeValue>(name3, new Dalronia.Xml.Attributes.IdentifierAttribute(code3, name3)),
                new Dalronia.Collections.NamedValue<Dalronia.Xml.Attributes.IAttributeValue>(name4, new Dalronia.Xml.Attributes.IdentifierAttribute(code4, name4)) });
        }
        /// <summary>
        /// values alternate value and name, so its length must be even. An int becomes an
        /// IdentifierAttribute; anything else is cast to IAttributeValue. For example, (1, "auto",
        /// v, "none") maps auto to IdentifierAttribute(1, "auto") and none to v.
        /// </summary>
        public static Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> CreateValueTable(params object[] values)
        {
            Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> table = new Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue>(values.Length / 2, true);
            for (int i = 0; i < values.Length; i += 2)
            {
                if (values[i] is int)
                    table.Add((string)values[i + 1], new Dalronia.Xml.Attributes.IdentifierAttribute((int)values[i], (string)values[i + 1]));
                else
                    table.Add((string)values[i + 1], (Dalronia.Xml.Attributes.IAttributeValue)values[i]);
            }
            return table;
        }
        /// <summary>
        /// Same pairing as CreateValueTable, but the table constructor receives false instead of
        /// true.
        /// </summary>
        public static Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> CreateLooseValueTable(params object[] values)
        {
            Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> table = new Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue>(values.Length / 2, false);
            for (int i = 0; i < values.Length; i += 2)
            {
                if (values[i] is int)
                    table.Add((string)values[i + 1], new Dalronia.Xml.Attributes.IdentifierAttribute((int)values[i], (string)values[i + 1]));
                else
                    table.Add((string)values[i + 1], (Dalronia.Xml.Attributes.IAttributeValue)values[i]);
            }
            return table;
        }

    }
}
