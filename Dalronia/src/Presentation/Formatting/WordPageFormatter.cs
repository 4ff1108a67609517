/*
 * Builds a content-element tree from shape text bodies and table nodes, styles it, and hands it to
 * the inherited layout and pagination hooks. InitializeDocument must run first: it creates the
 * root element and registers a section under the "body" tag, and Initialize, AppendNode and
 * AddPageMarker append to that root. Initialize and AppendNode build nodes, record xmlDocument and
 * pageElement, then ApplyStyles resolves each element's style using shape templates and level
 * styles; Initialize also inserts placeholder runs and bullets. During layout, Flags classifies
 * nodes, ResolveBox and CreateLayout choose box factories and margins, and BuildText turns
 * resolved styles into text styles. After pagination, CollectPageNodes records named cell areas
 * per page so PlaceFloatingObject can move them into a given window.
 */
using System;
using System.Collections.Generic;
using Dalronia.Layout.Formatting;
using Dalronia.Formatting;
using Dalronia.IO;
using Dalronia.Publisher.Output;
using Dalronia.Collections;
using Dalronia.Xml;
using Dalronia.Documents.Theme;
using Dalronia.Formatting.Layout;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css;
using Dalronia.Formatting.Contents;
using Dalronia.Text;
using Dalronia.Fonts;
using Dalronia.Drawing.Colors;
using Dalronia.Formatting.Contents.Positions;
using Dalronia.Publisher;
using static Dalronia.Publisher.Number;
using Dalronia.Publishing;
using Dalronia.Packaging;
using Dalronia.Layout;
using Dalronia.Formatting.Styles;
using ElementKind = Dalronia.Formatting.Layout.ElementKind;
using StyleReader = Dalronia.Formatting.Styles.StyleReader;

namespace Dalronia.Presentation.Formatting
{
    /// <summary>
    /// Overrides the inherited classification, box, layout, text and pagination hooks of
    /// WordContentFormatter. Most of its working state is filled in by InitializeDocument,
    /// Initialize and AppendNode rather than by the constructors. The StyleReader is created only
    /// by the constructor that takes a PresentationReader, and Flags, OnBuildTable and
    /// ApplyNodeStyle use it.
    /// </summary>
    class WordPageFormatter : WordContentFormatter
    {
        /// <summary>
        /// Root of the content tree. InitializeDocument creates it and registers it under the
        /// "body" tag, and Initialize, AppendNode and RebuildPages append to its children.
        /// </summary>
        ContentElement rootElement;
        /// <summary>
        /// Parse context of the most recently built shape. RebuildPages passes it to AddPageMarker
        /// for the page-number node.
        /// </summary>
        public ParseContext xmlDocument;
        /// <summary>
        /// Page whose header and body level styles GetLevelStyles returns. Initialize and
        /// AppendNode set it before they call ApplyStyles.
        /// </summary>
        private PageElement pageElement;
        private Dictionary<int, Style> stylesById;
        StyleReader styleReader;
        PresentationReader presentationReader;
        /// <summary>
        /// Shared by InitializeDocument and CollectPageNodes, so both look up the "body" tag from
        /// the same table.
        /// </summary>
        readonly TagTable tagTable = new TagTable(1, true) { AllowNewTags = true };

        /// <summary>
        /// pages[номер страницы][имя контейнера] = контейнер.
        /// </summary>
        Dictionary<int, Dictionary<string, Area>> pageContainers = new Dictionary<int, Dictionary<string, Area>>();
        /// <summary>
        /// Reads the Word input and metadata settings from the output's configuration. The casts
        /// throw if those configuration entries hold other types.
        /// </summary>
        public WordPageFormatter(InputSource source, IOutputContext output, BoundingRect bounds, InputFormatRegistry formats)
            : base(source, output, bounds, formats)
        {
            inputSettings = (Publisher.Configuration.WordInputSettings)output.Resources.Configuration[Dalronia.Configuration.SettingsSection.WordInputSettings];
            metadataSettings = (Publisher.Configuration.WordMetadataSettings)output.Resources.Configuration[Dalronia.Configuration.SettingsSection.WordMetadataSettings];
        }
        /// <summary>
        /// Passes the package part to the base class. It does not create the StyleReader and does
        /// not set a PresentationReader.
        /// </summary>
        public WordPageFormatter(InputSource source, InputFormatRegistry formats, IOutputContext output, PackagePart package, BoundingRect bounds)
            : base(source, formats, output, package, bounds)
        {
        }
        /// <summary>
        /// This is the only constructor that sets presentationReader and creates the StyleReader.
        /// StyleSheet, Flags, table building, GetLevelStyles and ApplyColorNames all depend on
        /// those two objects.
        /// </summary>
        public WordPageFormatter(InputSource source, InputFormatRegistry formats, IOutputContext output, BoundingRect bounds, CoreSchemaLoader settings, PresentationReader presentationReader)
            : base(source, formats, output, bounds, settings)
        {
            this.presentationReader = presentationReader;
            InitializeStyles();
        }

        /// <summary>
        /// Creates the StyleReader bound to this formatter, then calls the inherited EnsureBuilder.
        /// </summary>
        void InitializeStyles()
        {
            styleReader = new StyleReader(this);
            EnsureBuilder();
        }
        /// <summary>
        /// The colour scheme comes from the current presentation reader, so presentationReader must
        /// be set before this property is read.
        /// </summary>
        public override ThemeColorScheme StyleSheet
        {
            get { return presentationReader.ColorScheme; }
        }
        /// <summary>
        /// No element is treated as static content by this formatter.
        /// </summary>
        protected override bool IsStaticContent(ContentElement element)
        {
            return false;
        }

        /// <summary>
        /// Replaces the text cursor with a fresh ThemeSettings instance.
        /// </summary>
        public override void Finish()
        {
            textCursor = new ThemeSettings();
        }
        /// <summary>
        /// Returns false for every element, so no node is placed through this hook.
        /// </summary>
        protected override bool TryPlaceNode(ContentElement element, bool force)
        {
            return false;
        }
        /// <summary>
        /// Makes two passes over the table node's children. The first pass counts children with
        /// code 5633 and collects one width per grandchild of each code 5412 child. The second pass
        /// builds a row for each 5633 child, in order. Counting first matters because
        /// GetCellMarkers needs the final row count to mark the last row, and the width count to
        /// mark the last column.
        /// </summary>
        protected override void OnBuildTable(ContentElement element, TableCollection table)
        {
            // If a child with this id exists, its table flags are applied to the table's own style
            // before any row is built.
            DocumentElement2 a = ((DocumentElement2)element.source).FindChild(620762412);
            if (a != null)
            {
                styleReader.ApplyTableFlags(a, ((DocumentElement2)element.source).ElementStyle);
            }
            System.Collections.Generic.List<double> columnWidths = new System.Collections.Generic.List<double>();
            int rowCount = 0;
            foreach (IXmlNode c in element.source.Children3)
            {
                if (c.Name.LocalName.Code == 5633)
                {
                    rowCount++;
                }
                if (c.Name.LocalName.Code == 5412)
                {
                    foreach (IXmlNode d in c.Children3)
                    {
                        // Reads attribute 5970 of each entry and divides it by 12700; for example
                        // 1270000 becomes 100. The list index matches the column index that
                        // BuildTableCell uses.
                        columnWidths.Add(((NumberAttribute)d.Attributes[5970]).Number / 12700.0);
                    }
                }
            }
            // Switches the collection to its body section before any row or cell is added.
            table.SwitchSection(ContentKind2.Body);
            foreach (IXmlNode e in element.source.Children3)
            {
                if (e.Name.LocalName.Code == 5633)
                {
                    BuildTableRow(e, element, table, columnWidths, rowCount);
                }
            }
            // Called once, after every row has been added.
            table.Flush();
        }

