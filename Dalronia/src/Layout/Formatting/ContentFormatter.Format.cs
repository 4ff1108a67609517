/*
 * Turns a parsed document tree into laid-out sections. It first merges certain row pairs, creates
 * the style, numbering and sequence readers once, and feeds each top-level settings child to the
 * matching reader. For each sheet child (NameId 0x200) it flattens and prepares nodes, builds a
 * ContentElement tree, and splits the built children into tables at marker elements. Each table
 * becomes a ContentState whose RangeMap holds the page layouts chosen from header and footer
 * templates, with templates inherited from the previous section. Body nodes are then attached,
 * fields updated and every section processed. State is shared through instance fields such as
 * textCursor, hashCache, SectionList and Fields, so the steps must run in the order shown.
 */
namespace Dalronia.Layout.Formatting
{
    using System;
    using System.Xml;
    using System.Collections.Generic;

    using Dalronia.Xml;
    using Dalronia.Publishing;
    using Dalronia.Documents.Theme;
    using Dalronia.Publishing.Formatting.Fields;

    using Dalronia.Collections;
    using System.Xml.XPath;
    using Dalronia.Formatting.Contents;
    using Dalronia.Formatting.Layout;
    using Dalronia.Formatting.FieldUpdate;

    #region Internal Element Class - Layout

