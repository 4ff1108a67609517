/*
 * Defines how SVG presentation attributes turn their text into attribute values on a node. Each
 * class overrides Parse to try one or more accepted forms in a fixed order, such as keyword, URI,
 * color, number or length, and calls ReportUnknownValue when none of them match. Keyword classes
 * build a value table whose ids repeat their public constants. Several classes override
 * DefaultValue, Inherited or GetAttribute to decide what a node gets when the attribute is absent.
 */
using Dalronia.Collections;
using Dalronia.Xml.Css.Attributes2;

namespace Dalronia.Xml.Svg.Attributes {
	/// <summary>
	/// This is the base for the parsers below. Its two static helpers read comma-introduced lists
	/// and restore the read position when nothing is read, so the caller can try another form from
	/// the same place.
	/// </summary>
	internal class PresentationAttribute : CssValueParser {
        public PresentationAttribute(Tag ns, Tag localName) : base(ns, localName) {}

		/// <summary>
		/// A number is read each time TryExpectChar succeeds at a comma, and a NaN result ends the
		/// loop. With input ",1,2", the result holds 1 and 2. If no number is read, position goes
		/// back to where whitespace skipping left it and null is returned.
		/// </summary>
		protected static Dalronia.Xml.Attributes.IAttributeValue ParseNumbers(NumberReader buffer, ref int position, IXmlNode node) {
			buffer.SkipWhitespace(ref position);
			int start = position;
            Dalronia.Xml.Attributes.MultipleAttribute result = new Dalronia.Xml.Attributes.MultipleAttribute();
			double value;
			while (buffer.TryExpectChar(',', ref position)) {
				buffer.TryParseDouble(ref position, out value);
				if (double.IsNaN(value)) {
					break;
				}
				result.Children.Add(new Dalronia.Xml.Attributes.NumberAttribute(value, Dalronia.Xml.Attributes.AttributeKind.None));
			}
			if (result.Children.Count > 0) {
				return result;
			}
			position = start;
			return null;
		}

		/// <summary>
		/// This follows the same pattern as ParseNumbers, but each item is a profile name from
		/// ReadProfileName. A null item ends the loop, and an empty result restores the position
		/// and returns null.
		/// </summary>
		protected static Dalronia.Xml.Attributes.IAttributeValue ParseValueList(NumberReader buffer, ref int position, IXmlNode node) {
			buffer.SkipWhitespace(ref position);
			int start = position;
            Dalronia.Xml.Attributes.MultipleAttribute result = new Dalronia.Xml.Attributes.MultipleAttribute();
			Dalronia.Xml.Attributes.IAttributeValue item;
			while (buffer.TryExpectChar(',', ref position)) {
				item = CssValueParser.ReadProfileName(buffer, ref position, node);
				if (item == null) {
					break;
				}
				result.Children.Add(item);
			}
			if (result.Children.Count > 0) {
				return result;
			}
			position = start;
			return null;
		}