        /// <summary>
        /// Applies line width to the row node and registers the row with the table. It then builds
        /// each child with code 5436 as a cell and ignores other children.
        /// </summary>
        void BuildTableRow(IXmlNode row, ContentElement element, TableCollection table, List<double> columnWidths, int rowCount)
        {
            styleReader.ApplyLineWidth((DocumentElement2)row);

            // The row is added before its cells are built; BuildTableCell reads table.CurrentRow
            // and table.CurrentColumn when it computes markers and widths.
            table.AddElement(row);

            foreach (IXmlNode cell in row.Children3)
            {
                if (cell.Name.LocalName.Code == 5436)
                {
                    BuildTableCell(element, cell, table, columnWidths, rowCount);
                }
            }
        }

        /// <summary>
        /// Returns at once for cells carrying attribute 2533 or 5950, so those cells get no element
        /// and are not added to the table. For any other cell, it builds the cell's child nodes,
        /// resolves its style and stores position markers and a summed width. It then adds the cell
        /// to the table with its spans.
        /// </summary>
        void BuildTableCell(ContentElement element, IXmlNode cell, TableCollection table, List<double> columnWidths, int rowCount)
        {
            if (cell.Attributes[2533] != null)
            {
                return;
            }
            if (cell.Attributes[5950] != null)
            {
                return;
            }
            var cellElement = new ContentElement(cell, this, element, new List<ContentElement>(), ElementKind.Body, ContentKind.Block);
            // Child nodes are built into the new element's own list before the cell style is
            // resolved and extended.
            BuildNodes(cell, cellElement, (List<ContentElement>)cellElement.Children4, false);
            ((DocumentElement2)cell).ElementStyle.Resolve();
            ((DocumentElement2)cell).ElementStyle.Set<int>(Keys.IncludeMask, GetCellMarkers(table.CurrentRow, table.CurrentColumn, rowCount, columnWidths.Count));
            // Spans default to 1 when attributes 2383 and 4508 are absent. A present value is
            // truncated to an int by the cast.
            int columnSpan = 1;
            int rowSpan = 1;
            if (cell.Attributes[2383] != null)
            {
                columnSpan = (int)((NumberAttribute)cell.Attributes[2383]).Number;
            }
            if (cell.Attributes[4508] != null)
            {
                rowSpan = (int)((NumberAttribute)cell.Attributes[4508]).Number;
            }
            // The total is stored as a percent-kind attribute under Keys.NameAttribute.
            // CreateBoundsRange later reads it back into the cell's left middle value.
            double winWidth = 0;
            // Sums the widths of the columns the cell covers and stops at the last known column.
            // Example: widths [100, 50, 75], current column 1 and span 3; only columns 1 and 2
            // exist, so winWidth is 125.
            for (int i = 0; i < columnSpan && table.CurrentColumn + i < columnWidths.Count; i++)
            {
                winWidth += columnWidths[table.CurrentColumn + i];
            }
            ((DocumentElement2)cell).ElementStyle.Set<LengthAttribute>(Keys.NameAttribute, new NumberAttribute(winWidth, AttributeKind.Percent));

            // Adds the cell with its spans after its style has been fully set.
            table.AddCell(cellElement, rowSpan, columnSpan);

        }
        /// <summary>
        /// Builds a bit mask from the cell position: 2048 for the first row, 1024 for the last row,
        /// 512 for the first column and 256 for the last column. It then adds 128 or 64 for an even
        /// or odd column, and 32 or 16 for an even or odd row. Example: row 0, column 2 of a 3-by-3
        /// table gives 2048 + 256 + 128 + 32 = 2464. In a one-row table every cell gets both 2048
        /// and 1024.
        /// </summary>
        int GetCellMarkers(int row, int column, int rowCount, int columnCount)
        {
            int ret = 0;

            if (row == 0)
            {
                ret |= 2048;
            }
            if (row == rowCount - 1)
            {
                ret |= 1024;
            }

            if (column == 0)
            {
                ret |= 512;
            }
            if (column == columnCount - 1)
            {
                ret |= 256;
            }

            if (column % 2 == 0)
            {
                ret |= 128;
            }
            else
            {
                ret |= 64;
            }
            if (row % 2 == 0)
            {
                ret |= 32;
            }
            else
            {
                ret |= 16;
            }

            return ret;
        }
        /// <summary>
        /// Maps the element kind to a ReportItemBox content factory. Every box uses the parent's
        /// edges as its orientation, because GetOrientation returns its input unchanged. A null
        /// element or an unlisted kind falls through: it yields a section box only for a
        /// LineContentPosition, and otherwise NotSupportedException is thrown.
        /// </summary>
        public override Area ResolveBox(ContentElement element, Area parent, CellState state, ContentPosition position, ElementKind type)
        {
            if (element != null)
            {
                switch (type)
                {
                    case ElementKind.Section:
                        return new ReportItemBox(this, ContentFactory.GroupFloat, parent, element, GetOrientation(parent.Edges, element, state), state);
                    case ElementKind.Field2:
                        // Field and field-end boxes pass the element itself as the node, and pass
                        // the parent edges directly.
                        return new ReportItemBox(this, ContentFactory.Field, parent, element, (IXmlNode)element, parent.Edges, state);
                    case ElementKind.FieldEnd:
                        return new ReportItemBox(this, ContentFactory.FieldEnd, parent, element, (IXmlNode)element, parent.Edges, state);
                    case ElementKind.Group:
                        // Groups split on the inline option. Inline groups get the inline factory;
                        // the rest get the float factory, which section elements also use.
                        if (element.Options.IsInline)
                        {
                            return new ReportItemBox(this, ContentFactory.GroupInline, parent, element, GetOrientation(parent.Edges, element, state), state);
                        }
                        else
                        {
                            return new ReportItemBox(this, ContentFactory.GroupFloat, parent, element, GetOrientation(parent.Edges, element, state), state);
                        }
                    case ElementKind.Frame:
                        return new ReportItemBox(this, ContentFactory.FrameFactory, parent, element, GetOrientation(parent.Edges, element, state), state);
                    case ElementKind.Image:
                        return new ReportItemBox(this, ContentFactory.Image, parent, element, GetOrientation(parent.Edges, element, state), state);
                    case ElementKind.Text:
                        ReportItemBox flowContent = new ReportItemBox(this, ContentFactory.Text, parent, element, GetOrientation(parent.Edges, element, state), state);
                        return flowContent;
                    case ElementKind.Row:
                        // Row-kind elements, which AppendNode creates for tables, get the Skipped
                        // factory.
                        return new ReportItemBox(this, ContentFactory.Skipped, parent, element, GetOrientation(parent.Edges, element, state), state);
                    // Body-kind elements, which BuildTableCell creates for table cells, get the
                    // table cell factory.
                    case ElementKind.Body:
                        ReportItemBox cellBox = new ReportItemBox(this, ContentFactory.TableCell, parent, element, GetOrientation(parent.Edges, element, state), state);
                        return cellBox;
                    case ElementKind.Break:
                        return new ReportItemBox(this, ContentFactory.Break, parent, element, GetOrientation(parent.Edges, element, state), state);
                }
            }

            if (position is LineContentPosition)
                return new ReportItemBox(this, ContentFactory.Section, parent, element, GetOrientation(parent.Edges, element, state), state);

            throw new NotSupportedException();
        }