    internal partial class ContentFormatter : WordContentFormatter
    {
#region Internal Element Methods - Prepare
        internal void Format(DocumentElement2 documentNode)
        {            
            EnsureBuilder();

            // Runs on the raw tree before any ContentElement is built, so merged row contents are
            // already in place when BuildNodes walks the sheets.
            NormalizeSections(documentNode);

            #region Initialize Internal References

            // Each reader is created only on the first call and reused by later calls, keeping its
            // state. Columns wraps contentBuilder, so contentBuilder must be created first.
            if (contentBuilder == null)
            {
                contentBuilder = new StyleReader(documentStyles, this);
            }

            if (Columns == null)
            {
                Columns = new NumberingReader(contentBuilder);
            }

            if (Context5 == null)
            {
                Context5 = new NumberingSequence(this);
            }

            if (Paragraphs == null)
            {
                Paragraphs = new NumberingFormatter();
            }
            #endregion
            
            documentRoot = documentNode;
            // Only sets flags when the settings path exists; a missing path leaves all flags as
            // they were.
            ReadSettings(documentNode.SelectSingleNode(new int[] {
                        0x1D001275
                    }));
            // Serves as the parent of the per-table wrapper elements built further down.
            ContentElement root = new ContentElement(documentNode, this, null);

            // Children with codes not listed here are skipped. If two children share a code, the
            // later one wins for textCursor and adds to the reader state for the others.
            foreach (IXmlNode child in documentNode.Children3)
            {
                switch (child.Name.LocalName.Code)
                {
                    case 0x1275:
                        textCursor = new ThemeSettings(child, DocumentStyles);
                        break;

                    case 0x1463:
                        contentBuilder.ReadStyles(child);
                        break;

                    case 0x0E52:
                        Columns.ReadNumbering(child);
                        break;

					case 0x0727:
						Context5.Parse((DocumentElement2)child);
						break;

					case 0x08BD:
						Paragraphs.Parse((DocumentElement2)child);
						break;

                }
            }

            // Fallback so that textCursor.IsItalic, HasBorder and Root can be read below without
            // null checks.
            if (textCursor == null)
            {
                textCursor = new ThemeSettings();
            }

            // Runs after the loop, so every style child has been read before overrides are
            // applied, and only when both the colour map and the labels exist.
            if (textCursor.ColorMap != null && contentBuilder.listLabels != null)
            {
                contentBuilder.listLabels.ApplyOverrides(textCursor.ColorMap);
            }

            if (textCursor.Root != null)
            {
                Paragraphs.Load(textCursor.Root.FindChild(0x1D0008BA));
            }

            // Every top-level child is cast to DocumentElement2 here, so a child of any other type
            // throws; only children with NameId 0x200 are processed.
            foreach (DocumentElement2 sheet in documentNode.Children3)
            {
                if(sheet.NameId == 0x200)
                {
                    List<ContentElement> tables = new List<ContentElement>();
                    ContentElement worksheet = new ContentElement( sheet, this, null, tables);
                    ReorderChildren(sheet);
                    // Lifts the direct 0x8f children of each 0x122E element so they sit before it
                    // at sheet level. Example: [A, B(0x122E: x(0x8f), y)] becomes [A, x, B]; x is
                    // added to the sheet list without being removed from B.
                    List<Dalronia.Xml.IXmlNode> childrenTemp = new List<IXmlNode>();
                    CaptureSectionElement(sheet);
                    CapturePageElement(sheet);
                    InsertDividerElements(sheet);
                    foreach (IXmlNode var in sheet.Children3)
                    {
                        if (var.Name.LocalNameHash == 0x122E)
                        {
                            foreach (IXmlNode inner in var.Children3)
                            {
                                if (inner.Name.LocalNameHash == 0x8f)
                                {
                                    childrenTemp.Add(inner);
                                }
                            }
                        }
                        childrenTemp.Add(var);
                    }
                    // Counts match only when nothing was lifted, in which case the child list is
                    // left as it is.
                    if (sheet.Children3.Count != childrenTemp.Count)
                    {
                        sheet.Children3.Clear();
                        foreach (IXmlNode var in childrenTemp)
                        {
                            sheet.Children3.Add(var);
                        }
                    }
                    // InIncludeText is true only while nodes are prepared and mapped nodes
                    // restored, and is reset before BuildNodes runs.
                    Fields.InIncludeText = true;
                    PrepareNodes(sheet);
                    RestoreMappedNodes();    
                    Fields.InIncludeText = false;
                    foreach (IXmlNode var in sheet.Children3)
                    {

                        BuildNodes(var, worksheet, tables, false);
                    }
					// Tables are normalized only after all sheet children are built, because
					// BuildNodes fills the list as it goes.
					foreach (ContentElement curr in tables)
					{
						NormalizeNode(curr, false);
					}
					
					// concatRows collects consecutive built children until a marker closes a
					// group; each closed group becomes one entry in wrkTables. Children after the
					// last closing marker stay in concatRows and are not added to any table.
					List<ContentElement> wrkTables = new List<ContentElement>();
					List<ContentElement> concatRows = new List<ContentElement>();
					
					foreach(ContentElement var in worksheet.Children4)
					{
						if(var.source == null)
						{
							// A non-null result means this child closes a group. The group gets an
							// empty block-group element appended after it, and the stripped marker
							// is kept as the group's layout source.
							ContentElement tableAttributes = StripEmptyMarkers(var);
							if (tableAttributes == null)
								concatRows.Add(var);
							else
							{
								concatRows.Add(var);
								concatRows.Add(new ContentElement(new DocumentElement2(DocumentStyles.BlockGroupElement, worksheet.source, worksheet.source.Info), this, worksheet.ParentElement2, new List<ContentElement>(), ElementKind.Group, ContentKind.Block));
								ContentElement table = new ContentElement(worksheet.source, this, worksheet.ParentElement2, concatRows, worksheet.Kind, worksheet.Options);
								wrkTables.Add(table);
								
								concatRows = new List<ContentElement>();
								
								MergeChildren(tableAttributes.source);
								// hashCache maps each table to the marker whose source children
								// are scanned for header, footer and page settings below.
								hashCache[table] = tableAttributes;
							}
						}else
						switch (((IXmlNode)var).Name.LocalName.Code)
						{
							case 0x210:
							case 0x273:
							case 0xf22:
							case 0x151f:
								ContentElement tableAttributes = StripEmptyMarkers(var);
								// For 0xf22 elements the RTL flag is set only when the source
								// element's style has IsSelectable.
								if (((IXmlNode)var).Name.LocalName.Code == 0xf22 && ((DocumentElement2)var.source).ElementStyle.Get<bool>(Keys.IsSelectable))
								{
									var.IsRtl = true;
								}
								if (tableAttributes == null)
									concatRows.Add(var);
								else
								{
									concatRows.Add(var);
									// The empty group element is put at the front only when
									// hashCache already holds an entry. Entries from earlier
									// sheets or earlier calls count, so usually only the very
									// first table lacks it.
									if (hashCache.Count > 0)
										concatRows.Insert(0, new ContentElement(new DocumentElement2(DocumentStyles.BlockGroupElement, worksheet.source, worksheet.source.Info), this, worksheet.ParentElement2, new List<ContentElement>(), ElementKind.Group, ContentKind.Block));
									ContentElement table = new ContentElement(worksheet.source, this, worksheet.ParentElement2, concatRows, worksheet.Kind, worksheet.Options);
									wrkTables.Add(table);
									
									concatRows = new List<ContentElement>();
									
									MergeChildren(tableAttributes.source);
									hashCache[table] = tableAttributes;
								}
								break;

							// Here the marker itself is the layout source. It is not added to
							// concatRows, so the table holds only the rows gathered before it.
							case 0x122E:
								ContentElement tab = FindTrailingMarker(var);
								if (tab != null)
								{
									if (hashCache.Count > 0)
										concatRows.Insert(0, new ContentElement(new DocumentElement2(DocumentStyles.BlockGroupElement, worksheet.source, worksheet.source.Info), this, worksheet.ParentElement2, new List<ContentElement>(), ElementKind.Group, ContentKind.Block));
									ContentElement table = new ContentElement(worksheet.source, this, worksheet.ParentElement2, concatRows, worksheet.Kind, worksheet.Options);
									wrkTables.Add(table);
									MergeChildren(var.source);
									hashCache[table] = var;
									concatRows = new List<ContentElement>();
								}
								break;
						}
					}
					
					// Set once per sheet and never reset between tables, so after any table has a
					// 0x8f8 or 0x9a1 child, every later table in the sheet is treated as having a
					// master.
					bool containsMaster = false;
					foreach (var item in wrkTables)
					{
						// contents wraps the table under root and becomes the body of the
						// ContentState created for it.
						ContentElement contents = new ContentElement(null, this, root, new List<ContentElement>());
						contents.Children4.Add(item);
						
						ContentElement tab = (ContentElement)hashCache[item];
						Tag header = null;
						Tag footer = null;
						
						ChainedDictionary<Tag, ContentElement> template = new ChainedDictionary<Tag, ContentElement>(7);						
						ContentElement pageLayout = null;
						bool isPortrait = false;
						bool hasBackgrounds = false;
						Tag layoutTag = null;
						// layoutTag is cleared on each pass, so only children whose builder
						// returned a tag go into the template. pageLayout may still hold an older
						// value, but it is not added again.
						foreach (var layout in tab.source.Children3)
						{
							layoutTag = null;
							switch (layout.Name.LocalName.Code)
							{
							
								case 0x9aa:
									pageLayout = CreateHeader(layout, out layoutTag);											
									break;
								
								case 0x8b4:
									pageLayout = CreateFooter(layout, out layoutTag);
									break;
									
								case 0x15da:									
									// isPortrait is true when the attribute is absent or its Type
									// is 4.
									isPortrait = layout.Attributes[0x1D0016E0] == null || layout.Attributes[0x1D0016E0].Type == 4;
									break;
																		
								case 0x8f8:
									pageLayout = BuildFooter((DocumentElement2)layout, out layoutTag);
									containsMaster = true;
									break;
									
								case 0x9a1:
									containsMaster = true;
									pageLayout = BuildHeader((DocumentElement2)layout, out layoutTag);
									break;
									
								case 0x163f:									
									hasBackgrounds =  layout.Attributes[0x1D0016E0] != null && layout.Attributes[0x1D0016E0].Type == 5;
									break;
							}						
							if (layoutTag != null)
								template.Add(layoutTag, pageLayout);								
						}
						
						// The footerNode children are scanned with the same dispatch only when
						// there are no sections yet, this table produced no template entries and
						// footerNode is set.
						if (Sections.Count == 0 && template.Count == 0)
						if (footerNode != null)
						foreach (var layout in footerNode.Children3)
						{
							layoutTag = null;							
							switch (layout.Name.LocalName.Code)
							{
							
								case 0x9aa:
									pageLayout = CreateHeader(layout, out layoutTag);											
									break;
								
								case 0x8b4:
									pageLayout = CreateFooter(layout, out layoutTag);
									break;
									
								case 0x15da:									
									isPortrait = layout.Attributes[0x1D0016E0] == null || layout.Attributes[0x1D0016E0].Type == 4;
									break;
																		
								case 0x8f8:
									pageLayout = BuildFooter((DocumentElement2)layout, out layoutTag);
									containsMaster = true;
									break;
									
								case 0x9a1:
									containsMaster = true;
									pageLayout = BuildHeader((DocumentElement2)layout, out layoutTag);
									break;
									
								case 0x163f:
									hasBackgrounds =  layout.Attributes[0x1D0016E0] != null && layout.Attributes[0x1D0016E0].Type == 5;
									break;
							}						
							if (layoutTag != null)
								template.Add(layoutTag, pageLayout);						
						}
						
						// mp covers the whole int range. One Reference gets up to four layout
						// entries and is stored under the key int.MaxValue below.
						RangeMap<ContentLayout.Reference> mp = new RangeMap<ContentLayout.Reference>(0, int.MaxValue);
						ContentLayout.Reference r = new ContentLayout.Reference();
						// The last ContentState in SectionList is the previous table's section,
						// possibly from an earlier sheet or call, and supplies templates this
						// table lacks.
						ContentState masterPageName = SectionList.Count > 0 ? SectionList[SectionList.Count - 1] : null;
						if (masterPageName != null)
						{
						foreach (var curMasterTemplate in masterPageName.elementsByTag)
						{
							// Tags are compared by reference to the objects names.LookupTag
							// returns. Every inherited tag except body is copied if missing.
							// first-header and first-footer are copied only when hasBackgrounds is
							// false.
							if (!template.ContainsKey(curMasterTemplate.Key) && ((object)curMasterTemplate.Key) != ((object)names.LookupTag("body")))
							{
								if ( ( ((object)curMasterTemplate.Key) != ((object)names.LookupTag("first-header")) && ((object)curMasterTemplate.Key) != ((object)names.LookupTag("first-footer")) ) || (!hasBackgrounds))
								{
									template.Add(curMasterTemplate.Key, curMasterTemplate.Value);
								}
							}
						}
						// When neither this template nor the previous section has an odd or even
						// header, the previous default header is also registered as the odd
						// header.
						if (!template.ContainsKey(names.LookupTag("odd-header")) && !masterPageName.elementsByTag.ContainsKey(names.LookupTag("even-header")) && !masterPageName.elementsByTag.ContainsKey(names.LookupTag("odd-header")) && masterPageName.elementsByTag.ContainsKey(names.LookupTag("default-header")))
								template.Add(names.LookupTag("odd-header"), masterPageName.elementsByTag[names.LookupTag("default-header")]);
						}
						// A first-page entry is added only for portrait, and only when there is no
						// previous section or backgrounds are off. It is marked by true in the
						// third slot of Reference.Add.
						if (isPortrait)
						{
							header = template.GetStoredKey(names.LookupTag("first-header"));
							footer = template.GetStoredKey(names.LookupTag("first-footer"));
							if (masterPageName == null || !hasBackgrounds)
							{
								Tag TagHeader = header;
								Tag TagFooter = footer;
								ContentElement TemplateHeader = header == null ? null : template[header];
								ContentElement TemplateFooter = footer == null ? null : template[footer];
								ContentLayout r1 = CreatePageLayout((ContentElement)hashCache[item], TagHeader, TagFooter, TemplateHeader, TemplateFooter, null);
								r.Add(null, null, true, null, null, null, r1);
							}
						}
						header = template.GetStoredKey(names.LookupTag("even-header")) ?? template.GetStoredKey(names.LookupTag("odd-header"));
						footer = template.GetStoredKey(names.LookupTag("even-footer")) ?? template.GetStoredKey(names.LookupTag("odd-footer"));
						// Everything down to the closing brace before the default layout is inside
						// this block. Even and odd entries are therefore built only when IsItalic
						// is set or HasBorder has a value.
						if (textCursor.IsItalic || textCursor.HasBorder.HasValue)
						{

							// With a master and without IsItalic, odd headers are preferred and
							// even ones are the fallback; otherwise only even headers are used.
							if (containsMaster && !textCursor.IsItalic)
							{
								header = template.GetStoredKey(names.LookupTag("odd-header")) ?? template.GetStoredKey(names.LookupTag("even-header"));
								footer = template.GetStoredKey(names.LookupTag("odd-footer")) ?? template.GetStoredKey(names.LookupTag("even-footer"));
							}
							else
							{
								header = template.GetStoredKey(names.LookupTag("even-header"));
								footer = template.GetStoredKey(names.LookupTag("even-footer"));
							}
							// A layout is built even with no header or footer when HasBorder has a
							// value. Its raw value goes to the even layout.
							if (header != null || footer != null || textCursor.HasBorder.HasValue)
							{
								Tag hdrTag = header;
								Tag ftrTag = footer;
								ContentElement hdr = header == null ? null : template[header];
								ContentElement ftr = footer == null ? null : template[footer];
				                ContentLayout r2 = CreatePageLayout((ContentElement)hashCache[item], hdrTag, ftrTag, hdr, ftr, textCursor.HasBorder);
								r.Add(true, null, null, null, null, null, r2);
							}
							else
							{
							// Here the border flag is negated: false becomes true and null stays
							// null.
							ContentLayout r3 = CreatePageLayout((ContentElement)hashCache[item], null, null, null, null, !textCursor.HasBorder);
							// The even entry is added with true in the first slot, the odd entry
							// with false and the default entry with null, so the three layouts
							// differ by that value.
							r.Add(true, null, null, null, null, null, r3);
							}
						
						// The odd page falls back to the even header with a master and without
						// IsItalic, and to the default header otherwise.
						if (containsMaster && !textCursor.IsItalic)
						{
							header = template.GetStoredKey(names.LookupTag("odd-header")) ?? template.GetStoredKey(names.LookupTag("even-header"));
							footer = template.GetStoredKey(names.LookupTag("odd-footer")) ?? template.GetStoredKey(names.LookupTag("even-footer"));
						}
						else
						{
							header = template.GetStoredKey(names.LookupTag("odd-header")) ?? template.GetStoredKey(names.LookupTag("default-header"));
							footer = template.GetStoredKey(names.LookupTag("odd-footer")) ?? template.GetStoredKey(names.LookupTag("default-footer"));
						}

						if (header != null || footer != null || textCursor.HasBorder.HasValue)
						{
							Tag tagHeader = header;
							Tag tagFooter = footer;
							ContentElement header1 = header == null ? null : template[header];
							ContentElement footer1 = footer == null ? null : template[footer];
							ContentLayout r4 = CreatePageLayout((ContentElement)hashCache[item], tagHeader, tagFooter, header1, footer1, !textCursor.HasBorder);
							r.Add(false, null, null, null, null, null, r4);
						}
						else
						if (masterPageName != null)
						{
							ContentLayout r5 = CreatePageLayout((ContentElement)hashCache[item], null, null, null, null, !textCursor.HasBorder);
							r.Add(false, null, null, null, null, null, r5);
						}
						}



						// The default layout is always added. With a master and no default header
						// or footer, it falls back first to the odd pair and then to the even
						// pair.
						header = template.GetStoredKey(names.LookupTag("default-header"));
						footer = template.GetStoredKey(names.LookupTag("default-footer"));
						if (containsMaster)
						{
							if (header == null && footer == null)
							{
								header = template.GetStoredKey(names.LookupTag("odd-header"));
								footer = template.GetStoredKey(names.LookupTag("odd-footer"));
							}
							if (header == null && footer == null)
							{
								header = template.GetStoredKey(names.LookupTag("even-header"));
								footer = template.GetStoredKey(names.LookupTag("even-footer"));
							}
						}
						Tag hdrTag1 = header;
						Tag ftrTag1 = footer;
						ContentElement hdr1 = header == null ? null : template[header];
						ContentElement ftr1 = footer == null ? null : template[footer];
						// A null bool is passed both as the entry key in Reference.Add and as the
						// border flag to CreatePageLayout.
						bool? nullable = new bool?();
						ContentLayout r6 = CreatePageLayout((ContentElement)hashCache[item], hdrTag1, ftrTag1, hdr1, ftr1, nullable);
						r.Add(nullable, null, null, null, null, null, r6);
						
						mp.AddRange(int.MaxValue, r);
						
						ContentState rr = new ContentState(this, contents, mp);
						rr.XmlSourceProperty = tab.source;
						// Added before its elements are registered, so the next table already sees
						// this section as the previous one.
						SectionList.Add(rr);
						
						foreach(KeyValuePair<Tag, ContentElement> item1 in template)
							rr.RegisterElement(item1.Value, item1.Key);
						
						// The table itself is registered under body after every template element
						// has been registered under its own tag.
						rr.RegisterElement(item, names.LookupTag("body"));
					}
					
					// Runs over every entry in SectionList after each sheet, including sections
					// from earlier sheets.
					foreach (ContentState item in SectionList)
						MergeGroups(item);
                }
            }
            if (textCursor.Root != null)
            {
                Context5.ReadSettings(textCursor.Root.FindChild(0x1D000724));
                // With SuppressCount, settings are read per section: the document-level node
                // first, then the section's own node, so section values override. The counter is
                // reset when Kind is FontSize.Run.
                if (Context5.SuppressCount)
                {
					foreach (ContentState curr in Sections)
					{
						Context5.ReadSettings(textCursor.Root.FindChild(0x1D000724));
                        Context5.ReadSettings(((DocumentElement2)curr.XmlSourceProperty).FindChild(0x1D000724));
						
						if (Context5.Kind == FontSize.Run)
							Context5.ResetCounter();
							
						AttachBodyNodes(curr);
					}
                }
                else
                {
                    Context5.ReadSettings(textCursor.Root.FindChild(0x1D000724));
					AttachBodyNodes();
                }

            }

            // Fields are updated only after body nodes are attached, and each section is processed
            // after that.
            FieldUpdater.UpdateFields(DocumentStyles, collectedNodes, entriesByKey, inputSettings);
            foreach (ContentState curr in Sections)
				ProcessAllNodes(curr);

        }

