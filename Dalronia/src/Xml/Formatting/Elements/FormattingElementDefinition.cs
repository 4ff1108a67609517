/*
 * Builds FormattingElement nodes for elements and TextNode nodes for text, both under this
 * definition. Each new node is added to its parent's Children3 list when a parent is given.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;
using Dalronia.Xml.Css.Attributes;
using Dalronia.Xml.Formatting.Elements;
using Dalronia.Formatting.Writers;


namespace Dalronia.Xml.Formatting.Elements {
	internal class FormattingElementDefinition: ElementDefinition {

		public FormattingElementDefinition(Tag namespaceTag, Tag localNameTag, IntDictionary<AttributeDefinition> attributes): base(namespaceTag, localNameTag, attributes) {}

		public override IXmlNode CreateInstance(IXmlNode parent, IXmlLineInfo lineInfo, ParseContext context) {
			IXmlNode result = new FormattingElement(this, parent, context);
			// A node created with no parent is returned but not attached anywhere.
			if (parent != null)
				parent.Children3.Add(result);

			return result;
		}

		public override void CreateNamedInstance(string text, bool isWhitespace, IXmlNode parent, IXmlLineInfo lineInfo, ParseContext context) {
			// Text nodes also go through the FormattingElement constructor, so they too advance
			// the context's order counter.
			IXmlNode test = new TextNode(this, parent, context, text, isWhitespace);
			if (parent != null)
				parent.Children3.Add(test);
		}
	}
}