        /// <summary>
        /// Dispatches on the node's local name hash: 3874 to the frame layout, 5680 to the cell
        /// layout and 5407 to an empty layout. Other nodes, and nodes without a name, use the
        /// inherited layout. For the three listed cases the node is cast to ContentElement.
        /// </summary>
        public override BoxProperties CreateLayout(IXmlNode node, ReportItemBox box, bool first, bool last, bool breakBefore, bool breakAfter, bool repeated, CellState state)
        {
            if (node != null && node.Name != null)
            {
                switch (node.Name.LocalNameHash)
                {
                    case 3874:
                        return CreateFrameLayout((ContentElement)node, box, first, last, breakBefore, breakAfter, repeated, state);
                    case 5680:
                        return CreateCellLayout((ContentElement)node, box, first, last, breakBefore, breakAfter, repeated, state);
                    case 5407:
                        return CreateEmptyLayout((ContentElement)node, box, first, last, breakBefore, breakAfter, repeated, state);
                }
            }

            return base.CreateLayout(node, box, first, last, breakBefore, breakAfter, repeated, state);
        }

        /// <summary>
        /// Uses zero border thickness, a fixed zero left margin and a stackable zero top margin. It
        /// ignores all the first, last, break and repeat flags.
        /// </summary>
        private BoxProperties CreateEmptyLayout(ContentElement element, ReportItemBox box, bool first, bool last, bool breakBefore, bool breakAfter, bool repeated, CellState state)
        {
            LengthValue left = new FixedLength(0, false, false);
            LengthValue top = new StackableLength(FuzzyValue.Create(0, 1, false));
            var margins = new SideSet<LengthValue>(left, top);

            return new BoxProperties(box, new Thickness(), margins);
        }
        /// <summary>
        /// Uses the same zero margins as the empty layout, no outer corner borders, and per-side
        /// borders from GetCellBorders.
        /// </summary>
        private BoxProperties CreateCellLayout(ContentElement element, ReportItemBox box, bool first, bool last, bool breakBefore, bool breakAfter, bool repeated, CellState state)
        {
            LengthValue left = new FixedLength(0, false, false);
            LengthValue top = new StackableLength(FuzzyValue.Create(0, 1, false));
            var margins = new SideSet<LengthValue>(left, top);

            BorderedCellLayout layout = new BorderedCellLayout((Area)box, new Thickness(), margins, BoxProperties.EmptyBorders, GetCellBorders(element, box));

            return layout;
        }
        /// <summary>
        /// Returns no borders when the source carries attribute 6032. Otherwise it reads four
        /// widths from the style, turns missing values (NaN) into 0 and pairs the widths with sides
        /// relative to the parent's edges. Example: left 1.5 with the other three unset gives 1.5
        /// on one side and 0 on the rest.
        /// </summary>
        private SideMap<Border2> GetCellBorders(ContentElement element, ReportItemBox box)
        {
            if (((DocumentElement2)element.source).Attributes[6032] != null)
            {
                return BoxProperties.EmptyCorners;
            }

            var s = (DocumentElement2)element.source;

            var l = s.ElementStyle.Get<double>(Keys.LeftMargin);
            var t = s.ElementStyle.Get<double>(Keys.BottomMargin);
            var r = s.ElementStyle.Get<double>(Keys.RightMargin);
            var b = s.ElementStyle.Get<double>(Keys.TopMargin);


            l = double.IsNaN(l) ? 0 : l;
            r = double.IsNaN(r) ? 0 : r;
            t = double.IsNaN(t) ? 0 : t;
            b = double.IsNaN(b) ? 0 : b;

            return SideSet<Border2>.FromPairs(box.Parent.Edges,
                new Border2(l, true),
                new Border2(r, false),
                new Border2(b, true),
                new Border2(t, false));
        }
        /// <summary>
        /// Uses zero thickness with the margins from GetFrameMargins.
        /// </summary>
        private BoxProperties CreateFrameLayout(ContentElement element, ReportItemBox box, bool first, bool last, bool breakBefore, bool breakAfter, bool repeated, CellState state)
        {
            var margins = GetFrameMargins(element, box, first, last, breakBefore, breakAfter, repeated, state);

            return new BoxProperties(box, new Thickness(), margins);
        }

        /// <summary>
        /// Left and right come from the OffsetX and OffsetY style values as fixed lengths. Top and
        /// bottom default to stackable zero. An explicit Height or Width value overrides them;
        /// failing that, ContentLeft or ContentTop is used as a factor of the measured content
        /// height. Example: ContentLeft 0.2 with a content height of 50 gives a top margin of 10.
        /// </summary>
        private SideMap<LengthValue> GetFrameMargins(ContentElement element, ReportItemBox box, bool first, bool last, bool breakBefore, bool breakAfter, bool repeated, CellState state)
        {
            var margins = new SideSet<LengthValue>();

            var style = ((DocumentElement2)element.source).ElementStyle;

            margins[Side.Left] = new FixedLength(style.Get<double>(Keys.OffsetX), true, false);
            margins[Side.Right] = new FixedLength(style.Get<double>(Keys.OffsetY), true, false);

            margins[Side.Top] = new StackableLength(FuzzyValue.Create(0, 1, false));
            margins[Side.Bottom] = new StackableLength(FuzzyValue.Create(0, 1, false));

            if (style.ContainsKey<double>(Keys.Height))
            {
                margins[Side.Top] = new StackableLength(FuzzyValue.Create(style.Get<double>(Keys.Height), 1, false));
            }
            else if (style.ContainsKey<double>(Keys.ContentLeft))
            {
                // MeasureContentHeight runs only when no explicit value exists. It can run twice
                // when both top and bottom use factors.
                margins[Side.Top] = new StackableLength(FuzzyValue.Create(style.Get<double>(Keys.ContentLeft) * MeasureContentHeight(element), 1, false));
            }

            if (style.ContainsKey<double>(Keys.Width))
            {
                margins[Side.Bottom] = new StackableLength(FuzzyValue.Create(style.Get<double>(Keys.Width), 1, false));
            }
            else if (style.ContainsKey<double>(Keys.ContentTop))
            {
                margins[Side.Bottom] = new StackableLength(FuzzyValue.Create(style.Get<double>(Keys.ContentTop) * MeasureContentHeight(element), 1, false));
            }

            return margins;
        }
        /// <summary>
        /// Returns the given orientation unchanged; element and state are not read.
        /// </summary>
        private WritingOrientation GetOrientation(WritingOrientation orientation, ContentElement element, CellState state)
        {
            return orientation;
        }

