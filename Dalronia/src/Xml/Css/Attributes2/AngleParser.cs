/*
 * Parses angle values: a number with a unit or the inherit keyword, or else the value is reported
 * as unknown. ParseNumberUnit supplies the unit recognition that the shared length parsing uses
 * after the number.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Css.Attributes2
{
    internal class AngleParser : CssValueParser
    {
        public const int Default = 0;
        public AngleParser(Tag name, Tag group) : base(name, group)
        {
        }

        
        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseLength(text, node) && !TryParseInherit(text, node))
            {
                ReportUnknownValue(text, node, lineInfo, context);
            }
        }

        /// <summary>
        /// Matches the unit letters at pos by hand and advances pos past them only on a match.
        /// Example: at "deg" pos moves by 3 and Degree is returned; for an unknown unit pos stays
        /// put and None is returned. "fd" maps to AttributeKind.F.
        /// </summary>
        protected override AttributeKind ParseNumberUnit(NumberReader text, ref int pos)
        {
            switch (text[pos])
            {
                case 'd':
                    if (text[pos + 1] == 'e' && text[pos + 2] == 'g')
                    {
                        pos += 3;
                        return AttributeKind.Degree;
                    }

                    break;
                case 'g':
                    if (text[pos + 1] == 'r' && text[pos + 2] == 'a' && text[pos + 3] == 'd')
                    {
                        pos += 4;
                        return AttributeKind.Gradian;
                    }

                    break;
                case 'r':
                    if (text[pos + 1] == 'a' && text[pos + 2] == 'd')
                    {
                        pos += 3;
                        return AttributeKind.Radian;
                    }

                    break;
                case 'f':
                    if (text[pos + 1] == 'd')
                    {
                        pos += 2;
                        return AttributeKind.F;
                    }

                    break;
            }

            return AttributeKind.None;
        }
    }
}
