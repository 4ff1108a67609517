/*
 * An element definition whose factory methods build the layout tree during parsing. Elements
 * become LayoutElement instances and character data becomes TextNode instances; each new node is
 * added to its parent's children list when a parent is given.
 */
using System.Xml;
using Dalronia.Xml.Layout;
using Dalronia.Xml.Layout.Boxes;

namespace Dalronia.Xml.Layout {
	internal class NodeFactory : ElementDefinition {
		private readonly ElementFactory factory;
		public NodeFactory(Tag ns, Tag localName, Dalronia.Collections.IntDictionary<AttributeDefinition> attributes, ElementFactory factory) : 
			base(ns, localName, attributes) {
			this.factory = factory;
		}
		public NodeFactory(Tag ns, Tag localName, Dalronia.Collections.IntDictionary<AttributeDefinition> attributes) : base(ns, localName, attributes) {
		}
		
		/// <summary>
		/// The new element is both returned and linked into the parent's children.
		/// </summary>
		public override IXmlNode CreateInstance(IXmlNode parent, IXmlLineInfo lineInfo, ParseContext info) {
			IXmlNode result = new LayoutElement(this, parent, info);
			if (parent != null) {
				parent.Children3.Add(result);
			}
			return result;
		}

		/// <summary>
		/// Text nodes are not returned, so with a null parent the new node is kept nowhere.
		/// </summary>
		public override void CreateNamedInstance(string text, bool isWhitespace, IXmlNode parent,
			IXmlLineInfo lineInfo, ParseContext info) {
			IXmlNode result = new TextNode(this, parent, info, text, isWhitespace);
			if (parent != null) {
				parent.Children3.Add(result);
			}	
		}
	}
}
