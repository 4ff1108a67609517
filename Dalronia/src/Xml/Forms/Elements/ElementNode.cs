/*
 * Represents one element in the parsed markup tree, holding its definition, attributes, children,
 * parent link, parse context and source position. WriteTo serializes the node and its subtree
 * recursively to an XmlWriter, mapping namespaces to prefixes through a caller-supplied table. As
 * a render sink, AddChildNodes runs after selector matching: it builds generated before/after
 * children from style entries and, for list items, writes a marker label and position into the
 * attributes. CSS-style counters live in a per-element dictionary. Each lookup, reset or increment
 * searches from an element up through its ElementNode ancestors, so counters set on a parent are
 * shared by its descendants. The flags field is a bit set that also serves as the IXmlNode depth.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalronia.Collections;
using Dalronia.Publisher.Logs;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Collections;
using Dalronia.Xml.Css;
using Dalronia.Xml.Css.Attributes2;
using Dalronia.Xml.Html;
using Dalronia.IO;
using System.Xml;

using Number = Dalronia.Publisher.Number;

namespace Dalronia.Xml.Forms.Elements {
	internal class ElementNode : IXmlNode, Dalronia.Xml.Css.IRenderSink {
	
		private readonly ElementDefinition name;
		/// <summary>
		/// A bit set tested against 4096, 8192, 16384, 32768 and 65536. For generated elements it
		/// starts as the selector entry's priority. The same field backs IXmlNode.Depth, so
		/// FindQuotes reads these bits through Depth.
		/// </summary>
		private int flags;
		private readonly AttributeCollection2 attributes;
		private readonly IList<IXmlNode> children;
		private IXmlNode parent;

		private readonly ParseContext context;
		/// <summary>
		/// Both are -1 when the parse context has no line information.
		/// </summary>
		private readonly int lineNumber, linePosition;

		/* Counter values, including list item numbers */
		private Dictionary<string, int> counters;
		 
		/// <summary>
		/// Only records the parent link; the new node is not added to the parent's Children, which
		/// callers such as AddChildNodes do themselves.
		/// </summary>
		internal ElementNode(ElementDefinition name, IXmlNode parent, ParseContext context) {
			this.name = name;
			this.parent = parent;
			this.context = context;
			attributes = new AttributeCollection2(this);
			children = new List<IXmlNode>();

			if (context.HasLineInfo()) {
				lineNumber = context.LineNumber;
				linePosition = context.LinePosition;
			} else {
				lineNumber = linePosition = -1;
			}
		}

		#region IXmlNode Members

		public string BaseURI {
			get {
				return Info.Source.Location;
			}
		}

		public ElementDefinition Name {
			get {
				return name;
			}
		}

		public int Flags {
			get {
				return flags;
			}
			set {
				flags = value;
			}
		}

		/// <summary>
		/// Depth is not separate state: reading or writing it reads or writes flags.
		/// </summary>
		int IXmlNode.Depth {
			get {
				return flags;
			}
			set {
				flags = value;
			}
		}
		
		public AttributeCollection2 Attributes {
			get {
				return attributes;
			}
		}

		public IList<IXmlNode> Children {
			get {
				return children;
			}
		}

		/// <summary>
		/// Children3 and Owner are aliases for children and parent under other interface names.
		/// </summary>
		IList<IXmlNode> IXmlNode.Children3 {
			get {
				return children;
			}
		}

		public IXmlNode Parent {
			get {
				return parent;
			}
			set {
				parent = value;
			}
		}

		public IXmlNode ParentNode {
			get {
				return parent;
			}
		}

		IXmlNode IXmlNode.Owner {
			get {
				return parent;
			}
		}

		public ParseContext Info {
			get {
				return context;
			}
		}

		public int LineNumber {
			get {
				return lineNumber;
			}
		}

		public int LinePosition {
			get {
				return linePosition;
			}
		}

		#endregion

		/// <summary>
		/// An element whose namespace has no entry in the prefix table is written with an empty
		/// prefix, but keeps its namespace URI if it has one.
		/// </summary>
		public virtual void WriteTo(XmlWriter xml, IDictionary<string, string> namespaces) {
			string prefix;
			if (name.Namespace == null || !namespaces.TryGetValue(name.Namespace.Name, out prefix)) {
				prefix = "";
			}
			xml.WriteStartElement(prefix, name.LocalName.Name, name.Namespace == null ? null : name.Namespace.Name);

			// Each attribute value is rendered to text through its own builder before it is
			// written.
			foreach (var attr in attributes) {
				var w = new TextBuilder();
				attr.Value.ToString(w);
				// A namespaced attribute with a positive namespace code is written only if its
				// namespace has a prefix. Otherwise it is left out of the output entirely.
				if (attr.Key.Namespace != null && attr.Key.Namespace.Code > 0) {
					if (namespaces.TryGetValue(attr.Key.Namespace.Name, out prefix)) {
						xml.WriteAttributeString(prefix, attr.Key.LocalName.Name, attr.Key.Namespace.Name, w.ToString());
					}
				} else {
					xml.WriteAttributeString(attr.Key.LocalName.Name, w.ToString());
				}
			}

			// Children are written inside the start and end tags, so the whole subtree is emitted
			// depth-first.
			foreach (var elem in children) {
				elem.WriteTo(xml, namespaces);
			}

			xml.WriteEndElement();
		}

        public APLogWarningType UnknownAttribute
		{
			get
			{ 
				return APLogWarningType.Unknown; 
			}
		}

		public override string ToString() {
			return name.LocalName.Name;
		}

		#region IRenderSink Members
		
		/// <summary>
		/// After entries are appended and before entries are inserted at index 0. With before
		/// entries B1 then B2, the children start B2, B1, because each insert pushes the earlier
		/// one back.
		/// </summary>
		public void AddChildNodes(List<SelectorEntry> entries, TagTable tagTable) {
			foreach (var entry in entries) {
				switch (entry.Selector.Targets) {
					case MatchFlags.After:
						var after = CreatePseudoElement(entry, tagTable);
						if (after != null) {
							children.Add(after);
						}
						break;
					case MatchFlags.Before:
						var before = CreatePseudoElement(entry, tagTable);
						if (before != null) {
							children.Insert(0, before);
						}
						break;
				}
			}

			// The item number is held on the parent under "#item". The first item takes 1 and
			// leaves the counter at 2, so the next sibling takes 2. The cast requires the parent
			// to be an ElementNode.
			if ((flags & 65536) != 0 && attributes.Get(1552).Type == 3) {
				ElementNode parentElement = (ElementNode)parent;
				if (parentElement.counters == null) {
					parentElement.counters = new Dictionary<string, int>();
				}
				int number;
				if (parentElement.counters.ContainsKey("#item")) {
					number = parentElement.counters["#item"];
				} else {
					parentElement.counters["#item"] = number = 1;
				}
				parentElement.counters["#item"]++;
				IXmlNode node = parent;
				IAttributeValue listStyleType = null, listStyle = null;
				// The search starts at the parent. Attribute 3125 is checked before 3120 on each
				// node, so on the same node 3125 wins, and the nearest ancestor with either set
				// ends the walk.
				while (node != null) {
					listStyleType = node.Attributes.Get(3125);
					if (listStyleType != null && listStyleType.Type != 0 /* default */) break;
					listStyle = node.Attributes.Get(3120);
					if (listStyle != null && listStyle.Type != 0 /* default */) break;
					node = node.Parent;
				}
				ValueKind kind;
				if (listStyleType != null && listStyleType.Type != 0 /* default */) {
					kind = (ValueKind)listStyleType.Type;
				} else if (listStyle != null && listStyle.Type != 0 /* default */ && ((ListAttribute)listStyle).Children[0] != null) {
					kind = (ValueKind)((ListAttribute)listStyle).Children[0].Type;
				} else {
					kind = ValueKind.Disc;
				}
				// A kind of None means no label and no position attributes are written at all.
				if (kind != ValueKind.None) {
					Number.NumberStyle style = CreateNumberStyle(kind);
					StringBuilder label = new StringBuilder();
					try {
						// The style is given the number minus one. If it throws
						// InvalidOperationException, plain decimal digits are used instead.
						label.Append(style.GetString(number - 1));
					} catch (InvalidOperationException) {
						label.Append(number.ToString());
					}
					// Disc, square and circle labels are followed by two spaces. Every other kind
					// gets ".  ", so item 3 in a numbered style ends with ".  ".
					switch (kind) {
						case ValueKind.Disc:
						case ValueKind.Square:
						case ValueKind.Circle:
							label.Append("  ");
							break;
						default:
							label.Append(".  ");
							break;
					}

					IAttributeValue position = null;
					// Unlike the style search, the position search starts at this element itself
					// before climbing to its ancestors.
					IXmlNode current = this;
					while (current != null) {
						position = current.Attributes.Get(3124);
						if (position != null && position.Type != 0 /* default */) break;
						current = current.Parent;
					}
					
					var schema = (HtmlDtdSchema)context.Extensions[NodeKind.HtmlSchema];
					Attributes[schema.ListItemLabelAttribute] = new StringAttribute(label.ToString());
					// A missing position, a default position or type 1 all resolve to "outside".
					// Any other type becomes "inside".
					if (position == null || position.Type == 0 /* default */ || position.Type == 1 /* outside */) {
						Attributes[schema.ListStylePositionAttribute] = new IdentifierAttribute(1, "outside");
					} else {
						Attributes[schema.ListStylePositionAttribute] = new IdentifierAttribute(2, "inside");
					}
				}
			}
		}

		/// <summary>
		/// Builds one generated element with this node as parent. It returns null when the entry
		/// has no usable content or produces no children, and AddChildNodes then skips it.
		/// </summary>
		IXmlNode CreatePseudoElement(SelectorEntry entry, TagTable tagTable) {
			var schema = (HtmlDtdSchema)context.Extensions[NodeKind.HtmlSchema];
			ElementNode generated = new ElementNode(schema.GeneratedElement, this, context) { Flags = entry.Priority };
			// Bit 4096 is always cleared on the generated element, whatever the entry priority
			// carried.
			generated.Flags &= ~4096;
			if (entry.AfterSet != null) {
				foreach (var attr in entry.AfterSet) {
					generated.Attributes[attr.Key] = attr.Value;
				}
			}
			// The before set is applied after the after set, so where both assign the same key the
			// before set's value wins.
			if (entry.BeforeSet != null) {
				foreach (var attr in entry.BeforeSet) {
					generated.Attributes[attr.Key] = attr.Value;
				}
			}
			// Counters are applied only when the priority carried bit 8192. Resets and increments
			// then take effect before any counter is formatted below.
			if ((generated.Flags & 8192) != 0) {
				ApplyCounters(generated);
			}
			ListAttribute content = generated.Attributes.Get(1082) as ListAttribute;
			if (content == null || content.Children.Count == 0) {
				return null;
			}
			StringBuilder text = new StringBuilder();
			foreach (var value in content.Children) {
				// Content items are handled in order. Types 1 and 2 abandon the whole generated
				// element, and types not listed add nothing.
				switch (value.Type) {
					case 1:
					case 2:
						return null;
					case 7: // counter()
						text.Append(FormatCounter((CounterValue)value, generated));
						break;
					case 8: // counters()
						text.Append(FormatCounters((CounterAttribute)value, generated));
						break;
					case 3: // open-quote
						bool nested;
						ListAttribute quotes = FindQuotes(generated, out nested);
						// Open-quote searches before marking this element, so the quote is chosen
						// from the nesting state of the ancestors. Marking afterwards makes later
						// quotes inside this element count as nested.
						Flags |= 32768;
						if (quotes != null) {
							// With a four-entry quotes list such as outer open, outer close, inner
							// open, inner close, a nested quote uses entry 2 and an outer one uses
							// entry 0. Without a quotes list, a plain double quote is used.
							if (nested && quotes.Children.Count == 4) {
								text.Append(quotes.Children[2]);
							} else {
								text.Append(quotes.Children[0]);
							}
						} else {
							text.Append('"');
						}
						break;
					case 4: // close-quote
						// Clearing the mark before searching lets the close quote find the same
						// nesting level as its matching open quote. The mark is set again
						// afterwards.
						Flags &= ~32768;
						quotes = FindQuotes(generated, out nested);
						Flags |= 32768;
						if (quotes != null) {
							if (nested && quotes.Children.Count == 4) {
								text.Append(quotes.Children[3]);
							} else {
								text.Append(quotes.Children[1]);
							}
						} else {
							text.Append('"');
						}
						break;
					case -7:
						// Pending text is flushed into a text child first, so the text and the
						// image keep their order.
						if (text.Length > 0) {
							schema.PcDataElement.CreateNamedInstance(text.ToString(), false, generated, null, context);
							text.Remove(0, text.Length);
						}
						var image = new ElementNode(schema.ImgElement, generated, context);
						image.Attributes[schema.src] = value;
						generated.Name.CreateInstance(image, null, context);
						break;
					case 10: // attr()
						var tag = tagTable.LookupTag(((AttrValue)value).Tag);
						// attr() reads the attribute from this element, not from the generated
						// one. A missing attribute contributes nothing and does not end the
						// content.
						var attrValue = Attributes.Get(tag, (Tag)null);
						if (attrValue == null) {
							continue;
						}
						text.Append(attrValue.ToString());
						break;
					case -2: // string
						text.Append(((StringAttribute)value).Value);
						break;
					default:
						break;
				}
			}
			if (text.Length > 0) {
				schema.PcDataElement.CreateNamedInstance(text.ToString(), false, generated, null, context);
			}

			// Content that produced no child nodes yields null, just as empty content does.
			return generated.Children.Count > 0 ? generated : null;
		}

		/// <summary>
		/// Walks from the node up to the root. The first node with depth bit 16384 supplies the
		/// quotes list, and any node with bit 32768 marks the result as nested. The walk stops once
		/// both are known, and the result is null if no node carries bit 16384.
		/// </summary>
		private static ListAttribute FindQuotes(IXmlNode node, out bool nested) {
			ListAttribute quotes = null;
			nested = false;
			while (node != null) {
				if (quotes == null && (node.Depth & 16384) != 0) {
					quotes = node.Attributes.Get(4252) as ListAttribute;
					if (nested) {
						break;
					}
				} 
				if (!nested && (node.Depth & 32768) != 0) {
					nested = true;
					if (quotes != null) {
						break;
					}
				}
				node = node.Parent;
			}
			return quotes;
		}

		/// <summary>
		/// Uses the value from the nearest element, from this one upward, that holds the counter.
		/// If none does, the counter is created at 0 on the element itself and that 0 is formatted.
		/// </summary>
		private static string FormatCounter(CounterValue counter, ElementNode element) {
			if (element != null && counter.ListStyle != ValueKind.None) {
				int number = 0;
				bool found = false;
				ElementNode current = element;
				while (current != null && !found) {
					if (current.counters != null && current.counters.ContainsKey(counter.Identifier)) {
						number = current.counters[counter.Identifier];
						found = true;
					} else {
						current = current.parent as ElementNode;
					}
				}
				if (!found) {
					if (element.counters == null) {
						element.counters = new Dictionary<string, int>();
					}
					element.counters[counter.Identifier] = 0;
					number = 0;
				}
				var style = CreateNumberStyle(counter.ListStyle);
				try {
					return style.GetString(number - 1);
				} catch (InvalidOperationException) {
					return number.ToString();
				}
			} else {
				return string.Empty;
			}
		}

		/// <summary>
		/// Walking upward pushes the innermost value first, so popping yields the outermost first.
		/// With an outer value 2, an inner value 3 and separator ".", the two formatted numbers
		/// appear as 2 then 3 joined by ".".
		/// </summary>
		private static string FormatCounters(CounterAttribute counter, ElementNode element) {
			if (element != null && counter.Style != ValueKind.None) {
				Stack<int> values = new Stack<int>();
				ElementNode current = element;
				while (current != null) {
					if (current.counters != null && current.counters.ContainsKey(counter.Identifier)) {
						values.Push(current.counters[counter.Identifier]);
					}
					current = current.parent as ElementNode;
				}
				// Seeding a 0 when no element holds the counter keeps the stack non-empty, which
				// the pop of the last value below requires.
				if (values.Count == 0) {
					if (element.counters == null) {
						element.counters = new Dictionary<string, int>();
					}
					element.counters[counter.Identifier] = 0;
					values.Push(0);
				}
				Number.NumberStyle style = CreateNumberStyle(counter.Style);
				StringBuilder result = new StringBuilder();
				// The separator goes after every value except the last, which is popped and
				// formatted separately.
				while (values.Count != 1) {
					int value = values.Pop();
					try {
						result.Append(style.GetString(value - 1));
					} catch (InvalidOperationException) {
						result.Append(value.ToString());
					}
					result.Append(counter.Separator);
				}
				int last = values.Pop();
				try {
					result.Append(style.GetString(last - 1));
				} catch (InvalidOperationException) {
					result.Append(last.ToString());
				}
				return result.ToString();
			} else {
				return string.Empty;
			}
		}

		/// <summary>
		/// Maps a list kind to a number style. Disc, circle and square use a single literal mark
		/// with first argument 0, and the other styles use 1. DecimalLeadingZero maps to the same
		/// style as Decimal. Any kind without a case throws ArgumentException, which AddChildNodes
		/// and the formatters guard against only for None.
		/// </summary>
		private static Number.NumberStyle CreateNumberStyle(ValueKind type) {
			switch (type) {
				case ValueKind.Armenian:
					return new Number.BaseNStyle(1, string.Empty, string.Empty, @"ԱԲԳԴԵԶԷԸԹԺ");
				case ValueKind.Circle:
					return new Number.LiteralStyle(0, string.Empty, string.Empty, "○");
				case ValueKind.Decimal:
					return Number.Plain;
				case ValueKind.DecimalLeadingZero:
					return Number.Plain;
				case ValueKind.Disc:
					return new Number.LiteralStyle(0, string.Empty, string.Empty, "●");
				case ValueKind.Georgian:
					return new Number.BaseNStyle(1, string.Empty, string.Empty, @"აბგდევზჱთი");
				case ValueKind.LowerGreek:
					return new Number.LetterStyle(1, string.Empty, string.Empty, @"αβγδεζηθικλμνξοπρστυφχψω");
				case ValueKind.LowerLatin:
				case ValueKind.LowerAlpha:
					return new Number.BaseNStyle(1, string.Empty, string.Empty, "abcdefghijklmnopqrstuvwxyz");
				case ValueKind.LowerRoman:
					return new Number.RomanStyle(1, string.Empty, string.Empty, false);
				case ValueKind.Square:
					return new Number.LiteralStyle(0, string.Empty, string.Empty, "■");
				case ValueKind.UpperLatin:
				case ValueKind.UpperAlpha:
					return new Number.BaseNStyle(1, string.Empty, string.Empty, "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
				case ValueKind.UpperRoman:
					return new Number.RomanStyle(1, string.Empty, string.Empty, true);
				default:
					throw new ArgumentException("type");
			}
		}

		/// <summary>
		/// Resets always run before increments. For a reset list "a 4 b", a is set to 4 and b to 0
		/// on this element itself, which opens a new scope that hides any ancestor value of the
		/// same name.
		/// </summary>
		private static void ApplyCounters(IXmlNode node) {
			ElementNode element = (ElementNode)node;

			// counter-reset
			var list = node.Attributes.Get(1138) as ListAttribute;
			if (list != null) {
				for (int i = 0; i < list.Children.Count; i++) {
					if (list.Children[i].Type == -2) /* StringAttribute */ {
						int value = 0;
						string counterName = ((StringAttribute)list.Children[i]).Value;
						// An integer directly after a name is its value and is consumed by the
						// extra index step. A name with no integer keeps the default.
						if (i + 1 < list.Children.Count && list.Children[i + 1].Type == -3 /* IntegerAttribute */) {
							value = ((IntegerAttribute)list.Children[i + 1]).Value;
							i++;
						}
						if (element.counters == null) {
							element.counters = new Dictionary<string, int>();
						}
						element.counters[counterName] = value;
					}
				}
			}

			IAttributeValue attr = node.Attributes.Get(1552);
			// When attribute 1552 has type 17, resets still apply but all increments are skipped.
			if (attr != null && attr.Type == 17) {
				return;
			}

			// counter-increment
			list = node.Attributes.Get(1137) as ListAttribute;
			if (list != null) {
				for (int i = 0; i < list.Children.Count; i++) {
					if (list.Children[i].Type == -2) /* StringAttribute */ {
						// An increment defaults to 1 and changes the nearest holder of the
						// counter, from this element upward. If no element holds it, the counter
						// is created on this element with the increment as its value, so "item"
						// with no prior reset becomes 1.
						int value = 1;
						string counterName = ((StringAttribute)list.Children[i]).Value;
						if (i + 1 < list.Children.Count && list.Children[i + 1].Type == -3 /* IntegerAttribute */) {
							value = ((IntegerAttribute)list.Children[i + 1]).Value;
							i++;
						}
						ElementNode current = element;
						bool found = false;
						while (current != null && !found) {
							if (current.counters != null && current.counters.ContainsKey(counterName)) {
								current.counters[counterName] += value;
								found = true;
							} else {
								current = current.parent as ElementNode;
							}
						}
						if (!found) {
							if (element.counters == null) {
								element.counters = new Dictionary<string, int>();
							}
							element.counters[counterName] = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Applies this element's own reset and increment lists to the shared counter dictionaries.
		/// </summary>
		public void ApplyCounters() {
			ApplyCounters(this);
		}

		#endregion

	}
}
