/*
 * Describes a requested font by families, weight, style, stretch, the Hinting and Smoothing values
 * and the symbolic flag, and acts as a value key, since Equals and GetHashCode cover exactly those
 * fields. The nested builder is a mutable subclass used to set the fields and then Create an
 * immutable descriptor. When given a shared set, Create interns the result there with a use count.
 * Each descriptor also carries per-instance caches of fonts keyed by character code, which take no
 * part in equality, hashing or cloning.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Dalronia.Collections;

namespace Dalronia.Fonts {
	/// <summary>
	/// Contains Font attributes info (font families, style, weight, ...)
	/// Immutable implementation. You should create FontDescriptor.FontDescriptorBuilder for defining
	/// Font attributes.
	/// </summary>
	class FontDescriptor : IFontDescriptor, ICloneable<FontDescriptor>, ICloneable, IEquatable<FontDescriptor> {
		/// <summary>
		/// It is Font Descriptor definition.
		/// </summary>
		public class FontDescriptorBuilder : FontDescriptor {
			/// <summary>
			/// Shared interning set. When it is null, Create always builds a new descriptor.
			/// </summary>
			private Set<FontDescriptor> set;
			public FontDescriptorBuilder(Set<FontDescriptor> set, FontFamilyChain.FontFamilyChainBuilder families)
				: base(families, 400, FontStyle.Normal, 100, Hinting.Normal, Smoothing.Normal, false) {
				this.set = set;
			}

			/// <summary>
			/// Restores the defaults that the builder constructor passes: weight 400, normal style,
			/// stretch 100. The family chain is reset in place rather than replaced.
			/// </summary>
			public void Reset() {
				Families.Reset();
				weight = 400;
				style = FontStyle.Normal;
				stretch = 100;
				variant = Hinting.Normal;
				type = Smoothing.Normal;
				pdf_style = false;
			}

			public FontFamilyChain.FontFamilyChainBuilder Families {
				get { return (FontFamilyChain.FontFamilyChainBuilder)families; }
				set { families = value; }
			}
			public int Weight {
				get { return weight; }
				set { weight = value; }
			}
			public bool IsSymbolic {
				get { return pdf_style; }
				set { pdf_style = value; }
			}
			public FontStyle Style {
				get { return style; }
				set { style = value; }
			}
			public double Stretch {
				get { return stretch; }
				set { stretch = value; }
			}
			public Hinting Stretch2 {
				get { return variant; }
				set { variant = value; }
			}
			public Smoothing Type {
				get { return type; }
				set { type = value; }
			}

			public FontDescriptor Create() {
				FontDescriptor ret;
				if (set != null) {
					// The builder is itself a FontDescriptor, so it is looked up by its current
					// field values. Only a new immutable copy is stored, never the builder, whose
					// hash changes as it is edited. A match increments the stored use count
					// instead of adding a duplicate.
					int hash = set.GetHashCode(this);
					int index = set.FindEntry(this, hash);
					if (index == -1) {
						// Families.Create gives the descriptor a chain of its own, so later
						// builder edits do not reach it.
						ret = new FontDescriptor(Families.Create(), weight, style, stretch, variant, type, pdf_style);
						set.Insert(hash, ret, 1);
					} else {
						ret = set.Entries[index].Key;
						set.Entries[index].value++;
					}
				} else {
					ret = new FontDescriptor(Families.Create(), weight, style, stretch, variant, type, pdf_style);
				}
				return ret;
			}
			public void Set(FontDescriptor src) {
				// Copies into the builder's own chain instead of taking the source chain.
				Families.Set(src.families);
				weight = src.weight;
				style = src.style;
				stretch = src.stretch;
				variant = src.variant;
				type = src.type;
				pdf_style = src.pdf_style;
			}
		}

		private FontDescriptor(FontDescriptor src) {
			Set(src);
		}
		/// <summary>
		/// Only the family chain is set. Weight and stretch keep their initializers of 400 and 100,
		/// and the other fields keep their type defaults.
		/// </summary>
		public FontDescriptor(string name) {
			families = new FontFamilyChain(name);
		}
		public FontDescriptor(FontFamilyChain families, int weight, FontStyle style, double stretch, Hinting variant, Smoothing type, bool pdf_style) {
			this.families = families;
			this.weight = weight;
			this.style = style;
			this.stretch = stretch;
			this.variant = variant;
			this.type = type;
			this.pdf_style = pdf_style;
		}

		private void Set(FontDescriptor src) {
			// The family chain object is shared with the source, not copied. The font caches are
			// not copied either, so a clone starts with them empty.
			families = src.families;
			weight = src.weight;
			style = src.style;
			stretch = src.stretch;
			variant = src.variant;
			type = src.type;
			pdf_style = src.pdf_style;
		}

		internal IntDictionary<Font> loadedFonts = new IntDictionary<Font>();
		internal Dictionary<int, SortedList<double, Font>> fontsByWeight = new Dictionary<int, SortedList<double, Font>>();
		/// <summary>
		/// Keeps fonts for each character code ordered by fallbackDist under the list's comparer.
		/// The first font added at a given distance stays, and later ones at the same distance are
		/// ignored.
		/// </summary>
		internal void AddFont(int charCode, Font font, double fallbackDist) {
			if (!fontsByWeight.ContainsKey(charCode))
				fontsByWeight[charCode] = new SortedList<double, Font>(new DescendingDoubleComparer());
			if (!fontsByWeight[charCode].ContainsKey(fallbackDist))
				fontsByWeight[charCode].Add(fallbackDist, font);
		}

		private FontFamilyChain families;
		private bool pdf_style;
		private int weight = 400;
		private FontStyle style;
		private double stretch = 100;
		private Hinting variant;
		private Smoothing type;

		public string FontName {
			get {
				// An empty chain gives an empty name. Otherwise the result is the first family's
				// name, or its generic kind as text when that family is generic.
				if (families.Count == 0) {
					return "";
				}
				if (!families[0].IsGeneric) return families[0].Name;
				return families[0].Generic.ToString();
			}
		}
		public FontFamilyChain Families { get { return families; } }
		public bool IsSymbolic { get { return pdf_style; } }
		public int Weight { get { return weight; } }
		public FontStyle Style { get { return style; } }
		public double Stretch { get { return stretch; } }
		public Hinting Stretch2 { get { return variant; } }
		public Smoothing Kind { get { return type; } }

		public bool Equals(FontDescriptor other) {
			if (ReferenceEquals(null, other)) {
				return false;
			}
			if (ReferenceEquals(this, other)) {
				return true;
			}
			// Families compare through their own Equals, and the static object.Equals handles
			// nulls. Stretch is compared exactly as a double.
			return Equals(other.families, families)
					   &&
				other.weight == weight
					&&
				other.style == style
					&&
				other.stretch == stretch
					&&
				other.variant == variant
					&&
				other.type == type
					&&
				other.pdf_style == pdf_style;
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) {
				return false;
			}
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			return Equals(obj as FontDescriptor);
		}

		/// <summary>
		/// Mixes the same fields that Equals compares, so equal descriptors hash alike, which the
		/// builder's interning set relies on.
		/// </summary>
		public override int GetHashCode() {
			// Overflow is fine, just wrap
			unchecked {
				int result = CommonUtilities.GetHashCode(families);
				// Example: a families hash of 1 and weight 400 give (1 * 397) ^ 400 = 29.
				result = (result * 397) ^ weight;
				result = (result * 397) ^ (int)style;
				result = (result * 397) ^ stretch.GetHashCode();
				result = (result * 397) ^ (int)variant;
				result = (result * 397) ^ (int)type;
				result = (result * 397) ^ (pdf_style ? 1 : 0);
				return result;
			}
		}

		public FontDescriptor Clone() {
			return new FontDescriptor(this);
		}

		object ICloneable.Clone() {
			return Clone();
		}
	}
}
