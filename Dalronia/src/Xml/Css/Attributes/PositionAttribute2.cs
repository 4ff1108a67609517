/*
 * Defines attributes whose values are keywords. Each one is a CssValueAttribute subclass with
 * public integer codes, a table that pairs each code with its keyword, a constructor that takes
 * its default from that table, and a Parse override. Most classes try the keyword table first.
 * Some then fall back to a generic value, a string, a length or a list, and the input goes to
 * ReportUnknownValue only when every attempt fails. Four classes OR a bit into the node's Depth
 * after a keyword matches. TextAlignAttribute also has a helper that reduces its keywords to
 * start, center or end for a given page.
 */
#pragma warning disable 66219
using System;
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css.Attributes;
using Dalronia.Xml.Css.Attributes2;

namespace Dalronia.Xml.Css.Attributes {
	/// <summary>
	/// 7.15.1: position
	/// 
	/// Consumes
	///  position ::= “inherit” | “static” | “relative”
	/// </summary>

	internal class PositionAttribute2: CssValueAttribute {
		/// <summary>
		/// These are the codes carried by the table values below. Inherit is 0 here and in most
		/// classes of this file. Classes that have no inherit keyword number their codes from 1.
		/// </summary>
		public const int Inherit = 0;
		public const int Static = 1;
		public const int Relative = 2;

		/// <summary>
		/// Arguments come in pairs: a code, then its keyword. Parse matches input against the
		/// keyword text, and the constructor indexes the table by that same text. Renaming a
		/// keyword therefore means changing both places.
		/// </summary>
		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Inherit,   "inherit",
			Static, "static",
			Relative, "relative"
			);

		internal PositionAttribute2(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			// The default is looked up in this table by its keyword text, so the string must match
			// an entry exactly. Here it is 'static', which is code 1.
			DefaultValue2 = keywords["static"];
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			// OnAttach runs only when the keyword matched. The early return skips it on failure,
			// so an unparsed value never sets the bit.
			if (!TryParseKeyword(value, node, keywords)) {
				ReportUnknownValue(value, node, lineInfo, context);
				return;
			}

			OnAttach(node);
		}

