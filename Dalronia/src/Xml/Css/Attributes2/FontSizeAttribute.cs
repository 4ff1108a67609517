using System.Xml;

namespace Dalronia.Xml.Css.Attributes2
{
    /// <summary>
    /// The font-size property as the FO, CSS and SVG property tables name it: a length or "inherit",
    /// read as the length parser of the same name reads it, and, like the other font properties
    /// here, flagging its node for the text style reader.
    /// </summary>
    internal class FontSizeAttribute : Dalronia.Xml.Css.Attributes.FontSizeAttribute
    {
        internal FontSizeAttribute(Tag tag, Tag parentTag)
            : base(tag, parentTag)
        {
        }

        public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (TryParseLength(text, node) || TryParseInherit(text, node))
                OnAttach(node);
            else
                ReportUnknownValue(text, node, lineInfo, context);
        }

        public override void OnAttach(IXmlNode node)
        {
            // Sets flag bit 4 on the node, so the text style reads the node's font attributes.
            node.Depth |= 4;
        }
    }
}
