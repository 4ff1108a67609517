/*
 * Defines an element kind that builds its nodes directly rather than through a factory delegate.
 * CreateInstance makes an element node and CreateNamedInstance makes a text node carrying the
 * given text. Either node is appended to the parent's Children3 when a parent is given.
 */
using System;

namespace Dalronia.Publisher.Input.Elements
{
    internal class InputElement : Dalronia.Xml.ElementDefinition
    {
        /// <summary>
        /// Passes null, so no attribute table exists until one is added.
        /// </summary>
        public InputElement(Tag namespaceTag, Tag localNameTag)
            : base(namespaceTag, localNameTag, null)
        {
        }

        public override Dalronia.Xml.IXmlNode CreateInstance(Dalronia.Xml.IXmlNode parent, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
        {
            Dalronia.Xml.IXmlNode node = new Dalronia.Xml.XmlElementNode(this, parent, context);
            if (parent != null)
                parent.Children3.Add(node);
            return node;
        }

        public override void CreateNamedInstance(String text, bool rawText, Dalronia.Xml.IXmlNode parent, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
        {
            Dalronia.Xml.IXmlNode node = new Dalronia.Xml.XmlTextNode(this, parent, context, text, rawText);
            if (parent != null)
                parent.Children3.Add(node);
        }

    }
}
