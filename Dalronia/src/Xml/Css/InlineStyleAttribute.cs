using System.Xml;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Css
{
    /// <summary>
    /// The style attribute of HTML, SVG and MathML elements. Its text is kept with the line and
    /// column it came from; CssCascade parses it into declarations (CssParser.ParseInlineStyle)
    /// when it styles the element.
    /// </summary>
    internal class InlineStyleAttribute : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public InlineStyleAttribute()
        {
        }

        public InlineStyleAttribute(Tag tag, Tag altTag) : base(tag, altTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            node.Attributes[this] = lineInfo != null
                ? new PositionedAttribute(text.ToString(), lineInfo.LineNumber, lineInfo.LinePosition)
                : new PositionedAttribute(text.ToString(), 0, 0);
        }
    }
}
