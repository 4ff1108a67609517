/*
 * A leaf of the layout tree that holds a run of character data. When measured, it appends its text
 * to the shaper with the style inherited from its ancestors and records the shaper nodes where the
 * run starts and ends.
 */
using System.Xml;
using System.Collections.Generic;
using Dalronia.Xml.Layout.Boxes;
using Dalronia.Text;

namespace Dalronia.Xml.Layout {
	internal class TextNode : LayoutElement {
		internal readonly string text;
		internal readonly bool isWhitespace;
		private TextSpan span;
		
        public TextNode(ElementDefinition name, IXmlNode parent, ParseContext info, string text, bool isWhitespace) : 
			base(name, parent, info) {
			this.text = text;
			this.isWhitespace = isWhitespace;
		}

		internal static TextNode Create(ElementDefinition name, IXmlNode parent, ParseContext info,
			string text, bool isWhitespace) 
			{
			return new TextNode(name, parent, info, text, isWhitespace);
		}
		
		/// <summary>
		/// Writes only the raw text, with no element wrapper.
		/// </summary>
		public override void WriteTo(XmlWriter xml, IDictionary<string, string> prefixes) {
			xml.WriteString(text);
		}

        public TextSpan Span {
			get {
				return span;
			}
		}

		public override void Measure(TextShaper shaper) {
			span = new TextSpan();
			// The shaper's LastNode before and after appending is stored in the span and
			// registered under this node's Ordinal, first as a watcher and then as a cursor.
			shaper.Layout.Watchers.Add(Ordinal, span.Start = shaper.LastNode);
			// Only space characters are trimmed, so " x + 1 " becomes "x + 1", while tabs and
			// newlines stay.
			shaper.AppendText(text.Trim(' '), Style);
			shaper.Layout.Cursors.Add(Ordinal, span.End = shaper.LastNode);
		}

		#region Object Overrides
		public override string ToString() {
			return isWhitespace ? "#wsp" : text;
		}
		#endregion

		public string Content {
			get {
				return text;
			}
		}

		public bool IsWhitespaceNode {
			get {
				return isWhitespace;
			}
		}
	}
}
