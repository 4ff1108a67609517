/*
 * Parser that accepts any value as raw text: Read goes straight to ReadPrimitive, and the base is
 * built as not required and with no node flags, so a successful parse adds no Depth bits.
 */
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css.Attributes2;

namespace Dalronia.Xml.Attributes.Primitives
{
    internal class PrimitiveParser : CssValueParser2
    {
        public PrimitiveParser(Tag name, Tag group) : base(name, group, false, 0)
        {
        }

        protected internal override bool Read(NumberReader text, ref int pos, ref int tokenLength, bool inList, IXmlNode node,
            out IAttributeValue value)
        {
            return ReadPrimitive(text, ref pos, ref tokenLength, inList, out value, node);
        }
    }
}
