/*
 * Normalizes the content-element tree the formatter builds from document XML, and builds header,
 * footer and page layout from it. NormalizeNode works on elements whose source has local-name code
 * 3874. It decides whether to add a one-space placeholder, flattens the children through
 * FlattenNodes and may insert column content. It then records ids and entries in the instance
 * collections altStringsById, pendingIds, entriesByKey and collectedNodes, so the order of
 * NormalizeNode calls decides what they hold. CreateHeader and CreateFooter build a root from a
 * related package part, normalize each built child and then format the root; CreatePageLayout
 * turns section size and margin lengths into a ContentLayout.
 */
using System.Collections.Generic;
using Dalronia;
using Dalronia.Documents.Theme;
using Dalronia.Formatting;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Layout;
using Dalronia.Publishing;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;

using Dalronia.Collections;

namespace Dalronia.Layout.Formatting {
	internal partial class ContentFormatter : WordContentFormatter {

		/// <summary>
		/// Most of the work runs only when the source's local-name code is 3874. Other elements
		/// only reach the Options.source step at the end. skipCollect set to true skips the second
		/// pass, which writes into the shared collections.
		/// </summary>
		internal void NormalizeNode(ContentElement element, bool skipCollect) {
			IXmlNode node = element.source;
			if (node != null && node.Name.LocalName.Code == 3874) {
				// hasContent becomes true when any child is a 4654 node (which ends the scan), a
				// Row, or an inline child with at least one grandchild that HasVisibleContent
				// accepts. Any other child adds nothing.
				bool hasContent = false;

				foreach (ContentElement child in element.Children4) {
					if (child.source != null && child.source.Name.LocalName.Code == 4654) {
						hasContent = true;
						break;
					}
					if (child.Kind == ElementKind.Row) {
						hasContent = true;
					} else if (child.Options.IsInline && child.Children4 != null) {
						foreach (ContentElement grandChild in child.Children4) {
							if (HasVisibleContent(grandChild)) {
								hasContent = true;
							}
						}
					}
				}

				// insertColumns needs a ColumnSpan key, no grandchild that HasMarkedAttribute
				// accepts, and either no page field or non-empty extracted text. addPlaceholder is
				// cleared only when the span is above zero and columns will be inserted. For
				// example, span 2 with columns blocks the placeholder, while span 0 still allows
				// it.
				bool insertColumns = false;
				bool addPlaceholder = true;
				if (((DocumentElement2) node).ElementStyle.ContainsKey(Keys.ColumnSpan)) {
					if (!HasBreakingChild(element)) {
						if (!HasPageField(element.source) || !string.IsNullOrEmpty(ExtractText((DocumentElement2) element.source))) {
							insertColumns = true;
						}
					}
					if (((DocumentElement2) node).ElementStyle.Get<int>(Keys.ColumnSpan) > 0) {
						if (insertColumns) {
							addPlaceholder = false;
						}
					}
				}

				// This check only applies when the parent has a 486544705/486541772 node whose
				// 5856 attribute is missing or of Type 1. Zero or two matching children leave
				// singleSibling false.
				bool singleSibling = false;
				if (node.Parent != null) {
					if (((DocumentElement2) node.Parent).SelectSingleNode(new[] { 486544705, 486541772 }) != null) {
						if (((DocumentElement2) node.Parent).SelectSingleNode(new[] { 486544705, 486541772 }).Attributes[5856] == null ||
							((DocumentElement2) node.Parent).SelectSingleNode(new[] { 486544705, 486541772 }).Attributes[5856].Type == 1) {
							int siblingCount = 0;
							foreach (DocumentElement2 sibling in node.Parent.Children3) {
								if (sibling.Name.HashKey == 486543138) {
									siblingCount++;
								}
							}
							if (siblingCount == 1) {
								singleSibling = true;
							}
						}
					}

				}

				if (!hasContent) {
					// An element with no content gets a one-space placeholder paragraph, marked
					// as generated. This is skipped when a column span blocks it, or when
					// the parent has exactly one 486543138 child.
					if (addPlaceholder == true && !singleSibling) {
						// The placeholder goes at the end of this element's own children. It takes
						// the style of the 486543359/486543774 descendant when both levels exist,
						// and otherwise keeps the style its new DocumentElement2 starts with.
						ContentElement parent = element;
						ContentElement placeholder = new ContentElement(new DocumentElement2(documentStyles.documentationType, node, node.Info), this, parent, new List<ContentElement>(), ElementKind.Group, ContentKind.Inline);
						if (((DocumentElement2) parent.source).FindChild(486543359) != null && ((DocumentElement2) parent.source).FindChild(486543359).FindChild(486543774) != null)
							((DocumentElement2) placeholder.source).ElementStyle = ((DocumentElement2) parent.source).FindChild(486543359).FindChild(486543774).ElementStyle;
						placeholder.source.Attributes[documentStyles.processContentsElement] = new NumberAttribute(1.0);

						// The text child holds one space in the regular font. It is attached to
						// the placeholder before the placeholder joins the element.
						ContentElement placeholderText = new ContentElement(
							new TextElement(documentStyles.appinfoType, placeholder.source, node.Info, " ", ContentOptions.FontType.Regular),
							this, placeholder, new List<ContentElement>(), ElementKind.Text, ContentKind.Inline);
						placeholder.Children4.Add(placeholderText);
						parent.Children4.Add(placeholder);
					}
				}
				// Flattening runs after the placeholder is added, so the placeholder also passes
				// through FlattenNodes. FlattenNodes also drops children whose style has Underline
				// set and replaces 2588 wrappers with their contents.
				var flattened = new List<ContentElement>();

				FlattenNodes(element, flattened);
				element.Children4.Clear();
				foreach (var flat in flattened) {
					element.Children4.Add(flat);
				}
				// Column content is inserted after flattening, so FlattenNodes never processes it.
				if (insertColumns) {
					contentBuilder.InsertColumnContent(node, element);
				}

				if (((DocumentElement2) node).ElementStyle.ContainsKey(Keys.IsSelectable)) {
					element.IsRtl = true;
				}
			}

			// Children are read in order, so their position decides which ids are open. A 528
			// child stores its 486542801 text under its numeric id (the first text for an id wins)
			// and opens that id. A 524 child closes its id. Each 4254 child is filed under the
			// text of every id that is still open. For example, 528(id 7, "a"), X, 524(id 7), Y
			// files only X under "a".
			if (!skipCollect && node != null && node.Name.LocalName.Code == 3874) {
				int markedCount = 0;
				ContentElement firstMarked = null;
				foreach (ContentElement child in element.Children4) {
					if (child.source != null && child.source.Name.LocalName.Code == 528) {
						int id = (int) ((NumberAttribute) child.source.Attributes[486541879]).Number;
						if (!altStringsById.ContainsKey(id)) {
							altStringsById.Add(id, child.source.Attributes[486542801].ToString());
							// pendingIds belongs to the instance, so an id left open here is still
							// open for the next element that gets normalized.
							pendingIds.Add(id);
						}
					}
					if (child.source != null && child.source.Name.LocalNameHash == 200 + 2388)
						collectedNodes.Add(child);
					if (child.source != null && child.source.Name.LocalName.Code == 524)
						pendingIds.Remove((int) ((NumberAttribute) child.source.Attributes[486541879]).Number);
					if (child.source != null && child.source.Name.LocalNameHash == 4254) {
						foreach (var pendingId in pendingIds) {
							// This check sits inside the pending-id loop, so Fixed spacing applies
							// only while at least one id is open.
							if (((DocumentElement2) child.source).ElementStyle.Get<bool>(Keys.IsPreformatted))
								child.State = SpacingKind.Fixed;
							if (!entriesByKey.ContainsKey(altStringsById[pendingId]))
								entriesByKey.Add(altStringsById[pendingId], new List<ContentElement>());
							entriesByKey[altStringsById[pendingId]].Add(child);
						}
					}
					// Counts 4254 children that have a 486544569 child and keeps the first of
					// them.
					if (child.source != null && child.source.Name.LocalNameHash == 4254 && ((DocumentElement2) child.source).FindChild(486544569) != null) {
						markedCount++;
						if (firstMarked == null)
							firstMarked = child;
					}
				}
				if (markedCount == 91) {
					var enumerator = firstMarked.Children4.GetEnumerator();
					if (enumerator.MoveNext()) {
						ContentElement first = enumerator.Current;
						firstMarked.Children4.Add(first);
					}
				}
			}

			// Options.source holds a nested ContentElement subtree. NormalizeTree calls back into
			// NormalizeNode, so the recursion goes as deep as the nesting does.
			if (element.Options.source != null) {
				ContentElement sourceElement = (ContentElement) element.Options.source;
				NormalizeTree(sourceElement);
			}
		}

