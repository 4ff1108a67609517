/*
 * Holds text or whitespace content as a leaf node. It inherits FormattingElement and so takes an
 * order index, but WriteTo emits only its text. The Name2 and IsEnabled properties expose the text
 * and the whitespace flag.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Dalronia.Formatting.Writers;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css.Attributes;

namespace Dalronia.Xml.Formatting.Elements {
	internal class TextNode: FormattingElement, INamedValue {
		internal readonly string TextContent;
		internal readonly bool Whitespace;

		public TextNode(ElementDefinition name, IXmlNode parent, ParseContext context, string text, bool whitespace): base(name, parent, context) {
			this.TextContent = text;
			this.Whitespace = whitespace;
		}

		public override void WriteTo(XmlWriter xml, IDictionary<string, string> prefixes) {
			// No start element or attributes are written, only the text, which
			// XmlWriter.WriteString escapes.
			xml.WriteString(TextContent);
		}

		public override string ToString() {
			if (!Whitespace)
				return String.Format("#Text: {0}", TextContent);
			
			// Whitespace nodes show as "#wsp" rather than their characters.
			return "#wsp";
		}

		public string Name2 {
			get { return TextContent; }
		}

		public bool IsEnabled {
			get { return Whitespace; }
		}
	}
}
