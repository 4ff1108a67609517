/*
 * Reads up to six comma-separated numbers into a six-entry ListAttribute. A number followed by 'f'
 * is divided by 65536. An empty slot, or a slot missing at the end, gets 1 at positions 0 and 3
 * and 0 elsewhere. The list is stored on the node under this parser unless text is left over.
 */
using System;

using Dalronia.Publishing;

namespace Dalronia.Documents.Formatting.Attributes
{
    internal class MatrixParser : AttributeValueParser
    {
        public MatrixParser()
        {
        }

        internal MatrixParser(Tag nameTag, Tag namespaceTag)
            : base(nameTag, namespaceTag)
        {
        }

        public override void Parse(NumberReader value, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
        {
            Dalronia.Xml.Attributes.ListAttribute matrix = new Dalronia.Xml.Attributes.ListAttribute(6);
            int count = 0,
                position = 0;
            double number;

            // Positions below index into the trimmed copy, while the report still receives the
            // original value.
            NumberReader trimmed = value.Trim();

            // count is reread from the list after each slot, so the loop ends after six entries
            // even when more text remains; the whitespace check then rejects that extra text. For
            // example, "65536f,,,,,131072f" reads 1, 0, 0, 1, 0, 2.
            while (count < 6)
            {
                if (trimmed.TryParseDouble(ref position, out number))
                {
                    if (trimmed[position] == 'f')
                    {
                        position++;
                        matrix.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(number / 65536));
                    }
                    else
                    {
                        matrix.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(number));
                    }
                }
                else if (trimmed[position] == ',')
                {
                    if (count == 0 || count == 3)
                    {
                        matrix.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(1));
                    }
                    else
                    {
                        matrix.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(0));
                    }
                }
                else
                {
                    break;
                }
                trimmed.TrySkipOptional(',', ref position);
                count = matrix.Children.Count;
            }

            if (trimmed.SkipWhitespace(ref position))
            {
                ReportUnknownValue(value, node, lineInfo, context);
                return;
            }

            // These defaults match the ones used for empty slots inside the loop, so both places
            // need to change together.
            for (int index = matrix.Children.Count; index < 6; ++index)
            {
                switch (index)
                {
                    case 0:
                    case 3:
                        matrix.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(1));
                        break;

                    default:
                        matrix.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(0));
                        break;
                }
            }

            node.Attributes[this] = matrix;
        }
    }
}