        /// <summary>
        /// Exposes the StyleReader, which stays null unless the constructor that takes a
        /// PresentationReader ran.
        /// </summary>
        public StyleReader Formatter
        {
            get { return styleReader; }
        }

        /// <summary>
        /// The setter lets callers swap the reader later. StyleSheet, GetLevelStyles and
        /// ApplyColorNames read whichever reader is current when they run.
        /// </summary>
        public PresentationReader Styles
        {
            get { return presentationReader; }
            set { presentationReader = value; }
        }

        /// <summary>
        /// Classifies a node by its local name hash. A 5680 node is a block with no own box: it
        /// gets Group kind inside a Body-kind parent and Body kind otherwise. A 4254 node is an
        /// inline group, 3874 a block frame, and 627 and 5302 are inline text. Nodes 4095, 5441 and
        /// 4510 are style nodes: they produce no content and instead write text, border or run
        /// properties into the parent's style as they are classified. Every other named node gets
        /// an ignored box of Unknown kind.
        /// </summary>
        protected override void Flags(
            IXmlNode node, ContentElement parent, bool nested, out bool hasBox, out ContentKind contentKind, out ElementKind kind, 
            out bool ignoreBox, out bool isStyleNode, out bool isFloating)
        {
            if (node != null)
            {
                // isFloating is false for every non-null node.
                isFloating = false;
                switch (node.Name.LocalNameHash)
                {
                    case 5680:
                        hasBox = false;
                        contentKind = ContentKind.Block;
                        // The parent is dereferenced here, so a 5680 node needs a non-null parent.
                        if (parent.Kind == ElementKind.Body)
                        {
                            kind = ElementKind.Group;
                        }
                        else
                        {
                            kind = ElementKind.Body;
                        }
                        ignoreBox = false;
                        isStyleNode = false;
                        return;
                    case 4254:
                        hasBox = true;
                        contentKind = ContentKind.Inline;
                        kind = ElementKind.Group;
                        ignoreBox = false;
                        isStyleNode = false;
                        return;
                    case 3874:
                        hasBox = true;
                        contentKind = ContentKind.Block;
                        kind = ElementKind.Frame;
                        ignoreBox = false;
                        isStyleNode = false;
                        return;
                    case 627:
                        hasBox = true;
                        contentKind = ContentKind.Inline;
                        kind = ElementKind.Text;
                        ignoreBox = false;
                        isStyleNode = false;
                        return;
                    case 5302:
                        hasBox = true;
                        contentKind = ContentKind.Inline;
                        kind = ElementKind.Text;
                        ignoreBox = false;
                        isStyleNode = false;
                        return;
                    case 4095:
                        hasBox = false;
                        contentKind = ContentKind.Empty;
                        kind = ElementKind.Unknown;
                        ignoreBox = true;
                        isStyleNode = true;

                        // Side effect of classification: the parent node's style receives these
                        // properties each time this node is classified.
                        styleReader.ParseTextProperties((DocumentElement2)node, ((DocumentElement2)node.Parent).ElementStyle);
                        return;
                    case 5441:
                        hasBox = false;
                        contentKind = ContentKind.Empty;
                        kind = ElementKind.Unknown;
                        ignoreBox = true;
                        isStyleNode = true;

                        styleReader.ParseBorders((DocumentElement2)node, ((DocumentElement2)node.Parent).ElementStyle);
                        return;
                    case 4510:
                        hasBox = false;
                        contentKind = ContentKind.Empty;
                        kind = ElementKind.Unknown;
                        ignoreBox = true;
                        isStyleNode = true;

                        styleReader.ApplyRunProperties((DocumentElement2)node, ((DocumentElement2)node.Parent).ElementStyle);
                        return;
                    default:
                        hasBox = true;
                        contentKind = ContentKind.Empty;
                        kind = ElementKind.Unknown;
                        ignoreBox = true;
                        isStyleNode = false;
                        return;
                }
            }
            // Reached only for a null node, because every case above returns.
            base.Flags(node, parent, nested, out hasBox, out contentKind, out kind, out ignoreBox, out isStyleNode, out isFloating);
        }

        /// <summary>
        /// Walks up from the node itself and compares full name hash keys. It returns the first
        /// match, or null once it passes the root.
        /// </summary>
        private IXmlNode FindAncestor(IXmlNode node, int code)
        {
            while (node != null && node.Name.HashKey != code)
                node = node.Parent;
            return node;
        }

        /// <summary>
        /// Only nodes with hash 5302 or 627 get a style built from their own resolved style. Other
        /// nodes get baseStyle, or the builder's base style when baseStyle is null. For text nodes
        /// the properties are written into the inherited ContentBuilder before Create is called:
        /// size, positioning, case, hinting, weight, italic and family.
        /// </summary>
        protected internal override TextStyle BuildText(ContentElement element, TextStyle baseStyle)
        {
            if (element.source != null)
            {
                if (element.source.Name.LocalNameHash == 5302 || element.source.Name.LocalNameHash == 627)
                {
                    DocumentElement2 s = (DocumentElement2)element.source;

                    var style = s.ElementStyle;
                    if (style.ContainsKey<double>(Keys.LineWidth))
                    {
                        // Font size is LineWidth times FontSizeScale; for example 18 and 1.5 give
                        // 27. Without LineWidth the builder's current size is kept.
                        ContentBuilder.FontSize = style.Get<double>(Keys.LineWidth) * style.Get<double>(LegacyKeys.FontSizeScale);
                    }

                    // Looks for an enclosing node with this hash key and then for its child with
                    // this id. When that child's attribute 6029 reads "none", the text is built as
                    // not positioned.
                    DocumentElement2 shape = FindAncestor(s, 536876592) as DocumentElement2;
                    DocumentElement2 properties = null;
                    if (shape != null)
                    {
                        properties = shape.FindChild(620757506);
                    }
                    IAttributeValue visibility = null;
                    if (properties != null)
                    {
                        visibility = properties.Attributes[6029];
                    }
                    if (visibility != null && visibility.ToString() == "none")
                    {
                        ContentBuilder.IsPositioned = false;
                    }

                    if (style.Get<bool>(Keys.IsFloating))
                    {
                        ContentBuilder.Decoration = CaseMode.Uppercase;
                    }
                    if (style.Get<bool>(Keys.IsRepeated))
                    {
                        ContentBuilder.FontDescriptor.Stretch2 = Hinting.Enabled;
                    }
                    if (style.Get<bool>(Keys.Bold))
                    {
                        ContentBuilder.FontDescriptor.Weight = 700;
                    }
                    if (style.Get<bool>(Keys.Italic))
                    {
                        ContentBuilder.FontDescriptor.Style = FontStyle.Italic;
                    }
                    // A missing or empty font name leaves the builder's family list as it was. A
                    // non-empty name replaces the whole list with that single family.
                    string fontName = string.Empty;

                    if (s.ElementStyle.ContainsKey<string>(Keys.FontName))
                    {
                        fontName = s.ElementStyle.Get<string>(Keys.FontName);
                    }

                    if (!string.IsNullOrEmpty(fontName))
                    {
                        ContentBuilder.FontDescriptor.Families.Reset();
                        ContentBuilder.FontDescriptor.Families.Add(new FontFamily(fontName));
                    }

                    return ContentBuilder.Create();
                }
            }
            return baseStyle ?? ContentBuilder.Base;
        }

