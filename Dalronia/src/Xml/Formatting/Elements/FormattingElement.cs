/*
 * Represents a parsed formatting element. Each instance records its creation order from the parse
 * context and keeps the attributes and child nodes held by XmlElementNode. WriteTo serializes the
 * element back through an XmlWriter, resolving namespace prefixes from a map the caller supplies,
 * and writes all attributes before recursing into the children. An indexer finds the one child
 * with a given element definition.
 */
#pragma warning disable 66219

using System.Xml;
using System;
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css.Attributes;
using Dalronia.Formatting.Writers;

namespace Dalronia.Xml.Formatting.Elements {
	internal class FormattingElement: XmlElementNode {
		internal readonly int OrderIndex;

		ElementFlags flags;

		internal List<FormattingElement> ChildElements;

		public FormattingElement(ElementDefinition name, IXmlNode parent, ParseContext context): base(name, parent, context) {
			// Post-increment: the element receives the counter's current value and the context
			// moves on. With the counter at 0, the first element gets 0 and the next one 1.
			this.OrderIndex= context.nestingLevel++;
		}

		public override void WriteTo(XmlWriter xml, IDictionary<string, string> prefixes) {
			// The prefix is null for an element with no namespace. A namespace missing from the
			// map falls back to "fo".
			string prefix;
			if (name.Namespace == null)
				prefix= null;
			else if (!prefixes.TryGetValue(name.Namespace.Name, out prefix))
				prefix= "fo";
			
			xml.WriteStartElement(prefix, name.LocalName.Name, name.Namespace==null ? null : name.Namespace.Name);
			
			TextBuilder vw;
			// Attributes must be written right after the start element and before any child
			// content. A fresh TextBuilder renders each value.
			foreach (KeyValuePair<AttributeDefinition, IAttributeValue> item in attributeList) {
				vw = new TextBuilder();
				item.Value.ToString(vw);
				// Namespaced attributes with a positive code are written only when their namespace
				// has a prefix in the map; otherwise they are left out. All other attributes are
				// written without a namespace.
				if (item.Key.Namespace != null && item.Key.Namespace.Code>0) {
					if (prefixes.TryGetValue(item.Key.Namespace.Name, out prefix))
						xml.WriteAttributeString(prefix, item.Key.LocalName.Name, item.Key.Namespace.Name, vw.ToString());
				}
				else
					xml.WriteAttributeString(item.Key.LocalName.Name, vw.ToString());
			}
			
			// Children write themselves recursively; text children emit only their text.
			foreach (IXmlNode node in childNodes)
				node.WriteTo(xml, prefixes);
			
			xml.WriteEndElement();
		}

		public FormattingElement this[ElementDefinition definition] {
			get{
				FormattingElement found = null;
				// The scan does not stop at the first match, so a second match can still be
				// detected.
				foreach (FormattingElement node in childNodes) {
					if (node.name == definition) {
						if (found == null) {
							found = node;
						} else {
							throw new XmlException(String.Format("Child {0} is duplicated", definition));
						}
					}
				}
				if (found != null) {
					return found;
				}
				// Both zero matches and more than one match throw XmlException, so a caller gets a
				// child only when exactly one exists.
				throw new XmlException(String.Format("Child {0} is not found", definition));
			}
		}

		public int LocalNameLength {
			get {
				return Name.LocalName.Code;
			}
		}

		public override string ToString() {
			// Always uses the "fo" prefix, whatever prefix WriteTo would pick.
			return String.Format("fo:{0}", name.LocalName);
		}

		internal bool IsContainer {
			get { return attributeList != null && (orderIndex & 0x0008) != 0; }
		}

		public ElementFlags Flags {
			get { return flags; }
			set { flags = value; }
		}
	}
}