        #endregion
        /// <summary>
        /// For each ElementMap entry, content from the value element is copied into the key
        /// element.
        /// </summary>
        private void RestoreMappedNodes()
        {
            foreach (KeyValuePair<DocumentElement2, DocumentElement2> var in Fields.ElementMap)
            {
                MergeNode(var.Value, var.Key);
            }
        }

        /// <summary>
        /// Replaces the children of to with those of the first 0xf22 found depth-first in from,
        /// re-parenting each one. Collected sibling rows are then inserted right after to. Example:
        /// with to at index 3 and rows [d1, d2], d1 lands at 4 and d2 at 5. to.Parent must be set
        /// whenever rows are found.
        /// </summary>
        private void MergeNode(Dalronia.Xml.IXmlNode from, Dalronia.Xml.IXmlNode to)
        {
            DocumentElement2 temp = FindTargetNode(from);
            List<DocumentElement2> dataRows = CollectSiblings(from);
            if (temp != null)
            {
                DocumentElement2 copyTo = (DocumentElement2)to;
                copyTo.Children3.Clear();
                foreach (DocumentElement2 var in temp.Children3)
                {
                    copyTo.Children3.Add(var);
                    var.Parent = copyTo;
                }
            }
            //add datarow after node
            if (dataRows != null && dataRows.Count > 0)
            {
                DocumentElement2 parentTo = (DocumentElement2)to.Parent;
                int toIndex = parentTo.Children3.IndexOf(to);
                foreach (DocumentElement2 var in dataRows)
                {
                    parentTo.Children3.Insert(++toIndex, var);
                }
            }

        }