        /// <summary>
        /// An element without a source yields empty text. Hash 627 becomes a newline, 5302 yields
        /// the node's own string form, and anything else yields the inherited text.
        /// </summary>
        protected internal override string GetNodeText(ContentElement source)
        {
            if (source.source == null)
                return "";
            switch (source.source.Name.LocalNameHash)
            {
                case 627:
                    return "\n";
                case 5302:
                    return source.source.ToString();
                default:
                    return base.GetNodeText(source);
            }
        }

        /// <summary>
        /// Recurses into children first, so descendant styles are resolved before this element's
        /// own. For an element with a source, it copies the style onto the element, appends the
        /// level styles matching its Columns value and resolves the style. Border and margin ranges
        /// are set on every element, with or without a source.
        /// </summary>
        void ApplyStyles(ContentElement element, ShapeBase shape)
        {
            if (element.Children4 != null)
            {
                foreach (ContentElement child in element.Children4)
                {
                    if (child != null)
                    {
                        ApplyStyles(child, shape);
                    }
                }
            }
            if (element.source != null)
            {
                DocumentElement2 s = (DocumentElement2)element.source;

                var style = s.ElementStyle;
                StyleProperties.SetStyle(element, style);
                // Walks the template chain starting with the shape itself. Each shape in the chain
                // that has a level style for this Columns value adds it as a child style.
                for (ShapeBase current = shape; current != null; current = current.Template)
                {
                    if (current.LevelStyles.ContainsKey(style.Get<int>(Keys.Columns)))
                    {
                        style.Children.Add(current.LevelStyles[style.Get<int>(Keys.Columns)]);
                    }
                }
                // The style from the page or the reader's defaults is appended after the template
                // styles.
                var levelStyles = GetLevelStyles(s, shape);
                if (levelStyles != null && levelStyles.ContainsKey(style.Get<int>(Keys.Columns)))
                {
                    style.Children.Add(levelStyles[style.Get<int>(Keys.Columns)]);
                }
                style.Resolve();
            }
            StyleProperties.SetBorder(element, GetShadowBorder(element));
            StyleProperties.SetMargins(element, CreateBoundsRange(element));
        }
        /// <summary>
        /// Only elements whose parent has Row kind and whose style has a ShadowColor get a computed
        /// style. It is built through the inherited xmlLayoutState with that colour and 1;
        /// otherwise the method returns null.
        /// </summary>
        ComputedStyle GetShadowBorder(ContentElement element)
        {
            if (element.ParentElement2.Kind == ElementKind.Row)
            {
                ColorValue fontColor = ((DocumentElement2)element.source).ElementStyle.Get<ColorValue>(Keys.ShadowColor);
                if (fontColor != null)
                {
                    xmlLayoutState.SetColor(fontColor, 1);
                    return xmlLayoutState.Create();
                }
            }
            return null;
        }
        /// <summary>
        /// Starts with NaN on both sides. For a node with id 5436, it puts the stored cell width
        /// into the left middle value. It then walks up to the nearest node with code 5633 and puts
        /// that node's ExplicitWidth into the top middle value. All other nodes keep NaN.
        /// </summary>
        SideMap<FuzzyNumber> CreateBoundsRange(ContentElement element)
        {
            SideSet<FuzzyNumber> ret = new SideSet<FuzzyNumber>(new FuzzyNumber(double.NaN), new FuzzyNumber(double.NaN));

            DocumentElement2 node = (DocumentElement2)element.source;
            if (node != null && node.NameId == 5436)
            {
                if (node.ElementStyle.ContainsKey<LengthAttribute>(Keys.NameAttribute))
                {
                    ret[Side.Left].Middle = ((NumberAttribute)node.ElementStyle.Get<LengthAttribute>(Keys.NameAttribute)).Number;
                }
                while (node != null && node.Name.LocalName.Code != 5633)
                {
                    node = (DocumentElement2)node.Parent;
                }
                if (node != null && node.ElementStyle.ContainsKey<double>(Keys.ExplicitWidth))
                {
                    ret[Side.Top].Middle = node.ElementStyle.Get<double>(Keys.ExplicitWidth);
                }
            }
            return ret;
        }




        /// <summary>
        /// Returns null unless the node has an ancestor with this hash key. The placeholder type
        /// comes from the shape, or from the first template in its chain that has one, and is -1
        /// when none does. Types 13 and 16 select the page's header styles, 3 and 15 select its
        /// body styles, and anything else, including -1, selects the reader's default styles.
        /// </summary>
        Dictionary<int, Style> GetLevelStyles(DocumentElement2 node, ShapeBase shape)
        {
            DocumentElement2 shapeNode = FindAncestorElement(node, 536875900);
            if (shapeNode == null)
            {
                return null;
            }
            int placeholderType = GetPlaceholderType(shape.Element);
            ShapeBase current = shape;
            // Example: the shape has no placeholder type and its template has type 15. The loop
            // runs once and the page's body styles are returned.
            while (placeholderType == -1)
            {
                current = current.Template;
                if (current == null)
                {
                    break;
                }
                placeholderType = GetPlaceholderType(current.Element);
            }
            switch (placeholderType)
            {
                case 13:
                case 16:
                    return pageElement.HeaderStyles;
                case 3:
                case 15:
                    return pageElement.BodyStyles;
                default:
                    return presentationReader.DefaultStyles;
            }
        }
        /// <summary>
        /// Follows the three-step id path from the element. It returns the Type of attribute 5695
        /// when both the node and the attribute are found, and -1 otherwise.
        /// </summary>
        int GetPlaceholderType(DocumentElement2 element)
        {
            DocumentElement2 placeholder = (DocumentElement2)element.SelectSingleNode(new int[] { 536874616, 536874615, 536874926 });
            if (placeholder != null && placeholder.Attributes[5695] != null)
            {
                return placeholder.Attributes[5695].Type;
            }
            return -1;
        }
        /// <summary>
        /// Typed form of FindAncestor: it starts at the node itself and returns the first node
        /// whose hash key matches, or null.
        /// </summary>
        DocumentElement2 FindAncestorElement(DocumentElement2 node, int code)
        {
            DocumentElement2 ret = node;
            while (ret != null && ret.Name.HashKey != code)
            {
                ret = (DocumentElement2)ret.Parent;
            }
            return ret;
        }
        /// <summary>
        /// Order matters here. Nodes are built into the root first, and the last root child is
        /// taken as this shape's element. Placeholder runs are inserted before styling; AddEmptyRun
        /// also sets WrappedFlag, so AddBullets skips those frames. Bullets are added after
        /// styling, and AddBullet styles each new bullet itself. The element's name and size ranges
        /// are stored last.
        /// </summary>
        internal void Initialize(ConnectorShape shape, PageElement page)
        {
            BuildNodes(shape.TextBody, rootElement, (List<ContentElement>)rootElement.Children4, false);
            xmlDocument = shape.TextBody.Info;
            pageElement = page;
            // Requires BuildNodes to have added at least one child; the last child is the one
            // built for this shape.
            ContentElement element = ((List<ContentElement>)rootElement.Children4)[rootElement.Children4.Count - 1];
            AddPlaceholderText(element);
            ApplyStyles(element, shape);
            AddBullets(element, shape);
            StyleProperties.SetName(element, shape.GetName());
            StyleProperties.SetMargins(element, CreateSizeRange(shape.Bounds));
        }

