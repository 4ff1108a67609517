/*
 * Turns a parsed XSL-FO tree into the content model that the base FlowContentBuilder paginates.
 * Finish runs in three steps: it reads the layout master set into page layouts, page sequence
 * masters and flow maps, then builds each page sequence with its flows cut into span sections.
 * Flags and ResolveBox sort nodes into element kinds and formatters, BuildPositions works out
 * margins, borders and padding, and BuildText applies text attributes through the handlers that
 * EnsureBuilder registers. EnsureBuilder creates the shared builders lazily, and every style or
 * box method calls it first. Page-number text, markers and bookmarks are resolved once layout is
 * under way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalronia;
using Dalronia.Annotations;
using Dalronia.Collections;
using Dalronia.Drawing.Colors;
using Dalronia.Fonts;
using Dalronia.Formatting;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Contents.Positions;
using Dalronia.Formatting.Layout;
using Dalronia.Formatting.Layout.Nodes;
using Dalronia.Publisher;
using Dalronia.Publisher.Configuration;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Logs;
using static Dalronia.Publisher.Number;
using Dalronia.Publisher.Output;
using Dalronia.Publisher.Output.Collections;
using Dalronia.Publisher.Output.Metadata;
using Dalronia.Text;
using static Dalronia.Text.Unicode;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css;
using Dalronia.Xml.Css.Attributes;
using Dalronia.Xml.FoInput;
using Dalronia.Xml.Formatting.Elements;
using ElementKind = Dalronia.Formatting.Layout.ElementKind;
using LengthAttribute = Dalronia.Xml.Attributes.LengthAttribute;

namespace Dalronia.Xml.Fo.Formatting
{
	/// <summary>
	/// Holds one mutable builder set (ContentBuilder, Layout, marginParser, spacings, borders) that
	/// each style or box call resets and refills, so calls must not interleave on one instance.
	/// </summary>
	internal class FoLayoutBuilder : FlowContentBuilder
	{
		/// <summary>
		/// Both scales stay 0 unless UseLineGap is set. "depth" sets depthScale to 1, "altitude"
		/// sets altitudeScale to 1, and "both" sets each to 0.5. Any other string leaves both at 0.
		/// </summary>
		internal double depthScale;
		internal double altitudeScale;

		/// <summary>
		/// Taken from AdjustStdType1Fonts. When true, the ratio methods return fixed values for
		/// four standard sans faces instead of reading the font's own metrics.
		/// </summary>
		internal bool legacyFontMetrics;
		internal bool secondaryFlag;

		/// <summary>
		/// Null until EnsureBuilder runs. It is then created with a border line style, and its
		/// parent is set to the style it first creates. GetStyleSheet returns it.
		/// </summary>
		internal ComputedStyle.StyleBuilder treeBuilder;

		private readonly FormattingElement root;
		internal readonly XslFoSchema nameTable;

		internal readonly bool extendedDimensions;
		internal readonly FoInputSettings inputSettings;

		/// <summary>
		/// Set only by BuildDocument. OnBuildTable checks it for null before warning about empty
		/// tables, so a direct call to Finish skips that warning.
		/// </summary>
		private Log log;
		/// <summary>
		/// These three parsers are created in EnsureBuilder. GetPageMargins and both BuildPositions
		/// overloads call EnsureBuilder first, because the fields are null before that.
		/// </summary>
		internal Border.BorderReader borders;
		internal Border2.BorderParser spacings;
		private LengthValue.MarginParser marginParser;

		/// <summary>
		/// Stays null until ProcessExternalReference finds a location that exists. It then maps
		/// each trimmed name to its location, and a later entry with the same name replaces the
		/// earlier one.
		/// </summary>
		public Dictionary<string, string> referenceNames;

		/// <summary>
		/// Set to true when Flags classifies a marker retrieval element (codes 4427 or 4430).
		/// IsPaginated returns this value.
		/// </summary>
		private bool usesMarkers;

		/// <summary> Reads the master name of a master element and checks that it is not declared yet </summary>
		private bool ProcessMasterName(FormattingElement master, ChainedDictionary<Tag, RangeMap<ContentLayout.Reference>> masters, out Tag masterName)
		{
			// Finish passes sequenceMasters for both simple page masters and page sequence
			// masters, and it adds each simple master to that map too. So a page sequence master
			// cannot reuse a simple master's name.
			StringAttribute name = nameTable.MasterName.GetAttribute(master) as StringAttribute;
			if (name == null)
			{
				ReportIgnoredElement(master, nameTable.MasterName, "Ignore master element");
				masterName = null;
				return false;
			}

			masterName = tags.LookupTag(name.Value);
			// A duplicate name sets masterName to null and returns false, so the caller skips the
			// whole master element.
			if (masters.ContainsKey(masterName))
			{
				AttributeError(master, nameTable.MasterName, "Master with given name already declared", "Ignore master element");
				masterName = null;
				return false;
			}
			return true;
		}

		/// <summary> Reads the master reference of an element </summary>
		private bool ProcessMasterReference(FormattingElement element, out Tag masterName)
		{
			// Prefers master-reference. If only master-name is present, its value is used after a
			// warning through Output.Log. With neither attribute, the element is skipped.
			StringAttribute reference = nameTable.MasterReference.GetAttribute(element) as StringAttribute;
			if (reference == null)
			{
				if ((reference = nameTable.MasterName.GetAttribute(element) as StringAttribute) != null)
				{
					Output.Log.Warning(APLogWarningType.FoAttribute, "Attribute 'master-reference' must be specified. Use value of 'master-name' attribute instead.", element);
				}
				else
				{
					ReportIgnoredElement(element, nameTable.MasterReference, "Ignore element");
					masterName = null;
					return false;
				}
			}

			// Reaching this line means reference is non-null, from one of the two attributes.
			masterName = tags.LookupTag(reference.Value);
			return true;
		}

		/// <summary> Resolves the master reference of an element to a declared simple page master </summary>
		private bool ProcessMasterReference(FormattingElement element, ChainedDictionary<Tag, ContentLayout> pageMasters, out ContentLayout layout)
		{
			// Looks only in pageMasters, which holds simple page masters. A sequence entry that
			// names a page sequence master therefore fails here and is dropped.
			Tag masterName;
			if (ProcessMasterReference(element, out masterName))
			{
				if (pageMasters.TryGetValue(masterName, out layout))
					return true;
				AttributeError(element, nameTable.MasterReference, "Reference to undeclared <fo:simple-page-master../>", "Ignore element");
			}
			layout = null;
			return false;
		}

		/// <summary>
		/// Turns the maximum-repeats attribute into a page count. A positive integer is returned as
		/// it is, for example 3 gives 3. A missing value, a non-integer, zero or a negative value
		/// gives int.MaxValue, which the range map treats as an unbounded count.
		/// </summary>
		private int ProcessRepeatable(FormattingElement element)
		{
			IntegerAttribute repeats = nameTable.MaximumRepeats.GetAttribute(element) as IntegerAttribute;

			if (repeats != null)
			{
				if (repeats.Value <= 0)
				{
					AttributeError(element, nameTable.MaximumRepeats, "Must be positive integer", "Use 'no-limit'");
				}
				else
				{
					return repeats.Value;
				}
			}

			return int.MaxValue;
		}

		private void ProcessConditions(FormattingElement element, out bool? isBlank, out bool? isFirst, out bool? isLast, out bool? isOdd)
		{
			// Each flag stays null when its attribute does not pick a case below. A null flag puts
			// no condition on the page when the alternative is added in Finish.
			isBlank = isFirst = isLast = isOdd = null;

			switch (nameTable.BlankOrNotBlank.GetAttribute(element).Type)
			{
				case 2:
					isBlank = false;
					break;
				case 1:
					isBlank = true;
					break;
			}

			// Page-position type 1 sets isFirst and isLast both to true, and type 4 sets both to
			// false. Types 2 and 3 each set only one flag and leave the other null.
			switch (nameTable.PagePosition.GetAttribute(element).Type)
			{
				case 2:
					isFirst = true;
					break;
				case 3:
					isLast = true;
					break;
				case 1:
					isFirst = isLast = true;
					break;
				case 4:
					isLast = isFirst = false;
					break;
			}

			switch (nameTable.OddOrEven.GetAttribute(element).Type)
			{
				case 2:
					isOdd = true;
					break;
				case 1:
					isOdd = false;
					break;
			}
		}

		/// <summary>
		/// Returns 2 when media-usage is missing or of type 1, and otherwise passes the type code
		/// through. GetPageSize accepts only 2, 3 and 4 and throws on any other code.
		/// </summary>
		private int GetMediaUsage([Inject] FormattingElement element)
		{
			IAttributeValue mediaUsage = nameTable.MediaUsage.GetAttribute(element);
			if (mediaUsage == null || mediaUsage.Type == 1)
				return 2;
			return mediaUsage.Type;
		}

		/// <summary>
		/// Resolves width and height under the media-usage rules. Under 2, indefinite is refused
		/// for both, so it falls back to auto. Under 4, lengths are refused and become indefinite.
		/// Under 3, the extent read first depends on orientation: if it is indefinite, the second
		/// may not be; if it is finite, a length on the second becomes indefinite.
		/// </summary>
		private Thickness GetPageSize([Inject] FormattingElement master, int mediaUsage, WritingOrientation orientation)
		{
			double width;
			double height;
			switch (mediaUsage)
			{
				case 2:
					width = GetPageExtent(master, nameTable.PageWidth, true, false);
					height = GetPageExtent(master, nameTable.PageHeight, true, false);
					break;
				case 3:
					if (orientation.IsVertical)
					{
						width = GetPageExtent(master, nameTable.PageWidth, false, false);
						height = GetPageExtent(master, nameTable.PageHeight, double.IsPositiveInfinity(width), !double.IsPositiveInfinity(width));
					}
					else
					{
						height = GetPageExtent(master, nameTable.PageHeight, false, false);
						width = GetPageExtent(master, nameTable.PageWidth, double.IsPositiveInfinity(height), !double.IsPositiveInfinity(height));
					}
					break;
				case 4:
					width = GetPageExtent(master, nameTable.PageWidth, false, true);
					height = GetPageExtent(master, nameTable.PageHeight, false, true);
					break;
				default:
					throw new ArgumentException("Unknown media-usage", "mediaUsage");
			}
			return new Thickness(0d, height, width, 0d);
		}

		/// <summary>
		/// Returns a point length, +Infinity for indefinite, or the auto size. Type 1 means auto
		/// and type 2 means indefinite. Type -1 is a length that is resolved and then clamped to
		/// the PageSettings bounds, so a length below MinPageExtent becomes MinPageExtent. An
		/// unresolvable length or any other type falls back to auto.
		/// </summary>
		private double GetPageExtent(FormattingElement master, AttributeDefinition attribute, bool disallowIndefinite, bool disallowLength)
		{
			IAttributeValue value = attribute.GetAttribute(master);
			double extent = 0d;
			bool useAuto = false;
			switch (value.Type)
			{
				case 1:
					useAuto = true;
					break;

				case 2:
					if (disallowIndefinite)
					{
						AttributeError(master, attribute, "Can not use 'indefinite' value with specified media-usage", "Use 'auto' value");
						useAuto = true;
					}
					else
						extent = double.PositiveInfinity;
					break;

				case -1:
					// When a length is not allowed, it is treated as indefinite. If indefinite is
					// not allowed either, it ends as auto.
					if (disallowLength)
					{
						AttributeError(master, attribute, "Can not use <length> value with specified media-usage", "Use 'indefinite' value");
						if (disallowIndefinite)
						{
							AttributeError(master, attribute, "Can not use 'indefinite' value with specified media-usage", "Use 'auto' value");
							useAuto = true;
						}
						else
							extent = double.PositiveInfinity;
						break;
					}

					// Percentages are resolved with a null base. A NaN result is caught below and
					// turned into auto.
					extent = ((LengthAttribute)value).GetLength(AttributeKind.Percent, null, null);
					if (double.IsNaN(extent))
					{
						AttributeError(master, attribute, "Invalid length", "Use 'auto' value");
						useAuto = true;
						break;
					}

					if (extent < PageSettings.MinPageExtent)
					{
						AttributeError(master, attribute, "Must be non less than {0}", "Use '{0}pt' value", PageSettings.MinPageExtent);
						extent = PageSettings.MinPageExtent;
					}

					if (extent > PageSettings.MaxPageExtent)
					{
						AttributeError(master, attribute, "Must be non greater than {0}", "Use '{0}pt' value", PageSettings.MaxPageExtent);
						extent = PageSettings.MaxPageExtent;
					}
					break;

				default:
					AttributeError(master, attribute, "Invalid length", "Use 'auto' value");
					useAuto = true;
					break;
			}

			// Auto chooses width or height by checking reference equality against the PageWidth
			// definition. It takes the size from Context when one was given, and from the
			// configured page otherwise.
			if (useAuto)
			{
				if (ReferenceEquals(attribute, nameTable.PageWidth))
					extent = Context != null ? Context.Width : inputSettings.Page.Width;
				else
					extent = Context != null ? Context.Height : inputSettings.Page.Height;
			}
			return extent;
		}

		[Inject]
		private WritingOrientation GetOrientation([Inject] IXmlNode node, [Inject] WritingOrientation parentOrientation, CellState state)
		{
			TextAlignment mode = default(TextAlignment);
			// A mode stored in Tags for this element's Id takes priority over the writing-mode
			// attribute. It applies only when state carries text and the node is a ContentElement.
			bool hasMode = state != null && state.Text != null && node is ContentElement && Tags.TryGetValue(((ContentElement)node).Id, out mode);

			// A null node or one without attributes keeps the parent's angle, with either the
			// tagged mode or the parent's whole orientation.
			if (node == null || node.Attributes == null)
			{
				if (hasMode)
					return WritingOrientation.Create(parentOrientation.Angle, mode);
				return parentOrientation;
			}

			IntegerAttribute rotation = node.Attributes.Get(nameTable.ReferenceOrientation) as IntegerAttribute;
			if (!hasMode)
			{
				if (node.Attributes.Get(nameTable.WritingMode) != null)
				{
					// Several writing-mode codes map to the same TextAlignment, such as 1 and 14
					// to LrTb. An unknown code keeps the parent's mode.
					switch (nameTable.WritingMode.GetAttribute(node).Type)
					{
						case 5:
							mode = TextAlignment.BtLr;
							break;
						case 6:
							mode = TextAlignment.BtRl;
							break;
						case 1:
						case 14:
							mode = TextAlignment.LrTb;
							break;
						case 7:
							mode = TextAlignment.LrBt;
							break;
						case 2:
						case 15:
							mode = TextAlignment.RlTb;
							break;
						case 8:
							mode = TextAlignment.RlBt;
							break;
						case 3:
						case 16:
							mode = TextAlignment.TbRl;
							break;
						case 4:
							mode = TextAlignment.TbLr;
							break;
						default:
							ReportWritingModeError(node, nameTable.WritingMode, "Use parent writing-mode");
							mode = parentOrientation.Mode;
							break;
					}
				}
				else
				{
					mode = parentOrientation.Mode;
				}
			}

			return WritingOrientation.Create(parentOrientation.Angle + (rotation == null ? 0 : rotation.Value), mode);
		}

		/// <summary>
		/// Starts from the configured crop margins. For a master that is a container, it parses the
		/// master's margin attributes instead.
		/// </summary>
		private Thickness GetPageMargins([Inject] FormattingElement master, Thickness pageSize)
		{
			Thickness result = inputSettings.Page.CropMargins.Clone();
			if (master.IsContainer)
			{
				EnsureBuilder();
				// A temporary page node whose edges are the page size, with a child content node,
				// lets percentage margins resolve against the page. The four sides are then read
				// back as fixed lengths, clockwise.
				FormatNode page = new FormatNode(this, ElementFormatter.Page, null, null, null, WritingOrientation.Default, null);
				page.Metrics.Edges = pageSize;
				FormattingNode content = new FormatNode(this, ElementFormatter.Page, page, null, null, WritingOrientation.Default, null);
				SideSet<LengthValue> values = marginParser.Parse(master, content, WritingOrientation.Default, false, false, false);
				result = new Thickness();
				foreach (Side side in DockingHelper.ClockwiseSides)
				{
					result[side] = ((FixedLength)values[side]).Length;
				}
			}
			return result;
		}

		/// <summary>
		/// Gives 0 when the region has no extent or the value cannot be resolved. Percentages
		/// resolve against the span of pageSize on the side that matches the anchor.
		/// </summary>
		private double GetRegionExtent(FormattingElement region, Thickness pageSize, Anchor side)
		{
			LengthAttribute extent = nameTable.Extent.GetAttribute(region) as LengthAttribute;
			if (extent == null)
				return 0d;

			double value = extent.GetLength(AttributeKind.Percent, null, pageSize.GetSpan(DockingHelper.ToSide(side)));
			if (double.IsNaN(value))
			{
				AttributeError(region, nameTable.Extent, "Invalid value", "Ignore attribute");
				return 0d;
			}
			return value;
		}

		/// <summary>
		/// The body region, anchored at Start, keeps zero offsets. Every other region gets its
		/// extent as a negative offset on the side opposite its anchor, so an extent of 36 stores
		/// -36 there. Normalize later reads that value back to adjust neighbouring regions.
		/// </summary>
		private void AddRegion(ContentLayout layout, FormattingElement region, Anchor side, string defaultName)
		{
			Thickness offsets = new Thickness(0d, 0d, 0d, 0d);
			double extent;
			if (side != Anchor.Start)
			{
				extent = GetRegionExtent(region, layout.StartOffsets, side);
				offsets[DockingHelper.Opposite(DockingHelper.ToSide(side))] = -extent;
			}

			Tag regionName;
			StringAttribute name = nameTable.RegionName.GetAttribute(region) as StringAttribute;
			// A missing or blank region-name falls back to the default name passed in, such as
			// "xsl-region-body". So an unnamed region still matches flows that use that name.
			if (name != null && !string.IsNullOrEmpty(name.Value.Trim()))
				regionName = tags.LookupTag(name.Value.Trim());
			else
				regionName = tags.LookupTag(defaultName);

			// A second region with the same name on one master is dropped, and the first one is
			// kept.
			if (layout.Regions.ContainsKey(regionName))
			{
				AttributeError(region, nameTable.RegionName, "Region with given name is already declared", "Ignore element");
				return;
			}

			ContentRegion contentRegion = new ContentRegion(regionName, offsets, side) { Span = GetOrientation(region, layout.Span, null), XmlSource = region };
			layout.Regions.Add(regionName, contentRegion);
			// Registers the region under its own name as the default flow target.
			// BuildPageSequence replaces these entries when a flow map applies.
			layout.Flow.Add(new FlowEntry(regionName, contentRegion));
		}

		/// <summary>
		/// Adds the name to flowNames on success. A missing flow-name, or a name already in the
		/// set, returns false with flowName null, so the flow is never registered.
		/// </summary>
		private bool ProcessFlowName(IXmlNode flow, Set<Tag> flowNames, out Tag flowName)
		{
			flowName = null;
			StringAttribute name = nameTable.FlowName.GetAttribute(flow) as StringAttribute;
			if (name == null)
			{
				ReportIgnoredElement(flow, nameTable.FlowName, "Ignore element");
				return false;
			}

			flowName = tags.LookupTag(name.Value);
			if (flowNames.ContainsKey(flowName))
			{
				flowName = null;
				AttributeError(flow, nameTable.FlowName, "Flow element with given 'flow-name' already exists", "Ignore element");
				return false;
			}
			flowNames.Add(flowName);
			return true;
		}

		private void OnLineHeightConditionality(TextStyle.TextStyleBuilder builder, KeyValuePair<AttributeDefinition, IAttributeValue> attribute, IXmlNode node)
		{
			// This handler and the others below are registered in EnsureBuilder and run while
			// ContentBuilder applies an element's attributes. Each one ignores a null value and
			// leaves the builder unchanged for unlisted codes.
			IAttributeValue value = attribute.Value;
			if (value == null)
				return;

			switch (value.Type)
			{
				case 1:
					// The conditionality flag is stored on the line-height data at level 1: type 1
					// sets it inverted and type 2 sets it not inverted.
					builder.Data.SetInverted(true, 1);
					break;
				case 2:
					builder.Data.SetInverted(false, 1);
					break;
			}
		}

		private void OnLineHeightPrecedence(TextStyle.TextStyleBuilder builder, KeyValuePair<AttributeDefinition, IAttributeValue> attribute, IXmlNode node)
		{
			IAttributeValue value = attribute.Value;
			if (value == null)
				return;

			switch (value.Type)
			{
				// An integer precedence becomes the line-height priority at level 1. Type 1 sets
				// the priority to int.MaxValue.
				case -3:
					builder.Data.Data.SetPriority(((IntegerAttribute)value).Value, 1);
					break;
				case 1:
					builder.Data.Data.SetPriority(int.MaxValue, 1);
					break;
			}
		}

		private void OnWhiteSpaceCollapse(TextStyle.TextStyleBuilder builder, KeyValuePair<AttributeDefinition, IAttributeValue> attribute, IXmlNode node)
		{
			IAttributeValue value = attribute.Value;
			if (value == null)
				return;

			switch (value.Type)
			{
				case 2:
					builder.IsSpaced = true;
					break;
				case 1:
					builder.IsSpaced = false;
					break;
				case 0:
					// Type 0 copies the parent builder's value, and the handlers below do the
					// same. This relies on builder.Parent being set, which BuildText does before
					// applying attributes.
					builder.IsSpaced = builder.Parent.IsSpaced;
					break;
			}
		}

		private void OnFontSelectionStrategy(TextStyle.TextStyleBuilder builder, KeyValuePair<AttributeDefinition, IAttributeValue> attribute, IXmlNode node)
		{
			IAttributeValue value = attribute.Value;
			if (value == null)
				return;

			switch (value.Type)
			{
				case 1:
					builder.Flags &= ~LineFlags.CharacterByCharacter;
					break;
				case 2:
					builder.Flags |= LineFlags.CharacterByCharacter;
					break;
				case 0:
					// Inheriting ORs in only the parent's CharacterByCharacter bit and leaves the
					// other flag bits alone.
					builder.Flags |= builder.Parent.Flags & LineFlags.CharacterByCharacter;
					break;
			}
		}

		private void OnWhiteSpaceTreatment(TextStyle.TextStyleBuilder builder, KeyValuePair<AttributeDefinition, IAttributeValue> attribute, IXmlNode node)
		{
			IAttributeValue value = attribute.Value;
			if (value == null)
				return;

			// Each code from 1 to 5 selects one BreakClass for Justification, and 0 inherits. Any
			// other code keeps the current value.
			switch (value.Type)
			{
				case 1:
					builder.Justification = BreakClass.Ignore;
					break;
				case 4:
					builder.Justification = BreakClass.IgnoreIfAfterLinefeed;
					break;
				case 3:
					builder.Justification = BreakClass.IgnoreIfBeforeLinefeed;
					break;
				case 5:
					builder.Justification = BreakClass.IgnoreIfSurroundingLinefeed;
					break;
				case 2:
					builder.Justification = BreakClass.Preserve;
					break;
				case 0:
					builder.Justification = builder.Parent.Justification;
					break;
			}
		}

		private void OnLinefeedTreatment(TextStyle.TextStyleBuilder builder, KeyValuePair<AttributeDefinition, IAttributeValue> attribute, IXmlNode node)
		{
			IAttributeValue value = attribute.Value;
			if (value == null)
				return;

			// Sets Spacing from the linefeed code: 1 Ignore, 2 Preserve, 3 TreatAsSpace, 4
			// TreatAsZeroWidthSpace, and 0 inherits.
			switch (value.Type)
			{
				case 1:
					builder.Spacing = ScriptClass.Ignore;
					break;
				case 2:
					builder.Spacing = ScriptClass.Preserve;
					break;
				case 3:
					builder.Spacing = ScriptClass.TreatAsSpace;
					break;
				case 4:
					builder.Spacing = ScriptClass.TreatAsZeroWidthSpace;
					break;
				case 0:
					builder.Spacing = builder.Parent.Spacing;
					break;
			}
		}

		private void OnWrapOption(TextStyle.TextStyleBuilder builder, KeyValuePair<AttributeDefinition, IAttributeValue> attribute, IXmlNode node)
		{
			IAttributeValue value = attribute.Value;
			if (value == null)
				return;

			// Sets IsPositioned. BuildRegionData treats a style as fixed only when both
			// IsPositioned and IsSpaced are false.
			switch (value.Type)
			{
				case 2:
					builder.IsPositioned = true;
					break;
				case 1:
					builder.IsPositioned = false;
					break;
				case 0:
					builder.IsPositioned = builder.Parent.IsPositioned;
					break;
			}
		}

		/// <summary>
		/// Uses text-depth when its type is not 1, with percentages taken against fontSize.
		/// Otherwise, or when the length resolves to NaN, it multiplies the font's descent ratio by
		/// the size. For example, 0.212 × 10 gives 2.12.
		/// </summary>
		internal double ResolveDescent(ContentElement element, Font font, double fontSize)
		{
			IAttributeValue depth = element[nameTable.TextDepth];
			if (depth.Type != 1)
			{
				double value = ((LengthAttribute)depth).GetLength(AttributeKind.Percent, null, fontSize);
				if (!double.IsNaN(value))
					return value;
				AttributeError(element, nameTable.TextDepth, "Unknown value", "Use font-metrics.");
			}
			return GetDescentRatio(font) * fontSize;
		}

		/// <summary>
		/// Mirrors ResolveDescent for text-altitude, using the ascent ratio, so 0.905 × 10 gives
		/// 9.05 for a legacy sans face.
		/// </summary>
		internal double ResolveAscent(ContentElement element, Font font, double fontSize)
		{
			IAttributeValue altitude = element[nameTable.TextAltitude];
			if (altitude.Type != 1)
			{
				double value = ((LengthAttribute)altitude).GetLength(AttributeKind.Percent, null, fontSize);
				if (!double.IsNaN(value))
					return value;
				AttributeError(element, nameTable.TextAltitude, "Unknown value", "Use font-metrics.");
			}
			return GetAscentRatio(font) * fontSize;
		}

		/// <summary>
		/// Computes box properties for a content element from padding, borders and margins.
		/// </summary>
		internal BoxProperties BuildPositions(ContentElement element, FormatNode node, bool isFirst, bool isLast)
		{
			EnsureBuilder();
			SideMap<Border2> padding = spacings.Parse(element, node, false);
			SideMap<Border> borderSides = borders.Read(element, node, false);
			bool adjusted = false;
			// For a breakable node, the begin and end margin builders are first loaded with minus
			// the padding plus border on those sides, at level 0. The parsed margins then account
			// for them. adjusted tells Parse that this was done.
			if (node.Definition.breakable && element != null)
			{
				adjusted = true;
				marginParser.Builders[node.Parent.Edges.Begin].SetValue(-padding[node.Parent.Edges.Begin].Length - borderSides[node.Parent.Edges.Begin].Length, 0);
				marginParser.Builders[node.Parent.Edges.End].SetValue(-padding[node.Parent.Edges.End].Length - borderSides[node.Parent.Edges.End].Length, 0);
			}

			SideSet<LengthValue> marginValues = marginParser.Parse(element, node, node.Parent.Edges, isFirst, isLast, adjusted);
			// Reference checks against the shared empty instances pick the cheaper BoxProperties
			// when the box has no border or padding.
			if (ReferenceEquals(borderSides, BoxProperties.EmptyBorders) && ReferenceEquals(padding, BoxProperties.EmptyCorners))
				return new BoxProperties(node, new Thickness(), marginValues);
			return new BorderedCellLayout(node, new Thickness(), marginValues, borderSides, padding);
		}

		/// <summary>
		/// Full box computation. It can suppress margins, borders or padding, and it has special
		/// cases for breakable blocks, row bodies, list labels and bodies, and list rows with star
		/// margins.
		/// </summary>
		internal BoxProperties BuildPositions(IXmlNode element, FormatNode node, bool isFirst, bool isLast, bool applyMargins, bool applyBorders, bool applyPadding, CellState state)
		{
			EnsureBuilder();
			bool adjusted = false;
			// Breakable blocks that are not directly inside a row, with state.referenceMode 0, get
			// begin and end margins set to the distance between the state's reference edges and
			// the enclosing metrics. The grandparent's metrics are used when the parent's content
			// options point back at this node's content.
			if (node.Definition.breakable && element != null && node.Parent != null && node.Parent.Definition.type != ElementKind.Row && state.referenceMode == 0)
			{
				adjusted = true;
				if (ReferenceEquals(node.Parent.Content.Options.source, node.Content))
				{
					marginParser.Builders[node.Parent.Edges.Begin].SetValue(state.Reference[node.Parent.Edges.Begin] - node.Parent.Parent.Metrics.edges[node.Parent.Edges.Begin], 1);
					marginParser.Builders[node.Parent.Edges.End].SetValue(state.Reference[node.Parent.Edges.End] - node.Parent.Parent.Metrics.edges[node.Parent.Edges.End], 1);
				}
				else
				{
					marginParser.Builders[node.Parent.Edges.Begin].SetValue(state.Reference[node.Parent.Edges.Begin] - node.Parent.Metrics.edges[node.Parent.Edges.Begin], 1);
					marginParser.Builders[node.Parent.Edges.End].SetValue(state.Reference[node.Parent.Edges.End] - node.Parent.Metrics.edges[node.Parent.Edges.End], 1);
				}
			}

			// When margins are off, CreateDefault still produces a margin set, so later code can
			// index marginValues on both sides.
			SideSet<LengthValue> marginValues = applyMargins
				? marginParser.Parse(element, node, node.Parent != null ? node.Parent.Edges : null, isFirst, isLast, adjusted)
				: marginParser.CreateDefault(isFirst, node.Parent != null ? node.Parent.Edges : null, isLast);

			SideMap<Border> borderSides;
			// A Body directly inside a Row, with a previous state, gets dotted borders on the over
			// and under sides. Each is as long as the previous edge minus the current one. They
			// are read from the preset builders with a null element.
			if (node.Definition.type == ElementKind.Body && node.Parent.Definition.type == ElementKind.Row && state.previous != null)
			{
				WritingOrientation edges = node.Parent.Edges;
				borders.Builders[edges.Over].SetLength(state.previous[edges.Over] - state.Current[edges.Over], 1);
				borders.Builders[edges.Over].SetStyle(Dalronia.Formatting.BorderStyle.Dotted, 1);
				borders.Builders[edges.Under].SetLength(state.previous[edges.Under] - state.Current[edges.Under], 1);
				borders.Builders[edges.Under].SetStyle(Dalronia.Formatting.BorderStyle.Dotted, 1);
				borderSides = borders.Read(null, node, true);
			}
			else
			{
				borderSides = applyBorders ? borders.Read(element, node, false) : BoxProperties.EmptyBorders;
			}

			SideMap<Border2> padding;
			// Handles the children of a list item (parent code 3099; 3103 and 3102 are the codes
			// BuildListItem takes as label and body). The label's end padding becomes
			// provisional-label-separation, and its begin padding is copied from the item. The
			// body takes the item's end padding.
			if (element != null && element.Name != null && element.Parent.Name != null && element.Parent.Name.LocalNameHash == 3099)
			{
				padding = spacings.Parse(element, node, true);
				SideMap<Border2> itemPadding = spacings.Parse(element.Parent.Parent, (FormattingNode)node.Parent.Parent, false);
				if (element.Name.LocalNameHash == 3103)
				{
					double separation = ((LengthAttribute)nameTable.ProvisionalLabelSeparation.GetAttribute(element)).GetLength(AttributeKind.Percent, node, 2304 | (int)node.Edges.End);
					padding[node.Edges.End] = new Border2(separation, false);
					padding[node.Edges.Begin] = itemPadding[node.Edges.Begin];
				}
				else if (element.Name.LocalNameHash == 3102)
				{
					padding[node.Edges.End] = itemPadding[node.Edges.End];
				}

				// Only the first list item gets the item's over padding, and only the last gets
				// its under padding. An item that is both first and last gets both.
				IList<IXmlNode> items = ((ContentElement)element).source.Parent.Parent.Children3;
				bool isFirstItem = ReferenceEquals(items[0], ((ContentElement)element).source.Parent);
				bool isLastItem = ReferenceEquals(items[items.Count - 1], ((ContentElement)element).source.Parent);
				if (isFirstItem || isLastItem)
				{
					if (isFirstItem)
						padding[node.Edges.Over] = itemPadding[node.Edges.Over];
					if (isLastItem)
						padding[node.Edges.Under] = itemPadding[node.Edges.Under];
				}
			}
			else
			{
				padding = applyPadding ? spacings.Parse(element, node, false) : BoxProperties.EmptyCorners;
			}

			// In a list row (code 3091), a star margin on the begin or end side is reduced by that
			// side's border and padding, so the content fits inside them.
			if (node.Definition.type == ElementKind.Row && node.Content.source.Name.LocalNameHash == 3091 && node.Parent != null)
			{
				if (((FixedLength)marginValues[node.Parent.Edges.Begin]).IsStar || ((FixedLength)marginValues[node.Parent.Edges.End]).IsStar)
				{
					SideMap<Border> cellBorders = borders.Read(element, node, false);
					SideMap<Border2> cellPadding = spacings.Parse(element, node, false);
					if (((FixedLength)marginValues[node.Parent.Edges.Begin]).IsStar)
					{
						marginValues[node.Parent.Edges.Begin] = new FixedLength(((FixedLength)marginValues[node.Parent.Edges.Begin]).Length - cellBorders[node.Parent.Edges.Begin].Length - cellPadding[node.Parent.Edges.Begin].Length, true, false);
					}
					if (((FixedLength)marginValues[node.Parent.Edges.End]).IsStar)
					{
						marginValues[node.Parent.Edges.End] = new FixedLength(((FixedLength)marginValues[node.Parent.Edges.End]).Length - cellBorders[node.Parent.Edges.End].Length - cellPadding[node.Parent.Edges.End].Length, true, false);
					}
				}
			}

			if (ReferenceEquals(borderSides, BoxProperties.EmptyBorders) && ReferenceEquals(padding, BoxProperties.EmptyCorners))
				return new BoxProperties(node, new Thickness(), marginValues);
			return new BorderedCellLayout(node, new Thickness(), marginValues, borderSides, padding);
		}

		/// <summary>
		/// Type 2 marks the scalar not inverted and type 1 marks it inverted, both at level 2.
		/// Other types leave it unchanged.
		/// </summary>
		internal void ApplyBreakFlag(FuzzyValue.Scalar.ScalarBuilder builder, KeyValuePair<AttributeDefinition, IAttributeValue> attribute)
		{
			switch (attribute.Value.Type)
			{
				case 2:
					builder.SetInverted(false, 2);
					break;
				case 1:
					builder.SetInverted(true, 2);
					break;
			}
		}

		/// <summary>
		/// An integer limit becomes the priority at level 2. Type 1 sets it to int.MaxValue, which
		/// matches the default priority BuildRegionData and BuildFlowData set at level 0.
		/// </summary>
		internal void ApplyBreakLimit(FuzzyValue.Scalar.ScalarBuilder builder, KeyValuePair<AttributeDefinition, IAttributeValue> attribute)
		{
			switch (attribute.Value.Type)
			{
				case -3:
					builder.Data.SetPriority(((IntegerAttribute)attribute.Value).Value, 2);
					break;
				case 1:
					builder.Data.SetPriority(int.MaxValue, 2);
					break;
			}
		}

		/// <summary>
		/// Writes one length into the chosen slots (min, mid, max) at the given priority. Type 1
		/// uses defaultValue. Type -1 resolves the length with base code 1536 and passes a NaN
		/// result to AttributeError without changing the builder.
		/// </summary>
		internal void ApplyBreakLength(FuzzyValue.Scalar.ScalarBuilder builder, KeyValuePair<AttributeDefinition, IAttributeValue> attribute, ContentElement element, FormatNode node, bool min, bool mid, bool max, int priority, double defaultValue, double reference)
		{
			switch (attribute.Value.Type)
			{
				case 1:
					builder.Data.Set(defaultValue, min, mid, max, priority);
					break;

				case -1:
					double length = ((LengthAttribute)attribute.Value).GetLength(AttributeKind.Percent, node, 1536);
					if (!double.IsNaN(length))
					{
						builder.Data.Set(length, min, mid, max, priority);
						break;
					}
					AttributeError(element, attribute);
					break;
			}
		}

		/// <summary>
		/// Builds the spacing range for a node and returns the Data part of the Layout scalar.
		/// </summary>
		internal FuzzyValue.Data BuildRegionData(ContentElement element, FormatNode node, double spacing)
		{
			bool inherit = true;
			// With a pending break, the minimum is lowered by the font size. For example, spacing
			// 4 and font 10 give min -6, mid 4 and max 4 when the style is fixed. Otherwise max
			// becomes the owner's span on the end side.
			Layout.Data.SetMin(HasPendingBreak ? spacing - node.Content.FontSize : spacing, 0);
			Layout.Data.SetMid(spacing, 0);
			bool isFixed = !node.Content.Style.IsSpaced && !node.Content.Style.IsPositioned;
			Layout.Data.SetMax(isFixed ? spacing : node.Owner.Metrics.Edges.GetSpan(node.Edges.End), 0);
			Layout.Data.SetPriority(int.MaxValue, 0);
			Layout.SetInverted(true, 0);
			double fontSize = element.FontSize;
			// Walks from the element up its ancestors, looking only at those with Depth bit 256.
			// The first ancestor that carries any of the six handled hashes stops the walk, after
			// all its attributes are applied. Nearer settings win that way.
			for (; inherit && element != null; element = element.ParentElement2)
			{
				if ((element.Depth & 256) != 0)
				{
					foreach (KeyValuePair<AttributeDefinition, IAttributeValue> attribute in element.Attributes)
					{
						switch (attribute.Key.Hash)
						{
							case 6009:
								ApplyBreakLength(Layout, attribute, element, node, true, true, true, 1, spacing, fontSize);
								inherit = false;
								break;
							case 6012:
								ApplyBreakLength(Layout, attribute, element, node, true, false, false, 2, spacing, fontSize);
								inherit = false;
								break;
							case 6013:
								ApplyBreakLength(Layout, attribute, element, node, false, true, false, 2, spacing, fontSize);
								inherit = false;
								break;
							case 6011:
								ApplyBreakLength(Layout, attribute, element, node, false, false, true, 2, spacing, fontSize);
								inherit = false;
								break;
							case 6014:
								ApplyBreakLimit(Layout, attribute);
								inherit = false;
								break;
							case 6010:
								ApplyBreakFlag(Layout, attribute);
								inherit = false;
								break;
						}
					}
				}
			}
			return Layout.Create().Data;
		}

		/// <summary>
		/// Like BuildRegionData, but starts from zero with no default length and returns the whole
		/// scalar.
		/// </summary>
		internal FuzzyValue BuildFlowData(ContentElement element, FormatNode node)
		{
			bool inherit = true;
			Layout.Data.Set(0d, true, true, true, 0);
			if (HasPendingBreak)
			{
				Layout.Data.Set(-node.Content.FontSize, true, false, false, 0);
			}
			Layout.Data.SetPriority(int.MaxValue, 0);
			Layout.SetInverted(true, 0);
			for (; inherit && element != null; element = element.ParentElement2)
			{
				if ((element.Depth & 256) != 0)
				{
					foreach (KeyValuePair<AttributeDefinition, IAttributeValue> attribute in element.Attributes)
					{
						switch (attribute.Key.Hash)
						{
							case 3013:
								ApplyBreakLength(Layout, attribute, element, node, true, true, true, 1, 0d, double.NaN);
								inherit = false;
								break;
							case 3016:
								ApplyBreakLength(Layout, attribute, element, node, true, false, false, 2, 0d, double.NaN);
								inherit = false;
								break;
							case 3017:
								ApplyBreakLength(Layout, attribute, element, node, false, true, false, 2, 0d, double.NaN);
								inherit = false;
								break;
							case 3015:
								ApplyBreakLength(Layout, attribute, element, node, false, false, true, 2, 0d, double.NaN);
								inherit = false;
								break;
							case 3018:
								ApplyBreakLimit(Layout, attribute);
								inherit = false;
								break;
							case 3014:
								ApplyBreakFlag(Layout, attribute);
								inherit = false;
								break;
						}
					}
				}
			}
			// With no attribute found and no pending break, the shared FuzzyValue.Empty is
			// returned without building a new value.
			if (inherit && !HasPendingBreak)
				return FuzzyValue.Empty;
			return Layout.Create();
		}

		/// <summary>
		/// Both dictionaries are filled by ProcessCounter, keyed by the counter number.
		/// Dictionary.Add throws on a repeated number.
		/// </summary>
		internal Dictionary<int, string> counterNames = new Dictionary<int, string>();
		internal Dictionary<int, bool> counterFlags = new Dictionary<int, bool>();
		/// <summary>
		/// Scratch list shared by the table and list builders. BuildNodes appends the new cell, and
		/// the caller takes the last entry and removes it, which keeps the list empty between
		/// cells.
		/// </summary>
		private readonly List<ContentElement> cellBuffer = new List<ContentElement>();
		internal TagTable tags = new TagTable(10, true) { AllowNewTags = true };
		/// <summary>
		/// Resolves marker retrievals against the current page in Flags.
		/// </summary>
		internal PageReferenceRegistry markerResolver = new PageReferenceRegistry();

		public FoLayoutBuilder(FormattingElement root, XslFoSchema nameTable, FoInputSettings inputSettings, InputFormatRegistry publisherSettings, IOutputContext output, BoundingRect context)
			: base(root.Info.Source, output, context, publisherSettings)
		{
			this.root = root;
			this.nameTable = nameTable;

			this.inputSettings = inputSettings;

			extendedDimensions = inputSettings.ExtendedDimensions;

			string s;
			if ((s = inputSettings.UseLineGap) != null)
			{
				switch (s)
				{
					case "depth":
						depthScale = 1d;
						break;
					case "altitude":
						altitudeScale = 1d;
						break;
					case "both":
						altitudeScale = depthScale = 0.5;
						break;
				}
			}

			legacyFontMetrics = inputSettings.AdjustStdType1Fonts;
			// FitText turns on HasPendingBreak. BuildRegionData and BuildFlowData then allow
			// negative spacing of one font size.
			HasPendingBreak = inputSettings.FitText;
		}

		/// <summary>
		/// Before the base class arranges the region, a completed start element whose source
		/// contains markers is rebuilt.
		/// </summary>
		protected override void ArrangeRegion(ContentRegion region, Area area, ContentState state, TablePartPosition start, TablePartPosition end, PagedContent page)
		{
			if (start.IsComplete)
			{
				FormattingElement source = start.Element.source as FormattingElement;
				if ((source.Flags & ElementFlags.ContainsMarker) != 0)
				{
					// The rebuild runs with IsCollapsed true, so Flags does not ask for another
					// pass while retrievals are filled from the current page. The start position
					// is then pointed at the first rebuilt element and its children.
					List<ContentElement> rebuilt = new List<ContentElement>();
					IsCollapsed = true;
					BuildNodes(source, start.Element.ParentElement2, rebuilt, false);
					start = new TablePartPosition(rebuilt[0], start.Parent, (List<ContentElement>)rebuilt[0].Children4, true);
					IsCollapsed = false;
				}
			}
			base.ArrangeRegion(region, area, state, start, end, page);
		}

		/// <summary>
		/// For the four legacy sans faces this returns 0.212. Otherwise it negates Descent over
		/// UnitsPerEm, so a descent of -212 in 1000 units gives 0.212.
		/// </summary>
		public double GetDescentRatio(Font font)
		{
			if (legacyFontMetrics && font.Kind == CidFontKind.StandardFont)
			{
				switch (((StandardFont)font).StandardId)
				{
					case EncodingKind.SansRegular:
					case EncodingKind.SansBold:
					case EncodingKind.SansBoldItalic:
					case EncodingKind.SansItalic:
						return 0.212;
				}
			}
			return -(double)font.Descent / font.UnitsPerEm;
		}

		/// <summary>
		/// Returns 0.905 for the legacy sans faces, and otherwise Ascent over UnitsPerEm, so 905 in
		/// 1000 units gives 0.905.
		/// </summary>
		public double GetAscentRatio(Font font)
		{
			if (legacyFontMetrics && font.Kind == CidFontKind.StandardFont)
			{
				switch (((StandardFont)font).StandardId)
				{
					case EncodingKind.SansRegular:
					case EncodingKind.SansBold:
					case EncodingKind.SansBoldItalic:
					case EncodingKind.SansItalic:
						return 0.905;
				}
			}
			return (double)font.Ascent / (double)font.UnitsPerEm;
		}

		public double GetXHeightRatio(Font font)
		{
			if (legacyFontMetrics && font.Kind == CidFontKind.StandardFont)
			{
				switch (((StandardFont)font).StandardId)
				{
					case EncodingKind.SansRegular:
					case EncodingKind.SansBold:
					case EncodingKind.SansBoldItalic:
					case EncodingKind.SansItalic:
						return 0.033;
				}
			}
			return (double)font.ObjectNumber / (double)font.UnitsPerEm;
		}

		/// <summary>
		/// Gives 1 when Depth bit 64 is clear. Otherwise absolute-position decides first (3 gives
		/// 4, 2 gives 3), then position (3 and 4 pass through). Anything else gives 1. Flags and
		/// ResolveBox treat 3 and 4 as block-level placement.
		/// </summary>
		internal int GetImageUsage(IXmlNode node)
		{
			if ((node.Depth & 64) == 0)
				return 1;

			switch (nameTable.AbsolutePosition.GetAttribute(node).Type)
			{
				case 3:
					return 4;
				case 2:
					return 3;
				default:
					switch (nameTable.Position.GetAttribute(node).Type)
					{
						case 3:
							return 3;
						case 4:
							return 4;
						default:
							return 1;
					}
			}
		}

		/// <summary>
		/// Picks a formatter for each element kind and creates its node. Most kinds recompute
		/// orientation from their own attributes. Field2, FieldEnd and Break reuse the parent's
		/// edges.
		/// </summary>
		public override Area ResolveBox(ContentElement element, Area parent, CellState state, ContentPosition position, ElementKind type)
		{
			if (element != null)
			{
				switch (type)
				{
					case ElementKind.Section:
						return new FormatNode(this, ElementFormatter.GroupRaw, (FormatNode)parent, element, element, GetOrientation(element, parent.Edges, state), state);

					case ElementKind.Field2:
						return new FormatNode(this, ElementFormatter.Header, (FormatNode)parent, element, element, parent.Edges, state);

					case ElementKind.FieldEnd:
						return new FormatNode(this, ElementFormatter.Footer, (FormatNode)parent, element, element, parent.Edges, state);

					case ElementKind.Group:
						// A group whose parent element has an options source becomes an inline
						// group. First, an empty Group child is added to the grandparent when that
						// grandparent is block-level and not a Frame.
						if (element.ParentElement2.Options.source != null)
						{
							ContentElement grandParent = element.ParentElement2.ParentElement2;
							if (grandParent != null && !grandParent.Options.IsInline && grandParent.Kind != ElementKind.Frame)
							{
								grandParent.Children4.Add(new ContentElement(null, this, grandParent, null, ElementKind.Group, new ContentKind(null, true, false, false)));
							}
							return new FormatNode(this, ElementFormatter.GroupInline, (FormatNode)parent, element, element, GetOrientation(element, parent.Edges, state), state);
						}
						if (element.Options.IsInline)
							return new FormatNode(this, ElementFormatter.GroupWrapped, (FormatNode)parent, element, element, GetOrientation(element, parent.Edges, state), state);
						return new FormatNode(this, ElementFormatter.GroupRaw, (FormatNode)parent, element, element, GetOrientation(element, parent.Edges, state), state);

					case ElementKind.Frame:
						return new FormatNode(this, ElementFormatter.Inline, (FormatNode)parent, element, element, GetOrientation(element, parent.Edges, state), state);

					case ElementKind.Image:
						if (element.Options.IsInline)
							return new FormatNode(this, ElementFormatter.Image, (FormatNode)parent, element, element, GetOrientation(element, parent.Edges, state), state);
						return new FormatNode(this, ElementFormatter.ImageCompact, (FormatNode)parent, element, element, GetOrientation(element, parent.Edges, state), state);

					case ElementKind.Break:
						return new FormatNode(this, ElementFormatter.Sidebar, (FormatNode)parent, element, element, parent.Edges, state);

					case ElementKind.Text:
						return new FormatNode(this, ElementFormatter.Text, (FormatNode)parent, element, element, GetOrientation(element, parent.Edges, state), state);

					case ElementKind.Row:
						return new FormatNode(this, ElementFormatter.Fragment, (FormatNode)parent, element, element, GetOrientation(element, parent.Edges, state), state);

					case ElementKind.Body:
						// NeedsWrapper, which matches code 2231, is checked before inline-ness, so
						// such a Body gets the separate list-item formatter even when it is
						// inline.
						if (NeedsWrapper(element))
							return new FormatNode(this, ElementFormatter.ListItemSeparate, (FormatNode)parent, element, element, GetOrientation(element, parent.Edges, state), state);
						if (element.Options.IsInline)
							return new FormatNode(this, ElementFormatter.ListItemWrapped, (FormatNode)parent, element, element, GetOrientation(element, parent.Edges, state), state);
						switch (GetImageUsage(element))
						{
							case 3:
							case 4:
								return new FormatNode(this, ElementFormatter.ListItemCompact, (FormatNode)parent, element, element, GetOrientation(element, parent.Edges, state), state);
							default:
								return new FormatNode(this, ElementFormatter.ListItemBlock, (FormatNode)parent, element, element, GetOrientation(element, parent.Edges, state), state);
						}
				}
			}

			// With no element, only a line content position is accepted, and it gets a Marker
			// node. Anything else reaches the exception.
			if (position is LineContentPosition)
				return new FormatNode(this, ElementFormatter.Marker, (FormatNode)parent, element, element, parent.Edges, state);

			throw new InvalidOperationException("Invalid type.");
		}

		protected override Area CreateBox(ContentState state, ContentLayout layout)
		{
			// Page nodes have no parent and take their orientation from the layout's Span.
			return new FormatNode(this, ElementFormatter.Page, null, state.Element, state.Element, layout.Span, null);
		}

		protected override Area CreateBoxFor(Area parent, ContentRegion region)
		{
			// Region nodes share the page's content but use the region's XML source and span, so
			// region attributes such as column-count are read from it.
			return new FormatNode(this, ElementFormatter.NamedItem, (FormatNode)parent, parent.Content, region.XmlSource, region.Span, null);
		}

		protected override bool IsStaticContent(ContentElement element)
		{
			// Compares the name object by reference with the schema's StaticContent definition.
			return element.source != null && ReferenceEquals(element.source.Name, nameTable.StaticContent);
		}

		/// <summary> Writes the bookmark tree of the document </summary>
		protected override void OnWriteOutput(OutputContext context, AnnotationCollection annotations)
		{
			// Only the first root child with hash 530 is used as the bookmark tree. Without one,
			// or when it has no children, nothing is written.
			IXmlNode bookmarkTree = null;
			foreach (IXmlNode child in root.Children3)
			{
				if (child.Name.LocalNameHash == 530)
				{
					bookmarkTree = child;
					break;
				}
			}

			if (bookmarkTree == null || bookmarkTree.Children3 == null)
				return;

			foreach (IXmlNode bookmark in bookmarkTree.Children3)
			{
				RenderOutlineItem(context, bookmark, annotations);
			}
		}

		/// <summary>
		/// Builds one bookmark from a node with hash 522 and returns null for any other node.
		/// </summary>
		protected Dalronia.Drawing.Links.Bookmark RenderOutlineItem(OutputContext context, IXmlNode node, AnnotationCollection annotations)
		{
			if (node.Name.LocalNameHash != 522)
				return null;

			string title = string.Empty;
			if (node.Children3 != null)
			{
				// The title comes from a child with code 529 whose first child is text. When there
				// are several such children, the last one wins, and the title stays empty when
				// there is none.
				foreach (IXmlNode child in node.Children3)
				{
					if (child.Name.LocalName.Code == 529 && child.Children3.Count >= 1 && child.Children3[0] is TextNode)
					{
						title = ((TextNode)child.Children3[0]).TextContent;
					}
				}
			}

			IAttributeValue destination = nameTable.InternalDestination.GetAttribute(node);
			// A bookmark without internal-destination is dropped together with all its nested
			// bookmarks.
			if (destination == null)
				return null;

			Dalronia.Drawing.Links.IElementHolder target = context.Registry.AddFont(destination.ToString(), this);
			// The bookmark starts open only when attribute 5102 exists with type 2.
			bool isOpen = node.Attributes[5102] != null && node.Attributes[5102].Type == 2;

			Dalronia.Drawing.Links.Bookmark bookmark = new Dalronia.Drawing.Links.Bookmark(title, default(Dalronia.Drawing.Links.TextStyle), new ColorValue(SRgbColorSpace.Instance, new double[3]), this, target, isOpen, context);
			if (annotations != null)
			{
				annotations.Items.Add(bookmark);
			}

			if (node.Children3 != null)
			{
				foreach (IXmlNode child in node.Children3)
				{
					if (child.Name.LocalName.Code == 522)
					{
						// Nested bookmarks go into this bookmark's Children, so the outline keeps
						// the source nesting.
						RenderOutlineItem(context, child, bookmark.Children);
					}
				}
			}
			return bookmark;
		}

		/// <summary>
		/// Stores the log first, so the table warnings in OnBuildTable can be written while Finish
		/// runs.
		/// </summary>
		public void BuildDocument(Log log)
		{
			this.log = log;
			Finish();
		}

		public override void Finish()
		{
			// Every top-level page sequence hangs under this synthetic root element.
			ContentElement rootElement = new ContentElement(root, this, null, new List<ContentElement>(), ElementKind.Unknown, ContentKind.Block);

			int mediaUsage = GetMediaUsage(root);

			FormattingElement layoutMasterSet = null;

			// Only the first layout master set is kept, and later ones go to Error. Document info
			// children are handled in the same scan.
			foreach (FormattingElement child in root.Children3)
			{
				if (child.LocalNameLength == 2962)
				{
					if (layoutMasterSet != null)
						Error(child, "More than one <fo:layout-master-set../> declared");
					else
						layoutMasterSet = child;
				}
				if (child.LocalNameLength == 1412)
				{
					ProcessDocumentInfo(child);
				}
			}

			// A document without a layout master set cannot be laid out, so an
			// InvalidDataException is thrown.
			if (layoutMasterSet == null)
			{
				Error(root, "Child <fo:layout-master-set../> must be declared.");
				throw new InvalidDataException("Child <fo:layout-master-set../> must be declared.");
			}

			ChainedDictionary<Tag, RangeMap<ContentLayout.Reference>> sequenceMasters = new ChainedDictionary<Tag, RangeMap<ContentLayout.Reference>>();
			ChainedDictionary<Tag, ContentLayout> pageMasters = new ChainedDictionary<Tag, ContentLayout>();
			ChainedDictionary<Tag, List<KeyValuePair<List<Tag>, List<Tag>>>> flowMaps = new ChainedDictionary<Tag, List<KeyValuePair<List<Tag>, List<Tag>>>>();

			// First pass over the master set: simple page masters (code 4888) become layouts, and
			// flow maps (code 2130) become name lists. Page sequence masters wait for the second
			// pass, so they can refer to simple masters declared after them.
			foreach (FormattingElement master in layoutMasterSet.Children3)
			{
				if (master.LocalNameLength != 2130)
				{
					Tag masterName;
					if (master.LocalNameLength == 4888 && ProcessMasterName(master, sequenceMasters, out masterName))
					{
						// Orientation is worked out before the page size, because media-usage 3
						// uses it to decide which extent may be indefinite.
						WritingOrientation orientation = GetOrientation(master, WritingOrientation.Default, null);
						Thickness pageSize = GetPageSize(master, mediaUsage, orientation);
						Thickness pageMargins = GetPageMargins(master, pageSize);
						ContentLayout pageLayout = new ContentLayout(pageSize, pageMargins);

						foreach (FormattingElement region in master.Children3)
						{
							switch (region.LocalNameLength)
							{
								// Side regions dock on the side that matches the master's
								// orientation, so region-before follows Over rather than a fixed
								// top.
								case 4343:
									AddRegion(pageLayout, region, Anchor.Start, "xsl-region-body");
									break;
								case 4342:
									AddRegion(pageLayout, region, DockingHelper.ToDockMode(orientation.Over), "xsl-region-before");
									break;
								case 4341:
									AddRegion(pageLayout, region, DockingHelper.ToDockMode(orientation.Under), "xsl-region-after");
									break;
								case 4351:
									AddRegion(pageLayout, region, DockingHelper.ToDockMode(orientation.Begin), "xsl-region-start");
									break;
								case 4345:
									AddRegion(pageLayout, region, DockingHelper.ToDockMode(orientation.End), "xsl-region-end");
									break;
							}
						}

						// Side regions are adjusted for precedence before the layout is stored.
						Normalize(pageLayout.Regions);
						pageMasters.Add(masterName, pageLayout);
						// Each simple master is also wrapped as a one-entry sequence under the
						// same name, so a page sequence can reference it directly through
						// sequenceMasters.
						ContentLayout.Reference reference = new ContentLayout.Reference(pageLayout);
						RangeMap<ContentLayout.Reference> sequence = new RangeMap<ContentLayout.Reference>(0, reference);
						sequenceMasters.Add(masterName, sequence);
					}
				}
				else
				{
					IAttributeValue flowMapName = nameTable.FlowMapName.GetAttribute(master);
					if (flowMapName == null)
					{
						ReportIgnoredElement(master, nameTable.FlowMapName, "Ignore flow map");
					}
					else
					{
						Tag flowMapTag = tags.LookupTag(flowMapName.ToString());
						// Each flow assignment becomes a pair of the flow names and region names
						// it lists. Entries without a name attribute are skipped. A later flow map
						// with the same name replaces the earlier one.
						List<KeyValuePair<List<Tag>, List<Tag>>> assignments = new List<KeyValuePair<List<Tag>, List<Tag>>>();
						flowMaps[flowMapTag] = assignments;

						foreach (FormattingElement assignment in master.Children3)
						{
							if (assignment.LocalNameLength == 2129)
							{
								List<Tag> flowNames = new List<Tag>();
								List<Tag> regionNames = new List<Tag>();

								foreach (FormattingElement part in assignment.Children3)
								{
									switch (part.LocalNameLength)
									{
										case 2136:
											foreach (FormattingElement source in part.Children3)
											{
												if (source.LocalNameLength == 2135)
												{
													IAttributeValue flowName = nameTable.FlowNameReference.GetAttribute(source);
													if (flowName != null)
													{
														flowNames.Add(tags.LookupTag(flowName.ToString()));
													}
												}
											}
											break;

										case 2137:
											foreach (FormattingElement target in part.Children3)
											{
												if (target.LocalNameLength == 4349)
												{
													IAttributeValue regionName = nameTable.RegionNameReference.GetAttribute(target);
													if (regionName != null)
													{
														regionNames.Add(tags.LookupTag(regionName.ToString()));
													}
												}
											}
											break;
									}
								}

								assignments.Add(new KeyValuePair<List<Tag>, List<Tag>>(flowNames, regionNames));
							}
						}
					}
				}
			}

			foreach (FormattingElement master in layoutMasterSet.Children3)
			{
				Tag sequenceName;
				// Second pass: each page sequence master becomes a range map. Its ranges are added
				// in document order.
				if (master.LocalNameLength == 3922 && ProcessMasterName(master, sequenceMasters, out sequenceName))
				{
					RangeMap<ContentLayout.Reference> sequence = new RangeMap<ContentLayout.Reference>(0, int.MaxValue);

					foreach (FormattingElement item in master.Children3)
					{
						ContentLayout pageLayout;
						switch (item.LocalNameLength)
						{
							case 4892:
								if (ProcessMasterReference(item, pageMasters, out pageLayout))
								{
									// A single page master reference adds a range of one page. A
									// repeatable reference adds ProcessRepeatable pages, which may
									// be int.MaxValue.
									sequence.AddRange(1, new ContentLayout.Reference(pageLayout));
								}
								break;

							case 4400:
								if (ProcessMasterReference(item, pageMasters, out pageLayout))
								{
									sequence.AddRange(ProcessRepeatable(item), new ContentLayout.Reference(pageLayout));
								}
								break;

							case 4399:
								// Every valid conditional reference adds an alternative with its
								// conditions to one Reference. When none is valid, the whole
								// repeatable alternatives element is dropped.
								ContentLayout.Reference alternatives = new ContentLayout.Reference();
								int count = 0;
								foreach (FormattingElement condition in item.Children3)
								{
									if (condition.LocalNameLength == 1035 && ProcessMasterReference(condition, pageMasters, out pageLayout))
									{
										bool? isBlank;
										bool? isFirst;
										bool? isLast;
										bool? isOdd;
										ProcessConditions(condition, out isBlank, out isFirst, out isLast, out isOdd);
										alternatives.Add(isOdd, null, isFirst, null, isLast, isBlank, pageLayout);
										count++;
									}
								}
								if (count == 0)
								{
									ReportIgnoredReference(item, nameTable.ConditionalPageMasterReference, "Ignore master-reference element");
								}
								else
								{
									sequence.AddRange(ProcessRepeatable(item), alternatives);
								}
								break;
						}
					}

					sequenceMasters.Add(sequenceName, sequence);
				}
			}

			// Page sequences are built either directly under the root or inside a wrapper (code
			// 3923), whose own sequences are built under a wrapper element.
			foreach (FormattingElement child in root.Children3)
			{
				switch (child.LocalNameLength)
				{
					case 3923:
						ContentElement wrapper = new ContentElement(child, this, rootElement, new List<ContentElement>(), ElementKind.Unknown, ContentKind.Block);
						foreach (FormattingElement sequence in child.Children3)
						{
							if (sequence.LocalNameLength == 3921)
							{
								BuildPageSequence(sequence, wrapper, sequenceMasters, flowMaps);
							}
						}
						break;

					case 3921:
						BuildPageSequence(child, rootElement, sequenceMasters, flowMaps);
						break;
				}
			}
		}

		/// <summary>
		/// Picks one region for each docking anchor, with the last one winning. Before and after
		/// regions are then adjusted against the start and end regions.
		/// </summary>
		private void Normalize(ChainedDictionary<Tag, ContentRegion> regions)
		{
			ContentRegion before = null, after = null, start = null, end = null;

			foreach (ContentRegion region in regions.Values)
			{
				switch (region.DockingModeProperty)
				{
					case Anchor.Top:
						before = region;
						break;
					case Anchor.Right:
						end = region;
						break;
					case Anchor.Bottom:
						after = region;
						break;
					case Anchor.Left:
						start = region;
						break;
				}
			}

			Normalize(before, start, end);
			Normalize(after, start, end);
		}

		private void Normalize(ContentRegion region, ContentRegion start, ContentRegion end)
		{
			if (region == null)
				return;

			// With precedence type 2, the before or after region keeps its full width, and the
			// start and end regions give way by its extent. Since that extent is stored as a
			// negative offset, -36 gives +36 on the start region's matching side. Otherwise the
			// before or after region gives way to the start and end extents instead.
			if (nameTable.Precedence.GetAttribute(region.XmlSource).Type == 2)
			{
				if (start != null)
				{
					start.Offsets[DockingHelper.ToSide(region.DockingModeProperty)] -=
						region.Offsets[DockingHelper.Opposite(DockingHelper.ToSide(region.DockingModeProperty))];
				}

				if (end != null)
				{
					end.Offsets[DockingHelper.ToSide(region.DockingModeProperty)] -=
						region.Offsets[DockingHelper.Opposite(DockingHelper.ToSide(region.DockingModeProperty))];
				}
			}
			else
			{
				if (start != null)
				{
					region.Offsets[DockingHelper.ToSide(start.DockingModeProperty)] -=
						start.Offsets[DockingHelper.Opposite(DockingHelper.ToSide(start.DockingModeProperty))];
				}

				if (end != null)
				{
					region.Offsets[DockingHelper.ToSide(end.DockingModeProperty)] -=
						end.Offsets[DockingHelper.Opposite(DockingHelper.ToSide(end.DockingModeProperty))];
				}
			}
		}

		private void ProcessDocumentInfo(FormattingElement declarations)
		{
			// Dispatches metadata, external references and counters by child hash. Other children
			// are ignored.
			foreach (IXmlNode child in declarations.Children3)
			{
				switch (child.Name.LocalNameHash)
				{
					case 1629:
						ProcessMeta(child);
						break;

					case 953:
						ProcessExternalReference(child);
						break;

					case 6115:
						ProcessCounter(child);
						break;
				}
			}
		}

		private void ProcessExternalReference(IXmlNode node)
		{
			// Only a location that exists is recorded. The key is the trimmed value of attribute
			// 954.
			IAttributeValue source = node.Attributes[5071];
			if (source == null)
				return;

			string location = source.ToString();
			if (!CommonUtilities.UrlOrFileExists(location))
				return;

			if (referenceNames == null)
				referenceNames = new Dictionary<string, string>();

			referenceNames[node.Attributes[954].ToString().Trim()] = location;
		}

		private void ProcessMeta(IXmlNode node)
		{
			IAttributeValue content;
			foreach (IXmlNode child in node.Children3)
			{
				switch (child.Name.LocalNameHash)
				{
					case 5592:
						content = child.Attributes[5866];
						// Only string values (type -2) are copied. Metadata is created on first
						// use, and a later entry of the same kind overwrites the earlier value.
						if (content != null && content.Type == -2)
						{
							if (Output.Resources.Metadata == null)
								Output.Resources.Metadata = new DocumentInfo();

							Output.Resources.Metadata.Title = ((StringAttribute)content).Value;
						}
						break;

					case 293:
						content = child.Attributes[5866];
						if (content != null && content.Type == -2)
						{
							if (Output.Resources.Metadata == null)
								Output.Resources.Metadata = new DocumentInfo();

							Output.Resources.Metadata.Author = ((StringAttribute)content).Value;
						}
						break;

					case 5226:
						content = child.Attributes[5866];
						if (content != null && content.Type == -2)
						{
							if (Output.Resources.Metadata == null)
								Output.Resources.Metadata = new DocumentInfo();

							Output.Resources.Metadata.Subject = ((StringAttribute)content).Value;
						}
						break;

					case 2885:
						content = child.Attributes[5866];
						if (content != null && content.Type == -2)
						{
							if (Output.Resources.Metadata == null)
								Output.Resources.Metadata = new DocumentInfo();

							Output.Resources.Metadata.Keywords = ((StringAttribute)content).Value;
						}
						break;
				}
			}
		}

		private void ProcessCounter(IXmlNode node)
		{
			// Reads the counter number, its name and a flag set when attribute 4861 has type 1.
			// The number keys both dictionaries.
			int number = ((IntegerAttribute)node.Attributes[6114]).Value;
			string name = node.Attributes[3021].ToString();
			bool flag = node.Attributes[4861].Type == 1;

			counterNames.Add(number, name);
			counterFlags.Add(number, flag);
		}

		protected override void OnBuildTable(ContentElement table, TableCollection tables)
		{
			// A list-type table (code 3091) puts every item (code 3099) into the body section as a
			// two-cell row, then flushes.
			if (table.source.Name.LocalName.Code == 3091)
			{
				tables.SwitchSection(ContentKind2.Body);
				foreach (IXmlNode item in table.source.Children3)
				{
					if (item.Name.LocalName.Code == 3099)
					{
						BuildListItem(item, table, tables);
					}
				}
				tables.Flush();
				return;
			}

			IXmlNode footer = null;
			IAttributeValue omitHeader = table.source.Attributes[nameTable.TableOmitHeaderAtBreak];
			IAttributeValue omitFooter = table.source.Attributes[nameTable.TableOmitFooterAtBreak];
			ContentKind2 headerKind = ContentKind2.Header;
			ContentKind2 footerKind = ContentKind2.Footer;
			// When the matching omit-at-break attribute has type 2, the header or footer parts are
			// placed in the body section instead of being repeated.
			if (omitHeader != null && omitHeader.Type == 2)
				headerKind = ContentKind2.Body;
			if (omitFooter != null && omitFooter.Type == 2)
				footerKind = ContentKind2.Body;

			foreach (IXmlNode part in table.source.Children3)
			{
				switch (part.Name.LocalName.Code)
				{
					case 5313:
						BuildTablePart(part, table, tables, ContentKind2.Body);
						break;
					case 5332:
						// The footer is held back and built after all other parts, so it comes
						// last whatever its position in the source. If there are several footers,
						// only the last is kept.
						footer = part;
						break;
					case 5334:
						BuildTablePart(part, table, tables, headerKind);
						break;
				}
			}

			if (footer != null)
			{
				BuildTablePart(footer, table, tables, footerKind);
			}

			tables.Flush();
			// After flushing, a table with no body rows triggers a warning, but only when a log
			// was set through BuildDocument.
			if (tables.BodyRows == 0 && log != null)
			{
				log.Warning(APLogWarningType.Unknown, string.Format("No rows in fo:table({0}:{1}). See http://www.w3.org/TR/xsl/#fo_table", table.LineNumber, table.LinePosition), null);
			}
		}

		/// <summary>
		/// Turns one list item into a row with a label cell and a body cell, each spanning 1 × 1.
		/// </summary>
		private void BuildListItem(IXmlNode source, ContentElement parent, TableCollection tables)
		{
			ContentElement item = new ContentElement(source, this, parent, null, ElementKind.Unknown, ContentKind.Block);
			IXmlNode label = null;
			IXmlNode body = null;
			foreach (IXmlNode child in source.Children3)
			{
				switch (child.Name.LocalName.Code)
				{
					case 3103:
						label = child;
						break;
					case 3102:
						body = child;
						break;
				}
			}

			// An item without both a label and a body is skipped before any row is opened. When a
			// part appears twice, the last one wins.
			if (label == null || body == null)
				return;

			tables.AddElement(source);

			// BuildNodes appends the built cell to cellBuffer, so the last entry is the label.
			// Removing it keeps the buffer clean for the body.
			BuildNodes(label, item, cellBuffer, false);
			ContentElement labelCell = cellBuffer[cellBuffer.Count - 1];
			cellBuffer.RemoveAt(cellBuffer.Count - 1);
			tables.AddCell(labelCell, 1, 1);

			BuildNodes(body, item, cellBuffer, false);
			ContentElement bodyCell = cellBuffer[cellBuffer.Count - 1];
			cellBuffer.RemoveAt(cellBuffer.Count - 1);
			tables.AddCell(bodyCell, 1, 1);
		}

		private void BuildTablePart(IXmlNode source, ContentElement parent, TableCollection tables, ContentKind2 kind)
		{
			ContentElement part = new ContentElement(source, this, parent, null, ElementKind.Unknown, ContentKind.Block);
			tables.SwitchSection(kind);

			// Starts true, so the first loose cell always opens a new row.
			bool rowEnded = true;
			foreach (IXmlNode child in source.Children3)
			{
				if (IsTableRow(child))
				{
					rowEnded = true;
					tables.AddElement(child);
					BuildTableRow(child, part, tables);
				}
				else if (IsTableCell(child))
				{
					// A loose cell opens a new row when starts-row has type 2 or when the previous
					// cell ended one. AddElement(null) marks a row without a source row element.
					bool startsRow = child.Attributes[nameTable.StartsRow].Type == 2;
					if (startsRow)
					{
						tables.AddElement(null);
					}
					else if (rowEnded)
					{
						tables.AddElement(null);
					}
					rowEnded = false;

					// Spans are rounded and kept at least 1: 2.6 becomes 3, while 0 or NaN become
					// 1.
					double rows = Math.Round(((LengthAttribute)child.Attributes[nameTable.NumberRowsSpanned]).GetLength(AttributeKind.None, null, null));
					double columns = Math.Round(((LengthAttribute)child.Attributes[nameTable.NumberColumnsSpanned]).GetLength(AttributeKind.None, null, null));
					if (double.IsNaN(rows) || rows < 1d)
						rows = 1d;
					if (double.IsNaN(columns) || columns < 1d)
						columns = 1d;

					IAttributeValue columnNumber = child.Attributes[nameTable.ColumnNumber];
					if (columnNumber != null)
					{
						// column-number is 1-based and CurrentColumn is 0-based, so 3 becomes 2.
						// Zero, negative or NaN values leave the current column unchanged.
						double column = Math.Round(((LengthAttribute)columnNumber).GetLength(AttributeKind.None, null, null));
						if (!double.IsNaN(column) && column > 0d)
						{
							tables.CurrentColumn = (int)column - 1;
						}
					}

					BuildNodes(child, part, cellBuffer, false);
					ContentElement cell = cellBuffer[cellBuffer.Count - 1];
					cellBuffer.RemoveAt(cellBuffer.Count - 1);
					tables.AddCell(cell, (int)rows, (int)columns);

					// ends-row type 2 makes the next loose cell start a new row.
					bool endsRow = child.Attributes[nameTable.EndsRow].Type == 2;
					if (endsRow)
					{
						rowEnded = true;
					}
				}
			}
		}

		/// <summary>
		/// Same cell handling as BuildTablePart, but the caller has already opened the row, and
		/// children that are not cells are ignored.
		/// </summary>
		private void BuildTableRow(IXmlNode source, ContentElement parent, TableCollection tables)
		{
			ContentElement row = new ContentElement(source, this, parent, null, ElementKind.Unknown, ContentKind.Block);

			foreach (IXmlNode child in source.Children3)
			{
				if (IsTableCell(child))
				{
					double rows = Math.Round(((LengthAttribute)child.Attributes[nameTable.NumberRowsSpanned]).GetLength(AttributeKind.None, null, null));
					double columns = Math.Round(((LengthAttribute)child.Attributes[nameTable.NumberColumnsSpanned]).GetLength(AttributeKind.None, null, null));
					if (double.IsNaN(rows) || rows < 1d)
						rows = 1d;
					if (double.IsNaN(columns) || columns < 1d)
						columns = 1d;

					IAttributeValue columnNumber = child.Attributes[nameTable.ColumnNumber];
					if (columnNumber != null)
					{
						double column = Math.Round(((LengthAttribute)columnNumber).GetLength(AttributeKind.None, null, null));
						if (!double.IsNaN(column) && column > 0d)
						{
							tables.CurrentColumn = (int)column - 1;
						}
					}

					BuildNodes(child, row, cellBuffer, false);
					ContentElement cell = cellBuffer[cellBuffer.Count - 1];
					cellBuffer.RemoveAt(cellBuffer.Count - 1);
					tables.AddCell(cell, (int)rows, (int)columns);
				}
			}
		}

		private static bool IsTableRow(IXmlNode node)
		{
			return node.Name.LocalName.Code == 5356;
		}

		private static bool IsTableCell(IXmlNode node)
		{
			return node.Name.LocalName.Code == 5316;
		}

		protected override void OnBeginSection(ContentState state)
		{
			// The body runs only when IsResolvingPass equals IsSecondPass, so the page-number
			// offset is applied in only one of the passes.
			if (IsResolvingPass ? !IsSecondPass : IsSecondPass)
				return;

			IAttributeValue initialPageNumber = nameTable.InitialPageNumber.GetAttribute(state.element);
			switch (initialPageNumber.Type)
			{
				case -3:
					// An integer initial page number from 1 to 9999 sets the offset to that number
					// minus the pages already laid out. For example, 4 earlier pages and a value
					// of 1 give an offset of -3.
					int number = ((IntegerAttribute)initialPageNumber).Value;
					if (number > 0 && number < 10000)
					{
						state.pageNumberStyle.Offset = number - Pages.Count;
					}
					break;

				case 3:
					// Types 3 and 2 bump the offset by 1 when the count of earlier pages is even
					// or odd, so the sequence starts with the wanted parity.
					if (Pages.Count % 2 == 0)
					{
						state.pageNumberStyle.Offset += 1;
					}
					break;

				case 2:
					if (Pages.Count % 2 == 1)
					{
						state.pageNumberStyle.Offset += 1;
					}
					break;
			}
		}

		/// <summary>
		/// Builds the page-number style from format, grouping-separator and grouping-size.
		/// </summary>
		private Dalronia.Publisher.Number.NumberStyle CreateNumberStyle(IXmlNode node)
		{
			string sNumberFormat = "1";
			string sNumberGroupingSeparator = "";
			int numberGroupingSize = 0;

			foreach (KeyValuePair<AttributeDefinition, IAttributeValue> item in node.Attributes)
			{
				switch (item.Key.LocalNameHash)
				{
					case 2253:
						sNumberFormat = item.Key.GetAttribute(node, item.Value).ToString();
						break;
					case 2394:
						sNumberGroupingSeparator = item.Key.GetAttribute(node, item.Value).ToString();
						break;
					case 2395:
						numberGroupingSize = ((IntegerAttribute)item.Key.GetAttribute(node, item.Value)).Value;
						break;
				}
			}

			string sNumberPrefix = string.Empty;
			string sNumberSuffix = string.Empty;

			// Splits the format into leading non-alphanumeric text, one alphanumeric token and the
			// remaining suffix. "- 1 -" gives prefix "- ", token "1" and suffix " -", and "(i)"
			// gives "(", "i" and ")". A format with no letters or digits uses token "1".
			if (sNumberFormat != "1")
			{
				int iPrefixEnd;
				for (iPrefixEnd = 0; iPrefixEnd < sNumberFormat.Length; iPrefixEnd++)
				{
					if (char.IsLetterOrDigit(sNumberFormat[iPrefixEnd]))
						break;
				}
				int iPostfixStart;
				for (iPostfixStart = iPrefixEnd; iPostfixStart < sNumberFormat.Length; iPostfixStart++)
				{
					if (!char.IsLetterOrDigit(sNumberFormat[iPostfixStart]))
						break;
				}

				if (iPrefixEnd > 0)
					sNumberPrefix = sNumberFormat.Substring(0, iPrefixEnd);
				if (iPostfixStart < sNumberFormat.Length)
					sNumberSuffix = sNumberFormat.Substring(iPostfixStart);

				if (iPostfixStart == iPrefixEnd)
				{
					sNumberFormat = "1";
				}
				else
				{
					sNumberFormat = sNumberFormat.Substring(iPrefixEnd, iPostfixStart - iPrefixEnd);
				}
			}

			switch (sNumberFormat[0])
			{
				case '0':
				case '1':
					// Tokens of zeros ending in a single 1 give zero-padded decimals as wide as
					// the token: "001" has width 3. Only this path receives the grouping settings.
					if (sNumberFormat.TrimStart('0') == "1")
						return new Dalronia.Publisher.Number.DecimalStyle(1, sNumberPrefix, sNumberSuffix, numberGroupingSize, sNumberGroupingSeparator, sNumberFormat.Length);
					break;
				case 'I':
					if (sNumberFormat.Length == 1)
						return new Dalronia.Publisher.Number.RomanStyle(1, sNumberPrefix, sNumberSuffix, true);
					break;
				case 'i':
					if (sNumberFormat.Length == 1)
						return new Dalronia.Publisher.Number.RomanStyle(1, sNumberPrefix, sNumberSuffix, false);
					break;
			}

			// Any other token, such as "a" or "10", falls back to plain decimal with the same
			// prefix and suffix.
			return new Dalronia.Publisher.Number.DecimalStyle(1, sNumberPrefix, sNumberSuffix);
		}

		protected void BuildPageSequence(FormattingElement sequence, ContentElement parent, ChainedDictionary<Tag, RangeMap<ContentLayout.Reference>> sequenceMasters, ChainedDictionary<Tag, List<KeyValuePair<List<Tag>, List<Tag>>>> flowMaps)
		{
			// A sequence that names an unknown master is dropped. Names are looked up in
			// sequenceMasters, which holds page sequence masters and simple masters alike.
			Tag masterName;
			if (!ProcessMasterReference(sequence, out masterName))
				return;

			RangeMap<ContentLayout.Reference> masters;
			if (!sequenceMasters.TryGetValue(masterName, out masters))
			{
				AttributeError(sequence, nameTable.MasterReference, "Reference to undeclared page-sequence-master.", "Ignore element");
				return;
			}

			IAttributeValue flowMapReference = nameTable.FlowMapReference.GetAttribute(sequence);
			if (flowMapReference != null)
			{
				Tag flowMapName = tags.LookupTag(flowMapReference.ToString());
				List<KeyValuePair<List<Tag>, List<Tag>>> assignments;
				if (flowMaps.TryGetValue(flowMapName, out assignments))
				{
					// A flow map makes a copy of the master's ranges. Each distinct layout is
					// cloned once, and its flow entries are replaced by the mapped flow and region
					// pairs. The original layouts keep their default flows for other sequences.
					RangeMap<ContentLayout.Reference> mapped = new RangeMap<ContentLayout.Reference>(masters.nextStart, masters.limit);
					ChainedDictionary<ContentLayout.Reference, ContentLayout.Reference> clonedReferences = new ChainedDictionary<ContentLayout.Reference, ContentLayout.Reference>();
					ChainedDictionary<ContentLayout, ContentLayout> clonedLayouts = new ChainedDictionary<ContentLayout, ContentLayout>();

					foreach (ContentLayout.Reference reference in masters.valueSet)
					{
						ContentLayout.Reference clone = new ContentLayout.Reference();

						foreach (ContentLayout.Reference.ReferenceAlternative alternative in reference.alternatives)
						{
							ContentLayout layout;
							if (!clonedLayouts.TryGetValue(alternative.layout, out layout))
							{
								layout = alternative.layout.Clone();

								layout.Flow.Clear();
								foreach (KeyValuePair<List<Tag>, List<Tag>> assignment in assignments)
								{
									// Region names the layout does not declare are skipped, so an
									// assignment can map to none, some or all of its regions.
									foreach (Tag regionName in assignment.Value)
									{
										ContentRegion region;
										if (layout.Regions.TryGetValue(regionName, out region))
										{
											foreach (Tag flowName in assignment.Key)
											{
												layout.Flow.Add(new FlowEntry(flowName, region));
											}
										}
									}
								}

								clonedLayouts.Add(alternative.layout, layout);
							}

							ContentLayout.Reference.ReferenceAlternative clonedAlternative = new ContentLayout.Reference.ReferenceAlternative(alternative);
							clonedAlternative.layout = layout;
							clone.alternatives.Add(clonedAlternative);
						}

						clonedReferences.Add(reference, clone);
					}

					foreach (RangeMap<ContentLayout.Reference>.Range range in masters.ranges)
					{
						// Every range is rebuilt with its original length but pointing at the
						// cloned reference, so repeat counts stay the same.
						mapped.AddRange(range.length, clonedReferences[range.value]);
					}
					masters = mapped;
				}
			}

			List<ContentElement> flows = new List<ContentElement>();
			ContentElement sequenceElement = new ContentElement(sequence, this, parent, flows, ElementKind.Unknown, ContentKind.Block);
			// The sequence's state and number style are registered before its flows are built.
			ContentState state = new ContentState(this, sequenceElement, masters);
			state.pageNumberStyle = CreateNumberStyle(sequenceElement);
			SectionList.Add(state);

			foreach (FormattingElement child in sequence.Children3)
			{
				switch (child.LocalNameLength)
				{
					case 2128:
						BuildNodes(child, sequenceElement, flows, false);
						ContentElement flow = flows[flows.Count - 1];
						List<ContentElement> blocks = flow.Children4 as List<ContentElement>;
						if (blocks != null)
						{
							bool spanning = false;
							List<ContentElement> sections = new List<ContentElement>();

							int start = 0;
							// Cuts the flow's blocks into sections wherever the span type changes.
							// Blocks of other types continue the current run. For example, [A,
							// B(span 2), C(span 1)] gives [A], [B] and [C]. An empty flow still
							// gets one empty section.
							for (int i = 0; i <= blocks.Count; i++)
							{
								bool sectionDone = false;
								if (i == blocks.Count)
									sectionDone = true;
								else
								{
									IAttributeValue span = nameTable.Span.GetAttribute(blocks[i]);
									switch (span.Type)
									{
										case 2:
											sectionDone = !spanning && i > start;
											spanning = true;
											break;

										case 1:
											sectionDone = spanning && i > start;
											spanning = false;
											break;
									}
								}

								if (sectionDone)
								{
									ContentElement section = new ContentElement(null, this, flow, blocks.GetRange(start, i - start), ElementKind.Section, ContentKind.Block);
									sections.Add(section);
									start = i;
								}
							}

							blocks.Clear();
							blocks.AddRange(sections);
						}
						break;

					// Code 5121 content is built into the same flow list but is not split into
					// sections.
					case 5121:
						BuildNodes(child, sequenceElement, flows, false);
						break;
				}
			}

			// Flows are registered with the state by flow-name. A missing or repeated name leaves
			// that flow unregistered.
			Set<Tag> flowNames = new Set<Tag>();
			foreach (ContentElement flowElement in flows)
			{
				Tag flowName;
				if (ProcessFlowName(flowElement.source, flowNames, out flowName))
				{
					state.RegisterElement(flowElement, flowName);
				}
			}
		}

		/// <summary>
		/// Splits the region into columns for content that does not span. Sections have no source,
		/// so their first block's span is checked instead.
		/// </summary>
		public override List<Area.SpanMetrics> GetFlowPoints(Area area, TablePartPosition position)
		{
			if (position.Elements.Count > 0)
			{
				ContentElement element = position.Elements[position.Index];
				if (element != null && element.Children4 != null && element.Children4.Count > 0)
				{
					if (nameTable.Span.GetAttribute(element.source == null ? ((List<ContentElement>)element.Children4)[0] : element).Type != 2)
					{
						IXmlNode regionSource = area.Parent.RuntimeState.Grid.XmlSource;
						int columnCount = 1;
						IAttributeValue value = nameTable.ColumnCount.GetAttribute(regionSource);
						if (value != null && value.Type == -3)
						{
							// column-count is kept at least 1. With one column, the base class
							// provides the flow points.
							columnCount = Math.Max(1, ((IntegerAttribute)value).Value);
						}

						if (columnCount > 1)
						{
							value = nameTable.ColumnGap.GetAttribute(regionSource);
							double width = area.Parent.Metrics.edges.GetSpan(area.Edges.End);
							double gap = ((LengthAttribute)value).GetLength(AttributeKind.Percent, null, width);
							// A negative, NaN or missing gap falls back to 12. For example, width
							// 500, 3 columns and gap 10 give columns 160 wide at 0, 170 and 340.
							if (!(gap >= 0d))
							{
								gap = 12d;
							}

							double columnWidth = (width - (columnCount - 1) * gap) / columnCount;
							List<Area.SpanMetrics> points = new List<Area.SpanMetrics>();
							for (int i = 0; i < columnCount; i++)
							{
								points.Add(new Area.SpanMetrics(i * (columnWidth + gap), columnWidth));
							}
							return points;
						}
					}
				}
			}
			return base.GetFlowPoints(area, position);
		}

		protected override bool TryPlaceNode(ContentElement element, bool inline)
		{
			if (element.Kind == ElementKind.Text)
			{
				TextNode text = element.source as TextNode;
				IAttributeValue linefeedTreatment = nameTable.LinefeedTreatment.GetAttribute(element);
				if (text != null && text.Whitespace && nameTable.WhiteSpaceTreatment.GetAttribute(element).Type == 5 && linefeedTreatment.Type == 3 || linefeedTreatment.Type == 1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Classifies a source node by name code into kind, inline-ness and content. Some codes
		/// also rewrite the node's children or set pass flags. Unmatched codes fall through to
		/// unknown inline.
		/// </summary>
		protected override void Flags(IXmlNode node, ContentElement parent, bool inInline,
									out bool isInline, out ContentKind content, out ElementKind kind,
									out bool isUnknown, out bool isSeparate, out bool isDeferred)
		{
			isUnknown = false;
			isSeparate = false;
			isDeferred = false;

			switch (node.Name.LocalName.Code)
			{
				case 1:
					kind = ElementKind.Text;
					isInline = true;
					content = ContentKind.Inline;
					return;

				case 416:
				case 462:
				case 2725:
					kind = ElementKind.Group;
					isInline = true;
					content = ContentKind.Inline;
					return;

				case 497:
					kind = ElementKind.Group;
					isInline = false;
					content = ContentKind.Block;
					return;

				case 498:
					kind = ElementKind.Body;
					isInline = false;
					content = ContentKind.Block;
					return;

				case 786:
				case 789:
					kind = ElementKind.Group;
					isInline = false;
					content = ContentKind.Empty;
					return;

				case 810:
					// A character element's children are replaced by one text node holding its
					// character attribute. An empty or missing value drops the element to unknown.
					IAttributeValue character = nameTable.Character.GetAttribute(node);
					if (character != null)
					{
						string text = character.ToString();
						if (!string.IsNullOrEmpty(text))
						{
							kind = ElementKind.Group;
							isInline = true;
							content = ContentKind.Inline;
							node.Children3.Clear();
							node.Children3.Add(new TextNode(nameTable.PcDataElement, node, node.Info, text, false));
							return;
						}
					}
					ReportIgnoredElement(node, nameTable.Character, "Ignore fo:character");
					break;

				case 1924:
				case 2755:
					kind = ElementKind.Image;
					// Images placed with usage 3 or 4 from GetImageUsage are block-level, and all
					// others are inline.
					switch (GetImageUsage(node))
					{
						case 3:
						case 4:
							isInline = false;
							content = ContentKind.Block;
							return;
						default:
							isInline = true;
							content = ContentKind.Inline;
							return;
					}

				case 2120:
					// When the parent already wraps this same node, the node becomes a block group
					// and the parent's source is cleared, so it is not treated as the wrapper
					// twice.
					if (parent.source == node)
					{
						isInline = false;
						kind = ElementKind.Group;
						content = ContentKind.Block;
						parent.source = null;
						return;
					}

					int floatType = nameTable.Float.GetAttribute(node).Type;
					// Float types 1 and 8 make a plain block group. Other floats become separate
					// blocks with node-specific content.
					if (floatType == 1 || floatType == 8)
					{
						isInline = false;
						kind = ElementKind.Group;
						content = ContentKind.Block;
						return;
					}

					isInline = false;
					kind = ElementKind.Group;
					isSeparate = true;
					content = new ContentKind(node, false, false, true);
					return;

				case 2128:
				case 5121:
					kind = ElementKind.Unknown;
					content = ContentKind.Block;
					isInline = false;
					return;

				case 2160:
				case 2161:
					// These two codes are groups only inside inline content. Elsewhere they are
					// unknown, because CopyFolioParts uses them as prefix and suffix sources.
					if (inInline)
						kind = ElementKind.Group;
					else
					{
						isUnknown = true;
						kind = ElementKind.Unknown;
					}

					isInline = true;
					content = ContentKind.Inline;
					return;

				case 2230:
					kind = ElementKind.Group;
					isInline = true;
					content = ContentKind.Inline;
					// This code and the page-number codes below set IsSecondPass, since their text
					// depends on layout. When IsCollapsed is set during a marker rebuild, the
					// page-number codes leave the flag alone.
					IsSecondPass = true;
					return;

				case 2231:
					if (parent.source == node)
					{
						isInline = false;
						kind = ElementKind.Body;
						content = ContentKind.Block;
						parent.source = null;
						return;
					}

					isSeparate = true;
					isInline = true;
					kind = ElementKind.Group;
					content = new ContentKind(node, false, false, true);
					return;

				case 2726:
					kind = ElementKind.Body;
					isInline = false;
					content = ContentKind.Inline;
					return;

				case 2974:
					kind = ElementKind.Break;
					isInline = true;
					content = ContentKind.Inline;
					// A leader with pattern type 1 or 2 loses its children. Type 3 gets a single
					// "." text. Type 4 with empty or whitespace-only content falls back to the
					// default pattern value.
					switch (nameTable.LeaderPattern.GetAttribute(node).Type)
					{
						case 1:
						case 2:
							node.Children3.Clear();
							break;

						case 3:
							node.Children3.Clear();
							node.Children3.Add(new TextNode(nameTable.PcDataElement, node, node.Info, ".", false));
							break;

						case 4:
							if (node.Children3.Count == 0 || node.Children3.Count == 1 && node.Children3[0] is TextNode && ((TextNode)node.Children3[0]).Whitespace)
							{
								node.Children3.Clear();
								node.Attributes[nameTable.LeaderPattern] = ((CssValueAttribute)nameTable.LeaderPattern).DefaultValue2;
							}
							break;
					}
					return;

				case 3091:
				case 5310:
					kind = ElementKind.Row;
					isInline = false;
					content = ContentKind.Block;
					return;

				case 3099:
				case 5356:
					kind = ElementKind.Group;
					isInline = false;
					content = ContentKind.Block;
					return;

				case 3102:
				case 3103:
				case 5316:
					kind = ElementKind.Body;
					isInline = false;
					content = ContentKind.Block;
					return;

				case 3252:
					kind = ElementKind.Group;
					isSeparate = true;
					isInline = false;
					content = ContentKind.Empty;
					bool first = true;
					// Every ancestor source is flagged ContainsFloat. The node is also added to
					// ChildElements of the nearest block ancestor, but only when that ancestor has
					// a source.
					for (ContentElement ancestor = parent; ancestor != null; ancestor = ancestor.ParentElement2)
					{
						if (ancestor.source != null)
						{
							((FormattingElement)ancestor.source).Flags |= ElementFlags.ContainsFloat;
						}

						if (first && ancestor.Options.IsBlock)
						{
							first = false;
							if (ancestor.source != null)
							{
								FormattingElement owner = (FormattingElement)ancestor.source;
								if (owner.ChildElements == null)
								{
									owner.ChildElements = new List<FormattingElement>();
								}
								owner.ChildElements.Add((FormattingElement)node);
							}
						}
					}
					return;

				case 3912:
					kind = ElementKind.Group;
					isInline = true;
					content = ContentKind.Inline;
					// The page-number element takes its prefix and suffix from its own page
					// sequence.
					CopyFolioParts(node, node);
					return;

				case 3913:
				case 3914:
					if (!IsCollapsed)
						IsSecondPass = true;

					kind = ElementKind.Group;
					isInline = true;
					content = ContentKind.Inline;
					// Page-number citations take their prefix and suffix from the sequence that
					// holds the referenced node, and only a "?" when no referenced node is found.
					CopyFolioParts(node, FindReferencedNode(node));
					return;

				case 4427:
				case 4430:
					kind = ElementKind.Group;

					// Before any page exists, a marker retrieval is left as a separate element and
					// a second pass is requested. Once a page exists, the children of the matching
					// marker replace its content.
					if (CurrentPage == null)
					{
						isSeparate = true;
						IsSecondPass = true;
					}
					else
					{
						PageReference marker = markerResolver.FindReference(node, nameTable, CurrentPage.NumberFormat.Value, PageReferenceRegistry.FindPageNumber(parent));
						if (marker != null)
						{
							node.Children3.Clear();
							foreach (IXmlNode child in marker.Element.Children3)
							{
								node.Children3.Add(child);
							}
						}
					}

					// Every ancestor gets ContainsMarker, which ArrangeRegion checks to rebuild
					// that content for each page.
					for (ContentElement ancestor = parent; ancestor != null; ancestor = ancestor.ParentElement2)
					{
						if (ancestor.source != null)
						{
							((FormattingElement)ancestor.source).Flags |= ElementFlags.ContainsMarker;
						}
					}

					usesMarkers = true;
					isInline = true;
					content = ContentKind.Empty;
					return;

				case 4589:
					if (!IsCollapsed)
						IsSecondPass = true;

					kind = ElementKind.Group;
					isInline = true;
					content = ContentKind.Inline;
					isUnknown = true;
					isSeparate = true;
					return;

				case 6038:
					kind = ElementKind.Group;
					content = null;
					isInline = false;
					// Content follows the first child that decides it: non-whitespace text or one
					// of the listed inline codes makes it inline, and any other element makes it
					// block. Whitespace-only text is skipped. With no deciding child, it takes the
					// surrounding inline-ness.
					for (int i = 0; i < node.Children3.Count && content == null; i++)
					{
						IXmlNode child = node.Children3[i];
						switch (child.Name.LocalNameHash)
						{
							case 1:
								if (!((TextNode)child).Whitespace)
								{
									content = ContentKind.Inline;
									isInline = true;
								}
								break;

							case 416:
							case 462:
							case 810:
							case 1924:
							case 2725:
							case 2726:
							case 2755:
							case 2974:
							case 3912:
							case 3913:
							case 3914:
							case 4589:
								content = ContentKind.Inline;
								isInline = true;
								break;

							default:
								content = ContentKind.Block;
								isInline = false;
								break;
						}
					}

					if (content != null)
						return;

					isInline = inInline;
					content = inInline ? ContentKind.Inline : ContentKind.Block;
					return;
			}

			isUnknown = true;
			kind = ElementKind.Unknown;
			isInline = true;
			content = ContentKind.Inline;
		}

		private IXmlNode FindReferencedNode(IXmlNode node)
		{
			// Returns the node whose name matches ref-id, or null when the attribute is missing or
			// no node has that name.
			IAttributeValue refId = nameTable.RefId.GetAttribute(node);
			IXmlNode target;
			if (refId != null && node.Info.NodesByName.TryGetValue(refId.ToString(), out target))
			{
				return target;
			}

			return null;
		}

		/// <summary> Replaces the children of a page number element with the folio prefix and suffix of the enclosing page sequence </summary>
		private void CopyFolioParts(IXmlNode node, IXmlNode source)
		{
			node.Children3.Clear();

			IXmlNode sequence = source;
			// Walks up from source to the enclosing page sequence (hash 3921). A null source
			// leaves sequence null.
			for (; sequence != null && sequence.Name.LocalNameHash != 3921; sequence = sequence.Parent)
			{
			}

			if (sequence != null)
			{
				IXmlNode prefix = null;
				IXmlNode suffix = null;

				foreach (IXmlNode child in sequence.Children3)
				{
					if (child.Name.LocalNameHash == 2160)
					{
						// Only the first prefix and suffix children of the sequence are used.
						prefix = prefix ?? child;
					}
					else if (child.Name.LocalNameHash == 2161)
					{
						suffix = suffix ?? child;
					}
				}

				if (prefix != null)
				{
					node.Children3.Add(prefix);
				}
				// The "?" text holds the place of the number. TryGetSpacing flags text under these
				// parents, and GetNodeName supplies the actual value.
				node.Children3.Add(new TextNode(nameTable.PcDataElement, node, node.Info, "?", false));
				if (suffix != null)
				{
					node.Children3.Add(suffix);
				}
			}
			else
			{
				node.Children3.Add(new TextNode(nameTable.PcDataElement, node, node.Info, "?", false));
			}
		}

		public override bool IsWhiteSpace(ContentElement text)
		{
			TextNode node = text.source as TextNode;
			return node != null && node.Whitespace;
		}

		/// <summary>
		/// Gives the page-number text for a text node whose parent is a page-number element. It
		/// throws for any other parent.
		/// </summary>
		public override string GetNodeName(ContentElement text)
		{
			if (text.ParentElement2 != null && text.ParentElement2.source != null)
			{
				switch (text.ParentElement2.source.Name.LocalNameHash)
				{
					case 3912:
						return CurrentPage.NumberFormat.ToString();

					case 3913:
						// The citation value is looked up only outside the second pass. When the
						// reference or page is missing, "x" holds the place.
						if (!IsSecondPass)
						{
							IAttributeValue refId = nameTable.RefId.GetAttribute(text.ParentElement2.source);
							PagedContent page;
							if (refId != null && FlowsByName.TryGetValue(refId.ToString(), out page))
							{
								return page.NumberFormat.ToString();
							}
						}
						return "x";

					case 3914:
						if (!IsSecondPass)
						{
							IAttributeValue refId = nameTable.RefId.GetAttribute(text.ParentElement2.source);
							if (refId != null)
							{
								PagedContent page;
								IXmlNode target;
								// A reference missing from FlowsByTag that names the document's
								// last element resolves to the last page laid out. Without ref-id,
								// the page count is returned.
								if (!FlowsByTag.TryGetValue(refId.ToString(), out page) &&
									text.ParentElement2.source.Info.NodesByName.TryGetValue(refId.ToString(), out target) &&
									ReferenceEquals(target, text.ParentElement2.source.Info.LastElement))
								{
									page = (PagedContent)Pages[Pages.Count - 1];
								}
								if (page != null)
								{
									return page.NumberFormat.ToString();
								}
							}
							else
							{
								return Pages.Count.ToString();
							}
						}
						return "x";
				}
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Marks text under the three page-number parents as variable. isPageNumber is true only
		/// for the current page number (hash 3912).
		/// </summary>
		public override bool TryGetSpacing(ContentElement text, out bool isPageNumber)
		{
			isPageNumber = false;
			if (text.ParentElement2 != null && text.ParentElement2.source != null)
			{
				switch (text.ParentElement2.source.Name.LocalNameHash)
				{
					case 3912:
						isPageNumber = true;
						return true;

					case 3913:
					case 3914:
						return true;
				}
			}
			return false;
		}

		protected internal override string GetNodeText(ContentElement source)
		{
			TextNode text = source.source as TextNode;
			if (text != null)
				return text.TextContent;
			return null;
		}

		/// <summary>
		/// Reuses the single ContentBuilder. Parent must be set before attributes are applied,
		/// because the handlers copy parent values for type 0.
		/// </summary>
		protected internal override TextStyle BuildText(ContentElement element, TextStyle parentStyle)
		{
			EnsureBuilder();

			ContentBuilder.Parent = parentStyle;
			ContentBuilder.InheritFrom(element.source);
			ContentBuilder.ApplyAttributes(element.source);
			ProcessLanguage(element, ContentBuilder);

			return ContentBuilder.Create();
		}

		private void ProcessLanguage(ContentElement element, TextStyle.TextStyleBuilder builder)
		{
			if (element.source == null)
				return;

			// A language without a matching hyphenation pattern keeps the inherited pattern.
			IAttributeValue language = nameTable.Language.GetAttribute(element.source);
			if (language == null)
				return;

			HyphenationPattern pattern = nameTable.Publisher.Hyphenation.FindPatternByPath(((StringAttribute)language).Value);
			if (pattern != null)
				builder.Shadow = pattern;
		}

		/// <summary>
		/// Runs once, and later calls return at once. Layout, the line-height builder and the
		/// margin builders share the scalars and data sets, each seeded with the empty value.
		/// </summary>
		protected internal override void EnsureBuilder()
		{
			if (ContentBuilder != null)
				return;

			Set<FuzzyValue.Scalar> scalars = new Set<FuzzyValue.Scalar>
			{
				(FuzzyValue.Scalar)FuzzyValue.Empty
			};
			Set<FuzzyValue.Data> data = new Set<FuzzyValue.Data>
			{
				FuzzyValue.EmptyData
			};
			Set<FontFamilyChain> families = new Set<FontFamilyChain>();
			Set<FontDescriptor> descriptors = new Set<FontDescriptor>();
			Set<TextStyle> styles = new Set<TextStyle>();

			Layout = new FuzzyValue.Scalar.ScalarBuilder(new FuzzyValue.Data.DataBuilder(data, FuzzyValue.EmptyData), scalars, (FuzzyValue.Scalar)FuzzyValue.Empty);

			FontDescriptor.FontDescriptorBuilder fontDescriptor = new FontDescriptor.FontDescriptorBuilder(descriptors, new FontFamilyChain.FontFamilyChainBuilder(families));
			FuzzyValue.Data.DataBuilder lineHeightData = new FuzzyValue.Data.DataBuilder(data, new FuzzyValue.Data(double.NaN, int.MaxValue));
			FuzzyValue.Scalar.ScalarBuilder lineHeight = new FuzzyValue.Scalar.ScalarBuilder(lineHeightData, scalars, new FuzzyValue.Scalar(lineHeightData.Original, false));
			ContentBuilder = new TextStyle.TextStyleBuilder(styles, null, lineHeight, fontDescriptor, inputSettings.Fonts, 72d / GeneralSettings.PixelsPerInch);
			ContentBuilder.LineHeightNormal = inputSettings.LineHeightNormal;

			ContentBuilder.RegisterAttributeHandler(nameTable.LineHeightConditionality.Hash, new TextStyle.TextStyleBuilder.AttributeHandler(OnLineHeightConditionality));
			ContentBuilder.RegisterAttributeHandler(nameTable.LineHeightPrecedence.Hash, new TextStyle.TextStyleBuilder.AttributeHandler(OnLineHeightPrecedence));
			ContentBuilder.RegisterAttributeHandler(nameTable.WhiteSpaceCollapse.Hash, new TextStyle.TextStyleBuilder.AttributeHandler(OnWhiteSpaceCollapse));
			ContentBuilder.RegisterAttributeHandler(nameTable.WhiteSpaceTreatment.Hash, new TextStyle.TextStyleBuilder.AttributeHandler(OnWhiteSpaceTreatment));
			ContentBuilder.RegisterAttributeHandler(nameTable.FontSelectionStrategy.Hash, new TextStyle.TextStyleBuilder.AttributeHandler(OnFontSelectionStrategy));
			ContentBuilder.RegisterAttributeHandler(nameTable.LinefeedTreatment.Hash, new TextStyle.TextStyleBuilder.AttributeHandler(OnLinefeedTreatment));
			ContentBuilder.RegisterAttributeHandler(nameTable.WrapOption.Hash, new TextStyle.TextStyleBuilder.AttributeHandler(OnWrapOption));

			// The default family is Times unless the settings name another font. Hyphenation
			// defaults to the "en" pattern with "US".
			if (string.IsNullOrEmpty(inputSettings.Fonts.DefaultFont))
				ContentBuilder.FontDescriptor.Families.Add("Times");
			else
				ContentBuilder.FontDescriptor.Families.Add(inputSettings.Fonts.DefaultFont);

			ContentBuilder.Shadow = nameTable.Publisher.Hyphenation.FindPattern("en", CharWidthTable.Latn, "US");
			ContentBuilder.FontSize = inputSettings.Fonts.DefaultFontSize;
			ContentBuilder.LineHeight = double.NaN;
			ContentBuilder.FontDescriptor.Stretch = 100d;
			ContentBuilder.FontDescriptor.Style = FontStyle.Normal;
			ContentBuilder.FontDescriptor.Stretch2 = Hinting.Normal;
			ContentBuilder.FontDescriptor.Weight = 400;

			ContentBuilder.Spacing = ScriptClass.TreatAsSpace;
			ContentBuilder.Decoration = CaseMode.None;
			ContentBuilder.IsPositioned = true;
			ContentBuilder.IsSpaced = true;

			ContentBuilder.Justification = BreakClass.IgnoreIfSurroundingLinefeed;
			// The default line-height data is LineHeightNormal times the default font size. For
			// example, 1.2 × 12 gives 14.4 at priority 1.
			ContentBuilder.Data.Data.Set(inputSettings.LineHeightNormal * inputSettings.Fonts.DefaultFontSize, true, true, true, 1);

			// The default style is created once and set as the builder's Base before Reset, so
			// later BuildText calls start from these values.
			TextTarget = ContentBuilder.Create();
			ContentBuilder.Base = TextTarget;
			ContentBuilder.Reset();

			FuzzyValue.Data zeroData = FuzzyValue.EmptyData;
			FuzzyValue.Scalar zeroScalar = (FuzzyValue.Scalar)FuzzyValue.Empty;

			marginParser = new LengthValue.MarginParser(new SideSet<LengthValue.LengthBuilder>(
				new LengthValue.LengthBuilder(new FuzzyValue.Scalar.ScalarBuilder(new FuzzyValue.Data.DataBuilder(data, zeroData), scalars, zeroScalar)),
				new LengthValue.LengthBuilder(new FuzzyValue.Scalar.ScalarBuilder(new FuzzyValue.Data.DataBuilder(data, zeroData), scalars, zeroScalar)),
				new LengthValue.LengthBuilder(new FuzzyValue.Scalar.ScalarBuilder(new FuzzyValue.Data.DataBuilder(data, zeroData), scalars, zeroScalar)),
				new LengthValue.LengthBuilder(new FuzzyValue.Scalar.ScalarBuilder(new FuzzyValue.Data.DataBuilder(data, zeroData), scalars, zeroScalar))));

			Set<Border2> spacingSet = new Set<Border2>();
			spacingSet.Add(Border2.Empty);
			SideSet<Border2.BorderBuilder> spacingBuilders = new SideSet<Border2.BorderBuilder>(
				new Border2.BorderBuilder(spacingSet),
				new Border2.BorderBuilder(spacingSet),
				new Border2.BorderBuilder(spacingSet),
				new Border2.BorderBuilder(spacingSet));
			spacings = new Border2.BorderParser(spacingBuilders);

			Set<Border> borderSet = new Set<Border>();
			borderSet.Add(Border.Empty);

			// New borders get the medium width. The reader maps the thin, medium and thick
			// keywords to the configured lengths.
			double width = inputSettings.BorderMedium;
			SideSet<Border.BorderBuilder> borderBuilders = new SideSet<Border.BorderBuilder>(
				new Border.BorderBuilder(borderSet, width),
				new Border.BorderBuilder(borderSet, width),
				new Border.BorderBuilder(borderSet, width),
				new Border.BorderBuilder(borderSet, width));

			borders = new Border.BorderReader(borderBuilders);
			borders.ThinLength = inputSettings.BorderThin;
			borders.MediumLength = inputSettings.BorderMedium;
			borders.ThickLength = inputSettings.BorderThick;

			treeBuilder = new ComputedStyle.StyleBuilder(null, null, null, null);
			treeBuilder.SetBorder(LineStyle.Border, 0);
			// The tree builder's parent is the style it creates itself.
			treeBuilder.SetParent(treeBuilder.Create());
		}

		public override TextShaper CreateTextWriter()
		{
			TextShaper shaper = base.CreateTextWriter();

			string cantBreakBefore = inputSettings.CantBreakBefore;
			string cantBreakAfter = inputSettings.CantBreakAfter;
			// The exception table is created only when either setting is non-empty. Characters are
			// keyed by code, and a character in both strings keeps the value from the second loop.
			if (!string.IsNullOrEmpty(cantBreakBefore) || !string.IsNullOrEmpty(cantBreakAfter))
			{
				shaper.Exceptions = new ChainedDictionary<int, Dalronia.Text.Unicode.BreakMode>();
			}
			if (!string.IsNullOrEmpty(cantBreakBefore))
			{
				foreach (char c in cantBreakBefore)
				{
					shaper.Exceptions[c] = Dalronia.Text.Unicode.BreakMode.Allow;
				}
			}
			if (!string.IsNullOrEmpty(cantBreakAfter))
			{
				foreach (char c in cantBreakAfter)
				{
					shaper.Exceptions[c] = Dalronia.Text.Unicode.BreakMode.Ignore;
				}
			}
			return shaper;
		}

		public override ComputedStyle.StyleBuilder GetStyleSheet()
		{
			return treeBuilder;
		}

		/// <summary>
		/// True only after a marker retrieval element has been classified.
		/// </summary>
		public override bool IsPaginated
		{
			get { return usesMarkers; }
		}

		/// <summary>
		/// Only elements with code 2231 need a wrapper. ResolveBox gives them the separate
		/// list-item formatter.
		/// </summary>
		public override bool NeedsWrapper(ContentElement element)
		{
			return element != null && element.source != null &&
				element.source.Name.LocalName.Code == 2231;
		}

		internal void ReportIgnoredElement(IXmlNode node, AttributeDefinition attribute, string action)
		{
		}

		internal void ReportIgnoredReference(IXmlNode node, ElementDefinition element, string action)
		{
		}

		internal void AttributeError(IXmlNode node, AttributeDefinition attribute, string message, string action)
		{
		}

		internal void ReportWritingModeError(IXmlNode node, AttributeDefinition attribute, string action)
		{
		}

		internal void AttributeError(IXmlNode node, AttributeDefinition attribute, string message, string action, double value)
		{
		}

		[LogWriterMethod]
		internal void Error(IXmlNode node, string message)
		{
		}

		private void AttributeError(IXmlNode node, KeyValuePair<AttributeDefinition, IAttributeValue> attribute)
		{
		}
	}
}
