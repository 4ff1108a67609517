/*
 * Element definition that creates parse-tree nodes: an ElementNode for an element and a TextNode
 * for character data. Each node is appended to its parent's children as it is made.
 */
namespace Dalronia.Xml.Html
{
    using Dalronia.Collections;
    using Dalronia.Xml.Forms.Elements;
    using System.Xml;

    internal class ElementFactory : ElementDefinition
    {
        public ElementFactory(Tag name, Tag parentName, IntDictionary<AttributeDefinition> attributeCollection)
            : base(name, parentName, attributeCollection)
        {
        }

        public override IXmlNode CreateInstance(IXmlNode parent, IXmlLineInfo lineInfo, ParseContext context)
        {
            IXmlNode element = new ElementNode(this, parent, context);
            // With a null parent the element is returned detached, as a root.
            if (parent != null) parent.Children3.Add(element);
            return element;
        }

        public override void CreateNamedInstance(string value, bool isWS, IXmlNode parent, IXmlLineInfo lineInfo, ParseContext context)
        {
            // Nothing is returned, so the text node is reachable only through its parent; with a
            // null parent it is not kept anywhere.
            IXmlNode element = new TextNode(this, parent, context, value, isWS);
            if (parent != null) parent.Children3.Add(element);
        }
    }
}
