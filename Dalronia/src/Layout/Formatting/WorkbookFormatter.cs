/*
 * Turns a spreadsheet package into paged layout content. The constructor finds the workbook part
 * through the package relationships, reads print areas and shared strings, and creates and loads a
 * TableLayout for each listed worksheet it can resolve. Finish then builds the default text style
 * and loads the workbook styles. For each sheet whose LastRow is not -1 it adds one ContentState
 * whose body holds a table per page range, plus header, footer and image elements, with BuildCell
 * and ApplyFormatting turning cells into styled content elements. The overrides (Flags,
 * ResolveBox, BuildText, GetOrientation and others) are called back by the base formatter during
 * layout and read the values written into each node's ElementStyle here. Finish must run after
 * construction, and font nodes in Flags depend on the stylesheetReader that Finish creates.
 */
using System.Collections.Generic;
using System.Text;
using Dalronia.Charting.Formatting;
using Dalronia.Collections;
using Dalronia.Configuration;
using Dalronia.Documents.Theme;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Graphics;
using Dalronia.Fonts;
using Dalronia.Formatting;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Contents.Positions;
using Dalronia.Formatting.Layout;
using Dalronia.Formatting.Writers;
using Dalronia.IO;
using Dalronia.OpenXml.Utilities;
using Dalronia.Packaging;
using Dalronia.Publisher;
using Dalronia.Publisher.Configuration;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;
using Dalronia.Publishing.Expressions.Operators;
using Dalronia.Rendering.Styles;
using Dalronia.Text;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css;

using Border = Dalronia.Formatting.Border;
using SheetBorder = Dalronia.Rendering.Styles.Border;
using SheetFont = Dalronia.Rendering.Styles.Font;
using Style = Dalronia.Documents.Theme.Style;
using Keys = Dalronia.Documents.Theme.Keys;
using TableLayout = Dalronia.Charting.Formatting.TableLayout;
using RenderOptions = Dalronia.Rendering.Styles.RenderOptions;
using ElementKind = Dalronia.Formatting.Layout.ElementKind;
using BorderStyle = Dalronia.Formatting.BorderStyle;
using VerticalAlign = Dalronia.Documents.Theme.VerticalAlign;

namespace Dalronia.Layout.Formatting
{
    /// <summary>
    /// Holds one workbook's sheets together with the styles, tag table and shared-string index they
    /// share; the base class drives layout and calls the overrides below.
    /// </summary>
    internal class WorkbookFormatter : WordContentFormatter
    {
        /// <summary>
        /// Sentinel kind for nodes that take no element kind; Flags returns it for skipped nodes
        /// and Finish uses it for its synthetic root and body elements. Being -1, it differs from
        /// default(ElementKind), which GetOrientation and ContainsRightToLeft treat as plain inline
        /// content.
        /// </summary>
        private const ElementKind NoKind = (ElementKind)(-1);

        #region Internals
        /// <summary>
        /// Passed to the StylesheetReader created in LoadStyles, so whatever it holds when Finish
        /// runs is what the reader receives.
        /// </summary>
        public CoreSchemaLoader Context3;
        /// <summary>
        /// Maps an index to an element of the shared-strings part; filled in the constructor and
        /// read by BuildCell for the shared-string value type. Stays null when the part has no
        /// shared-strings relationship.
        /// </summary>
        internal Dictionary<int, DocumentElement2> ShapeById;

        #endregion	//	Internals

        /// <summary>
        /// Created in the constructor and used by BuildCell to turn a shared-string element into
        /// content.
        /// </summary>
        private NodeCloner nodeCloner;
        /// <summary>
        /// Assigned by LoadStyles and read by Flags for font nodes, so it is null until Finish has
        /// called LoadStyles.
        /// </summary>
        private StylesheetReader stylesheetReader;
        /// <summary>
        /// Shared by all sheets; Finish and BuildPageLayout look up the same fixed names, such as
        /// "body" and "odd-header", in it for every sheet.
        /// </summary>
        private readonly TagTable tagTable = new TagTable(1, true) { AllowNewTags = true };
        /// <summary>
        /// Starts empty and is replaced by LoadStyles, so StyleSheet and the format lookups in
        /// ApplyFormatting only see workbook data once Finish has begun.
        /// </summary>
        private Stylesheet stylesheet = new Stylesheet();
        /// <summary>
        /// Sheets taken from the workbook in the order it lists them, each with its print area;
        /// filled and loaded once in the constructor.
        /// </summary>
        private readonly List<TableLayout> sheets = new List<TableLayout>();

        /// <summary>
        /// Throws InvalidOperationException when the parent package has no office-document
        /// relationship, or when the workbook has no non-empty node in the sheets case of the scan
        /// below.
        /// </summary>
        public WorkbookFormatter(InputSource source, InputFormatRegistry registry, IOutputContext output, PackagePart part, BoundingRect bounds)
            : base(source, registry, output, part, bounds)
        {
            PackagePart workbookNode = null;
            // The first office-document relationship of the parent package names the workbook
            // part, and the loop stops there.
            foreach (KeyValuePair<string, PackageRelationship> pair in part.ParentPackage.Relationships)
            {
                if (pair.Value.Type == RelationshipType.OfficeDocument)
                {
                    workbookNode = pair.Value.GetTargetPart();
                    break;
                }
            }
            if (workbookNode == null)
            {
                throw new System.InvalidOperationException("Invalid document: workbook.xml not found.");
            }
            IXmlNode definedNamesNode = null;
            IXmlNode sheetsNode = null;
            // Scans the workbook's top-level children for the two node kinds used below; each is
            // kept only when it has children, and a later match replaces an earlier one.
            foreach (IXmlNode child in workbookNode.XmlContent.Children3)
            {
                switch (child.Name.HashKey)
                {
                    case 184550820:
                        if (child.Children3 != null && child.Children3.Count > 0)
                        {
                            definedNamesNode = child;
                        }
                        break;
                    case 184554143:
                        if (child.Children3 != null && child.Children3.Count > 0)
                        {
                            sheetsNode = child;
                        }
                        break;
                }
            }
            if (sheetsNode == null)
            {
                throw new System.InvalidOperationException("Invalid document: no ");
            }
            // Maps a sheet name to the reference part of its print area, filled from the defined
            // names.
            ChainedDictionary<string, string> printsByName = new ChainedDictionary<string, string>();

            if (definedNamesNode != null)
            {
                foreach (IXmlNode definedName in definedNamesNode.Children3)
                {
                    // A defined name is used when its hash key matches, its attribute 3537 reads
                    // "_xlnm.Print_Area" and it has exactly one child; the same attribute 3537 is
                    // read as the sheet name further down.
                    if (definedName.Name.HashKey == 184550819 && ((object)definedName.Attributes.Get(3537)).ToString() == "_xlnm.Print_Area" && definedName.Children3.Count == 1)
                    {
                        INamedValue textNode = definedName.Children3[0] as INamedValue;
                        if (textNode != null && !textNode.IsEnabled)
                        {
                            // The reference is split on '!' and used only when that gives exactly
                            // two parts: "'Q1 Data'!$A$1:$F$40" yields the key Q1 Data, with its
                            // surrounding quotes removed, and the value $A$1:$F$40.
                            string[] parts = textNode.Name2.Split('!');
                            if (parts.Length == 2)
                            {
                                if (parts[0][0] == '\'' && parts[0][parts[0].Length - 1] == '\'')
                                {
                                    printsByName[parts[0].Substring(1, parts[0].Length - 2)] = parts[1];
                                }
                                else
                                {
                                    // An unquoted name is used as written; a repeated name
                                    // overwrites the earlier entry through the indexer.
                                    printsByName[parts[0]] = parts[1];
                                }
                            }
                        }
                    }
                }
            }
            DocumentElement2 sharedStringsRoot = null;
            // Searches the relationships of the part passed to the constructor; there is no break,
            // so the last shared-strings relationship found wins.
            foreach (KeyValuePair<string, PackageRelationship> pair in part.Relationships)
            {
                if (pair.Value.Type == RelationshipType.SharedStrings)
                {
                    sharedStringsRoot = (DocumentElement2)pair.Value.GetTargetPart().XmlContent;
                }
            }
            ElementIndex sheetProcessor = new ElementIndex();
            if (sharedStringsRoot != null)
            {
                // The index is built once so BuildCell can fetch a shared string by number without
                // walking the part again.
                ShapeById = sheetProcessor.IndexElements(sharedStringsRoot);
            }
            // Created before the TableLayout objects, which are given this formatter.
            nodeCloner = new NodeCloner(this);
            foreach (IXmlNode sheetNode in sheetsNode.Children3)
            {
                if (sheetNode.Name.HashKey == 184554130)
                {
                    // A sheet entry is taken when its attribute 5119 is absent or of type 2; any
                    // other type leaves the sheet out entirely.
                    var stateAttribute = sheetNode.Attributes.Get(5119);
                    if (stateAttribute == null || stateAttribute.Type == 2)
                    {
                        string sheetName = ((object)sheetNode.Attributes.Get(3537)).ToString();
                        // The relationship id links the sheet entry to a worksheet relationship of
                        // the workbook part; an entry whose id has no such relationship is dropped
                        // without error.
                        string rId = ((object)sheetNode.Attributes.Get(285215287)).ToString();
                        PackagePart sheetDocumentNode = null;
                        foreach (KeyValuePair<string, PackageRelationship> pair in workbookNode.Relationships)
                        {
                            if (pair.Key == rId && pair.Value.Type == RelationshipType.Worksheet)
                            {
                                sheetDocumentNode = pair.Value.GetTargetPart();
                            }
                        }
                        if (sheetDocumentNode != null)
                        {
                            // TryGetValue leaves printArea null for a sheet with no print-area
                            // defined name.
                            printsByName.TryGetValue(sheetName, out string printArea);
                            sheets.Add(new TableLayout(sheetName, sheetDocumentNode, printArea, this));
                        }
                    }
                }
            }
            // Loading runs only once every sheet has been created, in workbook order.
            foreach (var sheet in sheets)
            {
                sheet.LoadFromXml();
            }
        }