        /// <summary>
        /// Returns every 0xf22 child after the first at one level, e.g. [T1, T2, T3] gives [T2,
        /// T3]. It descends into 0x200 children, and a non-empty nested result is returned at once,
        /// dropping items already collected at this level.
        /// </summary>
        private List<DocumentElement2> CollectSiblings(Dalronia.Xml.IXmlNode from)
        {
            List<DocumentElement2> insertNodes = new List<DocumentElement2>();
            bool next = false;
            foreach (DocumentElement2 var in from.Children3)
            {
                switch (var.Name.LocalNameHash)
                {
                    case 0x200:
                        List<DocumentElement2> nested = CollectSiblings(var);
                        if (nested.Count > 0)
                        {
                            return nested;
                        }
                        break;

                    case 0xf22:
                        if (next)
                        {
                            insertNodes.Add(var);
                        }
                        else
                        {
                            next = true;
                        }
                        break;

                }
            }
            return insertNodes;

        }

        /// <summary>
        /// Depth-first search through 0x200 children for the first 0xf22 element; returns null when
        /// there is none.
        /// </summary>
        private DocumentElement2 FindTargetNode(Dalronia.Xml.IXmlNode from)
        {
            DocumentElement2 result = null;
            foreach (DocumentElement2 var in from.Children3)
            {
                switch (var.Name.LocalNameHash)
                {
                    case 0x200:
                        result = FindTargetNode(var);
                        if (result != null)
                        {
                            return result;
                        }
                        break;

                    case 0xf22:
                        return var;

                }
            }
            return result;
        }

