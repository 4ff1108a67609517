/*
 * Parses transform text such as 'translate(10,20) rotate(45)' into a ListAttribute of Function
 * values. Parse calls ParseTransformList from position 0 and stores the list only when the whole
 * text was consumed. ParseTransformList repeatedly reads a name from a six-entry table, an opening
 * parenthesis, a number list from ReadNumberList and a closing parenthesis. ParseNumberUnit maps
 * unit suffixes to AttributeKind values, and Function pairs a name with its arguments and writes
 * itself back as name(arguments).
 */
using System;
using Dalronia.Collections;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css.Attributes2;

namespace Dalronia.Xml.Svg.Attributes {
    internal partial class TransformAttribute : PresentationAttribute {
        public const int Matrix = 1;
        public const int Translate = 2;
        public const int Scale = 3;
        public const int Rotate = 4;
        public const int SkewX = 5;
        public const int SkewY = 6;

        /// <summary>
        /// Static, so one table serves every instance; its values 1 through 6 match the constants.
        /// </summary>
        private static readonly StringSegmentTable<IAttributeValue> functionNames = AttributeDefinition.CreateValueTable(new object[] {
            1, "matrix",
            2, "translate",
            3, "scale",
            4, "rotate",
            5, "skewX",
            6, "skewY"
        });

        internal TransformAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag)
        { }

        public override void Parse(NumberReader text, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
            int position = 0;
            ListAttribute list = ParseTransformList(text, ref position, node);
            // A null result or any text left unread, such as an unknown function after valid ones,
            // rejects the whole value.
            if (list == null || position < text.Length) {
                ReportUnknownValue(text, node, lineInfo, context);
                return;
            }
            node.Attributes[this] = list;
        }

        /// <summary>
        /// Reads a unit suffix at position, advances past it and returns its kind; when nothing
        /// matches it returns None and leaves position unchanged. For example, at 'deg)' it checks
        /// d, e and g, moves position by 3 and returns Degree, while 'de)' returns None.
        /// </summary>
        protected override AttributeKind ParseNumberUnit(NumberReader buffer, ref int position) {
            char first = buffer[position];
            switch (first) {
            case 'p':
                char second = buffer[position + 1];
                switch (second) {
                case 't':
                    position = position + 2;
                    return AttributeKind.Percent;
                case 'x':
                    position = position + 2;
                    return AttributeKind.Pixel;
                case 'c':
                    position = position + 2;
                    return AttributeKind.Pica;
                default:
                    break;
                }
                break;
            case 'm':
                if (buffer[position + 1] != 'm') {
                    break;
                }
                position = position + 2;
                return AttributeKind.Millimeter;
            case 'c':
                if (buffer[position + 1] != 'm') {
                    break;
                }
                position = position + 2;
                return AttributeKind.Centimeter;
            case 'i':
                if (buffer[position + 1] != 'n') {
                    break;
                }
                position = position + 2;
                return AttributeKind.Inch;
            // The only one-character suffix, so position moves by 1 instead of 2.
            case '%':
                position = position + 1;
                return AttributeKind.Percent2;
            case 'e':
                switch (buffer[position + 1]) {
                case 'm':
                    position = position + 2;
                    return AttributeKind.Em;
                case 'x':
                    position = position + 2;
                    return AttributeKind.Ex;
                default:
                    break;
                }
                break;
            case 'd':
                if (buffer[position + 1] != 'e' || buffer[position + 2] != 'g') {
                    break;
                }
                position = position + 3;
                return AttributeKind.Degree;
            case 'g':
                if (buffer[position + 1] != 'r' || buffer[position + 2] != 'a' || buffer[position + 3] != 'd') {
                    break;
                }
                position = position + 4;
                return AttributeKind.Gradian;
            case 'r':
                if (buffer[position + 1] != 'a' || buffer[position + 2] != 'd') {
                    break;
                }
                position = position + 3;
                return AttributeKind.Radian;
            default:
                break;
            }
            return AttributeKind.None;
        }

        /// <summary>
        /// Each pass first skips an optional comma, then needs a known name, '(', a number list and
        /// ')'. Any miss ends the loop but keeps the functions already read, so 'scale(2) foo(1)'
        /// returns one function with position short of the end. The method returns null with
        /// position restored only when no function was read at all.
        /// </summary>
        public ListAttribute ParseTransformList(NumberReader text, ref int position, IXmlNode node) {
            ListAttribute list = new ListAttribute(10, text);
            int start = position;
            while (text.TrySkipOptional(',', ref position)) {
                IAttributeValue name = CssValueParser.ReadTableValue(text, ref position, node, functionNames);
                if (name == null || !text.TryExpectChar('(', ref position)) {
                    break;
                }
                ListAttribute arguments = ReadNumberList(text, ref position, node);
                // The character is read directly, so ReadNumberList must leave position on the
                // closing parenthesis; no whitespace is skipped before it here.
                if (arguments == null || text[position] != ')') {
                    break;
                }
                // Moves past ')' only after the check, so a failed pass leaves position at that
                // character.
                position = position + 1;
                list.Children.Add(new Function(name, arguments));
            }
            if (list.Children.Count > 0) {
                return list;
            }
            position = start;
            return null;
        }

        public partial class Function : IAttributeValue, System.IEquatable<IAttributeValue> {
            /// <summary>
            /// The name value taken from functionNames; its Type is returned as FunctionType.
            /// </summary>
            private readonly IAttributeValue type;
            private readonly ListAttribute arguments;

            public Function(IAttributeValue type, ListAttribute arguments) {
                this.type = type;
                this.arguments = arguments;
            }

            public int FunctionType {
                get { return type.Type; }
            }

            public ListAttribute Arguments {
                get {
                    return arguments;
                }
            }

            /// <summary>
            /// The explicit cast throws InvalidCastException for any child that is not a
            /// NumberAttribute.
            /// </summary>
            public NumberAttribute this[int index] {
                get {
                    return (NumberAttribute)arguments.Children[index];
                }
            }

            /// <summary>
            /// Returns -5, the same type code as PathDataAttribute.
            /// </summary>
            public int Type {
                get { return -5; }
            }

            /// <summary>Writes the function as name(arguments), as SVG writes a transform.</summary>
            public void ToString(TextBuilder builder) {
                // The name is written by the table value and the arguments by the list's own
                // ToString, so the separators between numbers come from ListAttribute.
                type.ToString(builder);
                builder.Append('(');
                arguments.ToString(builder);
                builder.Append(')');
            }

            public bool Equals(IAttributeValue other) {
                Function function = other as Function;
                // Equal only when both the name and the argument list compare equal; a null
                // argument or a value that is not a Function is unequal.
                return function != null && function.type.Equals(type) && function.arguments.Equals(arguments);
            }
        }
    }
}
