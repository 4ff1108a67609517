/*
 * Computes the side offsets and spacing that layout boxes get from their source XML elements.
 * ComputePosition and GetSpacing pick a builder from the element's local-name code, and each
 * builder reads style keys, attributes and child nodes of the source DocumentElement2. Each
 * builder returns four values through FromPairs, ordered as two pairs and usually oriented by the
 * parent box's edges. When no builder applies, zero or empty defaults are returned.
 * UpdateParentBounds writes into the parent's style and then freezes it, so only the first 5436
 * child of a parent updates it. GetFlowPoints splits an area into column spans, and the remaining
 * helpers walk siblings and children.
 */
using System;
using System.Collections.Generic;
using Dalronia.Documents.Theme;
using Dalronia.Formatting;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Contents.Positions;
using Dalronia.Formatting.Layout;
using Dalronia.Publishing;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;

namespace Dalronia.Layout.Formatting
{
	internal partial class ContentFormatter : WordContentFormatter
	{
		/// <summary>
		/// A source-driven builder is used only when useSource is set, the box type is not Root2
		/// and the element has a source. Local-name codes other than the four cases below fall
		/// through to the flag-based defaults. The order of the checks sets precedence: IsAbsolute
		/// wins, then isBlockDirection, then isInlineDirection. If both direction flags are true,
		/// the block result is returned.
		/// </summary>
		internal SideSet<LengthValue> ComputePosition(ContentElement element, ReportItemBox box, bool isBlockDirection, bool isInlineDirection, bool useSource, CellState state)
		{
			if (useSource && box.Definition.Type != ElementKind.Root2 && element.source != null)
			{
				int localName = ((IXmlNode)element).Name.LocalName.Code;
				switch (localName)
				{
				// Collapsible boxes get the all-zero inline position. Every other box goes through
				// the border computation, which also needs state.
				case 3874:
					if (box.Definition.Collapsible)
					{
						return this.ComputeInlinePosition(element, box);
					}
					return this.ComputeBorderPosition(element, box, state);
				case 1700:
					return this.ComputeSizedPosition(element, box);
				case 5407:
					return this.ComputeOffsetPosition(element, box);
				case 5436:
					return this.ComputeFloatPosition(element, box, state);
				}
			}
			// A box without a parent uses its own edges.
			WritingOrientation orientation = (box.Parent ?? box).Edges;
			if (box.Definition.IsAbsolute)
			{
				return SideSet<LengthValue>.FromPairs(orientation, new FixedLength(0.0, false, true), new FixedLength(0.0, false, true), new FixedLength(0.0, false, true), new FixedLength(0.0, false, true));
			}
			if (isBlockDirection)
			{
				// With block direction, the first pair is stackable and empty and the second pair
				// is fixed at zero. The inline case below swaps the two pairs.
				return SideSet<LengthValue>.FromPairs(orientation, new StackableLength(FuzzyValue.Empty), new StackableLength(FuzzyValue.Empty), new FixedLength(0.0, false, true), new FixedLength(0.0, false, true));
			}
			if (isInlineDirection)
			{
				return SideSet<LengthValue>.FromPairs(orientation, new FixedLength(0.0, false, true), new FixedLength(0.0, false, true), new StackableLength(FuzzyValue.Empty), new StackableLength(FuzzyValue.Empty));
			}
			// With neither direction flag, all four sides are fixed at zero. CreateDefaultPosition
			// has no such all-fixed result for non-absolute boxes.
			return SideSet<LengthValue>.FromPairs(orientation, new FixedLength(0.0, false, true), new FixedLength(0.0, false, true), new FixedLength(0.0, false, true), new FixedLength(0.0, false, true));
		}

		/// <summary>
		/// The first pair is stackable and empty, and the second pair is fixed at zero with
		/// isDefaulted as the second constructor argument. box.Parent must be non-null.
		/// </summary>
		private SideSet<LengthValue> ComputeFloatPosition(ContentElement element, ReportItemBox box, CellState state)
		{
			// isDefaulted is true only when there is no state or state is in Standard mode, and
			// the source style also has IsDefaulted set.
			bool isDefaulted = (state == null || state.referenceMode == FormatOption.Standard) && ((DocumentElement2)element.source).ElementStyle.Get<bool>(Keys.IsDefaulted);
			WritingOrientation edges = box.Parent.Edges;
			return SideSet<LengthValue>.FromPairs(edges, new StackableLength(FuzzyValue.Empty), new StackableLength(FuzzyValue.Empty), new FixedLength(0.0, isDefaulted, true), new FixedLength(0.0, isDefaulted, true));
		}