        /// <summary>
        /// Returns the first sheet whose LastRow is above -1, that is one with at least one row, or
        /// null when no sheet has one.
        /// </summary>
        public TableLayout FindFirstPrintable()
        {
            foreach (var heirarchyPage in sheets)
            {
                if (heirarchyPage.LastRow > -1)
                {
                    return heirarchyPage;
                }
            }
            return null;
        }

        /// <summary>
        /// True when no sheet has a LastRow above -1; Finish throws on such a workbook.
        /// </summary>
        public bool IsEmpty()
        {
            foreach (var heirarchyPage in sheets)
            {
                if (heirarchyPage.LastRow > -1)
                {
                    return false;
                }
            }
            return true;
        }

        #region Overrided properties

        //*****[]*****************************************************************
        public override bool AllowsChildren(ContentElement element)
        {
            // Returns the negated IsVisible value; ApplyAlignment stores !WrapText there, so a
            // cell whose format sets wrap text allows children.
            return !((DocumentElement2)element.source).ElementStyle.Get<bool>(Keys.IsVisible);
        }


        //*****[]*****************************************************************
        public override bool IsSplittable(ContentElement element)
        {
            // Returns the HiddenKey flag, which ApplyAlignment fills from the alignment's
            // ShrinkToFit setting.
            return ((DocumentElement2)element.source).ElementStyle.Get<bool>(StyleKeys.HiddenKey);
        }

        //*****[]*****************************************************************
        protected override bool IsStaticContent(ContentElement element)
        {
            if (element.source != null)
            {
                // These six hashes are the ones Flags marks as skipped content with NoKind, and
                // the ones Flags checks on a parent to give a 4877 node the Body kind.
                switch (element.source.Name.LocalNameHash)
                {
                    case 1895:
                    case 1896:
                    case 2081:
                    case 2082:
                    case 3728:
                    case 3729:
                        return true;
                }
            }
            return false;
        }


        //*****[]*****************************************************************
        /// <summary>
        /// Gets the theme of the workbook styles
        /// </summary>
        public override ThemeColorScheme StyleSheet
        {
            get
            {
                // Reads the current stylesheet field, which LoadStyles replaces; before Finish
                // this is the theme of the initial empty Stylesheet.
                return stylesheet.Theme;
            }
        }


        //*****[]*****************************************************************
        protected internal override string GetNodeText(ContentElement source)
        {
            // Elements with no source node, such as the synthetic root and body elements made in
            // Finish, yield an empty string.
            if (source.source == null)
            {
                return "";
            }

            int key = source.source.Name.LocalNameHash;
            // Only nodes with hash 5302 or 5854 give text, and only when their first child is a
            // TextElement; every other case returns an empty string, which IsRightToLeft then
            // scans for non-default kinds.
            if (key == 5302 || key == 5854)
            {
                if (source.source.Children3.Count > 0)
                {
                    if (source.source.Children3[0] is TextElement)
                    {
                        return ((TextElement)source.source.Children3[0]).Text;
                    }
                }
            }

            return "";
        }