        /// <summary>
        /// Iterates over a copy of the children so that Fields.ProcessElement can change the child
        /// list during the loop. Every child is visited recursively, and each must be a
        /// DocumentElement2.
        /// </summary>
        private void PrepareNodes(DocumentElement2 tmpNode)
        {
            bool prepare = false;
            List<Dalronia.Xml.IXmlNode> variableXdmNodes = new List<Dalronia.Xml.IXmlNode>(tmpNode.Children3);
            foreach (DocumentElement2 var in variableXdmNodes)
            {
                prepare = true;
                switch (var.Name.LocalNameHash)
                {
                    // These elements get defaultStyle before processing, and their result can
                    // switch on IsSecondPass.
                    case 0x840:
                    case 0x109E:
                        prepare = true;
                        var.AppliedStyle = defaultStyle;
                        IsSecondPass |= Fields.ProcessElement(var);
                        break;

                    case 0xAC4:
                        IsSecondPass |= Fields.ProcessElement(var);
                        break;

                    // Processed for side effects only; their result does not affect IsSecondPass.
                    case 0x07CF:
                    case 0x0842:
                        Fields.ProcessElement(var);
                        break;

                }
                if (prepare)
                {
                    PrepareNodes(var);
                }
            }
        }

        #region Supporting Element Methods