		/// <summary>
		/// Returns all four sides fixed at zero in the parent's orientation, whatever the element
		/// holds.
		/// </summary>
		private SideSet<LengthValue> ComputeInlinePosition(ContentElement element, ReportItemBox box)
		{
			WritingOrientation edges = box.Parent.Edges;
			return SideSet<LengthValue>.FromPairs(edges, new FixedLength(0.0, false, true), new FixedLength(0.0, false, true), new FixedLength(0.0, false, true), new FixedLength(0.0, false, true));
		}

		/// <summary>
		/// Depth-first search in document order. It returns the first 5633 child it meets. A 4635
		/// child is searched through its 486543900 child, and a null FindChild result simply yields
		/// null from the guard at the top.
		/// </summary>
		private DocumentElement2 FindColumnsElement(IXmlNode parent)
		{
			if (parent != null && parent.Children3 != null)
			{
				foreach (IXmlNode child in parent.Children3)
				{
					if (child.Name.LocalName.Code == 5633)
					{
						return (DocumentElement2)child;
					}
					if (child.Name.LocalName.Code == 4635)
					{
						DocumentElement2 found = this.FindColumnsElement(((DocumentElement2)child).FindChild(486543900));
						if (found != null)
						{
							return found;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Computes the inline offsets for an anchored element. startPadding and endPadding are this element's
		/// padding, which applies only outside a Body. startOffset and endOffset start as their negatives, so
		/// the padding is cancelled before any alignment shift is added.
		/// </summary>
		private SideSet<LengthValue> ComputeOffsetPosition(ContentElement element, ReportItemBox box)
		{
			double startPadding = 0.0;
			double endPadding = 0.0;
			// Padding is read only when the box has no Body ancestor. Inside a Body both offsets
			// start at zero.
			if (box.GetParent(ElementKind.Body) == null)
			{
				startPadding = ((DocumentElement2)element.source).ElementStyle.Get<double>(Keys.PaddingTop);
				endPadding = ((DocumentElement2)element.source).ElementStyle.Get<double>(Keys.PaddingRight);
			}
			double startOffset = -startPadding;
			double endOffset = -endPadding;
			CellAlign align = CellAlign.Left;
			// When no Anchor key is present, the alignment stays Left.
			if (((DocumentElement2)element.source).ElementStyle.ContainsKey<CellAlign>(Keys.Anchor))
			{
				align = ((DocumentElement2)element.source).ElementStyle.Get<CellAlign>(Keys.Anchor);
			}
			// Absolute boxes skip all alignment handling and keep only the negated padding.
			if (!box.Definition.IsAbsolute)
			{
				if (align == CellAlign.Center)
				{
					if (((DocumentElement2)element.source).SelectSingleNode(new int[]
					{
						486544684,
						486544698
					}) != null)
					{
						// The width comes from the 486544684/486544698 child node. A NaN result
						// leaves both offsets unchanged.
						double width = this.contentBuilder.ReadMeasure(((DocumentElement2)element.source).SelectSingleNode(new int[]
						{
							486544684,
							486544698
						})).ConvertedNumber;
						if (!double.IsNaN(width))
						{
							// The available extent is the parent's Metrics.edges entry at its
							// Begin edge.
							double available = box.Parent.Metrics.edges[box.Parent.Edges.Begin];
							// Both offsets move by half the free space. For example, available 500
							// and width 100 give a shift of 200, so startOffset goes from -pad to
							// 200 - pad.
							double shift = (available - width) / 2.0;
							endOffset += shift;
							startOffset += shift;
						}
					}
				}
				else if (align == CellAlign.Right)
				{
					if (((DocumentElement2)element.source).SelectSingleNode(new int[]
					{
						486544684,
						486544698
					}) != null)
					{
						double width = this.contentBuilder.ReadMeasure(((DocumentElement2)element.source).SelectSingleNode(new int[]
						{
							486544684,
							486544698
						})).ConvertedNumber;
						if (!double.IsNaN(width))
						{
							double available = box.Parent.Metrics.edges[box.Parent.Edges.Begin];
							// Only the start moves, by the whole free space. With available 500,
							// width 100 and no padding, startOffset becomes 400 and endOffset
							// stays 0.
							startOffset += available - width;
						}
					}
				}
				else
				{
					// Outside a Body, a first column whose TopMargin is below startPadding shifts
					// the start forward by the difference and the end back by the same amount. For
					// example, startPadding 10 and topMargin 4 give startOffset -4 and endOffset
					// -endPadding - 6.
					if (box.GetParent(ElementKind.Body) == null)
					{
						DocumentElement2 columns = this.FindColumnsElement(element.source);
						DocumentElement2 firstColumn = (columns != null) ? columns.FindChild(486544700) : null;
						if (firstColumn != null)
						{
							double topMargin = firstColumn.ElementStyle.Get<double>(Keys.TopMargin);
							if (topMargin < startPadding)
							{
								startOffset += startPadding - topMargin;
								endOffset -= startPadding - topMargin;
							}
						}
					}
					if (((DocumentElement2)element.source).SelectSingleNode(new int[]
					{
						486544684,
						486544679
					}) != null)
					{
						// The measure under 486544684/486544679 adds to startOffset. This runs
						// before the width step below, which reads startOffset.
						startOffset += this.contentBuilder.ReadMeasure(((DocumentElement2)element.source).SelectSingleNode(new int[]
						{
							486544684,
							486544679
						})).ConvertedNumber;
					}
					if (((DocumentElement2)element.source).SelectSingleNode(new int[]
					{
						486544684,
						486544698
					}) != null)
					{
						// The 486544698 node only gates this step. The width value itself comes
						// from the style's ElementAttribute key, cast to NumberAttribute.
						NumberAttribute widthAttribute = (NumberAttribute)((DocumentElement2)element.source).ElementStyle.Get<LengthAttribute>(Keys.ElementAttribute);
						if (!double.IsNaN(widthAttribute.ConvertedNumber))
						{
							double available = box.Parent.Metrics.edges[box.Parent.Edges.Begin];
							// For example, startOffset 20, endOffset 0, width 300 and available
							// 500 give endOffset 0 - 20 - 300 + 500 = 180.
							endOffset += -startOffset - widthAttribute.ConvertedNumber + available;
						}
						else if (widthAttribute.Number == 0.0)
						{
							// A NaN width whose raw Number is 0 replaces endOffset outright
							// instead of adding to it. A NaN width with a nonzero Number leaves
							// endOffset unchanged.
							endOffset = -startOffset - startPadding - endPadding;
						}
					}
				}
			}
			if (box.Definition.Collapsible)
			{
				WritingOrientation edges = box.Parent.Edges;
				// Collapsible boxes get a fixed zero first pair with the second flag set to true.
				// All other boxes get an empty stackable first pair. The computed offsets always
				// fill the second pair.
				return SideSet<LengthValue>.FromPairs(edges, new FixedLength(0.0, true, true), new FixedLength(0.0, true, true), new FixedLength(startOffset, false, true), new FixedLength(endOffset, false, true));
			}
			WritingOrientation edges2 = box.Parent.Edges;
			return SideSet<LengthValue>.FromPairs(edges2, new StackableLength(FuzzyValue.Empty), new StackableLength(FuzzyValue.Empty), new FixedLength(startOffset, false, true), new FixedLength(endOffset, false, true));
		}

		/// <summary>
		/// Column spans are produced only for an incomplete position whose parent source has a
		/// 486540226 child. Every other case defers to the base implementation.
		/// </summary>
		public override List<Area.SpanMetrics> GetFlowPoints(Area area, TablePartPosition position)
		{
			if (!position.IsComplete)
			{
				DocumentElement2 node = (DocumentElement2)position.Parent.XmlSourceProperty;
				if (node != null)
				{
					DocumentElement2 columns = node.FindChild(486540226);
					if (columns != null)
					{
						List<Area.SpanMetrics> list = new List<Area.SpanMetrics>();
						// A type-3 486541125 attribute selects explicit columns, one span per
						// child. Each width is 486545234/20, and the next start adds the child's
						// 486544254/20 gap plus its width. For example, widths 2000 and 3000 with
						// gap 400 give spans (0,100) and (120,150).
						if (columns.Attributes[486541125] != null && columns.Attributes[486541125].Type == 3)
						{
							double start = 0.0;
							double width = 0.0;
							foreach (DocumentElement2 column in columns.Children3)
							{
								// width holds this column's width. It is read before the start
								// advances, because the next start needs it.
								width = column.GetLength(486545234) / 20.0;
								list.Add(new Area.SpanMetrics(start, width));
								start = start + column.GetLength(486544254) / 20.0 + width;
							}
							return list;
						}
						// The count is truncated by the cast, and NaN counts as 0. A count of 0 or
						// 1 falls back to the base implementation.
						int count = (int)(double.IsNaN(columns.GetLength(486542923)) ? 0.0 : columns.GetLength(486542923));
						if (count > 1)
						{
							double gap = columns.GetLength(486544254) / 20.0;
							if (double.IsNaN(gap))
							{
								gap = 28.3;
							}
							double available = area.Metrics.edges[area.Edges.Begin];
							// Equal columns share the extent left after the gaps. For example,
							// available 500, count 3 and gap 25 give width 150 and starts 0, 175
							// and 350. A NaN gap becomes 28.3.
							double columnWidth = (available - (count - 1) * gap) / count;
							double columnStart = 0.0;
							for (int i = 0; i < count; i++)
							{
								list.Add(new Area.SpanMetrics(columnStart, columnWidth));
								columnStart += columnWidth + gap;
							}
							return list;
						}
						return base.GetFlowPoints(area, position);
					}
				}
			}
			return base.GetFlowPoints(area, position);
		}

		/// <summary>
		/// Walks from the source to its first 2725 child and then to that child's first 1766 child.
		/// It reads up to four length attributes there, each divided by 12700, and a missing
		/// attribute stays 0. A missing source or a missing step returns CreateDefaultPosition.
		/// </summary>
		private SideSet<LengthValue> ComputeSizedPosition(ContentElement element, ReportItemBox box)
		{
			double beginLength = 0.0;
			double beginOppositeLength = 0.0;
			double overLength = 0.0;
			double overOppositeLength = 0.0;
			WritingOrientation edges = box.Parent.Edges;
			IXmlNode node = element.source;
			IXmlNode found = null;
			if (node == null)
			{
				return this.CreateDefaultPosition(box.Definition.IsAbsolute, box.Definition.Collapsible, edges);
			}
			foreach (IXmlNode child in node.Children3)
			{
				if (child.Name.LocalName.Code == 2725)
				{
					found = child;
					break;
				}
			}
			if (found == null)
			{
				return this.CreateDefaultPosition(box.Definition.IsAbsolute, box.Definition.Collapsible, edges);
			}
			node = found;
			found = null;
			foreach (IXmlNode child in node.Children3)
			{
				if (child.Name.LocalName.Code == 1766)
				{
					found = child;
					break;
				}
			}
			if (found == null)
			{
				return this.CreateDefaultPosition(box.Definition.IsAbsolute, box.Definition.Collapsible, edges);
			}
			node = found;
			if (node.Attributes[2895] != null)
			{
				beginLength = ((LengthAttribute)node.Attributes[2895]).GetLength(AttributeKind.None, null, null) / 12700.0;
			}
			if (node.Attributes[4254] != null)
			{
				beginOppositeLength = ((LengthAttribute)node.Attributes[4254]).GetLength(AttributeKind.None, null, null) / 12700.0;
			}
			if (node.Attributes[5302] != null)
			{
				overLength = ((LengthAttribute)node.Attributes[5302]).GetLength(AttributeKind.None, null, null) / 12700.0;
			}
			if (node.Attributes[361] != null)
			{
				overOppositeLength = ((LengthAttribute)node.Attributes[361]).GetLength(AttributeKind.None, null, null) / 12700.0;
			}
			if (box.Definition.IsAbsolute)
			{
				// Absolute boxes get all four values as fixed lengths. Collapsible boxes make the
				// first pair stackable with weight int.MaxValue. All other boxes make the second
				// pair stackable instead.
				return SideSet<LengthValue>.FromPairs(edges, new FixedLength(overLength, false, true), new FixedLength(overOppositeLength, false, true), new FixedLength(beginLength, false, true), new FixedLength(beginOppositeLength, false, true));
			}
			if (box.Definition.Collapsible)
			{
				return SideSet<LengthValue>.FromPairs(edges, new StackableLength(FuzzyValue.Create(overLength, int.MaxValue, false)), new StackableLength(FuzzyValue.Create(overOppositeLength, int.MaxValue, false)), new FixedLength(beginLength, false, true), new FixedLength(beginOppositeLength, false, true));
			}
			return SideSet<LengthValue>.FromPairs(edges, new FixedLength(overLength, false, true), new FixedLength(overOppositeLength, false, true), new StackableLength(FuzzyValue.Create(beginLength, int.MaxValue, false)), new StackableLength(FuzzyValue.Create(beginOppositeLength, int.MaxValue, false)));
		}

		/// <summary>
		/// Absolute gives all fixed zeros. isInline puts the empty stackables in the first pair,
		/// and otherwise they go in the second pair.
		/// </summary>
		private SideSet<LengthValue> CreateDefaultPosition(bool isAbsolute, bool isInline, WritingOrientation orientation)
		{
			if (isAbsolute)
			{
				return SideSet<LengthValue>.FromPairs(orientation, new FixedLength(0.0, false, true), new FixedLength(0.0, false, true), new FixedLength(0.0, false, true), new FixedLength(0.0, false, true));
			}
			if (isInline)
			{
				return SideSet<LengthValue>.FromPairs(orientation, new StackableLength(FuzzyValue.Empty), new StackableLength(FuzzyValue.Empty), new FixedLength(0.0, false, true), new FixedLength(0.0, false, true));
			}
			return SideSet<LengthValue>.FromPairs(orientation, new FixedLength(0.0, false, true), new FixedLength(0.0, false, true), new StackableLength(FuzzyValue.Empty), new StackableLength(FuzzyValue.Empty));
		}

		/// <summary>
		/// Returns true for a null element, or when the 486543359/486542955 path finds no node.
		/// </summary>
		private bool IsNotHidden(DocumentElement2 element)
		{
			return element == null || element.SelectSingleNode(new int[]
			{
				486543359,
				486542955
			}) == null;
		}

		/// <summary>
		/// Builds leading and trailing as stackable weight-1 values and before and after as fixed
		/// values. Unlike the other builders, it uses the box's own edges rather than the parent's.
		/// </summary>
		private SideSet<LengthValue> ComputeBorderPosition(ContentElement element, ReportItemBox box, CellState state)
		{
			Style style = ((DocumentElement2)element.source).ElementStyle;
			bool inColumnWrapper = false;
			// Without a 486543518 child but with a 486543359/486543918 node, the method returns
			// zero stackables and zero fixed lengths flagged (true, false) straight away.
			if (((DocumentElement2)element.source).FindChild(486543518) == null && ((DocumentElement2)element.source).SelectSingleNode(new int[]
			{
				486543359,
				486543918
			}) != null)
			{
				return SideSet<LengthValue>.FromPairs(box.Edges, new StackableLength(FuzzyValue.Create(0.0, 1, false)), new StackableLength(FuzzyValue.Create(0.0, 1, false)), new FixedLength(0.0, true, false), new FixedLength(0.0, true, false));
			}
			if (this.IsSingleWrapper(element.source) && element.source.Parent.Name.LocalNameHash == 486544700)
			{
				inColumnWrapper = true;
			}
			// Neighbours are kept only when they are spacer elements, and non-spacers are set to
			// null. A null previous or next therefore means there is no spacer neighbour.
			IXmlNode previous = this.GetSiblingAt((DocumentElement2)element.source, -1);
			if (!this.IsSpacerElement(previous))
			{
				previous = null;
			}
			IXmlNode next = this.GetSiblingAt((DocumentElement2)element.source, 1);
			if (!this.IsSpacerElement(next))
			{
				next = null;
			}
			// The first child of its parent, or a struck-through style, never sets the leading
			// inColumnWrapper.
			bool invertLeading = ((List<ContentElement>)element.ParentElement2.Children4).IndexOf(element) != 0 && !style.Get<bool>(Keys.IsStrikethrough);
			bool isStar = true;
			// isMeasured feeds the last FixedLength argument below. It is true with no state, in a
			// non-Standard mode, with zero Spacing, inside two nested Row ancestors, or with a
			// direct Row child. isStar is always true.
			bool isMeasured = state == null || state.referenceMode != FormatOption.Standard || style.Get<double>(Keys.Spacing) == 0.0 || (box.GetParent(ElementKind.Row) != null && box.GetParent(ElementKind.Row).GetParent(ElementKind.Row) != null) || this.HasChildOfKind(element, ElementKind.Row);
			LengthValue before;
			LengthValue after;
			if (inColumnWrapper)
			{
				before = new FixedLength(0.0, true, false);
				after = new FixedLength(0.0, true, false);
			}
			else if (style.Get<bool>(Keys.IsUnderlined) && box.Owner.IsOddPage)
			{
				before = new FixedLength(style.Get<double>(Keys.OffsetY), isStar, false, true);
				after = new FixedLength(style.Get<double>(Keys.OffsetX), isStar, false, style.Get<double>(Keys.OffsetX) == 0.0 || isMeasured);
			}
			else
			{
				before = new FixedLength(style.Get<double>(Keys.OffsetX), isStar, false, style.Get<double>(Keys.OffsetX) == 0.0 || isMeasured);
				after = new FixedLength(style.Get<double>(Keys.OffsetY), isStar, false, style.Get<double>(Keys.OffsetY) == 0.0 || isMeasured);
			}
			FuzzyValue leading;
			// For printable styles, leading is 14, or 0 when IsNotHidden fails or there is no
			// previous spacer. Otherwise, with no previous spacer, a different Language, or no
			// IsBreakBefore, it is MinHeight/20, using Height/20 when MinHeight is -1. For
			// example, Height 240 gives 12.
			if (((DocumentElement2)element.source).ElementStyle.Get<bool>(Keys.IsPrintable))
			{
				if (!this.IsNotHidden((DocumentElement2)element.source) || previous == null)
				{
					leading = FuzzyValue.Create(0.0, 1, invertLeading);
				}
				else
				{
					leading = FuzzyValue.Create(14.0, 1, invertLeading);
				}
			}
			else if (previous == null || ((DocumentElement2)element.source).ElementStyle.Get<string>(Keys.Language) != ((DocumentElement2)previous).ElementStyle.Get<string>(Keys.Language) || !((DocumentElement2)element.source).ElementStyle.Get<bool>(Keys.IsBreakBefore))
			{
				leading = FuzzyValue.Create((style.Get<double>(Keys.MinHeight) == -1.0) ? (style.Get<double>(Keys.Height) / 20.0) : (style.Get<double>(Keys.MinHeight) / 20.0), 1, invertLeading);
			}
			else
			{
				leading = FuzzyValue.Create(0.0, 1, invertLeading);
			}
			FuzzyValue trailing;
			bool invertTrailing = true;
			// Any of the following clears the trailing inColumnWrapper: the marker parent does not align at
			// Start, a marker lacks the 486544959 child or has a type-5 attribute on it, or the
			// sibling two places ahead has TypeCode 512.
			if (((ReportItemBox)box.GetParent(ElementKind.Marker)).VerticalAlignment != Anchor.Start)
			{
				invertTrailing = false;
			}
			DocumentElement2 marker = ((DocumentElement2)element.source).SelectSingleNode(new int[]
			{
				486543359,
				486543918
			});
			if (marker != null && (marker.SelectSingleNode(new int[]
			{
				486544959
			}) == null || marker.SelectSingleNode(new int[]
			{
				486544959
			}).Attributes[486545120].Type == 5))
			{
				invertTrailing = false;
			}
			IXmlNode afterNext = this.GetSiblingAt((DocumentElement2)element.source, 2);
			if (afterNext != null && afterNext.Name.LocalNameHash == 512)
			{
				invertTrailing = false;
			}
			// Trailing follows the same pattern as leading, using IsEditable, next, LineHeight and
			// Width instead. It still tests IsBreakBefore.
			if (((DocumentElement2)element.source).ElementStyle.Get<bool>(Keys.IsEditable))
			{
				if (!this.IsNotHidden((DocumentElement2)element.source) || next == null)
				{
					trailing = FuzzyValue.Create(0.0, 1, invertTrailing);
				}
				else
				{
					trailing = FuzzyValue.Create(14.0, 1, invertTrailing);
				}
			}
			else if (next == null || ((DocumentElement2)element.source).ElementStyle.Get<string>(Keys.Language) != ((DocumentElement2)next).ElementStyle.Get<string>(Keys.Language) || !((DocumentElement2)element.source).ElementStyle.Get<bool>(Keys.IsBreakBefore))
			{
				trailing = FuzzyValue.Create((style.Get<double>(Keys.LineHeight) == -1.0) ? (style.Get<double>(Keys.Width) / 20.0) : (style.Get<double>(Keys.LineHeight) / 20.0), 1, invertTrailing);
			}
			else
			{
				trailing = FuzzyValue.Create(0.0, 1, invertTrailing);
			}
			return SideSet<LengthValue>.FromPairs(box.Edges, new StackableLength(leading), new StackableLength(trailing), before, after);
		}

		/// <summary>
		/// Returns false for an element with no parent.
		/// </summary>
		private bool IsLastChild(IXmlNode element)
		{
			return element.Parent != null && element.Parent.Children3.IndexOf(element) == element.Parent.Children3.Count - 1;
		}

		/// <summary>
		/// Checks direct children only and returns false for a null element or null children.
		/// </summary>
		private bool HasChildOfKind(ContentElement element, ElementKind kind)
		{
			if (element == null || element.Children4 == null)
			{
				return false;
			}
			foreach (ContentElement child in element.Children4)
			{
				if (child.Kind == kind)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A null node counts as a spacer, so callers keep null neighbours as null.
		/// </summary>
		private bool IsSpacerElement(IXmlNode node)
		{
			if (node == null)
			{
				return true;
			}
			switch (node.Name.LocalNameHash)
			{
			case 0:
			case 3874:
			case 5229:
			case 5407:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// An out-of-range index yields null, except under an AnonymousName parent, which then
		/// returns the parent itself. For example, offset -1 on a first child gives that parent.
		/// </summary>
		private DocumentElement2 GetSiblingAt(DocumentElement2 element, int offset)
		{
			int index = element.Parent.Children3.IndexOf(element) + offset;
			DocumentElement2 sibling = null;
			if (0 <= index && index < element.Parent.Children3.Count)
			{
				sibling = (DocumentElement2)element.Parent.Children3[index];
			}
			if (sibling == null && element.Parent.Name is Dalronia.Elements.Names.AnonymousName)
			{
				return (DocumentElement2)element.Parent;
			}
			return sibling;
		}

		/// <summary>
		/// Returns false only for hashes 524, 528 and 5305.
		/// </summary>
		private bool IsMeasuredElement(IXmlNode element)
		{
			int typeCode = element.Name.LocalNameHash;
			switch (typeCode)
			{
			case 524:
			case 528:
				break;
			default:
				if (typeCode != 5305)
				{
					return true;
				}
				break;
			}
			return false;
		}

		/// <summary>
		/// Takes the largest LineWidth among measured children that have a source. If that is 0, it
		/// uses the LineWidth of the row's 486543359 node, or 22 when that node is absent. A result
		/// that is still 0 becomes 22 before HalveSize. For example, LineWidths 18 and 24 give
		/// HalveSize(24).
		/// </summary>
		private double GetRowHeight(ContentElement row)
		{
			double height = 0.0;
			foreach (ContentElement child in row.Children4)
			{
				if (child.source != null && this.IsMeasuredElement(child.source))
				{
					DocumentElement2 node = (DocumentElement2)child.source;
					double lineWidth = node.ElementStyle.Get<double>(Keys.LineWidth);
					if (lineWidth > height)
					{
						height = lineWidth;
					}
				}
			}
			if (height == 0.0)
			{
				double rowLineWidth;
				if (((DocumentElement2)row.source).SelectSingleNode(new int[]
				{
					486543359
				}) != null)
				{
					DocumentElement2 rowNode = ((DocumentElement2)row.source).SelectSingleNode(new int[]
					{
						486543359
					});
					rowLineWidth = rowNode.ElementStyle.Get<double>(Keys.LineWidth);
				}
				else
				{
					rowLineWidth = 22.0;
				}
				height = rowLineWidth;
			}
			return this.HalveSize((height == 0.0) ? 22.0 : height);
		}

		internal SideMap<Border2> GetSpacing(ContentElement element, ReportItemBox box, bool useSource)
		{
			// Page boxes go to ResolvePadding before the Root2 and source checks apply.
			if (useSource && box.Definition.type == ElementKind.Page)
			{
				return this.ResolvePadding(element, box);
			}
			if (useSource && box.Definition.Type != ElementKind.Root2 && element.source != null)
			{
				int localName = ((IXmlNode)element).Name.LocalName.Code;
				switch (localName)
				{
				case 4305:
					// A 4305 element without attribute 520096256 breaks out of the switch and gets
					// empty corners.
					if (element.source != null && element.source.Attributes[520096256] != null)
					{
						return this.CreateSpacing(element, box);
					}
					break;
				case 3874:
					return this.ResolveMargins(element, box);
				case 5436:
					// The parent bounds are updated before this element's margins are computed.
					this.UpdateParentBounds(element);
					return this.ComputeMargins(element, box);
				}
			}
			return BoxProperties.EmptyCorners;
		}

		/// <summary>
		/// Places 2.5 on both sides of the first pair and empty borders on the second pair,
		/// independent of element.
		/// </summary>
		private SideMap<Border2> CreateSpacing(ContentElement element, ReportItemBox box)
		{
			Border2 border = new Border2(2.5, false);
			WritingOrientation edges = box.Edges;
			return SideSet<Border2>.FromPairs(edges, border, border, Border2.Empty, Border2.Empty);
		}

		private SideMap<Border2> ComputeMargins(ContentElement element, ReportItemBox box)
		{
			// Any 6032 attribute suppresses all margins.
			if (((DocumentElement2)element.source).Attributes[6032] != null)
			{
				return BoxProperties.EmptyCorners;
			}
			DocumentElement2 node = (DocumentElement2)element.source;
			double left = node.ElementStyle.Get<double>(Keys.LeftMargin);
			// NaN BottomMargin falls back to PaddingRight, and NaN TopMargin falls back to
			// PaddingTop. The values go to FromPairs in the order left, right, top, bottom.
			double bottom = double.IsNaN(node.ElementStyle.Get<double>(Keys.BottomMargin)) ? node.ElementStyle.Get<double>(Keys.PaddingRight) : node.ElementStyle.Get<double>(Keys.BottomMargin);
			double right = node.ElementStyle.Get<double>(Keys.RightMargin);
			double top = double.IsNaN(node.ElementStyle.Get<double>(Keys.TopMargin)) ? node.ElementStyle.Get<double>(Keys.PaddingTop) : node.ElementStyle.Get<double>(Keys.TopMargin);
			WritingOrientation edges = box.Parent.Edges;
			Border2 leftBorder = new Border2(left, false);
			Border2 rightBorder = new Border2(right, false);
			Border2 topBorder = new Border2(top, false);
			return SideSet<Border2>.FromPairs(edges, leftBorder, rightBorder, topBorder, new Border2(bottom, false));
		}

		private void UpdateParentBounds(ContentElement element)
		{
			DocumentElement2 parent = (DocumentElement2)element.source.Parent;
			// The IsFrozen flag makes the update happen once per parent, because later calls
			// return here.
			if (parent.ElementStyle.IsFrozen)
			{
				return;
			}
			double leftMargin = parent.ElementStyle.Get<double>(Keys.PaddingBottom);
			double rightMargin = parent.ElementStyle.Get<double>(Keys.PaddingLeft);
			// Starting from the parent's PaddingBottom and PaddingLeft, each bound is raised to
			// the largest explicit LeftMargin or RightMargin among 5436 children. Values is read
			// directly, so only keys set on the child count. For example, a start of 5 and
			// children with 3 and 8 give 8.
			foreach (DocumentElement2 child in parent.Children3)
			{
				int nameId = child.NameId;
				if (nameId == 5436)
				{
					if (child.ElementStyle.Values.ContainsKey(Keys.LeftMargin.Id) && (double)child.ElementStyle.Values.Get(Keys.LeftMargin.Id) > leftMargin)
					{
						leftMargin = (double)child.ElementStyle.Values.Get(Keys.LeftMargin.Id);
					}
					if (child.ElementStyle.Values.ContainsKey(Keys.RightMargin.Id) && (double)child.ElementStyle.Values.Get(Keys.RightMargin.Id) > rightMargin)
					{
						rightMargin = (double)child.ElementStyle.Values.Get(Keys.RightMargin.Id);
					}
				}
			}
			parent.ElementStyle.Set<double>(Keys.LeftMargin, leftMargin);
			parent.ElementStyle.Set<double>(Keys.RightMargin, rightMargin);
			parent.ElementStyle.IsFrozen = true;
		}
	}
}