		public override void OnAttach(IXmlNode node) {
			// ORs in bit 0x0040 and leaves the other bits of Depth unchanged, so calling it twice
			// has the same effect as calling it once. The boolean, whitespace and wrap attributes
			// below set 0x0004 instead, so the two bits stay distinct.
			node.Depth |= 0x0040;
		}

	}

	/// <summary>
	/// Accepts three keywords with default 'before'. Unlike PositionAttribute2, it sets
	/// InheritByDefault and has no OnAttach step.
	/// </summary>
	internal class AlignmentBaselineAttribute: CssValueAttribute {
		public const int Inherit = 0;
		public const int Before = 1;
		public const int Baseline = 2;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Inherit,   "inherit",
			Before, "before",
			Baseline, "baseline"
			);

		internal AlignmentBaselineAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["before"];
			// This is left at the base value in classes that do not set it. Of the classes here,
			// only AlignmentBaseline, BorderStyle, TextAlign, TextAlignLast, BooleanFlag,
			// WhiteSpaceTreatment, WrapOption and WritingMode turn it on.
			InheritByDefault = true;
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			// Accepts keywords only. Any other text, including numbers, goes straight to
			// ReportUnknownValue with no further attempt.
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}


	/// <summary>
	/// 7.30.7: rendering-intent
	/// 
	/// Consumes
	///  rendering-intent ::= “inherit” | “auto” | “perceptual” | “relative-colorimetric” | “saturation” | “absolute-colorimetric”
	/// </summary>

	internal class RenderingIntentAttribute: CssValueAttribute {
		/// <summary>
		/// Six codes, 0 to 5. This table is built from an explicit object array, but the order is
		/// the same code-then-keyword pairing used by the shorter tables.
		/// </summary>
		public const int Inherit = 0;
		public const int Auto = 1;
		public const int Perceptual = 2;
		public const int RelativeColorimetric = 3;
		public const int Saturation = 4;
		public const int AbsoluteColorimetric = 5;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(new object[] {
			Inherit, 	"inherit",
			Auto, 	"auto",
			Perceptual, 	"perceptual",
			RelativeColorimetric, 	"relative-colorimetric",
			Saturation, 	"saturation",
			AbsoluteColorimetric, 	"absolute-colorimetric"
			});

		internal RenderingIntentAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			// The default is 'auto', code 1, not Inherit.
			DefaultValue2 = keywords["auto"];
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}
	
	/// <summary>
	/// This class has no 'inherit' entry and no code 0; codes run from 1 to 3. An input of
	/// 'inherit' is therefore reported as unknown.
	/// </summary>
	internal class ScopeAttribute: CssValueAttribute {
		public const int Page = 1;
		public const int PageSequence = 2;
		public const int Document = 3;
		
		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Page, "page",
			PageSequence, "page-sequence",
			Document, "document"
			);
		
		internal ScopeAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			// The default is 'page-sequence', code 2.
			DefaultValue2 = keywords["page-sequence"];
		}
		
		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}

	/// <summary>
	/// 8.3.4: fragment
	/// 
	/// Consumes
	///  fragment ::= “table” | “table-fragment” | “page”
	/// </summary>

	internal class TableBoundaryAttribute: CssValueAttribute {
		/// <summary>
		/// Codes are local to each class. Page is 3 here but 1 in ScopeAttribute. A value's code
		/// must only be compared with the constants of the class that parsed it.
		/// </summary>
		public const int Table = 1;
		public const int TableFragment = 2;
		public const int Page = 3;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Table, "table",
			TableFragment, "table-fragment",
			Page, "page"
			);

		internal TableBoundaryAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["table"];
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}

	internal class RetrievePositionAttribute: CssValueAttribute {
		/// <summary>
		/// Four codes from 1 and no inherit keyword. The default is code 1,
		/// 'first-starting-within-page'.
		/// </summary>
		public const int FirstStartingWithinPage = 1;
		public const int FirstIncludingCarryover = 2;
		public const int LastStartingWithinPage = 3;
		public const int LastEndingWithinPage = 4;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			FirstStartingWithinPage, "first-starting-within-page",
			FirstIncludingCarryover, "first-including-carryover",
			LastStartingWithinPage, "last-starting-within-page",
			LastEndingWithinPage, "last-ending-within-page"
			);

		internal RetrievePositionAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["first-starting-within-page"];
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}

	internal class RetrieveBoundaryAttribute: CssValueAttribute {
		/// <summary>
		/// FirstIncludingCarryover is 2 here, as in RetrievePositionAttribute, and has the same
		/// keyword. The other three keywords drop the '-within-page' suffix, so inputs are not
		/// interchangeable between the two classes.
		/// </summary>
		public const int FirstStarting = 1;
		public const int FirstIncludingCarryover = 2;
		public const int LastStarting = 3;
		public const int LastEnding = 4;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			FirstStarting, "first-starting",
			FirstIncludingCarryover, "first-including-carryover",
			LastStarting, "last-starting",
			LastEnding, "last-ending"
			);

		internal RetrieveBoundaryAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["first-starting"];
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}

	internal class TextDecorationAttribute: CssValueAttribute {
		public const int Inherit = 0;
		public const int None = 1;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Inherit, "inherit",
			None, "none"
			);

		internal TextDecorationAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["none"];
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			// Three parsers are tried in order: the keyword table, TryParseValue, then
			// TryParseString. Because && short-circuits, the first success ends the chain, and the
			// report is reached only when all three fail. For example, 'none' stops at the table
			// with code 1.
			if (!TryParseKeyword(value, node, keywords) && !TryParseValue(value, node) && !TryParseString(value, node))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}
	
	/// <summary>
	/// 5.10: border-style, outline-style, column-rule-style
	/// 
	/// Consumes
	///  border-style  ::= enum‑source? <border‑style>
	///  column-rule-style ::= enum‑source? <border‑style>
	///  enum‑source   ::= “inherit”
	///  <border-style>::= "none" | "dotted" | "dashed" | "solid"| "double" | "groove" | "ridge"
	/// </summary>

	internal class BorderStyleAttribute2: CssValueAttribute {
		/// <summary>
		/// Codes 0 to 7. 'inherit' is 0 and each border style follows in the order of the summary
		/// grammar.
		/// </summary>
		public const int Inherit = 0;
		public const int None = 1;
		public const int Dotted = 2;
		public const int Dashed = 3;
		public const int Solid = 4;
		public const int Double = 5;
		public const int Groove = 6;
		public const int Ridge = 7;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(new object[] {
			Inherit, 	"inherit",
			None, 	"none",
			Dotted, 	"dotted",
			Dashed, 	"dashed",
			Solid, 	"solid",
			Double, 	"double",
			Groove, 	"groove",
			Ridge, 	"ridge"
			});

		internal BorderStyleAttribute2(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			// The default is 'solid', code 4. InheritByDefault is also turned on.
			DefaultValue2 = keywords["solid"];
			InheritByDefault = true;
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}
	
	internal class ScaleToFitDimensionAttribute: CssValueAttribute {
		/// <summary>
		/// Three codes; the default is 'width', code 1.
		/// </summary>
		public const int Inherit = 0;
		public const int Width = 1;
		public const int Height = 2;
		
		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Inherit,  	"inherit",
			Width, 	"width",
			Height, 	"height"
			);
		
		internal ScaleToFitDimensionAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["width"];
		}
		
		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}
	
	/// <summary>
	/// 7.26.4: scaling
	/// 
	/// Consumes
	///  scaling ::= “inherit” | “auto” | “integer-pixels” | “resample-any-method”
	/// </summary>
	
	internal class ImageScalingAttribute: CssValueAttribute {
		/// <summary>
		/// Four codes, 0 to 3; the default is 'auto', code 1.
		/// </summary>
		public const int Inherit = 0;
		public const int Auto = 1;
		public const int IntegerPixels = 2;
		public const int ResampleAnyMethod = 3;
		
		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Inherit, 		"inherit",
			Auto, 		"auto",
			IntegerPixels, 	"integer-pixels",
			ResampleAnyMethod, 	"resample-any-method"
			);
		
		internal ImageScalingAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["auto"];
		}
		
		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}
	
	/// <summary>
	/// 7.12.5: merge
	/// 
	/// Consumes
	///  merge ::= "replace" | "new"
	/// </summary>
	
	internal class ReplaceModeAttribute: CssValueAttribute {
		/// <summary>
		/// There is no inherit keyword. The two codes start at 1 and the default is 'replace'.
		/// </summary>
		public const int Replace = 1;
		public const int New = 2;
					
		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Replace,    "replace",
			New, 	   "new"
			);
		
		internal ReplaceModeAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["replace"];
		}
		
		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}
	
	internal class ForeignAttributesAttribute: CssValueAttribute {
		/// <summary>
		/// Accepts either one of two keywords or, failing that, a list of values read one at a
		/// time.
		/// </summary>
		public const int Inherit = 0;
		public const int None = 1;
		
		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Inherit, 	"inherit",
			None, 	"none"
			);
		
		internal ForeignAttributesAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["none"];
		}
		
		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			// The list is built only when the input is not 'inherit' or 'none'.
			if (!TryParseKeyword(value, node, keywords)) {
				Dalronia.Xml.Attributes.ListAttribute attr = new Dalronia.Xml.Attributes.ListAttribute();
				// next is an offset into value. ReadValue advances it past each item it reads.
				int next = 0;
				IAttributeValue item;
				// The bounds check comes first, so ReadValue is never called once the input is
				// used up. A null result ends the loop early and leaves next short of the end.
				while (next < value.Length && (item=ReadValue(value, ref next, node))!=null)
					attr.Children.Add(item);
				
				// The list is accepted only when it consumed the whole input and holds at least
				// one item. An empty input never enters the loop and is reported. So is input
				// where ReadValue stops before the end, even if earlier items were read.
				if (next == value.Length && attr.Children.Count>0) {
					// The list is stored under this attribute definition as its key in the node's
					// attribute collection.
					node.Attributes[this]=attr;
				}
				else
					ReportUnknownValue(value, node, lineInfo, context);
			}
		}
	}
	
	/// <summary>
	/// 7.8.1: overflow
	/// 
	/// Consumes
	///  overflow ::= "inherit" | "none" | "all"
	/// </summary>
	
	internal class NoneOrAllAttribute: CssValueAttribute {
		/// <summary>
		/// Codes 0 to 2; the default is 'none', code 1.
		/// </summary>
		public const int Inherit = 0;
		public const int None = 1;
		public const int All = 2;
		
		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Inherit, 	"inherit",
			None, 	"none",
			All, 	"all"
			);
		
		internal NoneOrAllAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["none"];
		}
		
		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}

	internal class VisibilityAttribute: CssValueAttribute {
		/// <summary>
		/// Only 'show' (1) and 'hide' (2) are accepted; there is no inherit code.
		/// </summary>
		public const int Show = 1;
		public const int Hide = 2;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Show,   "show",
			Hide, 	"hide"
			);

		internal VisibilityAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["show"];
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}


	/// <summary>
	/// 6.2: providing-space-as-leader
	/// 
	/// Consumes
	///  providing-space-as-leader ::= “inherit” | "auto" | suppress” | “retain”
	/// </summary>

	internal class RetainSuppressAttribute: CssValueAttribute {
		/// <summary>
		/// Codes 0 to 3; the default is 'auto', code 1.
		/// </summary>
		public const int Inherit = 0;
		public const int Auto = 1;
		public const int Suppress = 2;
		public const int Retain = 3;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Inherit,  		"inherit",
			Auto, 		"auto",
			Suppress, 	"suppress",
			Retain, 	"retain"
			);

		internal RetainSuppressAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["auto"];
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}

	/// <summary>
	/// 7.33.5: use-token
	/// 
	/// Consumes
	/// use-token ::= "xsl-preceding" | "xsl-following" | "xsl-any"
	/// </summary>

	internal class ForeignPrecedenceAttribute: CssValueAttribute {
		/// <summary>
		/// Codes 1 to 3; the default is 'xsl-any', code 3.
		/// </summary>
		public const int XslPreceding = 1;
		public const int XslFollowing = 2;
		public const int XslAny = 3;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			XslPreceding,  "xsl-preceding",
			XslFollowing, "xsl-following",
			XslAny, "xsl-any"
			);

		internal ForeignPrecedenceAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["xsl-any"];
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			// Anything other than the three keywords is read as a list of profile names.
			if (!TryParseKeyword(value, node, keywords)) {
				Dalronia.Xml.Attributes.ListAttribute attr = new Dalronia.Xml.Attributes.ListAttribute();
				int next = 0;
				IAttributeValue by;
				// The loop works like the one in ForeignAttributesAttribute, except each item
				// comes from CssValueParser.ReadProfileName.
				while (next < value.Length && (by = CssValueParser.ReadProfileName(value, ref next, node))!=null)
					attr.Children.Add(by);

				// The acceptance rule is the same: the whole input must be consumed and at least
				// one name read. Otherwise the value is reported.
				if (next == value.Length && attr.Children.Count>0) {
					node.Attributes[this]=attr;
				}
				else
					ReportUnknownValue(value, node, lineInfo, context);
			}
		}
	}

	internal class UseTargetContextAttribute: CssValueAttribute {
		/// <summary>
		/// This attribute has a single keyword, which is also its default. Any other input gets one
		/// more chance through TryParseValue.
		/// </summary>
		public const int UseTargetProcessingContext = 1;
		private readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			UseTargetProcessingContext, "use-target-processing-context"
			);

		internal UseTargetContextAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["use-target-processing-context"];
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords) && !TryParseValue(value, node))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}
	
	internal class DocumentRootAttribute: CssValueAttribute {
		/// <summary>
		/// Same shape as UseTargetContextAttribute: one keyword that doubles as the default, then
		/// TryParseValue.
		/// </summary>
		public const int DocumentRoot = 1;
		private readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			DocumentRoot, "document-root"
			);

		internal DocumentRootAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["document-root"];
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords) && !TryParseValue(value, node))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}

	internal class UseNormalStylesheetAttribute: CssValueAttribute {
		/// <summary>
		/// Same shape again: a single keyword default, with TryParseValue as the fallback.
		/// </summary>
		public const int UseNormalStylesheet = 1;
		private readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			UseNormalStylesheet, "use-normal-stylesheet"
			);

		internal UseNormalStylesheetAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["use-normal-stylesheet"];
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords) && !TryParseValue(value, node))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}

	/// <summary>
	/// 8.3.13: text-align
	/// 
	/// Consumes
	///  text-align ::= "inherit" | "start" | "center" | "end" | "justify" | "inside" | "outside" | "left"
	///                 | "right" | <string>
	/// </summary>

	internal class TextAlignAttribute: CssValueAttribute {
		/// <summary>
		/// Codes 0 to 8. ResolveAlignment below depends on these exact numbers.
		/// </summary>
		public const int Inherit = 0;
		public const int Start = 1;
		public const int Center = 2;
		public const int End = 3;
		public const int Justify = 4;
		public const int Inside = 5;
		public const int Outside = 6;
		public const int Left = 7;
		public const int Right = 8;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(new object[] {
			Inherit, 	"inherit",
			Start, 	"start",
			Center, 	"center",
			End, 	"end",
			Justify,	"justify",
			Inside,	"inside",
			Outside, 	"outside",
			Left, 	"left",
			Right, 	"right"
			});

		internal TextAlignAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			// The default is 'start', code 1, and the value is inherited by default.
			DefaultValue2 = keywords["start"];
			InheritByDefault = true;
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			// When no keyword matches, the text is tried as a string before being reported.
			if (!TryParseKeyword(value, node, keywords) && !TryParseString(value, node))
				ReportUnknownValue(value, node, lineInfo, context);
		}

		/// <summary>
		/// Reduces a parsed value to Start (1), Center (2) or End (3) of this class. Left folds
		/// into Start and Right into End. Inside and Outside depend on the page parity of the
		/// area's owner, which is read only in those two cases. The value must come from this
		/// attribute: TextAlignLastAttribute numbers the same keywords differently.
		/// </summary>
		public static int ResolveAlignment(IAttributeValue value, Dalronia.Formatting.Layout.Area area) {
			switch (value.Type) {
			case Start:
			case Left:
				return Start;

			case End:
			case Right:
				return End;

			case Center:
				return Center;

			// Inside gives End where IsOddPage is false and Start on odd pages. For example,
			// 'inside' on a page whose IsOddPage is false returns 3.
			case Inside:
				if (!area.Owner.IsOddPage)
					return End; // yes, it's not a bug

				return Start;

			// Outside is the mirror image: Start where IsOddPage is false, End on odd pages.
			case Outside:
				if (!area.Owner.IsOddPage)
					return Start; // yes, it's not a bug

				return End;

			default:
				// Justify, Inherit and any type not listed above land here, so callers must handle
				// -1.
				return -1;
			}
		}
	}

	/// <summary>
	/// 7.15.3: text-align-last
	/// 
	/// Consumes 
	///  text-align-last ::= "inherit" | "relative" | "start" | "center" | "end" | "justify" | "inside" | "outside" | "left" | "right"
	/// </summary>

	internal class TextAlignLastAttribute: CssValueAttribute {
		/// <summary>
		/// Relative takes code 1, which pushes Start to 2, Center to 3 and so on. The same keyword
		/// therefore has a different code than in TextAlignAttribute.
		/// </summary>
		public const int Inherit = 0;
		public const int Relative = 1;
		public const int Start = 2;
		public const int Center = 3;
		public const int End = 4;
		public const int Justify = 5;
		public const int Inside = 6;
		public const int Outside = 7;
		public const int Left = 8;
		public const int Right = 9;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(new object[] {
			Inherit, 	"inherit",
			Relative, 	"relative",
			Start, 	"start",
			Center, 	"center",
			End, 	"end",
			Justify,	"justify",
			Inside,	"inside",
			Outside, 	"outside",
			Left, 	"left",
			Right, 	"right"
			});

		internal TextAlignLastAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			// The default is 'relative', code 1, and the value is inherited by default.
			DefaultValue2 = keywords["relative"];
			InheritByDefault = true;
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			// Unlike TextAlignAttribute, there is no string fallback; an unmatched keyword is
			// always reported.
			if (!TryParseKeyword(value, node, keywords)) {
				ReportUnknownValue(value, node, lineInfo, context);
			}
		}
	}
	
	internal class FontMetricsAttribute: CssValueAttribute {
		/// <summary>
		/// Two codes; the default is 'use-font-metrics', code 1.
		/// </summary>
		public const int Inherit = 0;
		public const int UseFontMetrics = 1;
		
		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Inherit, 	"inherit",
			UseFontMetrics, 	"use-font-metrics"
			);
		
		internal FontMetricsAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["use-font-metrics"];
		}
		
		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			// A length is tried before the keyword table, so any input the length parser accepts
			// never reaches the table. 'inherit' fails as a length and then matches code 0.
			if (!TryParseLength(value, node) && !TryParseKeyword(value, node, keywords)){
				ReportUnknownValue(value, node, lineInfo, context);
			}
		}
	}

	/// <summary>
	/// 8.1.14: enough
	/// 
	/// Consumes
	///  enough ::= "inherit" | "auto" | "true" | "false"
	/// </summary>

	internal class AutoBooleanAttribute: CssValueAttribute {
		/// <summary>
		/// Codes 0 to 3; the default is 'auto', code 1.
		/// </summary>
		public const int Inherit = 0;
		public const int Auto = 1;
		public const int True = 2;
		public const int False = 3;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Inherit,   "inherit",
			Auto, 	"auto",
			True,	"true",
			False,	"false"
			);

		internal AutoBooleanAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["auto"];
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords)) {
				ReportUnknownValue(value, node, lineInfo, context);
			}
		}
	}

	/// <summary>
	///  wrap-option,  8.3.15:
	///  table-omit-footer-at-break, 8.3.20:
	///  table-omit-initial-header, 8.3.19:
	///  white-space-collapse, 8.3.14
	/// 
	/// Consumes:
	///  enum-source? boolean
	///  enum-source ::= “inherit”
	///  boolean     ::= “false” | “true”
	///  
	/// Produces:
	///   0 - inherit
	///   1 - false
	///   2 - true
	/// </summary>

	internal class BooleanFlagAttribute: CssValueAttribute {
		/// <summary>
		/// These codes match the Produces list in the summary: 0 inherit, 1 false, 2 true.
		/// </summary>
		public const int Inherit = 0;
		public const int False = 1;
		public const int True = 2;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Inherit,   "inherit",
			False,	"false",
			True,	"true"
			);

		internal BooleanFlagAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			// The default is 'true', code 2, and the value is inherited by default.
			DefaultValue2 = keywords["true"];
			InheritByDefault = true;
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			// As in PositionAttribute2, a failed match returns before OnAttach, so the bit is set
			// only after a keyword matched.
			if (!TryParseKeyword(value, node, keywords)) {
				ReportUnknownValue(value, node, lineInfo, context);
				return;
			}

			OnAttach(node);
		}

		public override void OnAttach(IXmlNode node) {
			// Sets bit 0x0004. WhiteSpaceTreatmentAttribute and WrapOptionAttribute2 set the same
			// bit, so the bit alone cannot tell which of the three matched.
			node.Depth |= 0x0004;
		}
	}


	/// <summary>
	/// 7.15.5: linefeed-treatment
	/// 
	/// Consumes
	///  linefeed-treatment ::= "inherit" | "ignore" | "preserve" | "ignore-if-before-linefeed"
	///                         | "ignore-if-after-linefeed" | "ignore-if-surrounding-linefeed"
	/// 
	/// Produces
	///   0 - inherit
	///   1 - ignore
	///   2 - preserve
	///   3 - ignore-if-before-linefeed
	///   4 - ignore-if-after-linefeed
	///   5 - ignore-if-surrounding-linefeed
	/// </summary>

	internal class WhiteSpaceTreatmentAttribute: CssValueAttribute {
		/// <summary>
		/// Codes 0 to 5, in the order of the summary's Produces list.
		/// </summary>
		public const int Inherit = 0;
		public const int Ignore = 1;
		public const int Preserve = 2;
		public const int IgnoreIfBeforeLinefeed = 3;
		public const int IgnoreIfAfterLinefeed = 4;
		public const int IgnoreIfSurroundingLinefeed = 5;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(new object[] {
			Inherit,	"inherit",
			Ignore,	"ignore",
			Preserve,	"preserve",
			IgnoreIfBeforeLinefeed,"ignore-if-before-linefeed",
			IgnoreIfAfterLinefeed,	"ignore-if-after-linefeed",
			IgnoreIfSurroundingLinefeed,	"ignore-if-surrounding-linefeed"
			});

		internal WhiteSpaceTreatmentAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			// The default is 'ignore-if-surrounding-linefeed', code 5, and the value is inherited
			// by default.
			DefaultValue2 = keywords["ignore-if-surrounding-linefeed"];
			InheritByDefault = true;
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords)) {
				ReportUnknownValue(value, node, lineInfo, context);
				return;
			}

			OnAttach(node);
		}

		public override void OnAttach(IXmlNode node) {
			// This is the same bit 0x0004 that BooleanFlagAttribute and WrapOptionAttribute2 set.
			node.Depth |= 0x0004;
		}
	}

	internal class WrapOptionAttribute2: CssValueAttribute {
		/// <summary>
		/// Codes 0 to 2; the default is 'wrap', code 2.
		/// </summary>
		public const int Inherit = 0;
		public const int NoWrap = 1;
		public const int Wrap = 2;
		
		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Inherit, 	"inherit",
			NoWrap,	"no-wrap",
			Wrap,	"wrap"
			);

		internal WrapOptionAttribute2(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["wrap"];
			InheritByDefault = true;
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords)) {
				ReportUnknownValue(value, node, lineInfo, context);
				return;
			}

			// OnAttach is reached only after a keyword matched; its bit is the shared 0x0004.
			OnAttach(node);
		}

		public override void OnAttach(IXmlNode node) {
			node.Depth |= 0x0004;
		}
	}

	/// <summary>
	/// 7.26.3: scaling-method
	/// 
	/// Consumes
	///  scaling-method ::= “inherit” | "uniform" | "non-uniform"
	/// </summary>


	internal class ScaleUniformityAttribute: CssValueAttribute {
		/// <summary>
		/// Codes 0 to 2; the default is 'uniform', code 1.
		/// </summary>
		public const int Inherit = 0;
		public const int Uniform = 1;
		public const int NonUniform = 2;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(
			Inherit,	"inherit",
			Uniform,	"uniform",
			NonUniform,	"non-uniform"
			);

		internal ScaleUniformityAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			DefaultValue2 = keywords["uniform"];
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}

	/// <summary>
	/// 7.27.9: inline-progression-direction
	/// 
	/// Consumes 
	///  inline-progression-direction ::= “inherit” | “lr-tb” | “rl-tb” | “tb-rl” | “tb-lr” | “bt-lr” | 
	///                                   “bt-rl” | “lr-bt” | “rl-bt” | “lr-alternating-rl-bt” | “lr-alternating-rl-tb” | 
	///                                   “lr-inverting-rl-bt” | “lr-inverting-rl-tb” | “tb-lr-in-lr-pairs” | "lr" | "rl" | "tb"
	/// </summary>

	internal class WritingModeAttribute: CssValueAttribute {
		/// <summary>
		/// Seventeen codes, 0 to 16, following the order of the summary grammar. The short forms
		/// 'lr', 'rl' and 'tb' get their own codes, 14 to 16.
		/// </summary>
		public const int Inherit = 0;
		public const int LrTb = 1;
		public const int RlTb = 2;
		public const int TbRl = 3;
		public const int TbLr = 4;
		public const int BtLr = 5;
		public const int BtRl = 6;
		public const int LrBt = 7;
		public const int RlBt = 8;
		public const int LrAlternatingRlBt = 9;
		public const int LrAlternatingRlTb = 10;
		public const int LrInvertingRlBt = 11;
		public const int LrInvertingRlTb = 12;
		public const int TbLrInLrPairs = 13;
		public const int Lr = 14;
		public const int Rl = 15;
		public const int Tb = 16;

		readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(new object[] {
			Inherit,	"inherit",
			LrTb,	"lr-tb",
			RlTb,	"rl-tb",
			TbRl,	"tb-rl",
			TbLr,	"tb-lr",
			BtLr,	"bt-lr",
			BtRl,	"bt-rl",
			LrBt,	"lr-bt",
			RlBt,	"rl-bt",
			LrAlternatingRlBt,	"lr-alternating-rl-bt",
			LrAlternatingRlTb,	"lr-alternating-rl-tb",
			LrInvertingRlBt,	"lr-inverting-rl-bt",
			LrInvertingRlTb,	"lr-inverting-rl-tb",
			TbLrInLrPairs,	"tb-lr-in-lr-pairs",
			Lr,	"lr",
			Rl,	"rl",
			Tb,	"tb"
			});

		internal WritingModeAttribute(Tag namespaceTag, Tag localNameTag): base(namespaceTag, localNameTag) {
			// The default is 'lr-tb', code 1, and the value is inherited by default.
			DefaultValue2 = keywords["lr-tb"];
			InheritByDefault = true;
		}

		public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
			if (!TryParseKeyword(value, node, keywords))
				ReportUnknownValue(value, node, lineInfo, context);
		}
	}
}