        /// <summary>
        /// Each flag is only ever set to true here, never cleared, so once set it stays set for
        /// later calls.
        /// </summary>
        private void ReadSettings(DocumentElement2 settingsNode)
        {
            if (settingsNode == null)
            {
                return;
            }

            DocumentElement2 pageSettings = settingsNode.SelectSingleNode(new int[] { 0x1D0003F6 });
            if (pageSettings == null)
            {
                return;
            }

            if (pageSettings.SelectSingleNode(new int[] { 0x1D001494 }) != null)
            {
                isFirstRun = true;
            }

            if (pageSettings.SelectSingleNode(new int[] { 0x1D000E24 }) != null)
            {
                isLastRun = true;
            }

            if (pageSettings.SelectSingleNode(new int[] { 0x1D0016B9 }) != null)
            {
                isInTable = true;
            }

            if (pageSettings.SelectSingleNode(new int[] { 0x1D0013BE }) != null)
            {
                isFieldOpen = true;
            }
        }

        #endregion
        /// <summary>
        /// Walks the whole tree but does not descend into 0xf22 elements; those go to
        /// MergeSiblingPairs instead.
        /// </summary>
        private void NormalizeSections(Dalronia.Xml.IXmlNode node)
        {
            foreach (Dalronia.Xml.IXmlNode var in node.Children3)
            {
                switch (var.Name.LocalNameHash)
                {
                    case 0xf22:
                        MergeSiblingPairs((DocumentElement2)var);
                        break;
                    default:
                        NormalizeSections(var);
                        break;
                }
            }
        }
        /// <summary>
        /// Walks pairs from the end backwards and stops at the first pair that is not two 0x109E
        /// rows. Index 0 is never used as the earlier row. Example: with 5 children it checks
        /// (3,4), (2,3), then (1,2). Because it walks backwards, merged content moves toward the
        /// earliest merged row.
        /// </summary>
        private void MergeSiblingPairs(DocumentElement2 tableNode)
        {
            if (tableNode.Children3.Count < 2)
                return;
            for (int i = tableNode.Children3.Count - 2; i > 0; i--)
            {
                if (i == 0)
                    return;
                DocumentElement2 current = (DocumentElement2)tableNode.Children3[i];
                if (current.Name.LocalNameHash != 0x109E)
                    return;
                DocumentElement2 next = (DocumentElement2)tableNode.Children3[i + 1];
                if (next.Name.LocalNameHash != 0x109E)
                    return;
                // The later row's cell text is moved into the earlier row only when IsWordBoundary
                // returns true for the pair.
                if (IsWordBoundary(next, current))
                {
                    MoveInlineChildren(next, current);
                }
            }
        }
        /// <summary>
        /// Appends the text children of every 0x14B6 child of the old row to the last 0x14B6 child
        /// of the current row and marks them hidden. The old row stays in its parent but is left
        /// empty. Every such child must be a TextElement, and the current row needs a 0x14B6 child
        /// whenever there is text to move.
        /// </summary>
        private void MoveInlineChildren(DocumentElement2 oldTableRow, DocumentElement2 currentTableRow)
        {
            DocumentElement2 currentFCell = currentTableRow.FindLastChild(0x14B6);

            foreach (DocumentElement2 var in oldTableRow.Children3)
            {
                if (var.Name.LocalNameHash == 0x14B6)
                {
                    foreach (TextElement var2 in var.Children3)
                    {
                        currentFCell.Children3.Add(var2);
                        var2.Parent = currentFCell;
                        var2.isHidden = true;
                    }
                }
            }
            oldTableRow.Children3.Clear();
        }

        /// <summary>
        /// Appends a new element under current that holds a single character-data node with a fixed
        /// one-character string.
        /// </summary>
        private void AppendSectionBlock(DocumentElement2 current)
        {
            DocumentElement2 clonedCell = new DocumentElement2(DocumentStyles.TextElementName, current, current.Info);
            TextElement data = new TextElement(documentStyles.CharacterDataName, clonedCell, clonedCell.Info, "ʛ", ContentOptions.FontType.Regular);
            clonedCell.Children3.Add(data);
            current.Children3.Add(clonedCell);
        }
    }

    #endregion
}
