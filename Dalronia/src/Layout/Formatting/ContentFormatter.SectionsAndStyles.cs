/*
 * Post-processes a parsed word-processing document tree and the content tree built from it. It
 * decides word boundaries between adjacent runs, applies style, border, margin and link data to
 * content nodes, and derives cell bounds from table and ancestor widths. It also reorders and
 * completes section-property elements, attaches numbered entries to the body, and builds header
 * and footer content. Several fields are shared between these steps. ReorderChildren sets
 * borderElement and CaptureSectionElement sets headerNode, which InsertDividerElements and
 * MergeChildren then read, and CollectPageNumbers fills pageNames before AttachBodyNodes reads it.
 * The fragment builders all write into the shared xmlLayoutState builder and call Create on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalronia.Collections;
using Dalronia.Documents.Theme;
using Dalronia.Drawing.Colors;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Layout;
using Dalronia.Publishing;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css;
using ElementKind = Dalronia.Formatting.Layout.ElementKind;

namespace Dalronia.Layout.Formatting
{
	internal partial class ContentFormatter : WordContentFormatter
	{
		/// <summary>
		/// Both elements must hold only marker children, and their 486543774 children must match
		/// per ChildrenMatch. Then the first text under next's 486544566 child and the last text
		/// under current's last 5302 child decide the result; any missing piece returns false.
		/// </summary>
		private bool IsWordBoundary(DocumentElement2 next, DocumentElement2 current)
		{
			if (!HasOnlyMarkers(next) || !HasOnlyMarkers(current))
				return false;
			if (!ChildrenMatch(next, current))
				return false;

			DocumentElement2 thisColumns = current.FindLastChild(5302);
			DocumentElement2 nextColumns = next.FindChild(486544566);
			if (thisColumns == null || nextColumns == null)
				return false;
			nextColumns = nextColumns.FindChild(1);
			thisColumns = thisColumns.FindLastChild(1);
			if (thisColumns == null || nextColumns == null)
				return false;
			// True only when current's text does not end with a space and next's text does not
			// start with one: "word" then "next" gives true, while "word " then "next" gives
			// false.
			if (!(((TextElement)thisColumns).Text[((TextElement)thisColumns).Text.Length - 1] == ' ') &&
				!(((TextElement)nextColumns).Text[0] == ' '))
				return true;
			return false;
		}

		/// <summary>
		/// Both elements lacking the 486543774 child counts as a match, and only one lacking it as
		/// a mismatch. Otherwise the child counts must agree and no pair of children taken in order
		/// may differ per ElementsMatch.
		/// </summary>
		private bool ChildrenMatch(DocumentElement2 next, DocumentElement2 current)
		{
			DocumentElement2 nextPgMar = next.FindChild(486543774);
			DocumentElement2 thisPgMar = current.FindChild(486543774);
			if (nextPgMar == null)
				return (thisPgMar == null);
			if (thisPgMar == null)
				return false;

			if (nextPgMar.Children3.Count != thisPgMar.Children3.Count) return false;
			for (int i = 0; i < nextPgMar.Children3.Count; i++)
				if (ElementsMatch(nextPgMar.Children3[i], thisPgMar.Children3[i])) return false;
			return true;
		}

		/// <summary>
		/// Returns true when the nodes differ. Differences are checked in this order: name hash,
		/// child count, any child pair (recursively, before attributes), attribute count, a key
		/// missing from second, then a changed value.
		/// </summary>
		private bool ElementsMatch(IXmlNode first, IXmlNode second)
		{
			if (first.Name.HashKey != second.Name.HashKey) return true;
			if (first.Children3.Count != second.Children3.Count) return true;
			for (int i = 0; i < first.Children3.Count; i++)
				if (ElementsMatch(first.Children3[i], second.Children3[i])) return true;

			if (first.Attributes.Count != second.Attributes.Count) return true;
			foreach (KeyValuePair<AttributeDefinition, IAttributeValue> d in first.Attributes)
			{
				if (!second.Attributes.Contains(d.Key))
					return true;
				else
					if (AttributeValueChanged(d.Value, second.Attributes[d.Key]))
						return true;
			}
			return false;
		}

		/// <summary>
		/// ElementsMatch treats a true result as the attribute pair differing.
		/// </summary>
		private bool AttributeValueChanged(IAttributeValue first, IAttributeValue second)
		{
			if (first.Type != second.Type) return false;
			return !first.Equals(second);
		}

		/// <summary>
		/// True when every child has one of the three listed local-name hashes; an element with no
		/// children also yields true.
		/// </summary>
		private bool HasOnlyMarkers(DocumentElement2 el)
		{
			foreach (IXmlNode n in el.Children3)
			{
				switch (n.Name.LocalNameHash)
				{
					case 2928:
					case 4510:
					case 5302:
						break;
					default:
						return false;
				}
			}
			return true;
		}

		private bool IsSingleWrapper(IXmlNode node)
		{
			// True only for exactly one child whose local-name hash is 4095.
			return node.Children3.Count == 1 && node.Children3[0].Name.LocalNameHash == 4095 ? true : false;
		}

		private bool IsNestedWrapper(DocumentElement2 element)
		{
			// Matches a single 3874 child that itself passes IsSingleWrapper; the cast assumes
			// that child is a DocumentElement2.
			if (element.Children3.Count == 1 && element.Children3[0].Name.LocalNameHash == 3874)
			{
				DocumentElement2 r = (DocumentElement2)element.Children3[0];
				if (IsSingleWrapper(r))
					return true;
			}
			return false;
		}

		private void ProcessAllNodes(ContentState rootContent)
		{
			// Only the top node stored for each tag is passed here; ApplyNodeFormatting reaches
			// the rest by recursion.
			foreach (ContentElement content in rootContent.elementsByTag.Values)
				ApplyNodeFormatting(content);
		}

		private void ApplyNodeFormatting(ContentElement node)
		{
			// Sets the style, border fragment, bounds and link attribute on the node, then repeats
			// for every non-null child, depth first. Nodes without a source skip the style step.
			if (node.source != null)
				StyleProperties.SetStyle(node, ((DocumentElement2)node.source).ElementStyle);
			StyleProperties.SetBorder(node, BuildNodeFragment(node));
			StyleProperties.SetMargins(node, CreateBoundsRange(node));
			StyleProperties.SetValueType(node, FindLinkAttribute(node));

			// Presence of attribute 2073 alone marks the node printable; its value is not read.
			if (node.source != null && node.source.Attributes[2073] != null)
				StyleProperties.SetPrintable(node, true);

			if (node.Children4 == null)
				return;

			foreach (ContentElement content in node.Children4)
			{
				if (content != null)
					ApplyNodeFormatting(content);
			}
		}

		private IdentifierAttribute FindLinkAttribute(ContentElement node)
		{
			// The identifier is returned only for sources with local-name hash 627 that carry
			// attribute 486544959; every other node yields null.
			if (node.source != null && node.source.Name.LocalNameHash == 627 && 
				node.source.Attributes[486544959] != null)
					return (IdentifierAttribute)node.source.Attributes[486544959];

			return null;
		}

		internal override SideMap<FuzzyNumber> CreateBoundsRange(ContentElement node)
		{
			// Starts from the base bounds and overrides sides for three source kinds. The 5436
			// case sums the widths of the rows a cell spans, or else reads the width of an
			// enclosing 5633 ancestor. The 4693 case uses fixed values, and the 6036 case reads
			// lengths from a nested node.
			SideMap<FuzzyNumber> m = base.CreateBoundsRange(node);

			DocumentElement2 td = (DocumentElement2)node.source;
			if (td != null)
			{
				switch (td.NameId)
				{
					case 5436:
						{
							var hasBorder = false;
							var right = double.NaN;
							var top = double.NaN;

							// GetTableCells returns null for a cell spanning one row, which sends
							// control to the ancestor branch.
							var cells = GetTableCells(node);
							if (cells != null)
							{
								foreach (var cell in cells)
								{
									// Widths with Visible direction land in min and set hasBorder;
									// Hidden ones land in Middle. Both are summed into right,
									// which stays NaN until some row supplies a width.
									var margin = GetLengthRange(cell);
									if (margin != null)
									{
										if (!double.IsNaN(margin.min))
										{
											if (double.IsNaN(right))
												right = 0;
											hasBorder = true;
											right += margin.min;
										}
										if (!double.IsNaN(margin.Middle))
										{
											if (double.IsNaN(right))
												right = 0;
											right += margin.Middle;
										}
									}
								}
							}
							else
							{
								// Climbs Parent links until an element with local-name code 5633
								// is found, or runs out at the root.
								while (td != null && td.Name.LocalName.Code != 5633)
									td = (DocumentElement2)td.Parent;

								if (td != null)
								{
									var columnProperties = td.ElementStyle;
									if (columnProperties.ContainsKey<double>(Keys.ExplicitWidth))
										top = columnProperties.Get<double>(Keys.ExplicitWidth);

									// An explicit width of exactly 51.35 is replaced with 50
									// before it is used.
									if (top == 51.35) { top = 50; }

									switch (columnProperties.Get<Visibility>(Keys.Direction))
									{
										case Visibility.Visible:
											m[Side.Top].min = double.IsNaN(top) ? 0 : top;

											if (((DocumentElement2)node.source).ElementStyle.Get<CellPadding>(Keys.Overflow) == CellPadding.Exact &&
												!double.IsNaN(top))
												m[Side.Top].Middle = top;

											break;
										case Visibility.Hidden:

											if (!double.IsNaN(top))
												m[Side.Top].Middle = top;

											break;
									}
								}
							}

							// right is only set in the spanning-cell branch, so the ancestor
							// branch always leaves here with only Top changed.
							if (double.IsNaN(right))
								break;

							// Only the spanning-cell branch gets here, where top is still NaN and
							// becomes 0. Example: rows of width 20 (Visible) and 15 (Hidden) give
							// right = 35 and hasBorder true. That yields Bottom.min = 35 unless
							// Overflow is Exact, in which case Bottom.Middle = 35.
							top = double.IsNaN(top) ? 0 : top;
							m[Side.Bottom] = new FuzzyNumber(double.NaN);

							if (hasBorder &&
								((DocumentElement2)node.source).ElementStyle.Get<CellPadding>(Keys.Overflow) != CellPadding.Exact)
							{
								m[Side.Bottom].min = top + right;
								break;
							}

							m[Side.Bottom].Middle = top + right;
							break;
						}
					case 4693:
						{
							// Fixed values: Right.Middle 145 and Top.Middle 0, whatever the base
							// produced.
							m[Side.Right].Middle = 145;
							m[Side.Top].Middle = 0;
							break;
						}
					case 6036:
						{
							// Follows the three child hashes in order; a missing step leaves
							// scrollPos null and the bounds unchanged.
							var scrollPos = td.SelectSingleNode(new int[] { 486543138, 486543359, 486541553 });

							if (scrollPos != null)
							{
								// Both lengths are divided by 20, so a stored 240 becomes 12.
								var right = scrollPos.GetLength(486545234) / 20d;
								var top = scrollPos.GetLength(486541687) / 20d;

								// The attribute's Type picks the slot: 3 sets Top.Middle, 1 sets
								// Top.min, and any other type leaves Top unchanged.
								if (!double.IsNaN(top) &&
									scrollPos.Attributes[486541835] != null)
									switch (scrollPos.Attributes[486541835].Type)
									{
										case 3:
											m[Side.Top].Middle = top;
											break;
										case 1:
											m[Side.Top].min = top;
											break;
									}

								if (!double.IsNaN(right))
									m[Side.Left].Middle = right;
							}

							break;
						}
				}
			}

			return m;
		}

		/// <summary>
		/// Returns the table cells spanned by the node
		/// </summary>
		/// <param name="node"></param>
		private List<DocumentElement2> GetTableCells(ContentElement node)
		{
			// Assumes the node's UserData is a TableCell and its parent's Children4 is a
			// TableCollection. Returns one row element per spanned row, or null when RowSpan is 1.
			var tags = (TableCollection.TableCell)node.UserData;
			var parentItems = (TableCollection)node.ParentElement2.Children4;

			if (tags.RowSpan == 1) return null;

			// Body rows are indexed after the header rows. Example: Row 2, RowSpan 3 and HeadRows
			// 1 in the body read Elements 3, 4 and 5.
			var headerOffset = tags.Section == ContentKind2.Body ? parentItems.HeadRows : 0;

			var toc = new List<DocumentElement2>(tags.RowSpan);
			for (var i = tags.Row; i < tags.Row + tags.RowSpan; i++)
				toc.Add((DocumentElement2)parentItems.Elements[i + headerOffset]);

			return toc;
		}

		/// <summary>
		/// Returns side margins from table 
		/// </summary>
		/// <param name="cell">table cell</param>
		private FuzzyNumber GetLengthRange(DocumentElement2 cell)
		{
			// Returns null when the cell has no explicit width. Otherwise the width goes into min
			// for Visible direction or Middle for Hidden, and any other direction leaves both NaN.
			var col = cell.ElementStyle;
			FuzzyNumber m = null;
			var right = double.NaN;
			if (col.ContainsKey<double>(Keys.ExplicitWidth))
			{
				right = col.Get<double>(Keys.ExplicitWidth);
				m = new FuzzyNumber(double.NaN);
			}

			if (m != null)
				switch (col.Get<Visibility>(Keys.Direction))
				{
					case Visibility.Visible:
						m.min = right;
						break;
					case Visibility.Hidden:
						m.Middle = right;
						break;
				}

			return m;
		}

		public override ComputedStyle GetSectionProperties()
		{
			// Uses the first top-level child with local-name code 365; without one there are no
			// section properties and null is returned.
			IXmlNode hfText = null;
			foreach (IXmlNode hf in DocumentElement.Children3)
			{
				if (hf.Name.LocalName.Code == 365)
				{
					hfText = hf;
					break;
				}
			}
			if (hfText == null)
				return null;

			IXmlNode firstText = null;
			// No break here, so the last matching inner child wins.
			foreach (IXmlNode text in hfText.Children3)
				if (text.Name.LocalName.Code == 365)
					firstText = text;

			if (firstText != null)
				xmlLayoutState[0].SetStyleName(firstText, 0);

			if (hfText.Attributes[486540204] != null)
				xmlLayoutState.SetColor(((ColorAttribute)hfText.Attributes[486540204]).Color, 1);

			xmlLayoutState.SetBorder( LineStyle.Padding, 0 );
			xmlLayoutState[ 0 ].SetClip( BorderMode.None, 0 );
			return xmlLayoutState.Create();
		}

		private ComputedStyle BuildNodeFragment(ContentElement node)
		{
			// Marker and None nodes get no fragment. Children of a Row take the border fragment,
			// and otherwise the source's name hash picks highlight (3874) or background (5302).
			if (node.Kind == ElementKind.Marker || node.Kind == ElementKind.None)
				return null;

			if (node.ParentElement2.Kind == ElementKind.Row)
				return BuildBorderFragment(node);

			if (node.source != null)
				switch (node.source.Name.LocalNameHash)
				{
					case 3874:
						return BuildHighlightFragment(node);
					case 5302:
						return BuildBackgroundFragment(node);
				}

			return null;
		}

		private static Style FindStyleSource(ContentElement node)
		{
			// Climbs ParentElement2 links to the nearest node whose source has hash 4254 and
			// returns that source's style, or null if none is found.
			ContentElement thisft = node;
			while (thisft != null && (thisft.source == null || thisft.source.Name.LocalNameHash != 4254))
				thisft = thisft.ParentElement2;
			if (thisft != null && thisft.source != null)
				return ((DocumentElement2)thisft.source).ElementStyle;
			return null;
		}

		private ComputedStyle BuildBackgroundFragment(ContentElement node)
		{
			var pageBorders = FindStyleSource(node);

			// Reset clears whatever earlier calls left in the shared builder before the shade
			// color is applied.
			xmlLayoutState.Reset();

			// BuildBackgroundFragment requires an enclosing 4254 element. FindStyleSource returns
			// null when there is none, and then no fragment is built.
			if (pageBorders != null && pageBorders.Get<ColorValue>(Keys.Shade) != null)
				xmlLayoutState.SetColor(pageBorders.Get<ColorValue>(Keys.Shade), 1);
			else
				return null;

			xmlLayoutState.SetBorder(LineStyle.Padding, 0);
			
			return xmlLayoutState.Create();
		}

		private ComputedStyle BuildBorderFragment(ContentElement node)
		{
			// Returns a fragment only when the source style has a shadow color; otherwise null.
			var sectPr = ((DocumentElement2)node.source).ElementStyle;
			if (sectPr.Get<ColorValue>(Keys.ShadowColor) != null)
			{
				var color = sectPr.Get<ColorValue>(Keys.ShadowColor);
				xmlLayoutState.SetColor(color, 1);
				return xmlLayoutState.Create();
			}

			return null;
		}

		private ComputedStyle BuildHighlightFragment(ContentElement node)
		{
			// The source style's Foreground color becomes the fragment color.
			xmlLayoutState.SetColor(((DocumentElement2)node.source).ElementStyle.Get<ColorValue>(Keys.Foreground),1);
			return xmlLayoutState.Create();
		}

		#region SectionProperties

		private ContentElement CreateContentNode(ElementDefinition definition)
		{
			// Builds a detached root element with its own ParseContext and Log, wrapped in an
			// inline content node with an empty child list.
			var rt = new ParseContext(null, new Log(), null);

			var root = new DocumentElement2(definition, null, rt);
			rt.RootNode = root;
			ContentElement content = new ContentElement(root, this, null, new List<ContentElement>(), ElementKind.None, ContentKind.Inline);
			return content;
		}

		private void ReorderChildren(DocumentElement2 parent)
		{
			// Rebuilds the child list so that elements carrying one of the two marker numbers are
			// moved to recorded positions among the plain children. m counts the children appended
			// at positions mids can point at. A child that reaches none of the Add or Insert calls
			// is left out of the rebuilt list.
			DocumentElement2 pgBorders = null;
			int m = 0;
			bool firstAdded = false;
			DocumentElement2 first = null;
			int last = 0;
			List<KeyValuePair<DocumentElement2, int>> mids = new List<KeyValuePair<DocumentElement2, int>>();
			List<IXmlNode> newPageProps = new List<IXmlNode>();

			foreach (DocumentElement2 child in parent.Children3)
			{
				// pgBorders is recomputed for each child; it ends up as the last 4654 element
				// nested under a 3874 child's 4095 children.
				pgBorders = null;
				if (child.Name.LocalNameHash == 3874)
				{
					foreach (DocumentElement2 paragraph in child.Children3)
					{
						if (paragraph.Name.LocalNameHash == 4095)
						{
							foreach (DocumentElement2 item in paragraph.Children3)
							{
								if (item.Name.LocalNameHash == 4654)
								{
									pgBorders = item;
								}
							}
						}
					}
				}

				// Plain children keep their relative order and advance m.
				if (child.Name.LocalNameHash != 4654 && pgBorders == null)
				{
					newPageProps.Add(child);
					m++;
					continue;
				}
				// The last child is always kept at the end and does not advance m.
				if (parent.Children3.IndexOf(child) == (parent.Children3.Count - 1))
				{
					newPageProps.Add(child);
					continue;
				}

				// The last child seen with a border child is kept in borderElement for
				// InsertDividerElements and MergeChildren.
				if (HasBorderChild(child))
					borderElement = child;

				NumberAttribute number;
				if (pgBorders != null)
					number = pgBorders.Attributes[486543781] as NumberAttribute;
				else
					number = child.Attributes[486543781] as NumberAttribute;

				// Without one of the two marker numbers: wrapped children are kept, and bare ones
				// are kept only when they have a border child. Keeping a bare one first flushes a
				// pending first element and drops the recorded positions.
				if (number == null ||
					(number.Number != 16777215d &&
					number.Number != 16777214d))
				{
					if (pgBorders != null)
					{
						newPageProps.Add(child);
						m++;
					}
					else
					{
						if (HasBorderChild(child))
						{
							if (firstAdded)
							{
								newPageProps.Add(first);
								m++;
								firstAdded = false;
								first = null;
							}
							newPageProps.Add(child);
							m++;
							mids.Clear();
						}
					}
				}
				else
				{
					// Marker-numbered children with borders are held back with the current m as
					// their target position. The first one numbered 16777214 is also remembered as
					// first.
					if ((HasBorderChild(child) && pgBorders == null) || HasBorderChild(pgBorders))
					{
						if (number.Number == 16777214d && !firstAdded)
						{
							firstAdded = true;
							first = child;
						}
						mids.Add(new KeyValuePair<DocumentElement2, int>(child, m));
					}
					else
					{
						// A marker child without borders is not kept, but it moves the last
						// held-back child's target to the current m.
						if (mids.Count > 0)
						{
							KeyValuePair<DocumentElement2, int> p = mids[mids.Count - 1];
							DocumentElement2 key = p.Key;
							mids[mids.Count - 1] = new KeyValuePair<DocumentElement2, int>(key, m);
						}
					}
				}
			}

			// Each insert shifts the later targets by one, so last adds the count already
			// inserted. Example: targets 1 and 3 in [x,y,z,w] give [x,A,y,z,B,w].
			for (int i = 0; i < mids.Count; i++)
			{
				newPageProps.Insert(mids[i].Value + last, mids[i].Key);
				last++;
			}
			mids.Clear();
			// The children are rebuilt only when the count or the order changed.
			if (newPageProps.Count != parent.Children3.Count ||
				!newPageProps.SequenceEqual(parent.Children3.Cast<IXmlNode>()))
			{
				parent.Children3.Clear();
				foreach (IXmlNode at in newPageProps)
					parent.Children3.Add(at);
			}
		}

		bool HasBorderChild(IXmlNode node)
		{
			// True when any direct child has one of the four listed hashes; null yields false.
			if (node == null) return false;
			foreach (IXmlNode child in node.Children3)
			{
				switch (child.Name.LocalNameHash)
				{
					case 2225:
					case 2228:
					case 2469:
					case 2474:
						return true;
					default: continue;
				}
			}
			return false;
		}

		private void CaptureSectionElement(DocumentElement2 parent)
		{
			// For each 4654 child with exactly one child, a 4010 grandchild is stored in
			// headerNode; a later match overwrites an earlier one.
			foreach (IXmlNode n in parent.Children3)
			{
				if (n.Name.LocalNameHash == 4654 && n.Children3.Count == 1)
					foreach (IXmlNode nn in n.Children3)
						if (nn.Name.LocalNameHash == 4010)
							headerNode = nn;
			}
		}

		private void CapturePageElement(DocumentElement2 parent)
		{
			// Stores the node reached by the two-step hash path, or null if it is not there.
			footerNode = parent.SelectSingleNode(new int[] { 
				738202153, 
				486543918 
			});
		}

		public override ContentElement ResolveRoot(ContentElement node)
		{
			// Normalizes each direct child of the base result, then formats the whole tree.
			ContentElement content = base.ResolveRoot(node);
			foreach (ContentElement c in content.Children4)
				NormalizeNode(c, true);

			ApplyNodeFormatting(content);

			return content;
		}

		private void InsertDividerElements(DocumentElement2 parent)
		{
			// When the last child is already a 4654 section, the missing parts are merged into it
			// instead.
			if (parent.Children3.Count > 0 && 
				parent.Children3[parent.Children3.Count - 1].Name.LocalNameHash == 4654)
			{
				MergeChildren(parent.Children3[parent.Children3.Count - 1]);
				return;
			}

			// Otherwise a kept borderElement that IsTrailingMarker accepts is appended as the
			// closing section.
			if (borderElement != null && IsTrailingMarker(borderElement))
			{
				parent.Children3.Add(borderElement);
				return;
			}
			// A default section is added only when the last child is neither a 4654 element nor
			// named "sect". It is also skipped when that child's name is an AnonymousName (not in the schema).
			if (parent.Children3.Count > 0 && parent.Children3[parent.Children3.Count - 1].Name.LocalNameHash != 4654 &&
				parent.Children3[parent.Children3.Count - 1].Name.LocalName.ToString() != "sect")
			{
				// The schema holds these names under its loader's field names: notationType is the
				// section (4654), redefineType the page size (4013) with nameElement and idElement
				// as its width and height, includeType the margins (4010), simpleTypeType the
				// columns, restrictionType the document grid.
				DocumentElement2 newSect = new DocumentElement2(
					documentStyles.notationType,
					parent, parent.Info);
				DocumentElement2 sectpr = new DocumentElement2(
					documentStyles.redefineType,
					newSect, parent.Info);
				sectpr.Attributes[documentStyles.nameElement] = new NumberAttribute(12240);
				sectpr.Attributes[documentStyles.idElement] = new NumberAttribute(15840);

				// A captured headerNode is reused as the margins element; otherwise default
				// margins are created.
				DocumentElement2 pgmar;
				if (headerNode != null)
					pgmar = (DocumentElement2)headerNode;
				else
				{
					pgmar = new DocumentElement2(
						documentStyles.includeType,
						newSect, parent.Info);
					pgmar.Attributes[documentStyles.valueElement] = new NumberAttribute(1440);
					pgmar.Attributes[documentStyles.formElement] = new NumberAttribute(1440);
					pgmar.Attributes[documentStyles.typeElement] = new NumberAttribute(1440);
					pgmar.Attributes[documentStyles.lengthElement] = new NumberAttribute(1440);
					pgmar.Attributes[documentStyles.useElement] = new NumberAttribute(720);
					pgmar.Attributes[documentStyles.defaultElement] = new NumberAttribute(720);
					pgmar.Attributes[documentStyles.fixedElement] = new NumberAttribute(0);
				}

				DocumentElement2 cols = new DocumentElement2(
					documentStyles.simpleTypeType,
					newSect, parent.Info);
				cols.Attributes[documentStyles.minOccursElement] = new NumberAttribute(720);
				DocumentElement2 docgrid = new DocumentElement2(
					documentStyles.restrictionType,
					newSect, parent.Info);
				docgrid.Attributes[documentStyles.maxOccursElement] = new NumberAttribute(360);

				newSect.Children3.Add(sectpr);
				newSect.Children3.Add(pgmar);
				newSect.Children3.Add(cols);
				newSect.Children3.Add(docgrid);

				if (!(parent.Children3[parent.Children3.Count - 1].Name is Dalronia.Elements.Names.AnonymousName))
					parent.Children3.Add(newSect);
			}
		}

		private void MergeChildren (IXmlNode node)
		{
			// Adds children to the section from two sources. From borderElement, only when the
			// node has no border child, it adds children whose name is absent. Unless the node is
			// a page boundary, it also adds the anchor's 486541738 children whose name attribute,
			// defaulting to "default", is not already used.
			List<IXmlNode> ns = new List<IXmlNode>();

			if ( borderElement != null && !HasBorderChild( node ) )
				foreach ( IXmlNode nn in borderElement.Children3 )
				{
					var nExists = false;

					foreach ( IXmlNode existing in node.Children3 )
					{
						if( nn.Name == existing.Name )
						{ nExists = true; break; }
					}
				if ( !nExists ) ns.Add( nn );
				}

			// Anchor children with any other name hash are never copied.
			if( !IsPageBoundary( node ) )
			{
				IXmlNode anchor = FindAnchorNode( node );
				if( anchor != null )
					foreach ( IXmlNode nn in anchor.Children3 )
					{
						var nExists = false;
						if ( nn.Name.HashKey == 486541738 )
						{
							var attribute = nn.Attributes[486544959] as StringAttribute;
							var pName = attribute == null ? "default" : attribute.Value;
							foreach ( IXmlNode existing in node.Children3 )
							{
								if( nn.Name == existing.Name )
								{
									var attribute2 = existing.Attributes[486544959] as StringAttribute;
									var pName2 = attribute2 == null ? "default" : attribute2.Value;
									if ( pName2 == pName )
									{ nExists = true; break; }
								}
							}
						}
						else
							nExists = true;

						if ( !nExists ) ns.Add( nn );
					}

			}

			// Additions are collected first so node.Children3 is not changed while it is being
			// enumerated, and items taken from borderElement do not affect the anchor checks.
			foreach ( IXmlNode nn in ns )
				node.Children3.Add( nn );
		}

		private void AttachBodyNodes()
		{
			// Attaches entries for all sections under the last section's body, each id once and in
			// ascending order. Id 0 is always included once any id is found.
			if (Sections.Count == 0) return;
			ContentState Article = Sections[Sections.Count - 1];
			ContentElement root = Article.elementsByTag[names.LookupTag("body")];
			List<int> tables = new List<int>();
			List<int> pageIds;

			foreach (var section in Sections)
			{
				// A counter that restarts each section (FontSize.Run, "eachSect") is reset before
				// each section's page numbers are collected.
				if (Context5.Kind == FontSize.Run)
					Context5.ResetCounter();

				// Counters and names are assigned while each section's ids are collected, so the
				// section order fixes the numbering.
				pageIds = CollectPageNumbers(section.elementsByTag[names.LookupTag("body")]);
				foreach (int id in pageIds)
					if (!tables.Contains(id))
						tables.Add(id);
			}

			if (tables.Count == 0)
				return;

			if (!tables.Contains(0))
				tables.Add(0);
			tables.Sort();

			// Ids without an entry in Context5.Entries are skipped.
			foreach (int id in tables)
				if (Context5.Entries.ContainsKey(id))
				{
					root.Children4.Add(Context5.Entries[id]);
					Context5.Entries[id].ParentElement2 = root;
					foreach (ContentElement p in Context5.Entries[id].Children4)
						if (p.Children4 != null)
							foreach (ContentElement par in p.Children4)
								if (par.Children4 != null)
									foreach (ContentElement txt in par.Children4)
										if (txt.source != null && txt.source.Name.LocalNameHash == 1829)
											entryNames.Add(txt, pageNames[id]);
				}
		}

		private void AttachBodyNodes(ContentState section)
		{
			// Single-section variant: ids come only from this body and are not deduplicated here.
			ContentElement root = section.elementsByTag[names.LookupTag("body")];
			List<int> pageIds = CollectPageNumbers(root);

			if (pageIds.Count == 0)
				return;
			if (!pageIds.Contains(0))
				pageIds.Add(0);
			pageIds.Sort();

			foreach (int p in pageIds)
				if (Context5.Entries.ContainsKey(p))
				{
					root.Children4.Add(Context5.Entries[p]);
					Context5.Entries[p].ParentElement2 = root;
					// Children without their own children, and text without a source, are skipped.
					foreach (ContentElement entry in Context5.Entries[p].Children4)
						if (entry.Children4 != null)
							foreach (ContentElement paragraph in entry.Children4)
								if (paragraph.Children4 != null)
									foreach (ContentElement text in paragraph.Children4)
										if (text.source != null && text.source.Name.LocalNameHash == 1829)
											entryNames.Add(text, pageNames[p]);
				}
		}

		private List<int> CollectPageNumbers(ContentElement root)
		{
			// Walks three levels below root and gathers each 1830 item's 486541879 number as an
			// int, in document order.
			List<int> pagess = new List<int>();
			foreach (ContentElement content in root.Children4)
				if (content.Children4 != null)
					foreach (ContentElement paragraph in content.Children4)
						if (paragraph.Children4 != null)
							foreach (ContentElement item in paragraph.Children4)
								if (item.source != null && item.source.Name.LocalNameHash == 1830)
								{
									// Each 1830 item takes the next counter value. A repeated id
									// replaces the value stored for that id.
									pagess.Add((int)((NumberAttribute)item.source.Attributes[486541879]).Number);
									pageNames[pagess[pagess.Count - 1]] = Context5.NextNumber();
									entryNames.Add(item, pageNames[pagess[pagess.Count - 1]]);
								}
			return pagess;
		}

		#endregion

		#region Footer

		private ContentElement BuildFooter(DocumentElement2 footer, out Tag tag)
		{
			tag = null;
			if (footer != null)
			{
				// The tag is the element's 486544959 value, or "default", followed by "-footer".
				string tagName = footer.Attributes[486544959] == null ? "default" : ((StringAttribute)footer.Attributes[486544959]).Value;
				tag = names.LookupTag(tagName + "-footer");
				List<ContentElement> nodes = new List<ContentElement>();
				ContentElement contents = new ContentElement(footer, this, null, nodes, ElementKind.None, ContentKind.Inline);
				int i = 0;
				foreach (IXmlNode a in footer.Children3)
				{
					// BuildNodes may add any number of nodes. After each child, at most one node
					// (nodes[i]) is normalized, with i advancing only when it was below
					// nodes.Count.
					BuildNodes(a, contents, nodes, false);
					if (i < nodes.Count)
						NormalizeNode(nodes[i++], false);
				}
				ApplyNodeFormatting(contents);
				return contents;
			}
			return null;
		}

		private ContentElement BuildHeader(DocumentElement2 header, out Tag tag)
		{
			tag = null;
			if (header != null)
			{
				// Same as BuildFooter but with a "-header" tag, e.g. a header without the name
				// attribute gets "default-header".
				string tagName = header.Attributes[486544959] == null ? "default" : ((StringAttribute)header.Attributes[486544959]).Value;
				tag = names.LookupTag(tagName + "-header");
				List<ContentElement> nodes = new List<ContentElement>();
				ContentElement contents = new ContentElement(header, this, null, nodes, ElementKind.None, ContentKind.Inline);
				int i = 0;
				foreach (IXmlNode a in header.Children3)
				{
					BuildNodes(a, contents, nodes, false);
					if (i < nodes.Count)
						NormalizeNode(nodes[i++], false);
				}
				ApplyNodeFormatting(contents);
				return contents;
			}
			return null;
		}

		#endregion
	}
}