        //*****[]*****************************************************************
        public override void Finish()
        {
            // An empty workbook is rejected before any style is loaded, with ArgumentException
            // rather than the InvalidOperationException the constructor uses.
            if (IsEmpty())
            {
                throw new System.ArgumentException("workbook is empty!");
            }

            // Both calls must come before any cell is built: BuildCell calls ApplyFormatting,
            // which indexes stylesheet.CellStyleFormats, and Flags reads fonts through
            // stylesheetReader.
            EnsureBuilder();
            LoadStyles();
            foreach (var heirarchyPage in sheets)
            {
                // Each sheet gets its own root, body, reference map, flow entries and tag maps, so
                // tags added for one sheet do not collide with another sheet's.
                if (heirarchyPage.LastRow != -1)
                {
                    // rootDoc is a block container; bodyDoc is an Empty-kind element that becomes
                    // the parent of each range's Row element and of the sheet's images.
                    ContentElement rootDoc = new ContentElement(null, this, null, new List<ContentElement>(), NoKind, ContentKind.Block);
                    ContentElement bodyDoc = new ContentElement(null, this, null, new List<ContentElement>(), NoKind, ContentKind.Empty);
                    RangeMap<ContentLayout.Reference> references = new RangeMap<ContentLayout.Reference>(0, int.MaxValue);
                    ContentLayout.Reference default_reference = new ContentLayout.Reference();
                    List<FlowEntry> headerFooter = new List<FlowEntry>();
                    ChainedDictionary<Tag, ContentRegion> tagStyles = new ChainedDictionary<Tag, ContentRegion>();
                    Thickness pageDimensions;
                    // A NaN scale means no scaling, and the sheet margins are used unchanged.
                    if (double.IsNaN(heirarchyPage.Page.Scale))
                    {
                        pageDimensions = heirarchyPage.Page.Margins;
                    }
                    else
                    {
                        // With a scale, the right and bottom values are each rebuilt as a margin
                        // plus a page span minus a span multiplied by 100 / Scale; for the bottom,
                        // a margin of 20, a span of 100 and a Scale of 50 give 20 + 100 - 200 =
                        // -80.
                        double additionRight = heirarchyPage.Page.Margins[Side.Left]
                            + heirarchyPage.Page.Page.GetSpan(Side.Right)
                            - heirarchyPage.Page.Page.GetSpan(Side.Left) * 100 / heirarchyPage.Page.Scale;
                        double additionBottom = heirarchyPage.Page.Margins[Side.Bottom]
                            + heirarchyPage.Page.Page.GetSpan(Side.Bottom)
                            - heirarchyPage.Page.Page.GetSpan(Side.Bottom) * 100 / heirarchyPage.Page.Scale;

                        pageDimensions = new Thickness(heirarchyPage.Page.Margins[Side.Left], additionBottom, additionRight, heirarchyPage.Page.Margins[Side.Top]);
                    }

                    // The body region spans the computed page dimensions, is anchored at the
                    // start, and is registered both as a flow entry and in the tag-to-region map.
                    ContentRegion mytagExtended = new ContentRegion(tagTable.LookupTag("body"), pageDimensions, Anchor.Start);
                    ChainedDictionary<Tag, ContentElement> sheetExtendeds = new ChainedDictionary<Tag, ContentElement>(7);
                    headerFooter.Add(new FlowEntry(tagTable.LookupTag("body"), mytagExtended));
                    tagStyles.Add(tagTable.LookupTag("body"), mytagExtended);
                    // Header and footer regions are appended after the body entry to the same
                    // entry list and maps, so every layout built for this sheet shares them.
                    BuildPageLayout(heirarchyPage, rootDoc, default_reference, headerFooter, new Thickness(0, 0), tagTable, sheetExtendeds, tagStyles);
                    // The map was created over 0 to int.MaxValue, and the reference filled by
                    // BuildPageLayout is added with int.MaxValue as its bound.
                    references.AddRange(int.MaxValue, default_reference);
                    // The section's element map receives the header and footer roots and then the
                    // body element, under the same tags that the regions use.
                    var references_page = new ContentState(this, rootDoc, references);
                    foreach (var pair in sheetExtendeds)
                    {
                        references_page.elementsByTag.Add(pair.Key, pair.Value);
                    }
                    references_page.elementsByTag.Add(tagTable.LookupTag("body"), bodyDoc);
                    Sections.Add(references_page);
                    if (!double.IsNaN(heirarchyPage.Page.Scale))
                    {
                        // The scale percentage is stored on the root as a factor, so 75 becomes
                        // 0.75; an unscaled sheet leaves UserData unset.
                        rootDoc.UserData = heirarchyPage.Page.Scale / 100;
                    }

                    // One table is built for each page range of the sheet.
                    foreach (var print in heirarchyPage.GetPageRanges())
                    {
                        // page_w is the summed width of the columns before the range and page_h
                        // the summed height of the rows before it, which places the range on the
                        // sheet.
                        GetPageSize(print, heirarchyPage, out double page_w, out double page_h);
                        // Row receives the start column and Height2 the column offset, while
                        // Column receives the start row and Width the row offset; AddImages
                        // subtracts these same fields, and LayoutTable later writes them again the
                        // same way.
                        Area.SpanInfo starts = new Area.SpanInfo() {
                            Row = print.StartColumn,
                            Height2 = page_w,
                            Column = print.StartRow,
                            Width = page_h
                        };
                        TableCollection printComplexDoc = new TableCollection() {
                            ExcelMode = true,
                            tableStyle = starts,
                            FixedLayout = heirarchyPage.HasRightRule
                        };

                        // Each range becomes a Row-kind element under the body whose children are
                        // the table collection itself; ApplyBorders later finds it by that kind
                        // and casts Children4 back.
                        ContentElement printRootDoc = new ContentElement(null, this, bodyDoc, printComplexDoc, ElementKind.Row, ContentKind.Block);
                        // Images within this range are added to the body before the table is
                        // filled, and stay there even when the table turns out empty.
                        AddImages(bodyDoc, heirarchyPage.GetRulesIn(print), printComplexDoc);
                        StyleProperties.SetValueType(printRootDoc, new IdentifierAttribute(1, "page"));
                        // HasLeftRule is stored as the element's flag, which GetOrientation reads
                        // to give the Row element right-to-left direction.
                        StyleProperties.SetFlag(printRootDoc, new bool?(heirarchyPage.HasLeftRule));

                        printComplexDoc.SwitchSection(ContentKind2.Body);
                        printComplexDoc.AddElement(null);
                        int max_dy = -1;

                        // Enumerating the range gives a cursor per cell position, or null for an
                        // empty slot, which is skipped without building content.
                        foreach (CellCursor pageRow in print)
                        {
                            // Before each position, print.Skipped null elements are added to the
                            // collection.
                            for (int skip_leftCounter = 0; skip_leftCounter < print.Skipped; skip_leftCounter++)
                            {
                                printComplexDoc.AddElement(null);
                            }

                            if (pageRow == null)
                            {
                                printComplexDoc.SkipCell();
                                continue;
                            }

                            // max_dy tracks the last row reached by any row-spanning cell: a cell
                            // at CurrentRow 3 with RowSpan 3 raises it to at least 5.
                            if (pageRow.RowSpan > 1)
                            {
                                max_dy = System.Math.Max(max_dy, printComplexDoc.CurrentRow + pageRow.RowSpan - 1);
                            }

                            ContentElement rowCell_doc = BuildCell(pageRow, heirarchyPage, printRootDoc);
                            printComplexDoc.AddCell(rowCell_doc, pageRow.RowSpan, pageRow.ColumnSpan);
                        }

                        //skip rows (so rows and collums have same count of items
                        while (printComplexDoc.CurrentRow < max_dy)
                        {
                            // Null elements are added until CurrentRow reaches max_dy; while
                            // max_dy is still -1 the loop adds nothing.
                            printComplexDoc.AddElement(null);
                        }

                        // Only a non-empty result is attached to the body and laid out by
                        // LayoutTable, which fills its widths, heights and per-cell formats.
                        printComplexDoc.Flush();
                        if (printComplexDoc.Count != 0)
                        {
                            bodyDoc.Children4.Add(printRootDoc);
                            LayoutTable(printComplexDoc, print, heirarchyPage);
                        }
                    }

                    // Runs after every range of the sheet is laid out, so its style-based borders
                    // replace the zero borders LayoutTable set; the Kind check skips the image
                    // elements AddImages put in the same list.
                    foreach (ContentElement child in bodyDoc.Children4)
                    {
                        if (child.Kind == ElementKind.Row)
                        {
                            ApplyBorders((TableCollection)child.Children4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds page layouts from the sheet's header and footer node and records them on the
        /// reference; with no such node, one plain layout is recorded and no region is added to the
        /// tag maps.
        /// </summary>
        void BuildPageLayout(
            TableLayout sheet,
            ContentElement rootElement,
            ContentLayout.Reference reference,
            List<FlowEntry> entries,
            Thickness margins,
            TagTable tagTable,
            ChainedDictionary<Tag, ContentElement> elementsByTag,
            ChainedDictionary<Tag, ContentRegion> regionsByTag
            )
        {
            DocumentElement2 pageDoc = (DocumentElement2)sheet.Page.HeaderFooter;
            // The base layout shares the region map and entry list with the first-page and
            // even-page layouts built below, so regions added for any of them are seen by all.
            ContentLayout documentReferenced = new ContentLayout(sheet.Page.Page, margins, regionsByTag, entries) { XmlSource = rootElement };

            if (pageDoc == null)
            {
                reference.Add(null, null, null, null, null, null, documentReferenced);
                return;
            }

            // Six child lookups by hash, kept under the names shown; each may be null and is only
            // used when present.
            DocumentElement2 headeredPageDoc_first_header = pageDoc.SelectSingleNode(184551458);
            DocumentElement2 footeredPageDoc_first_footer = pageDoc.SelectSingleNode(184551457);
            DocumentElement2 headeredPageDoc_odd_header = pageDoc.SelectSingleNode(184553105);
            DocumentElement2 footeredPageDoc_odd_footer = pageDoc.SelectSingleNode(184553104);
            DocumentElement2 headeredPageDoc_even_header = pageDoc.SelectSingleNode(184551272);
            DocumentElement2 footeredPageDoc_even_footer = pageDoc.SelectSingleNode(184551271);

            //first header and footer
            if (headeredPageDoc_first_header != null || footeredPageDoc_first_footer != null)
            {
                // A first-page layout is made only when a first header or footer exists, and is
                // recorded with the third flag of Add set to true.
                ContentLayout documentReferenced_first = new ContentLayout(sheet.Page.Page, margins, regionsByTag, entries) { XmlSource = rootElement };
                Tag header_first_tag = tagTable.LookupTag("first-header");
                Tag footer_first_tag = tagTable.LookupTag("first-footer");
                AddHeaderFooter(entries, elementsByTag, regionsByTag, headeredPageDoc_first_header, footeredPageDoc_first_footer, header_first_tag, footer_first_tag);
                reference.Add(null, null, true, null, null, null, documentReferenced_first);
            }

            //odd header and footer (also default)
            Tag tag_odd_header = tagTable.LookupTag("odd-header");
            Tag tag_odd_footer = tagTable.LookupTag("odd-footer");
            // The odd pair is always attempted; AddHeaderFooter skips whichever node is null, so a
            // sheet with neither adds no region here.
            AddHeaderFooter(entries, elementsByTag, regionsByTag, headeredPageDoc_odd_header, footeredPageDoc_odd_footer, tag_odd_header, tag_odd_footer);

            //even header and footer
            if (headeredPageDoc_even_header != null || footeredPageDoc_even_footer != null)
            {
                // With an even header or footer two layouts are recorded, the even one with the
                // first flag true and the base one with it false, and the method returns before
                // the unflagged Add at the end.
                ContentLayout documentReferenced_even = new ContentLayout(sheet.Page.Page, margins, regionsByTag, entries) { XmlSource = rootElement };
                Tag header_event_tag = tagTable.LookupTag("even-header");
                Tag footer_event_tag = tagTable.LookupTag("even-footer");
                AddHeaderFooter(entries, elementsByTag, regionsByTag, headeredPageDoc_even_header, footeredPageDoc_even_footer, header_event_tag, footer_event_tag);
                reference.Add(true, null, null, null, null, null, documentReferenced_even);
                reference.Add(false, null, null, null, null, null, documentReferenced);
                return;
            }

            // Without even pages the base layout is recorded with every flag null.
            reference.Add(null, null, null, null, null, null, documentReferenced);
        }

        /// <summary>
        /// A non-null header gets a top-anchored region and a non-null footer a bottom-anchored
        /// one; each is registered under the tag passed for it.
        /// </summary>
        void AddHeaderFooter(List<FlowEntry> references, ChainedDictionary<Tag, ContentElement> tags, ChainedDictionary<Tag, ContentRegion> tagStyles, DocumentElement2 headeredPageDoc, DocumentElement2 footeredPageDoc, Tag header_firstTag, Tag footer_firstTag)
        {
            if (headeredPageDoc != null)
            {
                Thickness header_dims = new Thickness(0, -100, 0, 0);
                AddRegion(references, tags, tagStyles, header_firstTag, header_dims, headeredPageDoc, Anchor.Top);
            }
            if (footeredPageDoc != null)
            {
                Thickness header_dims = new Thickness(0, 0, 0, -100);
                AddRegion(references, tags, tagStyles, footer_firstTag, header_dims, footeredPageDoc, Anchor.Bottom);
            }
        }

        /// <summary>
        /// Registers the region under its tag in the region map and in the flow list, then builds
        /// the region's content and maps the same tag to it.
        /// </summary>
        void AddRegion(List<FlowEntry> references, ChainedDictionary<Tag, ContentElement> tags, ChainedDictionary<Tag, ContentRegion> tagStyles, Tag tag, Thickness header_dims, DocumentElement2 root, Anchor type)
        {
            ContentRegion extended = new ContentRegion(tag, header_dims, type);
            tagStyles.Add(tag, extended);

            references.Add(new FlowEntry(tag, extended));
            ContentElement tagRoot = BuildRegionContent(root);
            tags.Add(tag, tagRoot);
        }

        /// <summary>
        /// The root becomes a Group element; the foreach casts each child to DocumentElement2, so a
        /// child of another type throws InvalidCastException. Formatting runs once at the end and
        /// recurses through every built child.
        /// </summary>
        ContentElement BuildRegionContent(DocumentElement2 root)
        {
            ContentElement headDoc = new ContentElement(root, this, null, new List<ContentElement>(), ElementKind.Group, ContentKind.Block);

            foreach (DocumentElement2 child in root.Children3)
            {
                BuildNodes(child, headDoc, (List<ContentElement>)headDoc.Children4, false);
            }

            ApplyFormatting(headDoc);
            return headDoc;
        }

        /// <summary>
        /// Adds one Image element to the parent for each bound whose node name code is 2366 or 4023
        /// and which is a DocumentElement2; any other bound is ignored.
        /// </summary>
        void AddImages(ContentElement parent, IEnumerable<ElementBounds> bounds, TableCollection table)
        {
            foreach (var image in bounds)
            {
                // Shifts are taken relative to the table origin fields: an image.Y of 250 with a
                // Height2 of 200 gives an x shift of 50.
                double image_x_shift = image.Y - table.tableStyle.Height2;
                double image_y_shift = image.X - table.tableStyle.Width;

                if (image.Node != null)
                {
                    DocumentElement2 image_node = null;
                    if (image.Node.Name.LocalName.Code == 2366 ||
                           image.Node.Name.LocalName.Code == 4023
                       )
                    {
                        image_node = image.Node as DocumentElement2;
                    }
                    if (image_node != null)
                    {
                        ContentElement img = new ContentElement(image_node, this, parent, new List<ContentElement>(), ElementKind.Image, ContentKind.Block);
                        parent.Children4.Add(img);

                        // The image size is written into the node's attributes under the two
                        // documentStyles keys before margins and size are set on the element.
                        image_node.Attributes[documentStyles.nameElement] = new NumberAttribute(image.Width);
                        image_node.Attributes[documentStyles.idElement] = new NumberAttribute(image.Height);

                        StyleProperties.SetMargins(img, GetImageBounds(image));
                        StyleProperties.SetSize(img, image_x_shift, image_y_shift);
                    }

                }
            }
        }

        /// <summary>
        /// All four sides start as NaN, and only the middle values of the right and bottom sides
        /// are then set, to the width and height.
        /// </summary>
        SideMap<FuzzyNumber> GetImageBounds(ElementBounds bounds)
        {
            var region = new SideSet<FuzzyNumber>(new FuzzyNumber(double.NaN), new FuzzyNumber(double.NaN));
            region[Side.Right].Middle = bounds.Width;
            region[Side.Bottom].Middle = bounds.Height;
            return region;
        }
        /// <summary>
        /// Sums the widths of columns 0 to StartColumn - 1 and the heights of rows 0 to StartRow -
        /// 1; with StartColumn 2 and widths 10 and 20, page_w is 30, and a range starting at 0
        /// gives 0.
        /// </summary>
        private static void GetPageSize(TableLayout.CellEnumerator range, TableLayout sheet, out double page_w, out double page_h)
        {
            page_w = 0;
            for (int w = 0; w < range.StartColumn; w++)
            {
                page_w += sheet.ColumnWidths[w];
            }
            page_h = 0;
            for (int h = 0; h < range.StartRow; h++)
            {
                page_h += sheet.RowHeights[h];
            }
        }

        /// <summary>
        /// Fills CellBorders for each body cell: an empty slot gets a zero-width NoBorder on all
        /// sides, and a filled cell takes the four border keys of its source style, each missing
        /// key falling back to that same zero border.
        /// </summary>
        private static void ApplyBorders(TableCollection table)
        {
            double lineWidth_zero = 0;
            ColorModel blackColorSpace = SRgbColorSpace.Instance;
            var zerostyle = new Border(lineWidth_zero, new ColorValue(blackColorSpace, 0, 0, 0), BorderStyle.NoBorder, false);

            for (int dy = 0; dy < table.BodyRows; dy++)
            {
                for (int dx = 0; dx < table.ColumnCount; dx++)
                {
                    var cell = table[dy, dx];
                    if (cell == null)
                    {
                        table.CellBorders[dy, dx] = new TableCollection.CellBorder(new SideSet<Border>(zerostyle, zerostyle));
                    }
                    else
                    {
                        // The style keys read here are the ones ApplyBorder writes from the
                        // stylesheet's border entries.
                        Style cellStyle = ((DocumentElement2)cell.Element2.source).ElementStyle;

                        Border border_left = (Border)cellStyle.Get<BorderSpec>(Keys.HeaderBottom);
                        Border border_right = (Border)cellStyle.Get<BorderSpec>(Keys.HeaderLeft);
                        Border border_bottom = (Border)cellStyle.Get<BorderSpec>(Keys.HeaderRight);
                        Border border_top = (Border)cellStyle.Get<BorderSpec>(Keys.HeaderTop);
                        border_left = border_left ?? zerostyle;
                        border_right = border_right ?? zerostyle;
                        border_bottom = border_bottom ?? zerostyle;
                        border_top = border_top ?? zerostyle;
                        var border = new SideSet<Border>(border_left, border_right, border_bottom, border_top);
                        table.CellBorders[dy, dx] = new TableCollection.CellBorder(border);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the table's page layout, origin, column widths, row heights and per-cell vertical
        /// format from the sheet, with zero borders throughout; ApplyBorders later replaces the
        /// per-cell ones.
        /// </summary>
        private void LayoutTable(TableCollection table, TableLayout.CellEnumerator range, TableLayout sheet)
        {
            table.pageStyle = new Area.TableLayout() { Index = table.BodyRows };
            table.InitFormatting();

            // Recomputes the offsets GetPageSize gives, writing the column sum into Height2 and
            // the row sum into Width.
            table.tableStyle = new Area.SpanInfo() { Column = range.StartRow, Row = range.StartColumn };
            for (int x = 0; x < range.StartColumn; x++)
            {
                table.tableStyle.Height2 += sheet.ColumnWidths[x];
            }
            for (int y = 0; y < range.StartRow; y++)
            {
                table.tableStyle.Width += sheet.RowHeights[y];
            }
            for (int dx = 0; dx < table.ColumnCount; dx++)
            {
                // Column widths are copied from the sheet starting at the range's first column, so
                // the sheet needs at least StartColumn + ColumnCount widths.
                table.ColumnWidths[dx] = sheet.ColumnWidths[dx + range.StartColumn];
            }

            double lineWidth_zero = 0;
            ColorModel blackColorSpace = SRgbColorSpace.Instance;
            var zerostyle = new Border(lineWidth_zero, new ColorValue(blackColorSpace, 0, 0, 0), BorderStyle.NoBorder, false);

            var zerostyle_order = new SideSet<Border>(zerostyle, zerostyle);

            // Here dx walks rows and dy columns; each cell with a source gets its vertical
            // alignment as a ContentPosition format and the sheet row height under ExplicitWidth,
            // the key GetCellBounds reads.
            for (int dx = 0; dx < table.BodyRows; dx++)
            {
                for (int dy = 0; dy < table.ColumnCount; dy++)
                {
                    if (table[dx, dy] != null && table[dx, dy].Element2.source != null)
                    {
                        Style cell = ((DocumentElement2)table[dx, dy].Element2.source).ElementStyle;
                        table[dx, dy].Format = ToContentPosition(cell.Get<VerticalAlign>(Keys.Vertical));

                        cell.Set<double>(Keys.ExplicitWidth, sheet.RowHeights[range.StartRow + dx]);
                        table.CellBorders[dx, dy] = new TableCollection.CellBorder(zerostyle_order);
                    }
                }
            }

            for (int dx = 0; dx < table.BodyRows; dx++)
            {
                // Each body row takes the sheet row height at the same offset from StartRow.
                table.RowHeights[dx] = sheet.RowHeights[dx + range.StartRow];
                table.RowSizes[dx] = new TableCollection.RowSize(zerostyle_order, double.NaN, double.NaN, null);
            }
            table.Borders = zerostyle_order;
        }


        /// <summary>
        /// Applies style, cell format, horizontal alignment, border and margins to an element, then
        /// to each non-null child, depth first.
        /// </summary>
        void ApplyFormatting(ContentElement element)
        {
            if (element.source != null)
            {
                StyleProperties.SetStyle(element, ((DocumentElement2)element.source).ElementStyle);

                // Attribute 4556 gives an index into CellStyleFormats; the int cast truncates the
                // double, and a NaN length skips the format.
                if (element.source.Attributes[4556] != null)
                {
                    double scale_id = AttributeHelpers.GetAttributeLength((DocumentElement2)element.source, 4556);
                    if (!double.IsNaN(scale_id))
                    {
                        ApplyStyleFormat(((DocumentElement2)element.source).ElementStyle, (RenderOptions)stylesheet.CellStyleFormats[(int)scale_id], stylesheet);
                    }
                }

                // For a Body element of hash 4877, attribute 2540 of type 6, 7 or 8 sets left,
                // right or center; any other type leaves the alignment the format set.
                if (element.source.Name.LocalNameHash == 4877 &&
                    element.Kind == ElementKind.Body)
                {
                    switch (element.source.Attributes[2540].Type)
                    {
                        case 6: ((DocumentElement2)element.source).ElementStyle.Set(Keys.Horizontal, CellAlign.Left); break;
                        case 7: ((DocumentElement2)element.source).ElementStyle.Set(Keys.Horizontal, CellAlign.Right); break;
                        case 8: ((DocumentElement2)element.source).ElementStyle.Set(Keys.Horizontal, CellAlign.Center); break;
                    }
                }

                ((DocumentElement2)element.source).ElementStyle.Resolve();
            }

            // Border and margins are set on every element: GetBorderStyle returns null and
            // CreateBoundsRange four NaN sides for non-Body kinds, and a source style has already
            // been resolved after all of the Set calls above.
            StyleProperties.SetBorder(element, GetBorderStyle(element));
            StyleProperties.SetMargins(element, CreateBoundsRange(element));

            if (element.Children4 != null)
            {
                foreach (ContentElement child in element.Children4)
                {
                    if (child != null)
                    {
                        ApplyFormatting(child);
                    }
                }
            }

        }

        /// <summary>
        /// Only Body elements get measured bounds; every other kind gets four NaN sides.
        /// </summary>
        SideMap<FuzzyNumber> CreateBoundsRange(ContentElement element)
        {
            ElementKind type = element.Kind;
            if (type == ElementKind.Body)
            {
                return GetCellBounds(element);
            }
            return new SideSet<FuzzyNumber>(new FuzzyNumber(double.NaN), new FuzzyNumber(double.NaN));
        }

        /// <summary>
        /// The value under ExplicitWidth becomes the bottom middle, and a cell with Rotate90 also
        /// gets it as the left middle; RotateMinus90 does not.
        /// </summary>
        SideMap<FuzzyNumber> GetCellBounds(ContentElement element)
        {
            var region = new SideSet<FuzzyNumber>(new FuzzyNumber(double.NaN), new FuzzyNumber(double.NaN));

            Style cellStyle = ((DocumentElement2)element.source).ElementStyle;
            double width = cellStyle.Get<double>(Keys.ExplicitWidth);
            region[Side.Bottom].Middle = width;

            if (cellStyle.Get<CellPadding>(Keys.Overflow) == CellPadding.Rotate90)
            {
                region[Side.Left].Middle = width;
            }

            return region;
        }


        /// <summary>
        /// Only Body elements get a computed style; null is returned for every other kind.
        /// </summary>
        ComputedStyle GetBorderStyle(ContentElement element)
        {
            ElementKind type = element.Kind;
            if (type == ElementKind.Body)
            {
                return CreateCellStyle(element);
            }
            return null;
        }


        //*****[]*****************************************************************
        public override bool TryGetSpacing(ContentElement element, out bool spacing)
        {
            // Expects the element to have three ancestors; when the great-grandparent is a Body
            // element of hash 4877, spacing is forced on, and otherwise the base class decides.
            if (element.ParentElement2.ParentElement2.ParentElement2.source != null && element.ParentElement2.ParentElement2.ParentElement2.source.Name.LocalNameHash == 4877 &&
                element.ParentElement2.ParentElement2.ParentElement2.Kind == ElementKind.Body)
            {
                spacing = true;
                return true;
            }

            return base.TryGetSpacing(element, out spacing);
        }

        //*****[]*****************************************************************		

        /// <summary>
        /// Gets real header or footer value from source document
        /// </summary>
        /// <param name="element">Root document (header or footer) for which need to get real value from source document</param>
        /// <returns>value formated</returns>
        public override string GetNodeName(ContentElement element)
        {
            // UserData selects which child holds the text, 0 when unset; when that child is not a
            // TextElement the base class answers.
            TextElement node = element.source.Children3[(int)(element.UserData ?? 0)] as TextElement;
            if (node != null)
            {
                // http://msdn.microsoft.com/en-us/library/ff928729(v=office.14).aspx
                // &P -current page
                // &N - total pages count
                // &Z - Folder path
                // &D - current date

                string data = node.Text;
                StringBuilder result = new StringBuilder();
                // Copies the text while replacing codes introduced by '&'; a final '&' with
                // nothing after it is kept as is.
                for (int f = 0; f < data.Length; f++)
                {
                    if (data[f] == '&')
                    {
                        if (f < data.Length - 1)
                        {
                            // Worked example: "Page &P of &N" with NumberFormat.Value 0 and
                            // Pages.Count 2 gives "Page 1 of 3". Z drops both characters, while O
                            // and any other letter drop only the '&' and keep the letter.
                            switch (data[f + 1])
                            {
                                case 'O':
                                    continue;
                                case 'P':
                                    result.Append(CurrentPage.NumberFormat.Value + 1);
                                    ++f;
                                    continue;
                                case 'N':
                                    result.Append(Pages.Count + 1);
                                    ++f;
                                    continue;
                                case 'Z':
                                    ++f;
                                    continue;
                                case 'D':
                                    result.Append(System.DateTime.Now.Date.ToShortDateString());
                                    ++f;
                                    continue;
                                default:
                                    continue;
                            }
                        }
                        result.Append(data[f]);
                    }
                    else
                    {
                        result.Append(data[f]);
                    }
                }

                return result.ToString();
            }

            return base.GetNodeName(element);
        }


        /// <summary>
        /// Sets the fill color from the cell's ShadowColor on the shared xmlLayoutState builder and
        /// creates a style; the builder keeps that color until the next call sets it again.
        /// </summary>
        ComputedStyle CreateCellStyle(ContentElement element)
        {
            Style style = ((DocumentElement2)element.source).ElementStyle;
            xmlLayoutState.SetColor(style.Get<ColorValue>(Keys.ShadowColor), 0);
            return xmlLayoutState.Create();
        }

        //*****[]*****************************************************************		
        #endregion //overrides


        #region Internal methods

        //*****[]*****************************************************************
        public static void ApplyStyleFormat(Style style, RenderOptions options, Stylesheet sheetStyles)
        {
            // Null options do nothing. A ColumnIndex other than -1 first applies the referenced
            // cell format recursively, so the groups of these options run afterwards and override
            // it.
            if (options == null) return;
            if (options.ColumnIndex != -1)
            {
                ApplyStyleFormat(style, sheetStyles.GetCellFormat(options.ColumnIndex), sheetStyles);
            }
            // Alignment is copied only when ShowHeaders is set and Context exists; otherwise only
            // the vertical default is set, leaving the horizontal one for BuildCell to choose by
            // value type.
            if (options.ShowHeaders && options.Context != null)
            {
                ApplyAlignment(options, style);
            }
            else
            {
                SetDefaultAlignment(options, style);
            }
            // Border, font and fill are each applied only when their flag is set and their index
            // is not -1.
            if (options.ShowFooters && options.FirstPage != -1)
            {
                SheetBorder border = (SheetBorder)sheetStyles.Borders[options.FirstPage];
                ApplyBorder(style, border);
            }
            if (options.ShowWatermark && options.CurrentPage != -1)
            {
                SheetFont font = (SheetFont)sheetStyles.Fonts[options.CurrentPage];
                ApplyFont(style, font);
            }
            if (options.ShowBorders && options.LastPage != -1)
            {
                ColorValue color = (ColorValue)sheetStyles.Fills[options.LastPage];
                // A null fill entry leaves any earlier shadow color in place.
                if (color != null)
                {
                    style.Set<ColorValue>(Keys.ShadowColor, color);
                }
            }

            // When no number format exists for PageCount, a new one carrying that id is stored, so
            // the cell formatter still receives an id.
            if (options.ShowBackground)
            {
                NumberFormat value = sheetStyles.GetNumberFormat(options.PageCount);
                if (value != null)
                {
                    style.Set<NumberFormat>(StyleKeys.NumberFormatKey, value);
                }
                else
                {
                    style.Set<NumberFormat>(StyleKeys.NumberFormatKey, new NumberFormat() { NumberFormatId = options.PageCount });
                }
            }
        }
        //************


        /// <summary>
        /// Adds the box area to the page paths when its marker is anchored at the start
        /// </summary>
        /// 
        /// <param name="paths">Page paths</param>
        /// <param name="position">Current position of the container</param>
        /// <param name="area">Container area</param>
        public override void GetPageGraphics(out PathCollection paths, Vector2D position, Area area)
        {
            // Adds the area's rectangle to the page paths only when its Marker ancestor is
            // start-aligned; otherwise the base result is returned unchanged.
            base.GetPageGraphics(out paths, position, area);

            if (((ReportItemBox)area.GetParent(ElementKind.Marker)).VerticalAlignment != Anchor.Start)
            {
                return;
            }

            if (paths == null)
            {
                paths = new PathCollection();
            }

            PathBuilder<double> a = new PathBuilder<double>();
            // The edges are cloned before inflating, so the area's own metrics stay as they were.
            BoundingRect size = area.Metrics.edges.Clone().InflateRect(position, area.Edges);
            a.Rect(size.Left, size.Bottom, size.Right, size.Top);

            paths.Paths.Add(a);
        }

        /// <summary>
        /// Gets aligment to place groups content
        /// </summary>
        /// <param name="element"></param>
        /// <returns>0 left, 1 center, 2 right</returns>
        public override int GetPriority(ContentElement element)
        {
            // Maps the cell's horizontal alignment to 0, 1 or 2, any other alignment giving 0; the
            // base class is used only when the style is null.
            Style style = ((DocumentElement2)element.source).ElementStyle;
            if (style != null)
            {
                switch (style.Get<CellAlign>(Keys.Horizontal))
                {
                    case CellAlign.Left: return 0;
                    case CellAlign.Right: return 2;
                    case CellAlign.Center: return 1;
                    default: return 0;
                }
            }
            return base.GetPriority(element);
        }

        //*****[]*****************************************************************
        static void SetDefaultAlignment(RenderOptions options, Style style)
        {
            // Only the vertical alignment is defaulted to bottom; horizontal stays unset so
            // BuildCell's ContainsKey check can pick one.
            style.Set(Keys.Vertical, VerticalAlign.Bottom);
        }

        //*****[]*****************************************************************
        static void ApplyAlignment(RenderOptions options, Style style)
        {
            style.Set(Keys.Horizontal, options.Context.Horizontal);
            style.Set(Keys.Vertical, options.Context.Vertical);

            // Rotation 90 and -90 map to the rotated paddings and every other angle keeps
            // Horizontal; GetOrientation and GetCellBounds read the result.
            CellPadding rot = CellPadding.Horizontal;
            switch (options.Context.TextRotation)
            {
                case 90: rot = CellPadding.Rotate90; break;
                case 0: rot = CellPadding.Horizontal; break;
                case -90: rot = CellPadding.RotateMinus90; break;
            }
            style.Set(Keys.Overflow, rot);
            // IsVisible holds the negated WrapText and HiddenKey the ShrinkToFit flag;
            // AllowsChildren and IsSplittable read them back.
            style.Set(Keys.IsVisible, !options.Context.WrapText);
            style.Set(StyleKeys.HiddenKey, options.Context.ShrinkToFit);
        }

        //*****[]*****************************************************************
        static void ApplyBorder(Style style, SheetBorder border)
        {
            // The four sheet border sides are stored under the header keys that ApplyBorders reads
            // back to build each cell's SideSet.
            style.Set(Keys.HeaderTop, border.Top);
            style.Set(Keys.HeaderBottom, border.Left);
            style.Set(Keys.HeaderRight, border.Right);
            style.Set(Keys.HeaderLeft, border.Bottom);
        }

        //*****[]*****************************************************************
        static void ApplyFont(Style style, SheetFont font)
        {
            // Stores the whole font object under the key BuildText reads when building the text
            // style.
            style.Set<SheetFont>(StyleKeys.Font, font);
        }

        //*****[]*****************************************************************
        static UnderlineStyle GetUnderline(int style)
        {
            // Called by BuildText with font.Scheme.Type; 1 and 5 give Double, 3 and 4 give Single,
            // and 2 or any other value gives None.
            switch (style)
            {
                case 5: return UnderlineStyle.Double;
                case 1: return UnderlineStyle.Double;
                case 2: return UnderlineStyle.None;
                case 3: return UnderlineStyle.Single;
                case 4: return UnderlineStyle.Single;
                default:
                    return UnderlineStyle.None;
            }
        }


        //*****[]**********************************************

        #endregion	//	Internal methods

        #region Supporting code
        //*****[]*****************************************************************
        private void LoadStyles()
        {
            // Searches the relationships of contentCollection for the styles and theme parts; with
            // no break the last match of each wins, and either may stay null.
            DocumentElement2 stylesNode = null;
            DocumentElement2 themeNode = null;
            foreach (KeyValuePair<string, PackageRelationship> pair in contentCollection.Relationships)
            {
                if (pair.Value.Type == RelationshipType.Styles)
                {
                    stylesNode = (DocumentElement2)pair.Value.GetTargetPart().XmlContent;
                }
                if (pair.Value.Type == RelationshipType.Theme)
                {
                    themeNode = (DocumentElement2)pair.Value.GetTargetPart().XmlContent;
                }
            }

            ThemeReader styles = new ThemeReader();
            // Each call replaces the Stylesheet with a fresh one, reads the theme into it and then
            // loads the styles into the same object.
            stylesheet = new Stylesheet();
            stylesheet.Theme = styles.ReadTheme(themeNode);
            stylesheetReader = new StylesheetReader(Context3);
            stylesheetReader.Load(stylesNode, stylesheet);
        }

        /// <summary>
        /// Builds the Body element for one cell. A cell with no children is only formatted;
        /// otherwise a Frame element wraps a text child chosen by the value type in attribute 5302.
        /// The formatted text is written back into the source TextElement, and the detected
        /// CellType picks a horizontal alignment when the style sets none.
        /// </summary>
        ContentElement BuildCell(CellCursor cell, TableLayout sheet, ContentElement parent)
        {
            ContentElement cellDoc = new ContentElement(cell.Node, this, parent, new List<ContentElement>(), ElementKind.Body, ContentKind.Block);
            if (cell.Node.Children3.Count == 0)
            {
                ApplyFormatting(cellDoc);
                return cellDoc;
            }
            ContentElement wraped_cell_doc = new ContentElement(null, this, cellDoc, new List<ContentElement>(), ElementKind.Frame, ContentKind.Block);
            cellDoc.Children4.Add(wraped_cell_doc);

            // The inner value node is found by hash; when it is missing or its first child is not
            // a TextElement, the cell is only formatted and keeps an empty frame.
            DocumentElement2 innerCellNode = cell.Node.SelectSingleNode(184555230);
            CellType customTempType = CellType.Unknown;
            if (innerCellNode != null && innerCellNode.Children3.Count > 0 && innerCellNode.Children3[0] is TextElement)
            {
                string textData = ((TextElement)innerCellNode.Children3[0]).Text;

                if (cell.Node.Attributes[5302] != null)
                {
                    // Type values other than the four cases below add nothing to the frame and do
                    // not call ApplyFormatting for the cell.
                    switch (cell.Node.Attributes[5302].Type)
                    {
                        case 5: //string
                        {
                            ContentElement aharedNode = new ContentElement(innerCellNode, this, null, new List<ContentElement>(), ElementKind.Text, ContentKind.Inline);
                            aharedNode.ParentElement2 = wraped_cell_doc;
                            wraped_cell_doc.Children4.Add(aharedNode);
                            // Formatting runs after the text child is attached, so the recursion
                            // styles it too, and before the number format is read from the inner
                            // node's style.
                            ApplyFormatting(cellDoc);

                            NumberFormat customActiveStyle = innerCellNode.ElementStyle.Get<NumberFormat>(StyleKeys.NumberFormatKey);

                            // A formula on the cell takes precedence over the stored text; in both
                            // branches FormatValue returns the display text and sets
                            // customTempType.
                            if (!object.ReferenceEquals(cell.Formula, null))
                            {
                                textData = CellFormatter.FormatValue(
                                        cell.Formula,
                                        customActiveStyle,
                                        new EvaluationContext(),
                                        out customTempType);
                            }
                            else
                            {
                                CellValue data_parsed = CellValue.Create(textData);
                                textData = CellFormatter.FormatValue(
                                        data_parsed,
                                        customActiveStyle,
                                        new EvaluationContext(),
                                        out customTempType);
                            }

                            ((TextElement)innerCellNode.Children3[0]).Text = textData;
                            break;
                        }

                        case 4: //shared string
                        {
                            // The text is parsed as an index into ShapeById, so non-numeric text
                            // makes int.Parse throw, and the key has to exist in that map.
                            int uniqueIndex = int.Parse(textData);
                            ContentElement aharedNode = nodeCloner.BuildContent(ShapeById[uniqueIndex]);
                            aharedNode.ParentElement2 = wraped_cell_doc;
                            wraped_cell_doc.Children4.Add(aharedNode);
                            ((DocumentElement2)aharedNode.source).Parent = cell.Node;

                            // The cloned element is reparented to the cell node before formatting;
                            // shared-string text does not pass through CellFormatter and leaves
                            // customTempType as Unknown.
                            ApplyFormatting(cellDoc);
                            break;
                        }

                        case 6: //bool
                        {
                            ContentElement aharedNode = new ContentElement(innerCellNode, this, null, new List<ContentElement>(), ElementKind.Text, ContentKind.Inline);
                            aharedNode.ParentElement2 = wraped_cell_doc;
                            wraped_cell_doc.Children4.Add(aharedNode);
                            ApplyFormatting(cellDoc);

                            NumberFormat customActiveStyle = innerCellNode.ElementStyle.Get<NumberFormat>(StyleKeys.NumberFormatKey);
                            // Preset to Boolean, then overwritten by the out value of FormatValue
                            // below.
                            customTempType = CellType.Boolean;

                            if (!object.ReferenceEquals(cell.Formula, null))
                            {
                                textData = CellFormatter.FormatValue(
                                        cell.Formula,
                                        customActiveStyle,
                                        new EvaluationContext(),
                                        out customTempType);
                            }
                            else
                            {
                                CellValue data_parsed = CellValue.Create(textData);
                                textData = CellFormatter.FormatValue(
                                        data_parsed,
                                        customActiveStyle,
                                        new EvaluationContext(),
                                        out customTempType);
                            }

                            // With HasRightRule the formatted text is kept; otherwise "True"
                            // becomes "TRUE" and any other result becomes "FALSE".
                            if (sheet.HasRightRule)
                            {
                                ((TextElement)innerCellNode.Children3[0]).Text = textData;
                            }
                            else
                            {
                                ((TextElement)innerCellNode.Children3[0]).Text = (textData == "True") ? "TRUE" : "FALSE";
                            }
                            break;
                        }

                        case 1: //number
                        {
                            ContentElement aharedNode = new ContentElement(innerCellNode, this, null, new List<ContentElement>(), ElementKind.Text, ContentKind.Inline);
                            aharedNode.ParentElement2 = wraped_cell_doc;
                            wraped_cell_doc.Children4.Add(aharedNode);
                            ApplyFormatting(cellDoc);

                            NumberFormat customActiveStyle = innerCellNode.ElementStyle.Get<NumberFormat>(StyleKeys.NumberFormatKey);

                            if (!object.ReferenceEquals(cell.Formula, null))
                            {
                                textData = CellFormatter.FormatValue(
                                        cell.Formula,
                                        customActiveStyle,
                                        new EvaluationContext(),
                                        out customTempType);
                            }
                            else
                            {
                                CellValue data_parsed = CellValue.Create(textData);
                                textData = CellFormatter.FormatValue(
                                        data_parsed,
                                        customActiveStyle,
                                        new EvaluationContext(),
                                        out customTempType);
                            }

                            ((TextElement)innerCellNode.Children3[0]).Text = textData;
                            break;
                        }
                    }
                }
                else //just text literal
                {
                    // A cell without a type attribute is formatted the same way as the number and
                    // string cases.
                    ContentElement aharedNode = new ContentElement(innerCellNode, this, null, new List<ContentElement>(), ElementKind.Text, ContentKind.Inline);
                    aharedNode.ParentElement2 = wraped_cell_doc;
                    wraped_cell_doc.Children4.Add(aharedNode);
                    ApplyFormatting(cellDoc);

                    NumberFormat customActiveStyle = innerCellNode.ElementStyle.Get<NumberFormat>(StyleKeys.NumberFormatKey);

                    if (!object.ReferenceEquals(cell.Formula, null))
                    {
                        textData = CellFormatter.FormatValue(
                                cell.Formula,
                                customActiveStyle,
                                new EvaluationContext(),
                                out customTempType);
                    }
                    else
                    {
                        CellValue data_parsed = CellValue.Create(textData);
                        textData = CellFormatter.FormatValue(
                                data_parsed,
                                customActiveStyle,
                                new EvaluationContext(),
                                out customTempType);
                    }

                    ((TextElement)innerCellNode.Children3[0]).Text = textData;
                }

                // The default applies only when no horizontal alignment is set yet: HasRightRule
                // forces left; otherwise strings and literals go left, numbers right, booleans and
                // errors center, and any other type stays unset.
                if (!cell.Node.ElementStyle.ContainsKey<CellAlign>(Keys.Horizontal))
                {
                    if (sheet.HasRightRule)
                    {
                        cell.Node.ElementStyle.Set(Keys.Horizontal, CellAlign.Left);
                    }
                    else
                    {
                        switch (customTempType)
                        {
                            case CellType.String:
                            case CellType.Literal:
                                cell.Node.ElementStyle.Set<CellAlign>(Keys.Horizontal, CellAlign.Left);
                                break;
                            case CellType.Number:
                                cell.Node.ElementStyle.Set<CellAlign>(Keys.Horizontal, CellAlign.Right);
                                break;
                            case CellType.Boolean:
                            case CellType.Error:
                                cell.Node.ElementStyle.Set<CellAlign>(Keys.Horizontal, CellAlign.Center);
                                break;
                        }
                    }
                }
            }
            else
            {
                // Without usable inner text the cell is still formatted, so its borders and
                // margins apply.
                ApplyFormatting(cellDoc);
            }
            return cellDoc;
        }

        //*****[]*****************************************************************
        protected override void Flags(
            IXmlNode node,
            ContentElement parent,
            bool isFirst,
            out bool isGroup,
            out ContentKind options,
            out ElementKind kind,
            out bool skipContent,
            out bool isLeaf,
            out bool isFloating)
        {
            // Classifies each source node for the base traversal. The six hashes shared with
            // IsStaticContent are skipped with NoKind; 2789 and 4254 become inline groups and 5302
            // an inline text leaf; 4877 is a block Body under one of the six and an inline group
            // elsewhere; 4510 is skipped but its font is stored on the parent; anything else is a
            // skipped leaf.
            isFloating = false;
            switch (node.Name.LocalNameHash)
            {
                case 1895:
                case 1896:
                case 2081:
                case 2082:
                case 3728:
                case 3729:
                    isGroup = false;
                    options = ContentKind.Empty;
                    kind = NoKind;
                    skipContent = true;
                    isLeaf = false;
                    break;
                case 2789:
                    isGroup = true;
                    options = ContentKind.Inline;
                    kind = ElementKind.Group;
                    skipContent = false;
                    isLeaf = false;
                    break;
                case 5302:
                    isGroup = false;
                    options = ContentKind.Inline;
                    kind = ElementKind.Text;
                    skipContent = false;
                    isLeaf = true;
                    break;
                case 4254:
                    isGroup = true;
                    options = ContentKind.Inline;
                    kind = ElementKind.Group;
                    skipContent = false;
                    isLeaf = false;
                    break;
                case 4877:
                    switch (node.Parent.Name.LocalNameHash)
                    {
                        case 1895:
                        case 1896:
                        case 2081:
                        case 2082:
                        case 3728:
                        case 3729:
                            isGroup = false;
                            options = ContentKind.Block;
                            kind = ElementKind.Body;
                            skipContent = false;
                            isLeaf = false;
                            break;
                        default:
                            isGroup = true;
                            options = ContentKind.Inline;
                            kind = ElementKind.Group;
                            skipContent = false;
                            isLeaf = false;
                            break;
                    }
                    break;
                case 4510:
                    isGroup = true;
                    options = ContentKind.Inline;
                    kind = NoKind;
                    skipContent = true;
                    isLeaf = true;
                    // Needs stylesheetReader, so LoadStyles must already have run; the font lands
                    // on the parent's style, where BuildText looks for it.
                    SheetFont font = stylesheetReader.ReadFont((DocumentElement2)node);
                    ApplyFont(((DocumentElement2)node.Parent).ElementStyle, font);
                    break;
                default:
                    isGroup = false;
                    options = ContentKind.Empty;
                    kind = NoKind;
                    skipContent = true;
                    isLeaf = true;
                    break;
            }
        }


        //*****[]*****************************************************************
        protected internal override void EnsureBuilder()
        {
            //utilized default font
            if (ContentBuilder != null) return;
            // Everything below runs on the first call only, since the guard above returns once
            // ContentBuilder exists.
            Set<FuzzyValue.Scalar> scalars = new Set<FuzzyValue.Scalar>();
            scalars.Add((FuzzyValue.Scalar)FuzzyValue.Empty);
            Set<FuzzyValue.Data> dataSet = new Set<FuzzyValue.Data>();
            dataSet.Add(FuzzyValue.EmptyData);
            Set<FontFamilyChain> families = new Set<FontFamilyChain>();
            Set<FontDescriptor> descriptors = new Set<FontDescriptor>();
            Set<TextStyle> textStyles = new Set<TextStyle>();

            // Layout and the line-height builder share the scalar set and data set, each seeded
            // with the empty value.
            Layout = new FuzzyValue.Scalar.ScalarBuilder(
                new FuzzyValue.Data.DataBuilder(dataSet, new FuzzyValue.Data(0, int.MaxValue)),
                scalars,
                (FuzzyValue.Scalar)FuzzyValue.Create(0, int.MaxValue, false));

            xmlLayoutState = new ComputedStyle.StyleBuilder(null, new Set<ComputedStyle>(), null, new Set<StyleRule>());

            FontDescriptor.FontDescriptorBuilder fontDescriptor = new FontDescriptor.FontDescriptorBuilder(descriptors, new FontFamilyChain.FontFamilyChainBuilder(families));
            FuzzyValue.Data.DataBuilder sizeData = new FuzzyValue.Data.DataBuilder(dataSet, new FuzzyValue.Data(double.NaN, int.MaxValue));
            FuzzyValue.Scalar.ScalarBuilder lineHeight = new FuzzyValue.Scalar.ScalarBuilder(sizeData, scalars, new FuzzyValue.Scalar(sizeData.Original, false));

            // The fonts section of the output configuration is handed to the builder as its font
            // settings.
            ContentBuilder = new TextStyle.TextStyleBuilder(
                textStyles,
                null,
                lineHeight,
                fontDescriptor,
                (FontsSettings)Output.Resources.Configuration[SettingsSection.FontsSettings],
                0.7443
                );

            // Defaults to Calibri at 11.04 with weight 400, normal style and a NaN line height;
            // BuildText then changes the same builder per element.
            ContentBuilder.FontDescriptor.Families.Add("Calibri");
            ContentBuilder.FontSize = 11.04;
            ContentBuilder.LineHeight = double.NaN;
            ContentBuilder.FontDescriptor.Stretch = 100;
            ContentBuilder.FontDescriptor.Style = FontStyle.Normal;
            ContentBuilder.FontDescriptor.Stretch2 = Hinting.Normal;
            ContentBuilder.FontDescriptor.Weight = 400;
            ContentBuilder.Spacing = ScriptClass.Normal;
            ContentBuilder.Decoration = CaseMode.None;
            ContentBuilder.IsPositioned = true;
            ContentBuilder.IsSpaced = false;
            ContentBuilder.Justification = BreakClass.Normal;
            ContentBuilder.UsesDefaultLineHeight = false;

            // The default style is kept in TextTarget and set as the builder's Base before Reset
            // is called.
            TextTarget = ContentBuilder.Create();
            ContentBuilder.Base = TextTarget;
            ContentBuilder.Reset();
        }


        //*****[]*****************************************************************
        protected internal override TextStyle BuildText(ContentElement element, TextStyle fallback)
        {
            // Applies the element's sheet font to the shared ContentBuilder and creates a style
            // from it. This method does not reset the builder, so a value set for one element,
            // such as weight 700, stays for later calls that do not set it again.
            IXmlNode source = element.source;
            if (source != null)
            {
                DocumentElement2 cellNode = (DocumentElement2)source;
                Style style = cellNode.ElementStyle;
                SheetFont font = null;
                if (style.ContainsKey<SheetFont>(StyleKeys.Font))
                {
                    font = style.Get<SheetFont>(StyleKeys.Font);
                }
                if (font != null)
                {
                    if (!double.IsNaN(font.Size))
                    {
                        ContentBuilder.FontSize = font.Size;
                    }
                    if (font.Bold != null && font.Bold == true)
                    {
                        ContentBuilder.FontDescriptor.Weight = 700;
                    }
                    if (font.Italic != null && font.Italic == true)
                    {
                        ContentBuilder.FontDescriptor.Style = FontStyle.Italic;
                    }
                    string fontname = string.Empty;
                    if (!string.IsNullOrEmpty(font.Name))
                    {
                        fontname = font.Name;
                    }
                    if (!string.IsNullOrEmpty(fontname))
                    {
                        ContentBuilder.FontDescriptor.Families.Reset();
                        ContentBuilder.FontDescriptor.Families.Add(new FontFamily(fontname));
                    }

                    // Color, strike and underline go into the node's style under Keys.Color,
                    // Keys.IsBlock and Keys.TextAlign rather than into the text style.
                    if (font.Color != null)
                    {
                        style.Set<ColorValue>(Keys.Color, font.Color);
                    }

                    if (font.Strike != null)
                    {
                        style.Set<bool>(Keys.IsBlock, font.Strike.Value);
                    }
                    if (font.Scheme != null)
                    {
                        style.Set<UnderlineStyle>(Keys.TextAlign, GetUnderline(font.Scheme.Type));
                    }

                }


                return ContentBuilder.Create();
            }
            // Elements with no source get the fallback, or the builder's Parent when the fallback
            // is null.
            return fallback ?? ContentBuilder.Parent;
        }

        //*****[]*****************************************************************
        protected override bool TryPlaceNode(ContentElement element, bool force)
        {
            // Never places a node itself; it returns false for every element.
            return false;
        }


        //*****[]*****************************************************************
        public override BoxProperties CreateLayout(IXmlNode node, ReportItemBox box, bool isFirst, bool isLast, bool keepTogether, bool keepWithNext, bool keepWithPrevious, CellState state)
        {
            // Only hash 677 gets the image layout; everything else, including a node without a
            // name, goes to the base class.
            if (node != null && node.Name != null)
            {
                switch (node.Name.LocalNameHash)
                {
                    case 677:
                        return CreateImageLayout(node, box, isFirst, isLast, keepTogether, keepWithNext, keepWithPrevious, state);
                }
            }
            return base.CreateLayout(node, box, isFirst, isLast, keepTogether, keepWithNext, keepWithPrevious, state);
        }
        BoxProperties CreateImageLayout(IXmlNode node, ReportItemBox box, bool isFirst, bool isLast, bool keepTogether, bool keepWithNext, bool keepWithPrevious, CellState state)
        {
            LengthValue margin = new FixedLength(0, false, false);
            SideMap<LengthValue> margins = new SideSet<LengthValue>(margin, margin);
            SideMap<Border> borders = BoxProperties.EmptyBorders;
            SideMap<Border2> widths = null;

            // The node is cast to ContentElement and measured; the result divided by 5.8 is used
            // on every side, so a measurement of 29 gives 5.
            double standard_picture_width = MeasureContentHeight((ContentElement)node);
            double documentWidth_mm = 5.8;
            var singleWidth = new Border2(
                standard_picture_width / documentWidth_mm,
                false);

            widths = new SideSet<Border2>(singleWidth, singleWidth);

            BoxProperties img = new BorderedCellLayout(box, new Thickness(), margins, borders, widths);

            return img;
        }


        //*****[]*****************************************************************
        public override Area ResolveBox(ContentElement element, Area parentArea, CellState state, ContentPosition position, ElementKind type)
        {
            // Maps each element kind to a box factory; a null element or an unlisted kind falls
            // through to the line-position check and otherwise throws InvalidOperationException.
            if (element != null)
            {
                switch (type)
                {
                    case ElementKind.Section:
                        return new ReportItemBox(
                            this,
                            ContentFactory.GroupFloat,
                            parentArea,
                            element,
                            GetOrientation(parentArea.Edges, element, state),
                            state
                            );
                    // Field boxes receive the element as an IXmlNode and the parent's edges
                    // directly, without GetOrientation.
                    case ElementKind.Field2:
                        return new ReportItemBox(
                            this,
                            ContentFactory.Field,
                            parentArea,
                            element,
                            (IXmlNode)element,
                            parentArea.Edges,
                            state
                            );
                    case ElementKind.FieldEnd:
                        return new ReportItemBox(
                            this,
                            ContentFactory.FieldEnd,
                            parentArea,
                            element,
                            (IXmlNode)element,
                            parentArea.Edges,
                            state
                            );
                    case ElementKind.Group: //custom ContainerData declaration for some groups, for example sheet group
                        // Block groups use the floating group factory and inline groups the inline
                        // one.
                        if (!element.Options.IsInline)
                        {
                            return new ReportItemBox(
                                this,
                                ContentFactory.GroupFloat,
                                parentArea,
                                element,
                                GetOrientation(parentArea.Edges, element, state),
                                state
                                );
                        }
                        return new ReportItemBox(
                            this,
                            ContentFactory.GroupInline,
                            parentArea,
                            element,
                            GetOrientation(parentArea.Edges, element, state),
                            state
                            );
                    case ElementKind.Frame:
                        return new ReportItemBox(
                            this,
                            ContentFactory.FrameFactory,
                            parentArea,
                            element,
                            GetOrientation(parentArea.Edges, element, state),
                            state
                            );
                    case ElementKind.Image:
                        return new ReportItemBox(
                            this,
                            ContentFactory.ImageNoBreak,
                            parentArea,
                            element,
                            GetOrientation(parentArea.Edges, element, state),
                            state
                            );
                    case ElementKind.Text:
                        return new ReportItemBox(
                            this,
                            ContentFactory.Text,
                            parentArea,
                            element,
                            GetOrientation(parentArea.Edges, element, state),
                            state
                            );
                    case ElementKind.Row:
                        return new ReportItemBox(
                            this,
                            ContentFactory.Skipped,
                            parentArea,
                            element,
                            GetOrientation(parentArea.Edges, element, state),
                            state
                            );
                    case ElementKind.Body:
                        // Body elements of hash 4877 use the TableCellEnd factory and all others
                        // the TableCell factory.
                        if (element.source.Name.LocalNameHash == 4877)
                        {
                            return new ReportItemBox(
                                this,
                                ContentFactory.TableCellEnd,
                                parentArea,
                                element,
                                GetOrientation(parentArea.Edges, element, state),
                                state
                                );
                        }
                        return new ReportItemBox(
                            this,
                            ContentFactory.TableCell,
                            parentArea,
                            element,
                            GetOrientation(parentArea.Edges, element, state),
                            state
                            );
                    case ElementKind.Break:
                        return new ReportItemBox(
                            this,
                            ContentFactory.Break,
                            parentArea,
                            element,
                            GetOrientation(parentArea.Edges, element, state),
                            state
                            );

                }
            }
            // Reached when no kind matched, for example a null element inside a line position.
            if (position is LineContentPosition)
            {
                return new ReportItemBox(
                    this,
                    ContentFactory.Section,
                    parentArea,
                    element,
                    GetOrientation(parentArea.Edges, element, state),
                    state
                    );
            }
            throw new System.InvalidOperationException();
        }

        //*****[]*****************************************************************
        /// <summary>
        /// Gets the writing orientation of the element: text direction for inline content and rotation for rotated cells
        /// </summary>
        /// <param name="orientation">Current orientation</param>
        /// <param name="element">Content element</param>
        /// <param name="state">Output</param>
        /// <returns></returns>
        WritingOrientation GetOrientation(WritingOrientation orientation, ContentElement element, CellState state)
        {
            // A null element keeps the incoming orientation.
            if (element == null)
            {
                return orientation;
            }

            // An inline group directly under a block becomes right-to-left when
            // ContainsRightToLeft finds matching text anywhere inside it.
            if (element.Kind == ElementKind.Group && element.Options.IsInline &&
                element.ParentElement2.Options.IsBlock)
            {
                return WritingOrientation.Create(orientation.Angle, ContainsRightToLeft(element) ? TextAlignment.RightToLeft : TextAlignment.LeftToRight);
            }

            // default(ElementKind) marks plain inline text, which is distinct from NoKind.
            if (element.Kind == default(ElementKind) && element.Options.IsInline)
            {
                if (IsRightToLeft(element))
                {
                    return WritingOrientation.Create(orientation.Angle, TextAlignment.RightToLeft);
                }
                return WritingOrientation.Create(orientation.Angle, TextAlignment.LeftToRight);
            }

            if (element.Kind == ElementKind.Row)
            {
                // The flag that Finish sets from HasLeftRule turns a Row element right-to-left;
                // false or null falls through to the checks below.
                bool? temp_bool = StyleProperties.GetFlag(element);
                if (temp_bool == true)
                {
                    return WritingOrientation.Create(orientation.Angle, TextAlignment.RightToLeft);
                }
            }

            if (element.Kind == ElementKind.Body)
            {
                // Body elements of hash 677 turn the angle by the Overflow key: angle 0 with
                // Rotate90 gives 90 and with RotateMinus90 gives -90.
                int temp_type = element.source.Name.LocalNameHash;
                if (temp_type == 677)
                {
                    var style = StyleProperties.GetStyle(element);
                    if (style != null)
                    {
                        if (style.ContainsKey<CellPadding>(Keys.Overflow))
                        {
                            switch (style.Get<CellPadding>(Keys.Overflow))
                            {
                                case CellPadding.Horizontal:
                                    return WritingOrientation.Create(orientation.Angle, orientation.Mode);
                                case CellPadding.Rotate90:
                                    return WritingOrientation.Create(orientation.Angle + 90, orientation.Mode);
                                case CellPadding.RotateMinus90:
                                    return WritingOrientation.Create(orientation.Angle - 90, orientation.Mode);
                            }
                        }
                    }
                }
            }

            return orientation;
        }

        /// <summary>
        /// Searches the children depth first, descending into groups and testing default-kind
        /// elements, and returns true at the first match.
        /// </summary>
        bool ContainsRightToLeft(ContentElement element)
        {
            foreach (var innerDoc in element.Children4)
            {
                if (innerDoc.Kind == ElementKind.Group && ContainsRightToLeft(innerDoc))
                {
                    return true;
                }
                else if (innerDoc.Kind == default(ElementKind) && IsRightToLeft(innerDoc))
                {
                    return true;
                }
            }

            return false;
        }

        bool IsRightToLeft(ContentElement element)
        {
            // Default-kind elements are read through ToString and others through GetNodeText; the
            // result is true when any character lies between U+0600 and U+06FF.
            string characterandword =
                element.Kind == default(ElementKind) ? element.ToString() : GetNodeText(element);
            foreach (var letter in characterandword)
            {
                if (0x600 <= letter && letter <= 0x6FF)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers that change it change the sheets
        /// Finish walks.
        /// </summary>
        public List<TableLayout> Sheets
        {
            get { return sheets; }
        }
        #endregion	//	Support code
    }
}
