/*
 * Keeps the raw attribute text as a StringAttribute on the node and also turns it into a formula
 * added to the guides of the nearest enclosing shape. The formula name at the start of the text is
 * looked up to get a code, and that code decides how many lengths follow it.
 */
using Dalronia.Publishing;
using Dalronia.Layout.TextPaths;

namespace Dalronia.Documents.Formatting.Attributes
{
    internal class PathCommandParser : AttributeValueParser
    {
        public PathCommandParser()
        {
        }

        internal PathCommandParser(Tag nameTag, Tag namespaceTag)
            : base(nameTag, namespaceTag)
        {
        }

        public override void Parse(NumberReader value, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
        {
            // The raw string is stored first, so it stays on the node even when Add recognises no
            // formula.
            node.Attributes[this] = new Dalronia.Xml.Attributes.StringAttribute(value.ToString());
            Add(value, ShapeElement.FindNearest(node));
        }

        public void Add(NumberReader formula, ShapeElement shape)
        {
            int runIndex = 0;

            int commandLength;
            int type;

            // The leading identifier characters form the name; a lookup code of 0 means no
            // formula, and nothing is added.
            if ((type = FormulaAttribute.Names.LookupTag(formula.ToString(runIndex, (commandLength = formula.CountIdentifierChars(runIndex)))).Code) == 0)
            {
                return;
            }
            runIndex += commandLength;

            Dalronia.Xml.Attributes.LengthAttribute x, x2, x3;

            // Operands are read in order with ParseLength, which advances runIndex past each one,
            // and unused operand slots are passed as null. For code 5, two lengths are read and
            // FormulaAttribute(x, x2, null, 5) is added; a nonzero code in none of the groups adds
            // nothing.
            switch (type)
            {
                case 2:
                case 6:
                case 16:
                    x = ShapeLengthAttribute.ParseLength(formula, ref runIndex);
                    shape.Guides.Children.Add(new FormulaAttribute(x, null, null, type));
                    break;

                case 5:
                case 7:
                case 8:
                case 11:
                case 12:
                case 13:
                case 19:
                    x = ShapeLengthAttribute.ParseLength(formula, ref runIndex);
                    x2 = ShapeLengthAttribute.ParseLength(formula, ref runIndex);
                    shape.Guides.Children.Add(new FormulaAttribute(x, x2, null, type));
                    break;

                case 3:
                case 4:
                case 9:
                case 10:
                case 14:
                case 15:
                case 17:
                case 18:
                    x = ShapeLengthAttribute.ParseLength(formula, ref runIndex);
                    x2 = ShapeLengthAttribute.ParseLength(formula, ref runIndex);
                    x3 = ShapeLengthAttribute.ParseLength(formula, ref runIndex);
                    shape.Guides.Children.Add(new FormulaAttribute(x, x2, x3, type));
                    break;
            }
        }
    }
}
