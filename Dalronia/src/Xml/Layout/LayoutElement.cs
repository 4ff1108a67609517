/*
 * Builds the math layout tree and gives each element a text style. Each element records its
 * definition, parent, children, attributes and source position. The root's Initialize creates one
 * style builder with default font settings, and every descendant borrows that same builder through
 * the Builder property. Style computes the ancestors' styles first, applies this element's
 * attributes through the builder and caches the result. Measure walks the tree depth-first so text
 * nodes can append their text to a shaper, and WriteTo writes the subtree back out as XML.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using Dalronia.Xml.Layout;

namespace Dalronia.Xml.Layout {
	internal class LayoutElement : IXmlNode {
		#region Static Fields
		/// <summary>
		/// Each constructor call increments this counter, so ordinals follow the order in which
		/// elements are created.
		/// </summary>
		public static int InstanceCount = 0;
		#endregion
		#region Static Properties
		public static MathSchema Context; 
		#endregion
		#region Fields
		/// <summary>
		/// TextNode.Measure uses this as the key when it registers its span start and end with the
		/// shaper's layout.
		/// </summary>
		protected readonly int Ordinal;
		private readonly ElementDefinition name;
		private int depth;
		private readonly Dalronia.Xml.Collections.AttributeCollection2 attributes;
		private readonly IList<IXmlNode> children;
		private IXmlNode parent;
		private readonly ParseContext info;
		/// <summary>
		/// The source position is copied at construction; both lineNumber and linePosition are -1
		/// when the parse context has no line information.
		/// </summary>
		private readonly int lineNumber;
		private readonly int linePosition;
		/// <summary>
		/// Only Initialize sets this directly; every other element fills it lazily from its parent
		/// through the Builder getter.
		/// </summary>
		private Dalronia.Text.TextStyle.TextStyleBuilder builder;
		/// <summary>
		/// Caches the result of Style; once set, it is returned as is and never rebuilt for this
		/// element.
		/// </summary>
		private Dalronia.Text.TextStyle style;
		#endregion
		internal LayoutElement(ElementDefinition name, IXmlNode parent, ParseContext info) {
			// This is a post-increment, so the first element gets 0, the next gets 1, and so on.
			Ordinal = InstanceCount++;
			this.name = name;
			this.parent = parent;
			this.info = info;
			this.attributes = new Dalronia.Xml.Collections.AttributeCollection2(this);
			this.children = new List<IXmlNode>();

			if (info.HasLineInfo()) {
				lineNumber = info.LineNumber;
				linePosition = info.LinePosition;
			}
			else {
				lineNumber = linePosition = -1;
			}
		}
		
		internal static LayoutElement Create(ElementDefinition name, IXmlNode parent, ParseContext info, string text, bool isWhitespace) {
			return new LayoutElement(name, parent, info);
		}

		static LayoutElement() {
			
		}

		/// <summary>
		/// Call this on the root before Style or Measure is read anywhere in the tree. Builder
		/// falls back to the parent's builder, so without this call the chain ends in null at the
		/// root. Value sets are seeded with the empty values where the code provides them, and the
		/// font, data and scalar builders are wired to those sets before the style builder is made.
		/// </summary>
		public void Initialize(Dalronia.Configuration.SettingsCollection config) {
			Dalronia.Collections.Set<FuzzyValue.Scalar> scalars = new Dalronia.Collections.Set<FuzzyValue.Scalar>();
			scalars.Add((FuzzyValue.Scalar)FuzzyValue.Empty);
			Dalronia.Collections.Set<FuzzyValue.Data> data = new Dalronia.Collections.Set<FuzzyValue.Data>();
			data.Add(FuzzyValue.EmptyData);
			Dalronia.Collections.Set<Dalronia.Fonts.FontFamilyChain> families = new Dalronia.Collections.Set<Dalronia.Fonts.FontFamilyChain>();
			Dalronia.Collections.Set<Dalronia.Fonts.FontDescriptor> descriptors = new Dalronia.Collections.Set<Dalronia.Fonts.FontDescriptor>();
			Dalronia.Collections.Set<Dalronia.Text.TextStyle> styles = new Dalronia.Collections.Set<Dalronia.Text.TextStyle>();
			Dalronia.Fonts.FontDescriptor.FontDescriptorBuilder fontBuilder = new Dalronia.Fonts.FontDescriptor.FontDescriptorBuilder(descriptors, new Dalronia.Fonts.FontFamilyChain.FontFamilyChainBuilder(families));
			FuzzyValue.Data.DataBuilder dataBuilder = new FuzzyValue.Data.DataBuilder(data, new FuzzyValue.Data(double.NaN, int.MaxValue));
			FuzzyValue.Scalar.ScalarBuilder scalarBuilder = new FuzzyValue.Scalar.ScalarBuilder(dataBuilder, scalars, new FuzzyValue.Scalar(dataBuilder.Original, false));
			// The final argument is 72 divided by the configured pixels per inch: 96 pixels per
			// inch gives 0.75, and 72 gives 1.
			builder = new Dalronia.Text.TextStyle.TextStyleBuilder(styles, null, scalarBuilder, fontBuilder, (Dalronia.Publisher.Configuration.FontsSettings)config[Dalronia.Configuration.SettingsSection.FontsSettings], 72d / ((Dalronia.Publisher.Configuration.GeneralInputSettings)config[Dalronia.Configuration.SettingsSection.GeneralInputSettings]).PixelsPerInch);
			// These are the base defaults: Arial, size 10, line height NaN, stretch 100, normal
			// style and weight 400.
			builder.FontDescriptor.Families.Add("Arial");
			builder.FontSize = 10;
			builder.LineHeight = double.NaN;
			builder.FontDescriptor.Stretch = 100;
			builder.FontDescriptor.Style = Dalronia.Fonts.FontStyle.Normal;
			builder.FontDescriptor.Stretch2 = Dalronia.Fonts.Hinting.Normal;
			builder.FontDescriptor.Weight = 400;
			builder.Spacing = Dalronia.Text.ScriptClass.n0171;
			builder.Decoration = Dalronia.Text.CaseMode.None;
			builder.IsPositioned = true;
			builder.IsSpaced = true;
			builder.Justification = Dalronia.Text.BreakClass.n33C9;
			// The defaults are frozen into baseStyle and installed as Base, then Reset is called,
			// so later Style computations start from a reset builder that has this base.
			Dalronia.Text.TextStyle baseStyle = builder.Create();
			builder.Base = baseStyle;
			builder.Reset();
		}
		public Dalronia.Text.TextStyle.TextStyleBuilder Builder {
			get {
				// Only the element that ran Initialize owns a builder. Any other LayoutElement
				// copies its parent's reference on first read, recursing upward, so the whole tree
				// shares one builder instance. A chain with no initialized ancestor returns null.
				if (builder == null && this.Parent is LayoutElement) {
					builder = ((LayoutElement)(this.Parent)).Builder;
				}
				return builder;
			}
		}
		public Dalronia.Text.TextStyle Style {
			get {
				// Reading the parent's Style first can run this same sequence for the parent on
				// the shared builder. The Parent assignment happens after that call returns, so it
				// applies to this element. A parent that is not a LayoutElement gives a null
				// Parent.
				if (style == null) {
					if (this.Parent is LayoutElement) {
						Builder.Parent = ((LayoutElement)this.Parent).Style;
					}
					else {
						Builder.Parent = null;
					}
					Builder.InheritFrom(this);
					foreach (KeyValuePair<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> pair in this.Attributes) {
						// Attributes are dispatched by the Hash of their definition. Two hash
						// values both go to ApplyFontSize, and hashes not listed here are skipped
						// by this loop.
						switch (pair.Key.Hash) {
							case 2202:
							case 3298:
							Builder.ApplyFontSize(pair.Value);
							break;

							case 2221:
							Builder.ApplyFontWeight(pair.Value);
							break;
							
							case 2212:
							Builder.ApplyFontStyle(pair.Value);
							break;
							
							case 2180:
							Builder.ApplyFontFamilies(pair.Value);
							break;

							case 3299:
							Builder.ApplyFontVariant(pair.Value);
							break;

							case 3296:
							// The three parts are locals passed by reference and dropped after the
							// call, so only what ApplyAttributeGroup does to the builder itself
							// has any effect.
							Dalronia.Xml.Attributes.IAttributeValue part1 = null, part2 = null, part3 = null;
							Builder.ApplyAttributeGroup(pair.Value, ref part1, ref part2, ref part3);
							break;
						}
					}
					// This runs after the hash-based calls and before Create, so any change it
					// makes to the builder is part of this element's style.
					Builder.ApplyAttributes(this);
					style = Builder.Create();
				}
				return style;
			}
		}
		/// <summary>
		/// The default measure only recurses into LayoutElement children, in list order. TextNode
		/// overrides this to append its text, so text reaches the shaper in document order.
		/// </summary>
		public virtual void Measure(Dalronia.Text.TextShaper shaper) {
			foreach (IXmlNode child in this.Children3) {
				if (child is LayoutElement) {
					((LayoutElement)child).Measure(shaper);
				}
			}
		}
		#region Public Properties
		public string BaseURI {
			get {
				return this.Info.Source.Location;
			}
		}

		public ElementDefinition Name {
			get {
				return this.name;
			}
		}

		public int Depth {
			get {
				return this.depth;
			}
			set {
				this.depth = value;
			}
		}

        public Dalronia.Xml.Collections.AttributeCollection2 Attributes {
			get {
				return this.attributes;
			}
		}

        public IList<IXmlNode> Children3 {
			get {
				return this.children;
			}
		}

        public IXmlNode Parent {
			get {
				return this.parent;
			}
			set {
				this.parent = value;
			}
		}

        public virtual IXmlNode Owner {
			get {
				return this.parent;
			}
		}

        public ParseContext Info {
			get {
				return this.info;
			}
		}

		public int LineNumber {
			get {
				return this.lineNumber;
			}
		}

		public int LinePosition {
			get {
				return this.linePosition;
			}
		}

		#endregion

        public virtual void WriteTo(XmlWriter xml, IDictionary<string, string> prefixes) {
			string prefix;
			// An element with a null namespace, or a namespace not found in prefixes, is written
			// with an empty prefix.
			if (this.name.Namespace == null || !prefixes.TryGetValue(this.name.Namespace.Name, out prefix)) {
				prefix = "";
			}
			xml.WriteStartElement(prefix, this.name.LocalName.Name, this.name.Namespace == null ? null : this.name.Namespace.Name);

			TextBuilder value;
			foreach (KeyValuePair<AttributeDefinition, Dalronia.Xml.Attributes.IAttributeValue> pair in this.attributes) {
				// Each attribute value is rendered into a fresh TextBuilder before it is written.
				value = new TextBuilder();
				pair.Value.ToString(value);
				// An attribute whose namespace has a positive Code is written only when prefixes
				// holds an entry for that namespace; otherwise it is not written. Attributes with
				// no namespace, or a Code of zero or less, are written without a prefix.
				if (pair.Key.Namespace != null && pair.Key.Namespace.Code > 0) {
					if (prefixes.TryGetValue(pair.Key.Namespace.Name, out prefix)) {
						xml.WriteAttributeString(prefix, pair.Key.LocalName.Name, pair.Key.Namespace.Name, value.ToString());
					}
				}
				else {
					xml.WriteAttributeString(pair.Key.LocalName.Name, value.ToString());
				}
			}

			foreach (IXmlNode child in children) {
				child.WriteTo(xml, prefixes);
			}

			xml.WriteEndElement();
		}
		
		#region IUnknown 
		public Dalronia.Publisher.Logs.APLogWarningType UnknownAttribute {
			get {
				return Dalronia.Publisher.Logs.APLogWarningType.Unknown;
			}
		}
		#endregion
		#region Object Overrides
		/// <summary>
		/// For example, an element whose local name is mfrac prints as m:mfrac.
		/// </summary>
		public override string ToString() {
			return string.Format("m:{0}", this.Name.LocalName.Name);
		}
		#endregion
	}
}
