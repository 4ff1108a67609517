/*
 * Parses an attribute value that must be exactly one operand, a number or a variable name, and
 * stores it on the node. If nothing is read, or text remains after the operand, the value is
 * reported as unknown instead.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Publishing;

namespace Dalronia.Diagrams.Import.Attributes
{
    internal class OperandAttributeParser : AttributeValueParser
    {
        public OperandAttributeParser()
        { }

        internal OperandAttributeParser(Tag name, Tag alias)
            : base(name, alias)
        { }

        public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
        {
            int index = 0;
            LengthAttribute operand = WWSVariableAttribute.ReadFunctionComponent(value, ref index);
            if (operand != null && index == value.Length)
            {
                node.Attributes[this] = operand;
                return;
            }
            ReportUnknownValue(value, node, lineInfo, parseContext);
        }
    }
}