        /// <summary>
        /// The default parse stores the whole buffer text unparsed as a StringAttribute, replacing
        /// any earlier value for this attribute on the node.
        /// </summary>
        public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			node.Attributes[this] = new Dalronia.Xml.Attributes.StringAttribute(buffer.ToString());
		}
	}

	/// <summary>
	/// Accepts only a number; any other text is reported as unknown.
	/// </summary>
	internal class FallbackAttribute : PresentationAttribute {
        internal FallbackAttribute(Tag ns, Tag localName) : base(ns, localName) { }

        public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseNumber(buffer, node)) {
				ReportUnknownValue(buffer, node, lineInfo, context);
			}
		}
	}

	internal class IdAttribute : PresentationAttribute {
		internal IdAttribute(Tag ns, Tag localName) : base(ns, localName) {}
		
		/// <summary>
		/// Stores the id text, then follows Parent links up to the nearest RootElement. There it
		/// assigns this node into definitions under "#" plus the id. The node must be an
		/// ElementNode and must have a RootElement among its ancestors.
		/// </summary>
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
            Dalronia.Xml.Attributes.StringAttribute value = new Dalronia.Xml.Attributes.StringAttribute(buffer.ToString());
			node.Attributes[this] = value;
			
            IXmlNode child = node;
			while (!(child is Dalronia.Xml.Svg.Elements.RootElement)) {
				child = child.Parent;
			}
			(child as Dalronia.Xml.Svg.Elements.RootElement).definitions["#" + value.Value] = (ElementNode)node;
		}
	}

	internal class DefaultedAttribute : PresentationAttribute {
		protected readonly Dalronia.Xml.Attributes.IAttributeValue defaultValue;
		internal DefaultedAttribute(Tag ns, Tag localName, Dalronia.Xml.Attributes.IAttributeValue defaultValue):base(ns, localName) {
			this.defaultValue = defaultValue;
		}
		
		/// <summary>
		/// Only a length is accepted here; anything else is reported.
		/// </summary>
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseLength(buffer, node)) {
				ReportUnknownValue(buffer, node, lineInfo, context);
			}
		}

		/// <summary>
		/// An explicit value on the node always wins. Otherwise, for two particular attribute codes
		/// on two particular element codes, a new percentage value is built: 100 for one element
		/// and 120 for the other. Every other case returns the same defaultValue instance that was
		/// given to the constructor.
		/// </summary>
		public override Dalronia.Xml.Attributes.IAttributeValue GetAttribute(IXmlNode node) {
			Dalronia.Xml.Attributes.IAttributeValue result = node.Attributes.Get(this);
			if (result == null) {
				if (LocalName.Code == 5996 || LocalName.Code == 2486) {
					if (node.Name.LocalName.Code == 5274) {
						return new Dalronia.Xml.Attributes.NumberAttribute(100, Dalronia.Xml.Attributes.AttributeKind.Percent2);
					}
					else if (node.Name.LocalName.Code == 3277) {
						return new Dalronia.Xml.Attributes.NumberAttribute(120, Dalronia.Xml.Attributes.AttributeKind.Percent2);
					}
				}
				return defaultValue;
			}
			else {
				return result;
			}
		}
	}

    internal class ComputedDefaultAttribute : DefaultedAttribute {
        private readonly DefaultAttribute compute;
        internal ComputedDefaultAttribute(Tag ns, Tag localName, Dalronia.Xml.Attributes.IAttributeValue defaultValue, DefaultAttribute compute):
            base(ns, localName, defaultValue) {
            this.compute = compute;
        }

        /// <summary>
        /// Lookup order is the explicit value, then the compute delegate, then defaultValue. The
        /// delegate is consulted only for RectangleElement nodes, and a null result from it falls
        /// through to the default.
        /// </summary>
        public override Dalronia.Xml.Attributes.IAttributeValue GetAttribute(IXmlNode node) {
            Dalronia.Xml.Attributes.IAttributeValue result = node.Attributes.Get(this);
            if (result == null && node is Dalronia.Xml.Svg.Elements.RectangleElement) {
                result = compute(node, this);
            }
            if (result == null) {
                result = defaultValue;
            }
            return result;
        }
    }

    internal class OptionalValueAttribute : PresentationAttribute {
		private readonly Dalronia.Xml.Attributes.IAttributeValue defaultValue;
		internal OptionalValueAttribute(Tag ns, Tag localName, Dalronia.Xml.Attributes.IAttributeValue defaultValue):
			base(ns, localName) {
			this.defaultValue = defaultValue;
		}
		
		protected override Dalronia.Xml.Attributes.IAttributeValue DefaultValue {
			get {
				return defaultValue;
			}
		}

		/// <summary>
		/// Parsing starts at position 0 of the buffer. The list is stored only when ReadNumberList
		/// returns a value and the following SkipWhitespace call returns false; every other outcome
		/// is reported as unknown.
		/// </summary>
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			int pos = 0;
			Dalronia.Xml.Attributes.IAttributeValue result = ReadNumberList(buffer, ref pos, node);
			if (result != null && !buffer.SkipWhitespace(ref pos)) {
				node.Attributes[this] = result;
			}
			else {
				ReportUnknownValue(buffer, node, lineInfo, context);
			}
		}
	}
	
	/// <summary>
	/// Keyword ids 1 to 4 in the table repeat the Initial through Isolated constants, so the two
	/// must be changed together.
	/// </summary>
	internal class ArabicFormAttribute : PresentationAttribute {

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(1, "initial", 2, "medial", 3, "terminal", 4, "isolated");
		#region Public Identities
		public const int Initial = 1;
		public const int Medial = 2;
		public const int Terminal = 3;
		public const int Isolated = 4;
		#endregion
		#region  Constructors and Destructor
		internal ArabicFormAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion

		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(buffer, node, keywords)) {
				ReportUnknownValue(buffer, node, lineInfo, context);
			}
		}
		#endregion
	}

	/// <summary>
	/// A URI is tried before the inherit and none keywords. DefaultValue returns the none entry
	/// from this instance's table.
	/// </summary>
	internal class InheritableNoneAttribute : PresentationAttribute {
		#region Public Identities
		public const int Inherit = 0;
		public const int None = 1;
		#endregion

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(0, "inherit", 1, "none");

		#region  Constructors and Destructor
		internal InheritableNoneAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion

		#region Protected Properties
		protected override Dalronia.Xml.Attributes.IAttributeValue DefaultValue {
			get {
				return keywords["none"];
			}
		}
		#endregion

		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseUri(buffer, node)) {
				if (!TryParseKeyword(buffer, node, keywords)) {
					ReportUnknownValue(buffer, node, lineInfo, context);
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// A keyword-only attribute marked as inherited, whose DefaultValue is nonzero.
	/// </summary>
	internal class FillRuleAttribute : PresentationAttribute {

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(0, "inherit", 1, "nonzero", 2, "evenodd");
		#region Public Identities
		public const int Inherit = 0;
		public const int NonZero = 1;
		public const int EvenOdd = 2;
		#endregion
		#region  Constructors and Destructor
		internal FillRuleAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		#region Protected Properties
		protected override Dalronia.Xml.Attributes.IAttributeValue DefaultValue {
			get {
				return keywords["nonzero"];
			}
		}
		#endregion
		#region Public Properties
		public override bool Inherited {
			get {
				return true;
			}
		}
		#endregion
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(buffer, node, keywords)) {
				ReportUnknownValue(buffer, node, lineInfo, context);
			}
		}
		#endregion
	}

	/// <summary>
	/// A color is tried first, with names resolved through SvgColorTable.NamedColors, then the
	/// inherit keyword. Only then is the value reported. The attribute is marked as inherited.
	/// </summary>
	internal class PaintAttribute : PresentationAttribute {
		#region  Constructors and Destructor
		internal PaintAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		
		#region Public Properties
		public override bool Inherited {
			get {
				return true;
			}
		}
		#endregion
		
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseColor(buffer, node, SvgColorTable.NamedColors)) {
				if (!TryParseInherit(buffer, node)) {
					ReportUnknownValue(buffer, node, lineInfo, context);
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Uses the same four keywords and ids as ColorRenderingAttribute, but each class builds its
	/// own table.
	/// </summary>
	internal class ColorInterpolationAttribute : PresentationAttribute {

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto", 2, "sRGB", 3, "linearRGB");
		#region Public Identities
		public const int Inherit = 0;
		public const int Auto = 1;
		public const int SRgb = 2;
		public const int LinearRgb = 3;
		#endregion
		#region  Constructors and Destructor
		internal ColorInterpolationAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(buffer, node, keywords)) {
				ReportUnknownValue(buffer, node, lineInfo, context);
			}
		}
		#endregion
	}

	internal class ColorRenderingAttribute : PresentationAttribute {

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto", 2, "sRGB", 3, "linearRGB");
		#region Public Identities
		public const int Inherit = 0;
		public const int Auto = 1;
		public const int SRgb = 2;
		public const int LinearRgb = 3;
		#endregion
		#region  Constructors and Destructor
		internal ColorRenderingAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(buffer, node, keywords)) {
				ReportUnknownValue(buffer, node, lineInfo, context);
			}
		}
		#endregion
	}

	/// <summary>
	/// The order is keyword, then URI, then TryParseToken, so text that is not one of the three
	/// keywords still gets a token attempt before it is reported.
	/// </summary>
	internal class ColorProfileAttribute : PresentationAttribute {

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto", 2, "sRGB");
		#region Public Identities
		public const int Inherit = 0;
		public const int Auto = 1;
		public const int SRgb = 2;
		#endregion
		#region  Constructors and Destructor
		internal ColorProfileAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(buffer, node, keywords)) {
				if (!TryParseUri(buffer, node)) {
					if (!TryParseToken(buffer, node)) {
						ReportUnknownValue(buffer, node, lineInfo, context);
					}
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Accepts only the four keywords listed in the table.
	/// </summary>
	internal class TextRenderingAttribute : PresentationAttribute {

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto", 2, "optimizeSpeed", 3, "optimizeQuality");
		#region Public Identities
		public const int Inherit = 0;
		public const int Auto = 1;
		public const int OptimizeSpeed = 2;
		public const int OptimizeQuality = 3;
		#endregion
		#region  Constructors and Destructor
		internal TextRenderingAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(buffer, node, keywords)) {
				ReportUnknownValue(buffer, node, lineInfo, context);
			}
		}
		#endregion
	}

	/// <summary>
	/// Reads the whole buffer from position 0 with PathDataAttribute.Parse. When that returns null,
	/// nothing is stored and, unlike the other parsers here, nothing is reported.
	/// </summary>
	internal class NumberSequenceAttribute : PresentationAttribute {
		#region Constructors and Destructor
		public NumberSequenceAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			int pos = 0;
			PathDataAttribute transform = PathDataAttribute.Parse(buffer, ref pos);
			if (transform != null) {
				node.Attributes[this] = transform;
			}
		}
		#endregion
	}

	/// <summary>
	/// The inherit keyword is tried first, then a unitless number.
	/// </summary>
	internal class PaintServerAttribute : PresentationAttribute {
		#region  Constructors and Destructor
		internal PaintServerAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseInherit(buffer, node)) {
				if (!TryParseUnitless(buffer, node)) {
					ReportUnknownValue(buffer, node, lineInfo, context);
				}
			}
		}
		#endregion
	}

	internal class ContentUnitsAttribute : PresentationAttribute {
		#region Public Identities
		public const int UserSpaceOnUse = 1;
		public const int ObjectBoundingBox = 2;
		#endregion

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(1, "userSpaceOnUse", 2, "objectBoundingBox");
		private readonly Dalronia.Xml.Attributes.IAttributeValue defaultValue;

		#region Constructors and Destructor
		internal ContentUnitsAttribute(Tag ns, Tag localName, Dalronia.Xml.Attributes.IAttributeValue defaultValue):base(ns, localName) {
			// A null argument falls back to objectBoundingBox from this instance's table.
			this.defaultValue = defaultValue ?? keywords["objectBoundingBox"];
		}
		#endregion

		#region Protected Properties
		protected override Dalronia.Xml.Attributes.IAttributeValue DefaultValue {
			get {
				return defaultValue;
			}
		}
		#endregion

		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(buffer, node, keywords)) {
				ReportUnknownValue(buffer, node, lineInfo, context);
			}
		}
		#endregion
	}

	/// <summary>
	/// There is no inherit keyword in this table, and its ids start at 1.
	/// </summary>
	internal class ShapeRenderingAttribute : PresentationAttribute {

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(1, "auto", 2, "optimizeQuality", 3, "optimizeSpeed");
		#region Public Identities
		public const int Auto = 1;
		public const int OptimizeQuality = 2;
		public const int OptimizeSpeed = 3;
		#endregion
		#region  Constructors and Destructor
		internal ShapeRenderingAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(buffer, node, keywords)) {
				ReportUnknownValue(buffer, node, lineInfo, context);
			}
		}
		#endregion
	}

	/// <summary>
	/// A number is tried before the inherit and auto keywords.
	/// </summary>
	internal class InheritAutoAttribute : PresentationAttribute {
		#region Public Identities
		public const int Inherit = 0;
		public const int Auto = 1;
		#endregion

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto");

		#region  Constructors and Destructor
		internal InheritAutoAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseNumber(buffer, node)) {
				if (!TryParseKeyword(buffer, node, keywords)) {
					ReportUnknownValue(buffer, node, lineInfo, context);
				}
			}
		}
		#endregion
	}

	internal class LengthAdjustAttribute : PresentationAttribute {
		#region Public Identities
		public const int Spacing = 1;
		public const int SpacingAndGlyphs = 2;
		#endregion

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(1, "spacing", 2, "spacingAndGlyphs");

		#region  Constructors and Destructor
		internal LengthAdjustAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		#region Protected Properties
		/// <summary>
		/// An absent value defaults to the spacing keyword.
		/// </summary>
		protected override Dalronia.Xml.Attributes.IAttributeValue DefaultValue {
			get {
				return keywords["spacing"];
			}
		}
		#endregion
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(buffer, node, keywords)) {
				ReportUnknownValue(buffer, node, lineInfo, context);
			}
		}
		#endregion
	}

	/// <summary>
	/// Marked as inherited, with a URI tried before the keywords and none as the default.
	/// MaskAttribute parses the same way but does not override Inherited.
	/// </summary>
	internal class ClipAttribute : PresentationAttribute {
		#region Public Identities
		public const int Inherit = 0;
		public const int None = 1;
		#endregion

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(0, "inherit", 1, "none");

		#region  Constructors and Destructor
		internal ClipAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		#region Protected Properties
		protected override Dalronia.Xml.Attributes.IAttributeValue DefaultValue {
			get {
				return keywords["none"];
			}
		}
		#endregion
		#region Public Properties
		public override bool Inherited {
			get {
				return true;
			}
		}
		#endregion
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseUri(buffer, node)) {
				if (!TryParseKeyword(buffer, node, keywords)) {
					ReportUnknownValue(buffer, node, lineInfo, context);
				}
			}
		}
		#endregion
	}

	internal class VectorEffectAttribute : PresentationAttribute {
		#region Public Identities
		public const int StrokeWidth = 1;
		public const int UserSpaceOnUseValue = 2;
		#endregion

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(1, "strokeWidth", 2, "userSpaceOnUse");

		#region  Constructors and Destructor
		internal VectorEffectAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		#region Protected Properties
		/// <summary>
		/// An absent value defaults to the strokeWidth keyword.
		/// </summary>
		protected override Dalronia.Xml.Attributes.IAttributeValue DefaultValue {
			get {
				return keywords["strokeWidth"];
			}
		}
		#endregion
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(buffer, node, keywords)) {
				ReportUnknownValue(buffer, node, lineInfo, context);
			}
		}
		#endregion
	}

	/// <summary>
	/// A URI is tried before the inherit and none keywords, and DefaultValue returns none.
	/// </summary>
	internal class MaskAttribute : PresentationAttribute {
		#region Public Identities
		public const int Inherit = 0;
		public const int None = 1;
		#endregion

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(0, "inherit", 1, "none");

		#region  Constructors and Destructor
		internal MaskAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		#region Protected Properties
		protected override Dalronia.Xml.Attributes.IAttributeValue DefaultValue {
			get {
				return keywords["none"];
			}
		}
		#endregion
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseUri(buffer, node)) {
				if (!TryParseKeyword(buffer, node, keywords)) {
					ReportUnknownValue(buffer, node, lineInfo, context);
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Accepts only align or stretch. There is no DefaultValue override here, so the base class
	/// default applies.
	/// </summary>
	internal class StretchAttribute : PresentationAttribute {
		#region Public Identities
		public const int Align = 1;
		public const int StretchValue = 2;
		#endregion

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(1, "align", 2, "stretch");

		#region  Constructors and Destructor
		internal StretchAttribute(Tag ns, Tag localName):base(ns, localName) {}
		#endregion
		#region Public Members
		public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(buffer, node, keywords)) {
				ReportUnknownValue(buffer, node, lineInfo, context);
			}
		}
		#endregion
	}
}