        /// <summary>
        /// Wraps the shape's table node in a Row-kind element that uses a TableCollection as its
        /// child list. The element is appended to the root, filled through OnBuildTable, then
        /// styled and named. Unlike Initialize, this method adds no placeholder runs or bullets.
        /// </summary>
        internal void AppendNode(ShapeBase shape, PageElement page)
        {
            ContentElement table = new ContentElement((IXmlNode)shape.TableNode, this, rootElement, new TableCollection(), ElementKind.Row, ContentKind.Block);
            rootElement.Children4.Add(table);
            OnBuildTable(table, (TableCollection)table.Children4);
            xmlDocument = shape.TableNode.Info;
            pageElement = page;
            ApplyStyles(table, shape);
            StyleProperties.SetName(table, shape.GetName());
        }

        /// <summary>
        /// Each direct Frame child with no inline children gets one empty run. The run also marks
        /// the frame with WrappedFlag, which makes AddBullet skip that frame.
        /// </summary>
        void AddPlaceholderText(ContentElement element)
        {
            foreach (ContentElement child in element.Children4)
            {
                if (child.Kind == ElementKind.Frame
                    && HasNoInlineChildren(child))
                {
                    AddEmptyRun(child);
                }
            }
        }
        /// <summary>
        /// Creates a run node and an empty text node under the frame's source, and mirrors them
        /// with Group and Text content elements. The node tree and the content tree both receive
        /// the new children.
        /// </summary>
        void AddEmptyRun(ContentElement frame)
        {
            DocumentElement2 run = new DocumentElement2(documentStyles.appinfoType, frame.source, frame.source.Info);
            DocumentElement2 text = new TextElement(documentStyles.annotationType, run, run.Info, "", ContentOptions.FontType.Regular);
            ContentElement runElement = new ContentElement(run, this, frame,
                new List<ContentElement>(), ElementKind.Group, ContentKind.Inline);
            ContentElement textElement = new ContentElement(text, this, runElement,
                new List<ContentElement>(), ElementKind.Text, ContentKind.Inline);
            run.Children3.Add(text);
            runElement.Children4.Add(textElement);
            frame.Children4.Add(runElement);
            ((DocumentElement2)frame.source).ElementStyle.Set<bool>(LegacyKeys.WrappedFlag, true);
        }
        /// <summary>
        /// Returns true for a frame that has no children at all.
        /// </summary>
        bool HasNoInlineChildren(ContentElement frame)
        {
            foreach (ContentElement child in frame.Children4)
            {
                if (child.Options.IsInline)
                {
                    return false;
                }
            }
            return true;
        }
        void AddBullets(ContentElement element, ConnectorShape shape)
        {
            foreach (ContentElement child in element.Children4)
            {
                if (child.Kind == ElementKind.Frame)
                {
                    AddBullet(child, shape);
                }
            }
        }

        /// <summary>
        /// Skips frames without a source, frames flagged by AddEmptyRun and frames whose list
        /// marker is "none". For other frames it replaces the child list with a new one that holds
        /// a bullet group first, followed by the original children in order. The marker text is the
        /// stored marker, or auto-number text when a numbering type is present.
        /// </summary>
        void AddBullet(ContentElement frame, ConnectorShape shape)
        {
            if (frame.source == null) return;
            if (((DocumentElement2)frame.source).ElementStyle.Get<bool>(LegacyKeys.WrappedFlag))
                return;

            Style style = ((DocumentElement2)frame.source).ElementStyle;
            List<ContentElement> children = (List<ContentElement>)frame.Children4;
            // The first child that has a source supplies the text style. Without such a child, the
            // frame's own style is used.
            Style textStyle = GetFirstChildStyle(children) ?? style;
            DocumentElement2 bullet = new DocumentElement2(documentStyles.appinfoType, frame.source, frame.source.Info);

            string text = style.Get<string>(LegacyKeys.ListMarkerKey);
            if (text == "none")
                return;

            // The old list stays in children and is re-added after the bullet.
            frame.Children4 = new List<ContentElement>();
            ColumnInfo numbering = new ColumnInfo();
            if (style.ContainsKey<ColumnInfo>(LegacyKeys.Columns))
            {
                numbering = style.Get<ColumnInfo>(LegacyKeys.Columns);
            }
            if (numbering.Type != null)
            {
                text = GetAutoNumberText(numbering, shape, style.Get<int>(Keys.Columns));
            }
            DocumentElement2 bulletText = new TextElement(documentStyles.annotationType, bullet, bullet.Info, text, ContentOptions.FontType.Regular);
            DocumentElement2 tab = new DocumentElement2(documentStyles.keyType, bullet, bullet.Info);

            // Size rules: MarginWidthKey is a factor of the text's LineWidth (0.8 with 20 gives
            // 16), MarginFallbackKey is an absolute size, and otherwise the text's size is used. A
            // true InheritFlag then forces the text's size.
            if (style.ContainsKey<double>(LegacyKeys.MarginWidthKey))
            {
                bullet.ElementStyle.Set<double>(Keys.LineWidth, style.Get<double>(LegacyKeys.MarginWidthKey) * textStyle.Get<double>(Keys.LineWidth));
            }
            else if (style.ContainsKey<double>(LegacyKeys.MarginFallbackKey))
            {
                bullet.ElementStyle.Set<double>(Keys.LineWidth, style.Get<double>(LegacyKeys.MarginFallbackKey));
            }
            else if (textStyle != null)
            {
                bullet.ElementStyle.Set<double>(Keys.LineWidth, textStyle.Get<double>(Keys.LineWidth));
            }
            if (style.Get<bool>(LegacyKeys.InheritFlag) && textStyle != null)
            {
                bullet.ElementStyle.Set<double>(Keys.LineWidth, textStyle.Get<double>(Keys.LineWidth));
            }


            // Font: the list's own font name is used first, and it is overridden by the text's
            // font when InheritFontFlag is present, whatever its value.
            if (style.ContainsKey<string>(LegacyKeys.FontNameKey))
            {
                bullet.ElementStyle.Set<string>(Keys.FontName, style.Get<string>(LegacyKeys.FontNameKey));
            }
            if (style.ContainsKey<bool>(LegacyKeys.InheritFontFlag) && textStyle != null)
            {
                bullet.ElementStyle.Set<string>(Keys.FontName, textStyle.Get<string>(Keys.FontName));
            }

            // Colour precedence, where the last write wins: the text colour, then the list colour,
            // then the text colour again when InheritColorFlag is present.
            if (textStyle != null && textStyle.ContainsKey<ColorValue>(Keys.Color))
            {
                bullet.ElementStyle.Set<ColorValue>(Keys.Color, textStyle.Get<ColorValue>(Keys.Color));
            }
            if (style.ContainsKey<ColorValue>(LegacyKeys.ColorKey))
            {
                bullet.ElementStyle.Set<ColorValue>(Keys.Color, style.Get<ColorValue>(LegacyKeys.ColorKey));
            }
            if (style.ContainsKey<bool>(LegacyKeys.InheritColorFlag) && textStyle != null)
            {
                bullet.ElementStyle.Set<ColorValue>(Keys.Color, textStyle.Get<ColorValue>(Keys.Color));
            }


            // IsBullet marks the node so that GetLineSpacing leaves the bullet out of its
            // line-height maximum.
            bullet.ElementStyle.Set<bool>(LegacyKeys.IsBullet, true);
            bullet.Children3.Add(bulletText);
            bullet.Children3.Add(tab);

            ContentElement bulletElement = new ContentElement(bullet, this, frame, new List<ContentElement>(), ElementKind.Group, ContentKind.Inline);
            ContentElement textElement = new ContentElement(bulletText, this, bulletElement, new List<ContentElement>(), ElementKind.Text, ContentKind.Inline);
            ContentElement tabElement = new ContentElement(tab, this, bulletElement, new List<ContentElement>(), ElementKind.Break, ContentKind.Inline);

            bulletElement.Children4.Add(textElement);
            // text is null when no marker is stored and no numbering applies. In that case the tab
            // is left out and the group holds only the text element.
            if (text != null)
            {
                bulletElement.Children4.Add(tabElement);
            }

            // The tab element is marked printable and disabled whether or not it was added to the
            // group.
            StyleProperties.SetPrintable(tabElement, true);
            StyleProperties.SetEnabled(tabElement, false);

            // Styles the bullet subtree before it joins the frame.
            ApplyStyles(bulletElement, shape);

            frame.Children4.Add(bulletElement);
            foreach (ContentElement child in children)
            {
                frame.Children4.Add(child);
            }
        }

