/*
 * Turns an attribute's text into an ExpressionAttribute. ReadOperator matches the leading operator
 * name, and Parse then reads as many operands as that operator takes, using
 * WWSVariableAttribute.ReadFunctionComponent, and stores the result on the node under this parser.
 * If the leading operator is not recognised, the node's attribute is left unset and nothing is
 * reported. Text after the last expected operand is not inspected.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Publishing;

namespace Dalronia.Diagrams.Import.Attributes
{
    internal class ExpressionAttributeParser : AttributeValueParser
    {
        public ExpressionAttributeParser()
        { }

        internal ExpressionAttributeParser(Tag name, Tag alias)
            : base(name, alias)
        { }

        /// <summary>
        /// Matches the operator at value[index] character by character; on a match it moves index
        /// just past the operator and returns its ExpressionAttribute code, otherwise it leaves
        /// index unchanged and returns -1. No separator is needed after the operator, because the
        /// operand reader skips leading whitespace. Names that share a first letter are tried in
        /// turn, e.g. 'c' tries "cos" before "cat2", and 's' tries "sin", then "sat2", then "sqrt".
        /// </summary>
        private int ReadOperator(NumberReader value, ref int index)
        {
            char c = value[index];
            switch (c)
            {
                // Only the paired forms are operators; a lone '*' or '+' falls through to -1.
                case '*':
                    if (value[index + 1] == '/')
                    {
                        index += 2;
                        return ExpressionAttribute.Mult;
                    }
                    break;
                case '+':
                    if (value[index + 1] == '/')
                    {
                        index += 2;
                        return ExpressionAttribute.PlusDiv;
                    }
                    if (value[index + 1] == '-')
                    {
                        index += 2;
                        return ExpressionAttribute.Plus;
                    }
                    break;
                case '?':
                    if (value[index + 1] == ':')
                    {
                        index += 2;
                        return ExpressionAttribute.IfThenElse;
                    }
                    break;
                // "abs" and "at2" both start with 'a'; the second letter decides which is meant.
                case 'a':
                    if (value[index + 1] == 'b' && value[index + 2] == 's')
                    {
                        index += 3;
                        return ExpressionAttribute.Abs;
                    }
                    if (value[index + 1] == 't' && value[index + 2] == '2')
                    {
                        index += 3;
                        return ExpressionAttribute.Atan2;
                    }
                    break;
                case 'c':
                    if (value[index + 1] == 'o' && value[index + 2] == 's')
                    {
                        index += 3;
                        return ExpressionAttribute.Cos;
                    }
                    if (value[index + 1] == 'a' && value[index + 2] == 't' && value[index + 3] == '2')
                    {
                        index += 4;
                        return ExpressionAttribute.Cat2;
                    }
                    break;
                case 'm':
                    if (value[index + 1] == 'a' && value[index + 2] == 'x')
                    {
                        index += 3;
                        return ExpressionAttribute.Max;
                    }
                    if (value[index + 1] == 'i' && value[index + 2] == 'n')
                    {
                        index += 3;
                        return ExpressionAttribute.Min;
                    }
                    if (value[index + 1] == 'o' && value[index + 2] == 'd')
                    {
                        index += 3;
                        return ExpressionAttribute.Mod;
                    }
                    break;
                case 'p':
                    if (value[index + 1] == 'i' && value[index + 2] == 'n')
                    {
                        index += 3;
                        return ExpressionAttribute.Pin;
                    }
                    break;
                case 's':
                    if (value[index + 1] == 'i' && value[index + 2] == 'n')
                    {
                        index += 3;
                        return ExpressionAttribute.Sin;
                    }
                    if (value[index + 1] == 'a' && value[index + 2] == 't' && value[index + 3] == '2')
                    {
                        index += 4;
                        return ExpressionAttribute.Sat2;
                    }
                    if (value[index + 1] == 'q' && value[index + 2] == 'r' && value[index + 3] == 't')
                    {
                        index += 4;
                        return ExpressionAttribute.Sqrt;
                    }
                    break;
                case 't':
                    if (value[index + 1] == 'a' && value[index + 2] == 'n')
                    {
                        index += 3;
                        return ExpressionAttribute.Tan;
                    }
                    break;
                case 'v':
                    if (value[index + 1] == 'a' && value[index + 2] == 'l')
                    {
                        index += 3;
                        return ExpressionAttribute.Val;
                    }
                    break;
            }
            return -1;
        }

        public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
        {
            // The operator must sit at the very start of the text; a leading space makes
            // ReadOperator return -1.
            int index = 0;
            int type;
            if ((type = ReadOperator(value, ref index)) == -1)
                return;

            LengthAttribute function, x, y;
            switch (type)
            {
                // One operand: "val 5" keeps 5 as it is, while "abs" and "sqrt" apply their
                // function to it.
                case ExpressionAttribute.Val:
                case ExpressionAttribute.Abs:
                case ExpressionAttribute.Sqrt:
                    // An operand that cannot be read comes back as null and is stored as null.
                    function = WWSVariableAttribute.ReadFunctionComponent(value, ref index);
                    node.Attributes[this] = new ExpressionAttribute(function, null, null, type);
                    return;
                // Two operands: min and max compare f and x, at2 passes (x, f) to Atan2, and sin,
                // cos and tan use f as the scale and x as the angle.
                case ExpressionAttribute.Min:
                case ExpressionAttribute.Max:
                case ExpressionAttribute.Atan2:
                case ExpressionAttribute.Sin:
                case ExpressionAttribute.Cos:
                case ExpressionAttribute.Tan:
                    function = WWSVariableAttribute.ReadFunctionComponent(value, ref index);
                    x = WWSVariableAttribute.ReadFunctionComponent(value, ref index);
                    node.Attributes[this] = new ExpressionAttribute(function, x, null, type);
                    return;
                // Three operands, e.g. "?: a b c" picks b when a > 0 and c otherwise, and "pin lo
                // v hi" clamps v.
                case ExpressionAttribute.Plus:
                case ExpressionAttribute.Mult:
                case ExpressionAttribute.PlusDiv:
                case ExpressionAttribute.IfThenElse:
                case ExpressionAttribute.Mod:
                case ExpressionAttribute.Cat2:
                case ExpressionAttribute.Sat2:
                case ExpressionAttribute.Pin:
                    function = WWSVariableAttribute.ReadFunctionComponent(value, ref index);
                    x = WWSVariableAttribute.ReadFunctionComponent(value, ref index);
                    y = WWSVariableAttribute.ReadFunctionComponent(value, ref index);
                    node.Attributes[this] = new ExpressionAttribute(function, x, y, type);
                    return;
                // Every code ReadOperator can return has a case above, so this branch is not
                // taken.
                default:
                    return;
            }
        }
    }
}
