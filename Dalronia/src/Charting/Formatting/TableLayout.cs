/*
 * Builds a grid of cells from a package part's XML content, keeps row heights and column widths,
 * and divides the used area into page-sized rectangles. LoadFromXml is the entry point. It sorts
 * the part's top-level children, reads default sizes, merge ranges and cell nodes into the grid,
 * and evaluates the formula of each span's top-left cell. It then fills column widths, builds the
 * PageSetup and places drawing anchors as ElementBounds. GetPageRanges, GetRange and GetRulesIn
 * read the state LoadFromXml leaves, and GetPageRanges also rewrites merged spans that cross a
 * page edge. CellEnumerator walks a rectangle of the shared grid, and CellMapping carries a shared
 * formula's source range plus the offset of the cell reusing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dalronia.Packaging;
using Dalronia.Publishing;
using Dalronia.Publishing.Expressions.Operators;
using Dalronia.Layout.Formatting;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Charting.Formatting
{
    /// <summary>
    /// Enumerating the layout walks every position of the grid's full allocated size through a
    /// CellEnumerator, so empty positions and merged spans come out as that enumerator returns
    /// them.
    /// </summary>
    internal class TableLayout : IEnumerable<CellCursor>
    {
        /// <summary>
        /// Fallback sizes, used when the format node gives no default and when lists are padded
        /// past their end; widths pass through ConvertWidth before being stored, heights do not.
        /// </summary>
        private const double StandardRowHeight = 12.75;
        private const double StandardColumnWidth = 9.38;

        /// <summary>
        /// Print span parsed by the constructor; GetSpanBounds and HasPrintSpan use it only when
        /// both ends are of the same kind (row only, column only, or cell).
        /// </summary>
        private readonly CellCursor.CellAddress spanStart;
        private readonly CellCursor.CellAddress spanEnd;
        /// <summary>
        /// Inclusive zero-based last indexes of the used area; they grow with span extents and
        /// EnsureCell, and may shrink to the last cell with content when there is no print span.
        /// </summary>
        private int lastColumn;
        /// <summary>
        /// Stays -1 while no cell has been loaded, which makes GetPageRanges return an empty list.
        /// </summary>
        private int lastRow = -1;
        /// <summary>
        /// Indexed by zero-based column and stored already scaled by ConvertWidth; SetColumnWidth
        /// pads it with the scaled default.
        /// </summary>
        private readonly List<double> columnWidths = new List<double>();
        /// <summary>
        /// Indexed by zero-based row and stored unscaled; SetRowHeight pads it with
        /// defaultRowHeight.
        /// </summary>
        private readonly List<double> rowHeights = new List<double>();
        /// <summary>
        /// Every position covered by a merged span holds the same CellCursor, whose Address is the
        /// span's top-left; CellEnumerator and the page splitting rely on that sharing.
        /// </summary>
        private readonly DynamicArray2D<CellCursor> cells = new DynamicArray2D<CellCursor>();
        /// <summary>
        /// Drawing anchors collected by LoadDrawing, each with its coordinates and the cell indexes
        /// it covers.
        /// </summary>
        private readonly List<ElementBounds> elements = new List<ElementBounds>();
        /// <summary>
        /// Set from the last view child of the part in LoadFromXml; hasRightRule also doubles every
        /// width ConvertWidth returns.
        /// </summary>
        private bool hasLeftRule;
        private bool hasRightRule;
        /// <summary>
        /// Assigned near the end of LoadFromXml, so it stays null if loading returns early.
        /// </summary>
        private PageSetup page;
        private readonly string name;
        private readonly WorkbookFormatter workbook;
        /// <summary>
        /// NaN until LoadFromXml reads the format node, then either the node's value or the
        /// Standard constant.
        /// </summary>
        private double defaultRowHeight;
        private double defaultColumnWidth;
        /// <summary>
        /// Shared formulas keyed by their index, filled by ResolveCell during formula evaluation
        /// and set to null right after, so its shared-formula branch works only while LoadFromXml
        /// runs.
        /// </summary>
        private ChainedDictionary<int, CellMapping> labels = new ChainedDictionary<int, CellMapping>();
        private readonly PackagePart part;

        /// <summary>
        /// Only parses the print range here; no cell, size or page data exists until LoadFromXml is
        /// called.
        /// </summary>
        public TableLayout(string name, PackagePart part, string range, WorkbookFormatter workbook)
        {
            this.name = name;
            this.part = part;
            CellCursor.TryParseRange(range, out spanStart, out spanEnd);
            this.workbook = workbook;
        }

        public List<double> ColumnWidths
        {
            get
            {
                return columnWidths;
            }
        }

        public List<double> RowHeights
        {
            get
            {
                return rowHeights;
            }
        }

        public DynamicArray2D<CellCursor> Cells
        {
            get
            {
                return cells;
            }
        }

        public CellCursor.CellAddress SpanStart
        {
            get
            {
                return spanStart;
            }
        }

        public CellCursor.CellAddress SpanEnd
        {
            get
            {
                return spanEnd;
            }
        }

        public int LastColumn
        {
            get
            {
                return lastColumn;
            }
        }

        public bool HasLeftRule
        {
            get { return hasLeftRule; }
        }

        public bool HasRightRule
        {
            get { return hasRightRule; }
        }

        public int LastRow
        {
            get
            {
                return lastRow;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public WorkbookFormatter Document
        {
            get { return workbook; }
        }

        /// <summary>
        /// Splits the span from GetSpanBounds into page rectangles. Each bounds list holds the last
        /// index of each page, seeded with start - 1 so the first page begins at the span start.
        /// Columns accumulate width until the usable width is exceeded, and that column starts the
        /// next page. Example with widths of 30 and a usable width of 70 over columns 0 to 4, and
        /// no forced break in range: bounds become -1, 1, 3, 4, giving pages 0-1, 2-3 and 4.
        /// </summary>
        public List<CellEnumerator> GetPageRanges()
        {
            // No cell was loaded, or LoadFromXml returned before reading any data.
            if (lastRow == -1)
            {
                return new List<CellEnumerator>();
            }

            var ranges = new List<CellEnumerator>();
            var columnBounds = new List<int>(); //col
            var rowBounds = new List<int>(); //row

            // Usable width is the page's span minus the scaled margins' span, both measured with
            // Side.Left.
            var maxWidth = page.Page.GetSpan(Side.Left) - page.ScaledMargins.GetSpan(Side.Left);
            double size = 0;
            int breakIndex = 0;

            int firstColumn, endColumn, firstRow, endRow;
            GetSpanBounds(out firstColumn, out endColumn, out firstRow, out endRow);
            columnBounds.Add(firstColumn - 1);
            for (int column = firstColumn; column <= endColumn; column++)
            {
                size += columnWidths[column];

                //end of page, move to next
                if (size > maxWidth || column == page.RowBreaks[breakIndex])
                {
                    // The current page would end before it holds any column, which happens when
                    // one column alone is wider than the page. No bound is added and size keeps
                    // the oversized width, so the next column closes the page and the wide column
                    // gets one page of its own. This continue also skips the break-index step
                    // below.
                    if (columnBounds[columnBounds.Count - 1] == column - 1)
                    {
                        continue;
                    }

                    columnBounds.Add(column - 1);
                    size = columnWidths[column];
                }

                // The break index stops at the last entry, so later columns keep comparing against
                // the final break.
                if (column == page.RowBreaks[breakIndex])
                {
                    if (breakIndex < page.RowBreaks.Count - 1)
                        breakIndex++;
                }
            }

            // Bounds added in the loop are at most endColumn - 1, so this closing entry leaves the
            // last page non-empty.
            columnBounds.Add(endColumn);

            // Rows are paged the same way against the usable height, with the size and break index
            // restarted.
            size = 0;
            breakIndex = 0;
            double maxHeight = page.Page.GetSpan(Side.Bottom) - page.ScaledMargins.GetSpan(Side.Bottom);

            rowBounds.Add(firstRow - 1);
            for (int row = firstRow; row <= endRow; row++)
            {
                size += rowHeights[row];

                //end of page, move to next
                if (size > maxHeight || row == page.ColumnBreaks[breakIndex])
                {
                    if (rowBounds[rowBounds.Count - 1] == row - 1)
                    {
                        continue;
                    }

                    rowBounds.Add(row - 1);
                    size = rowHeights[row];
                }

                if (row == page.ColumnBreaks[breakIndex])
                {
                    if (breakIndex < page.ColumnBreaks.Count - 1)
                        breakIndex++;
                }
            }

            rowBounds.Add(endRow);

            //split merged cells at column bounds
            for (int bound = 1; bound < columnBounds.Count; bound++)
            {
                for (int row = 0; row <= LastRow; row++)
                {
                    int splitColumn = columnBounds[bound];
                    // Single-width cells, empty positions, the closing bound and spans ending on
                    // the bound are left as they are.
                    if (cells[row, splitColumn] == null || cells[row, splitColumn].ColumnSpan == 1 || bound == columnBounds.Count - 1 || cells[row, splitColumn].Address.Column + cells[row, splitColumn].ColumnSpan - 1 == splitColumn)
                    {
                        continue;
                    }

                    //move cell
                    DocumentElement2 node = new DocumentElement2(cells[row, splitColumn].Node.Name, cells[row, splitColumn].Node.Parent, cells[row, splitColumn].Node.Info);
                    CellCursor moved;
                    CellCursor tail = new CellCursor(new CellCursor.CellAddress() { Column = splitColumn + 1, Row = cells[row, splitColumn].Address.Row }, node);
                    tail.RowSpan = cells[row, splitColumn].RowSpan;
                    // Tail width is the span width minus the columns up to and including the
                    // bound. Example: a span starting at column 2 with ColumnSpan 5 (columns 2-6),
                    // split at 3, gives 5 - 3 + 2 - 1 = 3, covering columns 4-6.
                    tail.ColumnSpan = cells[row, splitColumn].ColumnSpan - splitColumn + cells[row, splitColumn].Address.Column - 1;

                    moved = tail;

                    // The loop bounds read cells[row, splitColumn], which is never overwritten
                    // here because only columns right of the bound are written. A span several
                    // rows tall reaches this step once per row and writes a new tail over the same
                    // positions each time.
                    for (int c = splitColumn + 1; c < cells[row, splitColumn].Address.Column + cells[row, splitColumn].ColumnSpan; c++)
                    {
                        for (int r = cells[row, splitColumn].Address.Row; r < cells[row, splitColumn].Address.Row + cells[row, splitColumn].RowSpan; r++)
                        {
                            cells[r, c] = moved;
                        }
                    }
                }
            }

            //split merged cells at row bounds
            for (int bound = 1; bound < rowBounds.Count; bound++)
            {
                for (int column = 0; column <= LastColumn; column++)
                {
                    int splitRow = rowBounds[bound];
                    if (cells[splitRow, column] == null || cells[splitRow, column].RowSpan == 1 || bound == rowBounds.Count - 1 || cells[splitRow, column].Address.Row + cells[splitRow, column].RowSpan - 1 == splitRow)
                    {
                        continue;
                    }

                    //move cell
                    DocumentElement2 node = new DocumentElement2(cells[splitRow, column].Node.Name, cells[splitRow, column].Node.Parent, cells[splitRow, column].Node.Info);
                    CellCursor moved;
                    CellCursor tail = new CellCursor(new CellCursor.CellAddress() { Column = cells[splitRow, column].Address.Column, Row = splitRow + 1 }, node);
                    // Example: a span starting at row 10 with RowSpan 4 (rows 10-13), split at 11,
                    // gives 4 - 11 + 10 - 1 = 2, covering rows 12-13.
                    tail.RowSpan = cells[splitRow, column].RowSpan - splitRow + cells[splitRow, column].Address.Row - 1;
                    tail.ColumnSpan = cells[splitRow, column].ColumnSpan;

                    moved = tail;

                    for (int c = cells[splitRow, column].Address.Column; c < cells[splitRow, column].Address.Column + cells[splitRow, column].ColumnSpan; c++)
                    {
                        for (int r = splitRow + 1; r < cells[splitRow, column].Address.Row + cells[splitRow, column].RowSpan; r++)
                        {
                            cells[r, c] = moved;
                        }
                    }
                }
            }

            //bands
            for (int columnBound = 1; columnBound < columnBounds.Count; columnBound++)
            {
                for (int rowBound = 1; rowBound < rowBounds.Count; rowBound++)
                {
                    ranges.Add(new CellEnumerator(cells, rowBounds[rowBound - 1] + 1, rowBounds[rowBound], columnBounds[columnBound - 1] + 1, columnBounds[columnBound]));
                }
            }

            return ranges;
        }

        /// <summary>
        /// Starts from the whole used area 0..LastRow by 0..LastColumn and narrows it by the print
        /// span. Row-only spans narrow only rows, column-only spans only columns, and cell spans
        /// both. Ends of mixed kinds leave the whole area. Min and Max let the span be written in
        /// either order.
        /// </summary>
        internal void GetSpanBounds(out int startColumn, out int endColumn, out int startRow, out int endRow)
        {
            endRow = LastRow;
            startRow = 0;
            endColumn = LastColumn;
            startColumn = 0;

            if (SpanStart.IsRowOnly && SpanEnd.IsRowOnly)
            {
                startRow = Math.Min(SpanStart.Row, SpanEnd.Row);
                endRow = Math.Max(SpanStart.Row, SpanEnd.Row);
                return;
            }

            if (SpanStart.IsColumnOnly && SpanEnd.IsColumnOnly)
            {
                startColumn = Math.Min(SpanStart.Column, SpanEnd.Column);
                endColumn = Math.Max(SpanStart.Column, SpanEnd.Column);
                return;
            }

            if (SpanStart.IsCell && SpanEnd.IsCell)
            {
                startRow = Math.Min(SpanStart.Row, SpanEnd.Row);
                endRow = Math.Max(SpanStart.Row, SpanEnd.Row);
                startColumn = Math.Min(SpanStart.Column, SpanEnd.Column);
                endColumn = Math.Max(SpanStart.Column, SpanEnd.Column);
            }
        }

        /// <summary>
        /// True exactly when GetSpanBounds would narrow the area; LoadFromXml and LoadDrawing use
        /// it to decide whether the used area may be trimmed or grown.
        /// </summary>
        private bool HasPrintSpan()
        {
            if (SpanStart.IsRowOnly && SpanEnd.IsRowOnly)
                return true;
            if (SpanStart.IsColumnOnly && SpanEnd.IsColumnOnly)
                return true;
            if (SpanStart.IsCell && SpanEnd.IsCell)
                return true;

            return false;
        }

        /// <summary>
        /// Order matters: sizes must be set before the PageSetup is built and before drawings are
        /// placed, because anchors measure against columnWidths and rowHeights and may grow the
        /// grid.
        /// </summary>
        public void LoadFromXml()
        {
            IXmlNode formatNode = null;
            IXmlNode sheetDataNode = null;
            IXmlNode columnsNode = null;
            IXmlNode marginsNode = null;
            IXmlNode pageSetupNode = null;
            IXmlNode headerFooterNode = null;
            IXmlNode mergeCellsNode = null;
            IXmlNode drawingNode = null;
            IXmlNode viewsNode = null;
            IXmlNode columnBreaksNode = null;
            IXmlNode rowBreaksNode = null;
            IXmlNode propertiesNode = null;

            //detect region
            foreach (var child in part.XmlContent.Children3)
            {
                switch (child.Name.HashKey)
                {
                    case 184552744:
                        mergeCellsNode = child;
                        break;
                    case 184550338:
                        if (child.Children3 != null && child.Children3.Count > 0)
                            columnsNode = child;
                        break;
                    case 184554132:
                        if (child.Children3 != null && child.Children3.Count > 0)
                            sheetDataNode = child;
                        break;
                    case 184554134:
                        formatNode = child;
                        break;
                    case 184553287:
                        marginsNode = child;
                        break;
                    case 184553300:
                        pageSetupNode = child;
                        break;
                    case 184553862:
                        rowBreaksNode = child;
                        break;
                    case 184551076:
                        drawingNode = child;
                        break;
                    case 184550301:
                        columnBreaksNode = child;
                        break;
                    case 184551847:
                        headerFooterNode = child;
                        break;
                    case 184554145:
                        viewsNode = child;
                        break;
                    case 184554141:
                        propertiesNode = child;
                        break;
                }
            }

            // With neither sheet data nor a drawing, the layout stays empty: lastRow remains -1
            // and page remains null.
            if (sheetDataNode == null && drawingNode == null)
            {
                return;
            }

            #region views
            // Only the last view child is read, and each flag is set when the attribute exists
            // with Boolean type; the attribute's value is not inspected.
            if (viewsNode != null && viewsNode.Children3 != null && viewsNode.Children3.Count > 0)
            {
                var view = viewsNode.Children3[viewsNode.Children3.Count - 1];
                var attribute = view.Attributes[4461];
                if (attribute != null && attribute.Type == Dalronia.Xml.Attributes.XmlAttributeType.Boolean)
                {
                    hasLeftRule = true;
                }

                attribute = view.Attributes[4813];
                if (attribute != null && attribute.Type == Dalronia.Xml.Attributes.XmlAttributeType.Boolean)
                {
                    hasRightRule = true;
                }
            }
            #endregion

            // NaN marks "not given", so a format node missing either attribute still falls back to
            // the Standard constants below.
            defaultRowHeight = Double.NaN; // rows heights
            defaultColumnWidth = Double.NaN; // columns widths

            if (formatNode != null)
            {
                var rowHeight = formatNode.Attributes.Get(1431) as Dalronia.Xml.Attributes.NumberAttribute;
                if (rowHeight != null)
                    defaultRowHeight = rowHeight.Number;

                var columnWidth = formatNode.Attributes.Get(1422) as Dalronia.Xml.Attributes.NumberAttribute;
                if (columnWidth != null)
                    defaultColumnWidth = columnWidth.Number;
            }

            if (Double.IsNaN(defaultRowHeight))
                defaultRowHeight = StandardRowHeight;
            if (Double.IsNaN(defaultColumnWidth))
                defaultColumnWidth = StandardColumnWidth;

            #region process cells
            // Merge spans keyed by their top-left address; a later merge with the same start
            // replaces the earlier one.
            var merges = new ChainedDictionary<CellCursor.CellAddress, CellCursor>();
            //process colspan and rowspan
            if (mergeCellsNode != null)
            {
                foreach (var mergeNode in mergeCellsNode.Children3)
                {
                    var att = mergeNode.Attributes[4309];
                    CellCursor.CellAddress first, last;
                    if (att != null && CellCursor.TryParseRange(att.ToString(), out first, out last))
                    {
                        CellCursor merge = new CellCursor(first, null);
                        // Spans are inclusive. Example: first at row 1, column 1 and last at row
                        // 2, column 3 give RowSpan 2 and ColumnSpan 3.
                        merge.RowSpan = last.Row - first.Row + 1; //row
                        merge.ColumnSpan = last.Column - first.Column + 1; //col
                        merges[first] = merge;
                    }
                }
            }

            int lastDataRow = -1;
            int lastDataColumn = -1;
            if (sheetDataNode != null)
            {
                foreach (var rowNode in sheetDataNode.Children3)
                {
                    // The row index attribute is one-based and is converted to zero-based; without
                    // it rowIndex stays -1, and both the height and the row check below are
                    // skipped.
                    var indexAttribute = rowNode.Attributes.Get(4254) as Dalronia.Xml.Attributes.NumberAttribute;
                    int rowIndex = -1;
                    if (indexAttribute != null)
                        rowIndex = (int)indexAttribute.Number - 1;

                    if (rowIndex != -1)
                    {
                        var heightAttribute = rowNode.Attributes.Get(2578) as Dalronia.Xml.Attributes.NumberAttribute;
                        if (heightAttribute != null)
                            SetRowHeight(heightAttribute.Number, rowIndex);
                    }

                    if (rowNode.Children3 == null || rowNode.Children3.Count == 0)
                        continue;

                    foreach (var cellNode in rowNode.Children3)
                    {
                        var reference = cellNode.Attributes.Get(4254);
                        CellCursor.CellAddress address = CellCursor.ParseAddress(reference.ToString());
                        // A cell whose own reference names a different row than its row node is
                        // ignored.
                        if (rowIndex != -1 && rowIndex != address.Row)
                            continue;

                        CellCursor merge;
                        merges.TryGetValue(address, out merge);
                        // A position already covered by a multi-cell span is not overwritten, so
                        // cells inside a merge after its top-left are dropped; a single cell can
                        // still be replaced by a later duplicate.
                        if (cells[address.Row, address.Column] == null || cells[address.Row, address.Column].ColumnSpan <= 1 && cells[address.Row, address.Column].RowSpan <= 1)
                        {
                            int colSpan = 1;
                            int rowSpan = 1;
                            if (merge != null)
                            {
                                colSpan = merge.ColumnSpan;
                                rowSpan = merge.RowSpan;
                            }

                            cells[address.Row, address.Column] = new CellCursor(address, cellNode) { RowSpan = rowSpan, ColumnSpan = colSpan };
                            // Only cells with child nodes count as data, while lastRow and
                            // lastColumn also include empty cells and the full extent of each
                            // span.
                            if (cellNode.Children3.Count > 0)
                            {
                                lastDataColumn = Math.Max(lastDataColumn, address.Column);
                                lastDataRow = Math.Max(lastDataRow, address.Row);
                            }
                            lastColumn = Math.Max(address.Column + colSpan - 1, lastColumn);
                            lastRow = Math.Max(address.Row + rowSpan - 1, lastRow);

                            //copy range
                            for (int row = address.Row; row < address.Row + rowSpan; row++)
                            {
                                for (int column = address.Column; column < address.Column + colSpan; column++)
                                {
                                    cells[row, column] = cells[address.Row, address.Column];
                                }
                            }
                        }
                    }
                }
            }

            //evaluate formulas of the top left cells
            for (int row = 0; row < cells.Rows; row++)
            {
                for (int col = 0; col < cells.Columns; col++)
                {
                    if (cells[row, col] != null && row == cells[row, col].Address.Row && col == cells[row, col].Address.Column)
                    {
                        cells[row, col].Formula = EvaluateCell(cells[row, col], this);
                    }

                }
            }

            labels = null;
            #endregion

            // Pads rowHeights with defaultRowHeight up to lastRow; when lastRow is -1 the
            // condition is false and nothing is added.
            if (rowHeights.Count <= lastRow)
            {
                SetRowHeight(defaultRowHeight, lastRow);
            }

            //column widths
            if (columnsNode != null)
            {
                foreach (var columnNode in columnsNode.Children3)
                {
                    // From and to are one-based and inclusive. Example: from 2 and to 4 set
                    // indexes 1, 2 and 3. The loop also stops at lastColumn, so a range reaching
                    // far past the used area does not lengthen the list.
                    var fromAttribute = columnNode.Attributes[3392] as Dalronia.Xml.Attributes.NumberAttribute; //from
                    var toAttribute = columnNode.Attributes[3303] as Dalronia.Xml.Attributes.NumberAttribute; //to
                    var widthAttribute = columnNode.Attributes[5996] as Dalronia.Xml.Attributes.NumberAttribute; //size
                    if (fromAttribute != null && toAttribute != null && fromAttribute.Number <= toAttribute.Number && widthAttribute != null)
                    {
                        for (int i = (int)fromAttribute.Number - 1; i < (int)toAttribute.Number && i <= lastColumn; i++)
                        {
                            SetColumnWidth(widthAttribute.Number, i);
                        }
                    }
                }

                // Pads up to lastColumn; positions in between get the scaled defaultColumnWidth,
                // and lastColumn itself gets the scaled StandardColumnWidth.
                if (columnWidths.Count <= lastColumn)
                {
                    SetColumnWidth(StandardColumnWidth, lastColumn);
                }
            }
            else
            {
                SetColumnWidth(StandardColumnWidth, lastColumn);
            }

            // Without a print span the used area shrinks to the last cell with content. This runs
            // after sizes are set, so the size lists still cover the wider area.
            if (!HasPrintSpan() && lastDataRow > -1 && lastDataColumn > -1)
            {
                lastColumn = lastDataColumn;
                lastRow = lastDataRow;
            }

            page = new PageSetup(this, propertiesNode, marginsNode, pageSetupNode, headerFooterNode, rowBreaksNode, columnBreaksNode, workbook.contentCollection.ParentPackage.Parser);

            // Drawings load last so their anchors are measured against final sizes; they may still
            // grow the grid through EnsureCell.
            if (drawingNode != null)
            {
                var relation = drawingNode.Attributes[285215287];
                if (relation != null)
                {
                    string relationId = relation.ToString();
                    LoadDrawing(relationId);
                }
            }
        }


        /// <summary>
        /// Finds the target part of the relationship whose key matches relationId, keeping the last
        /// match, then turns each anchor child into an ElementBounds. Three anchor kinds are
        /// handled by local name hash: from with extent, from with to, and position with extent.
        /// Other children are ignored, as are anchors lacking their required child nodes.
        /// </summary>
        private void LoadDrawing(string relationId)
        {
            PackagePart drawingPart = null;
            foreach (KeyValuePair<string, PackageRelationship> relationship in part.Relationships)
            {
                if (relationship.Key == relationId)
                {
                    drawingPart = relationship.Value.GetTargetPart();
                }
            }

            if (drawingPart == null)
            {
                return;
            }

            foreach (DocumentElement2 anchor in drawingPart.XmlContent.Children3)
            {
                switch (anchor.Name.LocalNameHash)
                {
                    case 3785:
                        var fromNode = anchor.FindChild(637536502);
                        var extent = anchor.FindChild(637536123);
                        if (fromNode == null || extent == null)
                        {
                            continue;
                        }
                        //from upper left corner

                        double x, y;
                        // x and y are the absolute coordinates of the anchor's top-left, found by
                        // summing sizes before its cell and adding the offset.
                        GetAnchorOffset(fromNode.FindChild(637535132), fromNode.FindChild(637538691), fromNode.FindChild(637535147), fromNode.FindChild(637538710), out x, out y);

                        var content = anchor.FindChild(637538231);
                        var alternative = anchor.FindChild(637536574);

                        var extentWidth = extent.Attributes[1278] as Dalronia.Xml.Attributes.NumberAttribute;
                        var extentHeight = extent.Attributes[1278] as Dalronia.Xml.Attributes.NumberAttribute;

                        // Extent attributes are divided by 12700 before being added, the same
                        // divisor GetAnchorOffset uses for offsets.
                        var width = x + extentWidth.Number / 12700d;
                        var height = y + extentHeight.Number / 12700d;

                        // Converts the coordinates into the column and row indexes the element
                        // covers, for overlap tests against page ranges.
                        int left = GetIndexAt(columnWidths, x, StandardColumnWidth);
                        int right = GetIndexAt(columnWidths, width, StandardColumnWidth);

                        int top = GetIndexAt(rowHeights, y, ConvertWidth(StandardRowHeight));
                        int bottom = GetIndexAt(rowHeights, height, ConvertWidth(StandardRowHeight));

                        // Without a print span the grid grows so the element's bottom-right cell
                        // lies inside the used area and the element falls within some page range.
                        if (!HasPrintSpan())
                        {
                            if (lastColumn < right || lastRow < bottom)
                            {
                                EnsureCell(new CellCursor.CellAddress { Row = bottom, Column = right });
                            }
                        }

                        // Arguments go as top, left, width, height, then top, left, bottom and
                        // right indexes; the content child is used when present, else the
                        // alternative child.
                        elements.Add(new ElementBounds(y, x, width - x, height - y, top, left, bottom, right, content ?? alternative));
                        break;

                    case 5675:
                        //calculate rectangle
                        fromNode = anchor.FindChild(637536502);
                        var toNode = anchor.FindChild(637539815);
                        if (fromNode == null || toNode == null)
                        {
                            continue;
                        }
                        //from upper left corner

                        GetAnchorOffset(fromNode.FindChild(637535132), fromNode.FindChild(637538691), fromNode.FindChild(637535147), fromNode.FindChild(637538710), out x, out y);
                        // For this kind the second call yields the absolute bottom-right
                        // coordinates, so width - x and height - y below are the element's size.
                        GetAnchorOffset(toNode.FindChild(637535132), toNode.FindChild(637538691), toNode.FindChild(637535147), toNode.FindChild(637538710), out width, out height);

                        content = anchor.FindChild(637538231);
                        alternative = anchor.FindChild(637536574);

                        left = GetIndexAt(columnWidths, x, StandardColumnWidth);
                        right = GetIndexAt(columnWidths, width, StandardColumnWidth);

                        top = GetIndexAt(rowHeights, y, ConvertWidth(StandardRowHeight));
                        bottom = GetIndexAt(rowHeights, height, ConvertWidth(StandardRowHeight));

                        if (!HasPrintSpan())
                        {
                            if (lastColumn < right || lastRow < bottom)
                            {
                                EnsureCell(new CellCursor.CellAddress { Row = bottom, Column = right });
                            }
                        }

                        elements.Add(new ElementBounds(y, x, width - x, height - y, top, left, bottom, right, content ?? alternative));
                        break;

                    // Here the extent's own attributes give absolute offsets instead of a cell
                    // index plus offset.
                    case 8: //place
                        var position = anchor.FindChild(637538293);
                        extent = anchor.FindChild(637536123);
                        if (position != null && extent != null)
                        {
                            content = anchor.FindChild(637538231);
                            alternative = anchor.FindChild(637536574);
                            var offsetX = extent.Attributes[6057] as Dalronia.Xml.Attributes.NumberAttribute;
                            var offsetY = extent.Attributes[6091] as Dalronia.Xml.Attributes.NumberAttribute;

                            extentWidth = extent.Attributes[1278] as Dalronia.Xml.Attributes.NumberAttribute;
                            extentHeight = extent.Attributes[1278] as Dalronia.Xml.Attributes.NumberAttribute;

                            x = offsetX.Number / 12700d;
                            y = offsetY.Number / 12700d;
                            width = x + extentWidth.Number / 12700d;
                            height = y + extentHeight.Number / 12700d;

                            left = GetIndexAt(columnWidths, x, StandardColumnWidth);
                            right = GetIndexAt(columnWidths, width, StandardColumnWidth);

                            top = GetIndexAt(rowHeights, y, ConvertWidth(StandardRowHeight));
                            bottom = GetIndexAt(rowHeights, height, ConvertWidth(StandardRowHeight));

                            if (!HasPrintSpan())
                            {
                                if (lastColumn < right || lastRow < bottom)
                                {
                                    EnsureCell(new CellCursor.CellAddress { Row = bottom, Column = right });
                                }
                            }

                            elements.Add(new ElementBounds(y, x, width - x, height - y, top, left, bottom, right, content ?? alternative));
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Returns the first index whose running total reaches position, continuing past the list
        /// with defaultSize. Example with sizes 10 and 20: position 25 gives 1 (totals 10, then
        /// 30). Position 50 leaves the loop at index 2 with total 30; adding 10 gives 40, still
        /// below, so index 3 is reached at total 50 and returned.
        /// </summary>
        private static int GetIndexAt(List<double> sizes, double position, double defaultSize)
        {
            double total = 0;
            int index = 0;
            for (; index < sizes.Count; index++)
            {
                total += sizes[index];
                if (total >= position)
                    return index;
            }
            total += defaultSize;
            for (; total < position; total += defaultSize)
                index++;
            return index;
        }

        /// <summary>
        /// Sums the sizes of every column and row before the anchor's cell, then adds the cell
        /// offsets divided by 12700. Missing sizes are appended one at a time as the loop reaches
        /// the end of a list, so this can lengthen columnWidths and rowHeights. A missing index
        /// node parses as -1: the loop does not run and the offset adds -1/12700.
        /// </summary>
        private void GetAnchorOffset(DocumentElement2 columnNode, DocumentElement2 rowNode, DocumentElement2 columnOffsetNode, DocumentElement2 rowOffsetNode, out double x, out double y)
        {
            int column = ParseIndex(columnNode);
            int row = ParseIndex(rowNode);
            int columnOffset = ParseIndex(columnOffsetNode);
            int rowOffset = ParseIndex(rowOffsetNode);

            x = 0;
            for (int i = 0; i < column; i++)
            {
                if (i == columnWidths.Count)
                {
                    SetColumnWidth(StandardColumnWidth, i);
                }
                x += columnWidths[i];
            }
            x += columnOffset / 12700d;
            y = 0;
            for (int i = 0; i < row; i++)
            {
                if (i == rowHeights.Count)
                {
                    SetRowHeight(StandardRowHeight, i);
                }
                y += rowHeights[i];
            }
            y += rowOffset / 12700d;
        }

        /// <summary>
        /// Reads the first text child as an integer; -1 when there is none, and int.Parse throws
        /// FormatException on text that is not a number.
        /// </summary>
        private static int ParseIndex(DocumentElement2 element)
        {
            TextElement text = element.FindChild(1) as TextElement;
            if (text == null)
                return -1;

            return int.Parse(text.Text.Trim());
        }

        /// <summary>
        /// Returns null when the cell has no formula text; the layout is passed on so the formula
        /// can look up other cells through GetRange.
        /// </summary>
        private CellValue EvaluateCell(CellCursor cell, TableLayout layout)
        {
            CellValue result = null;
            string formula, value;
            CellMapping mapping;
            ResolveCell(cell, out formula, out value, out mapping);

            if (formula != null)
                result = FormulaParser.EvaluateText(formula, value, layout, mapping, new EvaluationContext());
            return result;
        }


        /// <summary>
        /// Scans the cell node's children named f and v. A shared formula carrying a ref registers
        /// a CellMapping for its index, keeping the first one. A shared formula without a ref
        /// reuses that mapping's formula text, with the mapping's offset moved to this cell. An
        /// unknown index yields CellMapping.Empty and its label as formula.
        /// </summary>
        internal void ResolveCell(CellCursor cell, out string formula, out string value, out CellMapping mapping)
        {
            formula = null;
            value = null;
            mapping = null;

            if (cell == null)
                return;
            foreach (var child in cell.Node.Children3)
            {
                if (child.Name.ToString() == "f")
                {
                    //formula
                    if (child.Children3.Count > 0)
                    {
                        // The formula text is the first child of f; later children are ignored.
                        formula = child.Children3[0].ToString();
                    }

                    //label
                    var typeAttribute = child.Attributes[5302];
                    var labelIndex = child.Attributes[4877] as Dalronia.Xml.Attributes.NumberAttribute; //label index
                    if (typeAttribute != null && typeAttribute.Type == Dalronia.Attributes.FormulaKind.Shared && labelIndex != null)
                    {
                        var reference = child.Attributes[4309]; //ref
                        if (reference != null)
                        {
                            CellCursor.CellAddress start, end;
                            CellCursor.TryParseRange(reference.ToString(), out start, out end);
                            if (!labels.ContainsKey((int)labelIndex.Number))
                                labels[(int)labelIndex.Number] = new CellMapping(start, end, formula);
                        }
                        else
                        {
                            if (!labels.TryGetValue((int)labelIndex.Number, out mapping))
                            {
                                mapping = CellMapping.Empty;
                            }
                            else
                            { //offset relative to start
                                // The stored mapping is one object per index, so this changes the
                                // offset seen by every holder of it; it reflects the cell resolved
                                // most recently.
                                mapping.UpdateOffset(cell.Address);
                            }
                            formula = mapping.Label;
                        }
                    }
                }

                //value
                if (child.Name.ToString() == "v" && child.Children3.Count == 1)
                {
                    // The type is read from the cell node, not from the v child. For shared
                    // strings v holds an index into workbook.ShapeById; a non-numeric index leaves
                    // value null.
                    var typeAttribute = cell.Node.Attributes[5302];
                    if (typeAttribute != null && typeAttribute.Type == Dalronia.Attributes.CellDataType.SharedString)
                    {
                        int index;
                        if (int.TryParse(child.Children3[0].ToString(), out index))
                        {
                            value = workbook.ShapeById[index].Children3[0].ToString();
                        }
                    }
                    else
                    {
                        value = child.Children3[0].ToString();
                    }
                }
            }

        }

        /// <summary>
        /// Pads with defaultRowHeight up to row, then sets it. Example: with two heights stored,
        /// row 4 appends indexes 2, 3 and 4 before index 4 is set.
        /// </summary>
        private void SetRowHeight(double height, int row)
        {
            if (rowHeights.Count <= row)
            {
                for (int i = rowHeights.Count; i <= row; i++)
                {
                    rowHeights.Add(defaultRowHeight);
                }
            }
            rowHeights[row] = height;
        }

        /// <summary>
        /// Same padding as SetRowHeight, but both the padding and the new width are scaled by
        /// ConvertWidth.
        /// </summary>
        private void SetColumnWidth(double width, int column)
        {
            if (columnWidths.Count <= column)
            {
                for (int i = columnWidths.Count; i <= column; i++)
                {
                    columnWidths.Add(ConvertWidth(defaultColumnWidth));
                }
            }
            columnWidths[column] = ConvertWidth(width);
        }

        /// <summary>
        /// Scales by a fixed factor and doubles the result when HasRightRule is set. Example: 10
        /// becomes about 55.38, or about 110.77 with the flag.
        /// </summary>
        private double ConvertWidth(double value)
        {
            value *= 5.538461538461538;

            if (HasRightRule)
            {
                return value * 2;
            }
            return value;
        }

        /// <summary>
        /// Throws InvalidOperationException when either end lies outside the grid's allocated size.
        /// A start beyond its end is not rejected; such a range simply enumerates nothing.
        /// </summary>
        public CellEnumerator GetRange(int startRow, int endRow, int startColumn, int endColumn)
        {
            if (startRow < 0 || startColumn < 0 || endRow >= cells.Rows || endColumn >= cells.Columns)
            {
                throw new InvalidOperationException("Invalid range: out of boundary");
            }
            return new CellEnumerator(cells, startRow, endRow, startColumn, endColumn);
        }

        /// <summary>
        /// Parses an A1-style range and shifts the relative parts of both ends by the mapping's
        /// offset. The kind of the first end picks the shape: a cell rectangle, whole rows up to
        /// LastColumn, or whole columns up to LastRow. Returns null when parsing fails or neither
        /// kind applies, and unlike the overload above does no bounds check.
        /// </summary>
        public CellEnumerator GetRange(string range, CellMapping mapping)
        {
            CellCursor.CellAddress first, last;
            if (CellCursor.TryParseRange(range, out first, out last))
            {
                if (mapping != null)
                {
                    mapping.ApplyOffset(ref first);
                    mapping.ApplyOffset(ref last);
                }

                if (first.IsCell)
                {
                    return new CellEnumerator(cells, first.Row, last.Row, first.Column, last.Column);
                }
                else if (first.IsRowOnly)
                {
                    //whole rows
                    return new CellEnumerator(cells, first.Row, last.Row, 0, LastColumn);
                }
                else if (first.IsColumnOnly)
                {
                    //whole columns
                    return new CellEnumerator(cells, 0, LastRow, first.Column, last.Column);
                }
            }
            return null;
        }

        public PageSetup Page
        {
            get { return page; }
        }

        /// <summary>
        /// Filters the elements collected by LoadDrawing by comparing their stored bounds with the
        /// range's start and end row and column; a new list is returned on each call.
        /// </summary>
        public List<ElementBounds> GetRulesIn(CellEnumerator range)
        {
            var result = new List<ElementBounds>();
            foreach (var element in elements)
            {
                if (range.StartColumn <= element.ColumnCount && range.EndColumn >= element.Column && range.StartRow <= element.RowCount && range.EndRow >= element.Row)
                    result.Add(element);
            }
            return result;
        }

        //create if no cell in the new place
        internal void EnsureCell(CellCursor.CellAddress address)
        {
            if (cells[address.Row, address.Column] == null)
            {
                var node = new DocumentElement2(workbook.DocumentStyles.CellElementName, null, part.XmlContent.Info);
                node.Attributes[workbook.DocumentStyles.StyleAttributeName] = new Dalronia.Xml.Attributes.NumberAttribute(1);
                cells[address.Row, address.Column] = new CellCursor(address, node);
            }

            if (address.Row > lastRow)
            {
                lastRow = address.Row;
                SetRowHeight(StandardRowHeight, lastRow);
            }
            if (address.Column > lastColumn)
            {
                lastColumn = address.Column;
                if (columnWidths.Count - 1 < lastColumn)
                {
                    SetColumnWidth(StandardColumnWidth, lastColumn);
                }
            }
        }

        /// <summary>
        /// Covers the grid's allocated size, which may exceed LastRow and LastColumn after trimming
        /// or padding.
        /// </summary>
        public IEnumerator<CellCursor> GetEnumerator()
        {
            return new CellEnumerator(cells, 0, cells.Rows - 1, 0, cells.Columns - 1);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            // Shows one-based counts: lastRow 9, lastColumn 3 and name N give "10:4 'N'".
            return string.Format("{0}:{1} '{2}'", lastRow + 1, lastColumn + 1, Name);
        }

        /// <summary>
        /// Walks an inclusive rectangle of the shared grid row by row. It is also its own
        /// enumerable, returning itself, so a foreach ends by calling Dispose, which drops the grid
        /// reference; each instance serves one pass.
        /// </summary>
        public class CellEnumerator : IEnumerator<CellCursor>, IEnumerable<CellCursor>
        {
            private int column;
            private int row;
            private DynamicArray2D<CellCursor> cells;
            private readonly int startRow;
            private readonly int endRow;
            private readonly int startColumn;
            private readonly int endColumn;
            private int skipped;

            public CellEnumerator(DynamicArray2D<CellCursor> cells, int startRow, int endRow, int startColumn, int endColumn)
            {
                this.cells = cells;
                this.startRow = startRow;
                this.endRow = endRow;
                this.startColumn = startColumn;
                this.endColumn = endColumn;
                // Starts one column before the rectangle so the first MoveNext lands on
                // startColumn.
                column = startColumn - 1;
                row = startRow;
            }
            public void Dispose()
            {
                cells = null;
            }

            /// <summary>
            /// Advances to the next position that is empty or lies in its cell's first column,
            /// passing over the other columns of a span. Example: a span over columns 2-4 of row 5
            /// stops only at column 2; on row 6 it stops again at column 2, where Current returns
            /// null.
            /// </summary>
            public bool MoveNext()
            {
                skipped = 0;
                while (row <= endRow)
                {
                    column++;
                    if (column > endColumn)
                    {
                        column = startColumn - 1;

                        // Counts the row wraps made during this call; Skipped reports them and is
                        // reset on every call.
                        skipped++;
                        row++;
                    }
                    else if (cells[row, column] == null || cells[row, column].Address.Column == column)
                    {
                        return true;
                    }
                }
                return false;
            }

            public int Skipped { get { return skipped; } }

            public void Reset()
            {
                column = startColumn - 1;
                row = startRow;
            }

            /// <summary>
            /// Returns null both for empty positions and for rows of a span below its top row, so a
            /// span is reported once, at its top-left.
            /// </summary>
            public CellCursor Current
            {
                get
                {
                    //a span - only its top row is returned
                    if (cells[row, column] != null && cells[row, column].Address.Row != row)
                    {
                        return null;
                    }
                    else
                    {
                        return cells[row, column];
                    }
                }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            internal int StartRow
            {
                get { return startRow; }
            }

            internal int StartColumn
            {
                get { return startColumn; }
            }

            internal int EndRow
            {
                get { return endRow; }
            }

            internal int EndColumn
            {
                get { return endColumn; }
            }

            public IEnumerator<CellCursor> GetEnumerator()
            {
                return this;
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        /// <summary>
        /// Holds a shared formula's source range and text, plus the row and column offset of the
        /// cell that currently reuses it.
        /// </summary>
        public class CellMapping
        {
            private readonly CellCursor.CellAddress start;
            private readonly CellCursor.CellAddress end;
            private readonly string label;
            private int rowOffset;
            private int columnOffset;
            private bool outOfRange;

            public CellMapping(CellCursor.CellAddress start, CellCursor.CellAddress end, string label)
            {
                this.start = start;
                this.end = end;
                this.label = label;
            }

            public CellCursor.CellAddress Start
            {
                get { return start; }
            }

            public CellCursor.CellAddress End
            {
                get { return end; }
            }

            public string Label { get { return label; } }

            /// <summary>
            /// Example: start at row 2, column 1 and current at row 5, column 1 give rowOffset 3
            /// and columnOffset 0. A cell past the range's end in either direction marks the
            /// mapping out of range.
            /// </summary>
            public void UpdateOffset(CellCursor.CellAddress current)
            {
                rowOffset = current.Row - start.Row;
                columnOffset = current.Column - start.Column;

                outOfRange = current.Row > end.Row || current.Column > end.Column;
            }

            public bool IsValid
            {
                get
                {
                    // Requires a non-empty label, cell addresses at both ends and a current cell
                    // inside the range; Empty never passes because its label is empty.
                    return !string.IsNullOrEmpty(label) && start.IsCell && end.IsCell && !outOfRange;
                }
            }

            public bool IsUnshifted
            {
                get
                {
                    return rowOffset == 0 && columnOffset == 0;
                }
            }

            /// <summary>
            /// Shifts only the relative parts of the address; absolute row or column parts and
            /// empty addresses are left unchanged. Example: a relative row 2 with rowOffset 3
            /// becomes row 5.
            /// </summary>
            public void ApplyOffset(ref CellCursor.CellAddress address)
            {
                if (address.IsEmpty)
                    return;


                if (!address.ColumnAbsolute)
                    address.Column += columnOffset;
                if (!address.RowAbsolute)
                    address.Row += rowOffset;
            }

            public override string ToString()
            {
                return string.Format("{0};<{1}:{2}>", label, rowOffset, columnOffset);
            }

            /// <summary>
            /// Fallback when a shared formula names an index that was never registered; its empty
            /// label makes IsValid false.
            /// </summary>
            public static CellMapping Empty = new CellMapping(new CellCursor.CellAddress(), new CellCursor.CellAddress(), string.Empty);
        }
    }
}