        /// <summary>
        /// Reads the current count for the level from the owning layout's state, increments the
        /// count and formats count + 1. Example: a level at 2 yields the style's string for 3 and
        /// moves the counter to 3. Unsupported numbering types return empty text and leave the
        /// counter unchanged.
        /// </summary>
        string GetAutoNumberText(ColumnInfo numbering, ConnectorShape shape, int level)
        {
            ArticleLayout layout = GetLayout(shape);

            var numberStyle = CreateNumberStyle(numbering);
            if (numberStyle != null)
            {
                int current = layout.State[level];
                layout.State.Increment(level);
                return numberStyle.GetString(current + 1);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Casts the shape's owner to ArticleLayout, so numbering counters are shared by shapes
        /// with the same owner.
        /// </summary>
        ArticleLayout GetLayout(ConnectorShape shape)
        {
            return (ArticleLayout)shape.Owner;
        }
        /// <summary>
        /// An explicit Padding value is returned as is. Otherwise the method takes the tallest
        /// measured content among Group or None items, ignoring bullets and items without content,
        /// and returns Scale times that height times 1.18. Example: Scale 1 with a tallest height
        /// of 20 gives 23.6. With no qualifying items the result is 0.
        /// </summary>
        public override double GetLineSpacing(ContentElement element, ItemList items)
        {
            Style style = ((DocumentElement2)element.source).ElementStyle;

            if (style.ContainsKey<double>(Keys.Padding))
            {
                return style.Get<double>(Keys.Padding);
            }

            double maxHeight = 0;
            foreach (Area item in items)
            {
                if (item.Definition.Type == ElementKind.Group
                    || item.Definition.Type == ElementKind.None)
                {
                    if (item.Content != null && item.Content.source != null && !((DocumentElement2)item.Content.source).ElementStyle.Get<bool>(LegacyKeys.IsBullet))
                    {
                        maxHeight = Math.Max(maxHeight, MeasureContentHeight(item.Content));
                    }
                }
            }
            return style.Get<double>(Keys.Scale) * maxHeight * 1.18;
        }
        /// <summary>
        /// Maps the numbering type to a number style built with numbering.Count. Types 34 and 31
        /// build identical Roman styles, and 5 and 2 use upper- and lower-case letter alphabets.
        /// Any other type returns null, which GetAutoNumberText turns into empty text.
        /// </summary>
        Dalronia.Publisher.Number.NumberStyle CreateNumberStyle(ColumnInfo numbering)
        {
            switch (numbering.Type.Type)
            {
                case 12:
                    return new Dalronia.Publisher.Number.DecimalStyle(numbering.Count, "", ".");
                case 34:
                    return new Dalronia.Publisher.Number.RomanStyle(numbering.Count, "", ".", true);
                case 31:
                    return new Dalronia.Publisher.Number.RomanStyle(numbering.Count, "", ".", true);
                case 5:
                    return new Dalronia.Publisher.Number.LetterStyle(numbering.Count, "", ".", "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
                case 2:
                    return new Dalronia.Publisher.Number.LetterStyle(numbering.Count, "", ".", "abcdefghijklmnopqrstuvwxyz");
                default:
                    return null;
            }
        }
        /// <summary>
        /// Returns the style of the first child that has a source, or null for an empty list or
        /// when no child has one.
        /// </summary>
        Style GetFirstChildStyle(List<ContentElement> children)
        {
            foreach (ContentElement child in children)
            {
                if (child != null && child.source != null)
                {
                    return ((DocumentElement2)child.source).ElementStyle;
                }
            }
            return null;
        }
        /// <summary>
        /// Starts with NaN on both sides, then puts the width into the left middle value and the
        /// height into the bottom minimum.
        /// </summary>
        SideMap<FuzzyNumber> CreateSizeRange(BoundingRect bounds)
        {
            var ret = new SideSet<FuzzyNumber>(new FuzzyNumber(double.NaN), new FuzzyNumber(double.NaN));
            ret[Side.Left].Middle = bounds.Width;
            ret[Side.Bottom].min = bounds.Height;
            return ret;
        }

        /// <summary>
        /// Does nothing unless a child is reached through this id. When one is found, the node's
        /// style is resolved first and spacing from that child is then parsed into it.
        /// </summary>
        internal void ApplyNodeStyle(DocumentElement2 node)
        {
            DocumentElement2 properties = (DocumentElement2)node.SelectSingleNode(new int[] { 620757506 });
            if (properties != null)
            {
                node.ElementStyle.Resolve();
                styleReader.ParseSpacing(properties, node.ElementStyle);
            }
        }

        /// <summary>
        /// Creates a page-number node with no parent and wraps it as a block Group under the root,
        /// using a "page" identifier as its value type. The element is added to target and styled
        /// with no shape, so no template or placeholder level styles apply.
        /// </summary>
        public void AddPageMarker(ICollection<ContentElement> target, ParseContext context)
        {
            var numberattr = new IdentifierAttribute(1, "page");
            DocumentElement2 node = new DocumentElement2(documentStyles.PageNumber, null, context);
            ContentElement pagenumber = new ContentElement(node, this, rootElement, new List<ContentElement>(), ElementKind.Group, ContentKind.Block);
            StyleProperties.SetValueType(pagenumber, numberattr);
            target.Add(pagenumber);
            ApplyStyles(pagenumber, null);
        }
        /// <summary>
        /// Creates a detached source element, a fresh root and a ContentLayout whose outer
        /// thickness comes from the bounds. A zero-thickness region is added for the "body" tag,
        /// and the root is registered under that tag both in a local map and in the new
        /// ContentState. The layout covers the range from 0 to int.MaxValue. The state is appended
        /// to Sections, so calling this again replaces rootElement and adds another section.
        /// </summary>
        internal void InitializeDocument(BoundingRect bounds)
        {
            ContentElement source = new ContentElement(null, this, null, new List<ContentElement>(), ElementKind.Unknown, ContentKind.Block);
            rootElement = new ContentElement(null, this, null, new List<ContentElement>(), ElementKind.Unknown, ContentKind.Empty);
            RangeMap<ContentLayout.Reference> modes = new RangeMap<ContentLayout.Reference>(0, int.MaxValue);
            ContentLayout.Reference reference = new ContentLayout.Reference();
            List<FlowEntry> totals = new List<FlowEntry>();
            ChainedDictionary<Tag, ContentRegion> regions = new ChainedDictionary<Tag, ContentRegion>();
            // Thickness takes the bounds in Left, Bottom, Right, Top order.
            ContentLayout flowContentContext = new ContentLayout(new Thickness(bounds.Left, bounds.Bottom, bounds.Right, bounds.Top), new Thickness(0, 0, 0, 0), regions, totals)
            {
                XmlSource = source
            };
            ChainedDictionary<Tag, ContentElement> cashed = new ChainedDictionary<Tag, ContentElement>(7);
            ContentRegion totalShape = new ContentRegion(tagTable.LookupTag("body"), new Thickness(0, 0, 0, 0), Anchor.Start);
            cashed.Add(tagTable.LookupTag("body"), rootElement);
            totals.Add(new FlowEntry(tagTable.LookupTag("body"), totalShape));
            reference.Add(default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), flowContentContext);
            modes.AddRange(int.MaxValue, reference);
            ContentState cp = new ContentState(this, source, modes);
            cp.elementsByTag.Add(tagTable.LookupTag("body"), rootElement);
            Sections.Add(cp);
        }

        /// <summary>
        /// Appends a page-number marker to the root using the parse context of the last shape
        /// built. Call it after Initialize or AppendNode so that xmlDocument is set.
        /// </summary>
        internal void RebuildPages()
        {
            AddPageMarker(rootElement.Children4, xmlDocument);
        }

        #region pagination
        /// <summary>
        /// A page awaiting flush is parked in PendingPage and nothing else happens. Once any page
        /// has been emitted, every later page is forced to Both. Inner pages are queued while no
        /// page handler is used and nothing has been emitted yet. Both pages, and Inner pages in
        /// any other situation, are cleared and added to PageQueue; pages at any other stage are
        /// dropped.
        /// </summary>
        protected override void PlacePage(PagedContent page)
        {
            if (page.pendingFlush)
            {
                PendingPage = page;
                return;
            }
            PendingPage = null;
            if (HasEmittedPage)
            {
                page.pageStage = BorderKind.Both;
            }
            switch (page.pageStage)
            {
                case BorderKind.Inner:
                    if (!UsesPageHandler && !HasEmittedPage)
                    {
                        QueuedPages.Add(page);
                        return;
                    }
                    break;
                case BorderKind.Both:
                    break;
                default:
                    return;
            }
            page.ClearFormat();
            HasEmittedPage = true;
            PageQueue.Add(page);
        }

        /// <summary>
        /// Модель одной страницы содержит определения контейнеров. Для заполнения этих контейнеров во время пагинации нужны ссылки на них.
        /// </summary>
        public void CollectPageNodes(int pageNum)
        {
            // Walks three levels under the page's body container and records every Body- or
            // Row-kind area whose content has a non-empty name. Collecting the same page number
            // twice, or meeting a duplicate name on one page, throws from Dictionary.Add.
            pageContainers.Add(pageNum, new Dictionary<string, Area>());
            PagedContent page = (PagedContent)Pages[pageNum];
            Area root = null;
            page.format.PageContainer.TryGetValue(tagTable.LookupTag("body"), out root);
            // Alignment is applied before the child frames are read.
            root.ApplyAlignment(root.RuntimeState);

            string name;
            foreach (Area column in root.ChildFrames)
            {
                foreach (var row in column.ChildFrames)
                {
                    foreach (var cell in row.ChildFrames)
                    {
                        if (cell.Definition.type == ElementKind.Body || cell.Definition.type == ElementKind.Row)
                        {
                            name = null;
                            if (!string.IsNullOrEmpty(name = StyleProperties.GetName(cell.Content)))
                            {
                                pageContainers[pageNum].Add(name, cell);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignores unknown pages, empty names and names that were not collected. Otherwise it
        /// replaces the area's position callback so it always reports the window's top-left corner,
        /// zeroes the area's origin and renders it at that corner.
        /// </summary>
        public void PlaceFloatingObject(BoundingRect wnd, int pageNum, string name)
        {
            if (pageContainers.ContainsKey(pageNum) && !string.IsNullOrEmpty(name) && pageContainers[pageNum].ContainsKey(name))
            {
                //Размещение контейнера в окне (новое значение) для прохода пагинации.
                var container = pageContainers[pageNum][name];
                container.PositionCallback = new Area.PositionDelegate(new PositionProvider(wnd).GetPosition);
                container.Origin = new Vector2D(0, 0);
                container.Render(new Vector2D(wnd.Left, wnd.Top), WritingOrientation.Default);
            }
        }
        /// <summary>
        /// Holds a window rectangle. GetPosition ignores all its arguments and returns the window's
        /// left and top.
        /// </summary>
        private class PositionProvider
        {
            private BoundingRect wnd;
            public PositionProvider(BoundingRect wnd)
            {
                this.wnd = wnd;
            }
            public Vector2D GetPosition(Area area, Vector2D position, WritingOrientation current)
            {
                return new Vector2D(wnd.Left, wnd.Top);
            }
        }
        #endregion

        /// <summary>
        /// For each default style with a Kind identifier, looks up the identifier's text in the
        /// page's named colours. When a match is found, it overwrites the style's Color. Styles
        /// without Kind, or with names the page does not define, are left unchanged. The styles are
        /// modified in place, so later lookups through presentationReader.DefaultStyles see the new
        /// colours.
        /// </summary>
        internal void ApplyColorNames(PageElement context)
        {
            foreach (var p in presentationReader.DefaultStyles)
            {
                var av = p.Value.Get<IdentifierAttribute>(Keys.Kind);
                if (av == null) continue;
                string id = av.ToString();
                if (context.NamedColors.ContainsKey(id))
                {
                    p.Value.Set<ColorValue>(Keys.Color, context.NamedColors[id]);
                }
            }
        }
    }
}