		/// <summary>
		/// Formats the root, then normalizes each direct child with collection turned on and
		/// formats it. Grandchildren are reached only through NormalizeNode's own Options.source
		/// and FlattenNodes calls.
		/// </summary>
		private void NormalizeTree(ContentElement root) {
			ApplyNodeFormatting(root);
			if (root.Children4 != null) {
				foreach (ContentElement child in root.Children4) {
					NormalizeNode(child, false);
					ApplyNodeFormatting(child);
				}
			}
		}

		/// <summary>
		/// Images defer to IsImageVisible. A 145 node is visible if any cell in any of its rows is
		/// visible. An inline element without Options.source is visible, except a 627 or 5305 node,
		/// which counts only when its 486544959 attribute has Type 2. Every other element counts as
		/// not visible.
		/// </summary>
		private bool HasVisibleContent(ContentElement element) {
			if (element.Kind == ElementKind.Image) {
				return IsImageVisible(element);
			} else if (element.source != null && element.source.Name.LocalNameHash == 145) {
				foreach (ContentElement row in element.Children4) {
					foreach (ContentElement cell in row.Children4) {
						if (HasVisibleContent(cell))
							return true;
					}
				}
				return false;
			} else if (element.Options.IsInline && element.Options.source == null) {
				if (element.source.Name.LocalNameHash == 627 || element.source.Name.LocalNameHash == 5305) {
					if (element.source.Attributes[486544959] != null && element.source.Attributes[486544959].Type == 2)
						return true;
				} else {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True only for a 3874 node that has a 4095 child with a 4654 child of its own. Nothing
		/// deeper is searched.
		/// </summary>
		private bool HasPageField(IXmlNode node) {
			if (node.Name.LocalNameHash == 3874) {
				foreach (IXmlNode child in node.Children3) {
					if (child.Name.LocalNameHash == 4095) {
						foreach (IXmlNode grandChild in child.Children3) {
							if (grandChild.Name.LocalNameHash == 4654)
								return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// A 2588 child is replaced by its own flattened children. A 4254 child has its items
		/// rebuilt as follows. A 5302 item with more than one source child becomes one Text element
		/// per source child; each shares the item's source, and UserData holds that child's index.
		/// For example, three source children give UserData 0, 1 and 2. Other items get UserData 0.
		/// </summary>
		private void FlattenNodes(ContentElement element, List<ContentElement> result) {
			foreach (var child in element.Children4) {
				if (child.source.Name.LocalNameHash == 2588) {
					FlattenNodes(child, result);
				} else {
					if (child.source.Name.LocalName.Code == 4254) {
						var items = new List<ContentElement>();
						foreach (var item in child.Children4) {
							if (item.source != null && item.source.Name.LocalNameHash == 4254) {
								// This recurses on the nested item, so its children are flattened
								// into the items list.
								FlattenNodes(item, items);
							} else {
								if (item.Options != null && item.Options.source is ContentElement)
									NormalizeTree((ContentElement) item.Options.source);
								if (item.source != null && item.source.Children3.Count > 1 && item.source.Name.LocalName.Code == 5302) {
									foreach (var part in item.source.Children3) {
										ContentElement split = new ContentElement(item.source, this, child, new List<ContentElement>(), ElementKind.Text, ContentKind.Inline);
										split.UserData = item.source.Children3.IndexOf(part);
										items.Add(split);
									}
								} else {
									item.UserData = 0;
									items.Add(item);
								}
							}
						}
						child.Children4.Clear();
						foreach (var kept in items) {
							child.Children4.Add(kept);
						}
					}

					// An underlined child is left out of the result, but its items have already
					// been rebuilt. 2588 wrappers never reach this check.
					if (!((DocumentElement2) child.source).ElementStyle.Get<bool>(Keys.Underline))
						result.Add(child);
				}
			}
		}

		/// <summary>
		/// Type 1 marks a breaking node here, while HasVisibleContent looks for Type 2 on the same
		/// attribute.
		/// </summary>
		private bool HasMarkedAttribute(IXmlNode node) {
			if (node.Name.LocalNameHash == 627 && node.Attributes[486544959] != null && node.Attributes[486544959].Type == 1)
				return true;
			return false;
		}

		private bool HasBreakingChild(IXmlNode node) {
			foreach (IXmlNode child in node.Children3) {
				if (HasMarkedAttribute(child))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Each child's source is passed to the node overload, which tests that node's children.
		/// The marked attribute is therefore looked for two levels below the element.
		/// </summary>
		private bool HasBreakingChild(ContentElement element) {
			foreach (ContentElement child in element.Children4) {
				if (HasBreakingChild(child.source))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Children of each tagged entry are first merged inside. Runs of consecutive 3874 children
		/// whose styles match under HasSameBounds are then gathered into one sourceless Block
		/// group, and any other child ends a run. For example, A and B matching, C different and D
		/// not 3874 give [group(A,B), C, D].
		/// </summary>
		private void MergeGroups(ContentState state) {
			foreach (var entry in state.elementsByTag.Values) {
				var merged = new List<ContentElement>();
				ContentElement pendingGroup = null;

				// A fresh group is created only after the pending one has been used, so each run
				// gets its own group. The last unused one is dropped.
				pendingGroup = new ContentElement(null, this, state.Element, new List<ContentElement>(), ElementKind.Group, ContentKind.Block);

				ContentElement current = null;
				Dalronia.Documents.Theme.Style currentStyle = null;

				foreach (ContentElement child in entry.Children4) {
					MergeGroupsRecursive(child);
					
					if (child.source != null && ((IXmlNode) child).Name.LocalName.Code == 3874) {
						if (current != null) {
							if (currentStyle != null && ((DocumentElement2) child.source).ElementStyle != null && currentStyle.HasSameBounds(((DocumentElement2) child.source).ElementStyle)) {
								if (current.Kind == ElementKind.Group && current.source == null) {
									child.Attach(current);
								} else {
									current.Attach(pendingGroup);
									// currentStyle stays the style of the run's first member, so
									// later children are compared with it and not with the
									// previous child.
									currentStyle = ((DocumentElement2) current.source).ElementStyle;
									child.Attach(pendingGroup);
									current = pendingGroup;

									pendingGroup = new ContentElement(null, this, state.Element, new List<ContentElement>(), ElementKind.Group, ContentKind.Block);
								}
							} else {
								merged.Add(current);
								current = child;
								currentStyle = ((DocumentElement2) child.source).ElementStyle;
							}
						} else {
							currentStyle = ((DocumentElement2) child.source).ElementStyle;
							current = child;
						}
					} else {
						if (current != null) {
							merged.Add(current);
							current = null;
						}
						merged.Add(child);
					}
				}

				// current may be null here, and the null check below skips it.
				merged.Add(current);

				entry.Children4.Clear();
				foreach (ContentElement item in merged) {
					if (item != null)
						item.Attach(entry);
				}
			}
		}

		/// <summary>
		/// Sourceless elements pass the call on to their children. A 3874 element gathers
		/// consecutive children whose styles match under HasSameFrame into Inline groups and does
		/// not descend into them. Any other element recurses into its children.
		/// </summary>
		private void MergeGroupsRecursive(ContentElement element) {
			if (element.source == null) {
				if (element.Children4 != null) {
					foreach (ContentElement child in element.Children4) {
						MergeGroupsRecursive(child);
					}
				}
				return;
			}

			switch (((IXmlNode) element).Name.LocalName.Code)
			{
				case 3874:
					var merged = new List<ContentElement>();
					ContentElement pendingGroup = new ContentElement(null, this, element, new List<ContentElement>(), ElementKind.Group, ContentKind.Inline);
					ContentElement current = null;
					Style currentStyle = null;
					foreach (ContentElement child in element.Children4) {
						if (current != null) {
							if (currentStyle != null && ((DocumentElement2) child.source).ElementStyle != null && currentStyle.HasSameFrame(((DocumentElement2) child.source).ElementStyle)) {
								if (current.Kind == ElementKind.Group && current.source == null) {
									child.Attach(current);
								} else {
									current.Attach(pendingGroup);
									currentStyle = ((DocumentElement2) current.source).ElementStyle;
									child.Attach(pendingGroup);
									current = pendingGroup;

									pendingGroup = new ContentElement(null, this, element, new List<ContentElement>(), ElementKind.Group, ContentKind.Inline);
								}
							} else {
								merged.Add(current);
								current = child;
								currentStyle = ((DocumentElement2) child.source).ElementStyle;
							}
						} else {
							currentStyle = ((DocumentElement2) child.source).ElementStyle;
							current = child;
						}
					}
					// Unlike in MergeGroups, null is kept out of merged here, because the reattach
					// loop below has no null check.
					if (current != null)
						merged.Add(current);
					element.Children4.Clear();
					foreach (ContentElement item in merged) {
						item.Attach(element);
					}
					break;
				default:
					if (element.Children4 != null) {
						foreach (ContentElement child in element.Children4) {
							MergeGroupsRecursive(child);
						}
					}
					break;
			}
		}

		/// <summary>
		/// A null reference gives a null root and a null tag. The type comes from attribute
		/// 486544959 and defaults to "default", so the tag looked up is, for example,
		/// "default-header".
		/// </summary>
		private ContentElement CreateHeader(IXmlNode reference, out Tag headerTag) {
			headerTag = null;
			if (reference != null) {
				string partId = ((StringAttribute) reference.Attributes[285215287]).Value;
				string type;
				if (reference.Attributes[486544959] != null)
					type = ((StringAttribute) reference.Attributes[486544959]).Value;
				else
					type = "default";

				headerTag = names.LookupTag(type + "-header");

				Dalronia.Packaging.PackagePart headerPart = contentCollection.Relationships[partId].GetTargetPart();
				Dalronia.Packaging.PackagePart templatePart = FindTemplate(reference, type);

				List<ContentElement> children = new List<ContentElement>();
				ContentElement root = new ContentElement(headerPart.XmlContent, this, null, children, (ElementKind) (-1), ContentKind.Inline);

				// Template children are built into the same list before the header part's
				// children, so template content comes first.
				if (templatePart != null) {
					foreach (var child in templatePart.XmlContent.Children3) {
						BuildNodes(child, root, children, false);
					}
				}

				foreach (var child in headerPart.XmlContent.Children3) {
					BuildNodes(child, root, children, false);
				}

				foreach (var built in children) {
					// Each built child is normalized with collection on before the root is
					// formatted once.
					NormalizeNode(built, false);
				}
				ApplyNodeFormatting(root);

				return root;
			}
			return null;
		}

		/// <summary>
		/// No template is looked for when the reference's parent is a page boundary, a null parent
		/// included, or when no anchor node is found.
		/// </summary>
		private Dalronia.Packaging.PackagePart FindTemplate(IXmlNode reference, string type) {
			if (IsPageBoundary(reference.Parent))
				return null;
			else {
				IXmlNode anchor = FindAnchorNode(reference);
				if (anchor == null)
					return null;

				string templateId = FindTemplateName(anchor, type, reference.Name.LocalNameHash);

				if (templateId != null)
					return contentCollection.Relationships[templateId].GetTargetPart();
			}
			return null;
		}

		/// <summary>
		/// Returns attribute 285215287 of the first anchor child that has the reference's name hash
		/// and whose 486544959 string equals type exactly. Returns null when no child matches.
		/// </summary>
		private string FindTemplateName(IXmlNode anchor, string type, int code) {
			foreach (IXmlNode child in anchor.Children3) {
				if (child.Name.LocalNameHash == code) {
					StringAttribute typeAttribute = child.Attributes[486544959] as StringAttribute;
					if (typeAttribute != null && typeAttribute.Value == type) {
						var value = ((StringAttribute) child.Attributes[285215287]).Value;
						var result = value;
						return result;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A null node counts as a boundary, which ends the upward climbs in FindAnchorNode. A
		/// 486543918 node is a boundary when its kind attribute is missing or not a number, equals
		/// one of the two listed values, or when it is the last child of a 486539776 parent. Nodes
		/// with other names never are.
		/// </summary>
		private bool IsPageBoundary(IXmlNode node) {
			if (node == null)
				return true;
			if (node.Name.HashKey == 486543918) {
				NumberAttribute kind = node.Attributes[486543781] as NumberAttribute;
				if (kind != null) {
					if (kind.Number != 16777215 && kind.Number != 16777214) {
						var prevNode = node.Parent;
						if (prevNode.Name.HashKey == 486539776 && prevNode.Children3.IndexOf(node) == prevNode.Children3.Count - 1)
							return true;
						return false;
					}
					else
						return true;
				}
				else
					return true;
			}
			return false;
		}

		/// <summary>
		/// A node that is not a boundary tries each later sibling in order, each searched the same
		/// way, and then its parent. The first boundary reached is returned. Null comes back when
		/// there is no parent or the parent has no children.
		/// </summary>
		private IXmlNode FindAnchorNode(IXmlNode node) {
			if (IsPageBoundary(node))
				return node;
			else {
				IXmlNode parent = node.Parent;
				if (parent == null)
					return null;
				if (parent.Children3 == null || parent.Children3.Count == 0)
					return null;
				int index = parent.Children3.IndexOf(node);
				// The upper bound guarantees a later sibling, so a last child goes straight to the
				// parent.
				if (index >= 0 && index <= parent.Children3.Count - 2) {
					for (int i = index + 1; i < parent.Children3.Count; i++) {
						IXmlNode found = FindAnchorNode(parent.Children3[i]);
						if (found != null) {
							var result = found;
							return result;
						}
					}
				}

				var fromParent = FindAnchorNode(parent);
				return fromParent;
			}
		}

		/// <summary>
		/// Follows CreateHeader, but looks up no template; only the footer part's children are
		/// built.
		/// </summary>
		private ContentElement CreateFooter(IXmlNode reference, out Tag footerTag) {
			footerTag = null;
			if (reference != null) {
				string partId = ((StringAttribute) reference.Attributes[285215287]).Value;
				string type;
				if (reference.Attributes[486544959] != null)
					type = ((StringAttribute) reference.Attributes[486544959]).Value;
				else
					type = "default";

				footerTag = names.LookupTag(type + "-footer");

				Dalronia.Packaging.PackagePart footerPart = contentCollection.Relationships[partId].GetTargetPart();
				
				List<ContentElement> children = new List<ContentElement>();

				ContentElement root = new ContentElement(footerPart.XmlContent, this, null, children, (ElementKind) (-1), ContentKind.Inline);

				foreach (var child in footerPart.XmlContent.Children3) {
					BuildNodes(child, root, children, false);
				}

				foreach (var built in children) {
					NormalizeNode(built, false);
				}
				ApplyNodeFormatting(root);

				return root;
			}
			return null;
		}

		/// <summary>
		/// Page size comes from child 4013 and margins from child 4010, and child 4534 only needs
		/// to be present to set landscape. Each length is divided by 20 before use.
		/// </summary>
		private ContentLayout CreatePageLayout(ContentElement section, Tag headerTag, Tag footerTag, ContentElement header, ContentElement footer, bool? swapSides) {
			DocumentElement2 pageSize = null;
			DocumentElement2 pageMargins = null;
			bool landscape = false;
			foreach (var child in section.source.Children3) {
				switch (child.Name.LocalName.Code) {
					case 4013:
						pageSize = (DocumentElement2) child;
						break;
					case 4010:
						pageMargins = (DocumentElement2) child;
						break;
					case 4534:
						landscape = true;
						break;
				}
			}

			Thickness pageBox = new Thickness(0.0, 0.0, pageSize.GetLength(486545234) / 20, pageSize.GetLength(486541687) / 20);

			double gutter = pageMargins.GetLength(486541685) / 20;
			double topGutter = 0.0;
			// When textCursor is underlined, the gutter moves into the fourth margin component.
			// The NaN check runs after that move, so it only resets the side gutter.
			if (textCursor != null && textCursor.IsUnderlined) {
				topGutter = gutter;
				gutter = 0.0;
			}
			if (double.IsNaN(gutter))
				gutter = 0.0;

			// headerShift is added to the second component in the swapped branch and subtracted in
			// the other.
			double headerShift = 0.0;
			if (pageMargins.GetLength(486539882) == 1526)
				headerShift = 2.0;

			Thickness BPOF;
			// A null or false swapSides uses the default branch. Swapping trades 486543719 and
			// 486542254 between the first and third positions. The gutter stays with 486542254
			// when not landscape and with 486543719 when landscape, in both branches.
			if (swapSides.GetValueOrDefault() && swapSides.HasValue) {
				BPOF = new Thickness(
					pageMargins.GetLength(486543719) / 20 + (landscape ? gutter : 0),
					pageMargins.GetLength(486539882) / 20 + headerShift,
					pageMargins.GetLength(486542254) / 20 + (landscape ? 0 : gutter), 
					pageMargins.GetLength(486544877) / 20 + topGutter);
			} else {
				BPOF = new Thickness(
					pageMargins.GetLength(486542254) / 20 + (landscape ? 0 : gutter),
					pageMargins.GetLength(486539882) / 20 - headerShift,
					pageMargins.GetLength(486543719) / 20 + (landscape ? gutter : 0),
					pageMargins.GetLength(486544877) / 20 + topGutter);
			}

			ChainedDictionary<Tag, ContentRegion> regions = new ChainedDictionary<Tag, ContentRegion>();

			ContentRegion body = new ContentRegion(names.LookupTag("body"), new Thickness(0.0, 0.0, 0.0, 0.0), Anchor.Start);
			regions.Add(names.LookupTag("body"), body);
			List<FlowEntry> flow = new List<FlowEntry>();

			// The header region is left out only when a header exists, its source is a nested
			// wrapper and its height is 0. A NaN height becomes 35.4. The region's fourth
			// component is height minus BPOF's top; for example, top 72 and height 36 give -36.
			if (headerTag != null) {
				var height = pageMargins.GetLength(486541733)/20;
				if (double.IsNaN(height))
					height = 35.4;
				if (header == null || !IsNestedWrapper((DocumentElement2)header.source) || height != 0) {
					ContentRegion headerRegion = new ContentRegion(headerTag, new Thickness(0.0, 0.0, 0.0, -BPOF[Side.Top] + height), Anchor.Top);
					regions.Add(headerTag, headerRegion);
					flow.Add(new FlowEntry(headerTag, headerRegion));
				}
			}
			if (footerTag != null) {
				var height = pageMargins.GetLength(486541489)/20;
				if (double.IsNaN(height))
					height = 35.4;
				if (footer == null || !IsNestedWrapper((DocumentElement2)footer.source) || height != 0) {
					ContentRegion footerRegion = new ContentRegion(footerTag, new Thickness(0.0, -BPOF[Side.Bottom] + height, 0.0, 0.0), Anchor.Bottom);
					regions.Add(footerTag, footerRegion);
					flow.Add(new FlowEntry(footerTag, footerRegion));
				}
			}
			
			// Body is added to the flow last, after header and footer.
			flow.Add(new FlowEntry(names.LookupTag("body"), body));

			return new ContentLayout(pageBox, BPOF, regions, flow) { XmlSource = section };
		}

		/// <summary>
		/// Nodes other than the four listed codes are never skipped. For those four, the method
		/// returns false when any child of the great-grandparent has a 486544566 child, and true
		/// otherwise, including when the great-grandparent is null.
		/// </summary>
		private bool ShouldSkipNode2(ContentElement element) {
			if (element.source.Name.LocalName.Code != 4737 && element.source.Name.LocalName.Code != 3046 && element.source.Name.LocalName.Code != 4305 && element.source.Name.LocalName.Code != 2384)
				return false;

			if (element.source.Parent.Parent.Parent != null) {
				foreach (var sibling in element.source.Parent.Parent.Parent.Children3) {
					if (((DocumentElement2) sibling).FindChild(486544566) != null)
						return false;
				}
			}
			return true;
		}
		/// <summary>
		/// The node itself is tested first. The method returns null when no ancestor has the given
		/// HashKey.
		/// </summary>
		private IXmlNode FindAncestor(IXmlNode node, int nameId) {
			while (node != null && node.Name.HashKey != nameId)
				node = node.Parent;
			return node;
		}
	}
}
