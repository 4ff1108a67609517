/*
 * Builds a table's cell grids from parsed content one row at a time, then holds the per-row and
 * per-column arrays that formatting fills in. A caller opens a section with SwitchSection, starts
 * each row with AddElement, places cells with AddCell, SkipCell or the one-index setter, and
 * closes the last section with Flush; InitFormatting then sizes its arrays from the final counts.
 * Header and footer each get their own grid and may be opened once. Body runs may repeat and all
 * append to one shared grid, and rows held together by row spans are recorded as segments in
 * RowGroups. A spanning cell is stored in every slot it covers, and both the free-slot search in
 * AddCell and the body enumerator rely on that.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Formatting.Contents {
	internal partial class TableCollection : ICollection<ContentElement>, IEnumerable
	{
        /// <summary>
        /// One grid for every body run: a later run carries on at the row after the last row of the
        /// run before it.
        /// </summary>
        private readonly DynamicArray2D<TableCell> bodyCells;
        /// <summary>
        /// Null until a header section is opened, and SwitchSection uses that to refuse a second
        /// header.
        /// </summary>
        internal DynamicArray2D<TableCell> headCells;
        /// <summary>
        /// Null until a footer section is opened, and SwitchSection uses that to refuse a second
        /// footer.
        /// </summary>
        internal DynamicArray2D<TableCell> footCells;
        /// <summary>
        /// Grid of the section now open. It is null before the first SwitchSection, so no cell can
        /// be placed before then.
        /// </summary>
        private DynamicArray2D<TableCell> currentCells;
        private bool inBody;
        private readonly List<IXmlNode> elements;
        private ContentElement owner;
        /// <summary>
        /// Row index inside the open section. It is -1 until the section's first AddElement, or
        /// bodyRows - 1 when a body run resumes.
        /// </summary>
        private int currentRow;
        /// <summary>
        /// Next slot AddCell scans from. SwitchSection sets it to -1, so AddCell throws until
        /// AddElement resets it to 0.
        /// </summary>
        private int currentColumn;
        private ContentKind2 section;
        /// <summary>
        /// First body row of the group that has not been closed yet.
        /// </summary>
        private int groupStart;
        /// <summary>
        /// Rows the current group must still take in because of row spans, counted down by
        /// AddElement. AddCell sets int.MaxValue for colSpan 0, so the group stays open until the
        /// section closes.
        /// </summary>
        private int rowsPending;
        private readonly List<Segment> rowGroups;
        private List<Segment> currentGroups;
        /// <summary>
        /// True when the group ending at the current row is already recorded or extended, so
        /// neither AddElement nor SwitchSection may add another segment for it.
        /// </summary>
        private bool groupOpen;
        /// <summary>
        /// Per-section cell totals, saved when a section closes. cellCount is the running total for
        /// the open section.
        /// </summary>
        private int headCellCount;
        private int bodyCellCount;
        private int footCellCount;
        private int cellCount;
        /// <summary>
        /// One past the rightmost column any cell has reached so far.
        /// </summary>
        private int columnCount;
        /// <summary>
        /// Row totals, set when a section closes. bodyRows is cumulative over all body runs.
        /// </summary>
        private int headRows;
        private int bodyRows;
        private int footRows;
        /// <summary>
        /// Number of times a body section was opened.
        /// </summary>
        private int bodyCount;
        /// <summary>
        /// Rows the open section covers, counting rows reached only by row spans. It is -1 before
        /// any section is opened.
        /// </summary>
        private int rowCount;
        private LengthMode alignment;
        private ColumnInfo[] columns;
        private RowInfo[] rows;
        private RowSize[] rowSizes;
        private ColumnSpan[] spans;
        private CellBorder[,] cellBorders;
        private bool locked;
        private SideMap<Border> borders;
        private CellMode headMode;
        private CellMode footMode;
        private LengthAttribute width2;
        internal bool autoFit;
        private double[] rowHeights;
        private double[] columnWidths;
        internal Dalronia.Formatting.Layout.Area.TableLayout pageStyle;
        internal Dalronia.Formatting.Layout.Area.SpanInfo tableStyle;
        private bool excelMode;
        private bool fixedLayout;
        /// <summary>
        /// Gets one entry each time a header, body or footer section closes: that section's row
        /// count (for a body run, only the rows it added).
        /// </summary>
        private readonly List<int> rowStarts = new List<int>();

        public TableCollection()
        {
            bodyCells = new DynamicArray2D<TableCell>();
            alignment = LengthMode.Undefined;
            currentRow = -1;
            // Starting at -1 keeps the first SwitchSection from trimming spans, because
            // currentCells is still null then.
            rowCount = -1;
            currentColumn = 0;
            currentCells = null;
            groupStart = 0;
            rowsPending = 0;
            rowGroups = new List<Segment>();
            section = ContentKind2.None;
            elements = new List<IXmlNode>();
        }

        public double[] RowHeights
        {
            get
            {
                return rowHeights;
            }
            set
            {
                rowHeights = value;
            }
        }

        public double[] ColumnWidths
        {
            get
            {
                return columnWidths;
            }
            set
            {
                columnWidths = value;
            }
        }

        public void StartRowGroup()
        {
            // Outside a body section the call is ignored.
            if (!inBody)
            {
                return;
            }

            // Joins the row being built to the last recorded group: its Length grows by one and
            // groupStart moves past the row. Example: with Segment(0, 1) recorded during row 1,
            // the group ends up covering rows 0 and 1. At least one segment must exist, otherwise
            // index -1 makes the list throw ArgumentOutOfRangeException.
            rowsPending = 1;
            currentGroups[currentGroups.Count - 1].Length++;
            groupStart++;
            groupOpen = true;
        }

        public void AddElement(IXmlNode element)
        {
            // Starts a new row. The countdown set by AddCell from row spans decides whether the
            // rows so far close as a group.
            rowsPending--;
            // currentRow is -1 on the first row of a fresh body, so no empty segment is recorded
            // there.
            if (rowsPending == 0 && currentRow != -1 && inBody)
            {
                // Example: a cell in row 0 with rowSpan 3 sets the countdown to 3. It reaches 0
                // when row 3 starts, and Segment(0, 3) is recorded.
                if (!groupOpen)
                {
                    currentGroups.Add(new Segment(groupStart, currentRow - groupStart + 1));
                }
                // After a resumed body run or a StartRowGroup call, groupOpen is true, and only
                // groupStart moves on.
                groupStart = currentRow + 1;
            }
            groupOpen = false;
            currentRow++;
            elements.Add(element);
            // Resetting the column also re-enables AddCell after SwitchSection set it to -1.
            currentColumn = 0;
        }

        public void SwitchSection(ContentKind2 newSection)
        {
            // When the section ends, cells that still reach into the last row and span past it get
            // their RowSpan cut at that row. Example: a cell at row 1 with rowSpan 3 in a section
            // ending at row 2 gets RowSpan 2.
            if (currentRow + 1 < rowCount)
            {
                for (int i = 0; i < columnCount; i++)
                {
                    TableCell cell = currentCells[currentRow, i];
                    if (cell != null)
                    {
                        cell.RowSpan = currentRow - cell.Row + 1;
                    }
                }
            }

            // Closes the open body group. rowCount drops back to the rows actually started, so
            // rows reached only by spans are not counted.
            if (!groupOpen && inBody)
            {
                currentGroups.Add(new Segment(groupStart, currentRow - groupStart + 1));
                rowCount = currentRow + 1;
                // Setting this keeps a resumed body run from recording the closed group again on
                // its first AddElement, and keeps a second Flush from adding it twice.
                groupOpen = true;
            }

            // Saves the totals of the section being left before the new one resets them.
            switch (section)
            {
                case ContentKind2.Header:
                    rowStarts.Add(rowCount);
                    headRows = rowCount;
                    headCellCount = cellCount;
                    break;
                case ContentKind2.Body:
                    // A body run adds only its new rows to RowStarts. Example: a first run of 3
                    // rows adds 3, and a second run that ends at rowCount 5 adds 2.
                    rowStarts.Add(rowCount - bodyRows);
                    bodyRows = rowCount;
                    bodyCellCount = cellCount;
                    break;
                case ContentKind2.Footer:
                    rowStarts.Add(rowCount);
                    footRows = rowCount;
                    footCellCount = cellCount;
                    break;
            }

            // Header and footer must come first and last, and each may appear once. Any other
            // value, such as None from Flush, opens nothing and leaves the grid references as they
            // are.
            switch (newSection)
            {
                case ContentKind2.Header:
                    if (headCells != null)
                    {
                        throw new InvalidOperationException("Dublicate header.");
                    }
                    if (bodyRows > 0)
                    {
                        throw new InvalidOperationException("Invalid order of table parts (head after body).");
                    }
                    inBody = false;
                    headCells = new DynamicArray2D<TableCell>();
                    currentRow = -1;
                    currentCells = headCells;
                    rowCount = 0;
                    cellCount = 0;
                    break;
                case ContentKind2.Body:
                    if (footRows > 0)
                    {
                        throw new InvalidOperationException("Invalid order of table parts (body after foot).");
                    }
                    inBody = true;
                    currentCells = bodyCells;
                    // Resuming the body continues the shared grid from its last row and its cell
                    // total.
                    rowCount = bodyRows;
                    currentRow = bodyRows - 1;
                    currentGroups = rowGroups;
                    cellCount = bodyCellCount;
                    bodyCount++;
                    break;
                case ContentKind2.Footer:
                    if (footCells != null)
                    {
                        throw new InvalidOperationException("Dublicate footer.");
                    }
                    inBody = false;
                    footCells = new DynamicArray2D<TableCell>();
                    currentRow = -1;
                    currentCells = footCells;
                    rowCount = 0;
                    cellCount = 0;
                    break;
            }

            section = newSection;
            // -1 blocks AddCell until AddElement starts a row. The countdown of 1 lets the first
            // real row close a group.
            currentColumn = -1;
            rowsPending = 1;
        }

        public void Flush()
        {
            // Closes the last section. HeadRows, BodyRows, FootRows and Count only include it
            // after this call, so call it before InitFormatting.
            SwitchSection(ContentKind2.None);
        }

        /// <summary>
        /// Places a cell in the current row at the first run of colSpan free slots at or after
        /// currentColumn. It marks every slot the spans cover and leaves currentColumn one past the
        /// cell.
        /// </summary>
        public TableCell AddCell(ContentElement content, int rowSpan, int colSpan)
        {
            if (currentColumn == -1)
            {
                throw new InvalidOperationException("Call StartNewRow() firstly.");
            }

            // A slot already taken, by a row span from above or by the indexer, restarts the run
            // after it. Example: with slot 1 taken, currentColumn 0 and colSpan 2, the cell lands
            // at columns 2 and 3, and currentColumn ends at 4.
            int f = currentColumn;
            while (currentColumn - f < colSpan)
            {
                if (currentCells[currentRow, currentColumn] != null)
                {
                    f = currentColumn + 1;
                }
                currentColumn++;
            }

            TableCell cell = new TableCell(currentRow, f, rowSpan, colSpan, content, section);
            content.UserData = cell;
            // With colSpan 0 the scan never runs. The cell takes the one slot at f, and the group
            // is held open for the rest of the section.
            if (colSpan == 0)
            {
                currentColumn = f + 1;
                rowsPending = 0x7FFFFFFF;
            }
            else
            {
                rowsPending = System.Math.Max(rowSpan, rowsPending);
            }

            // The cell was already built with the caller's value, so a rowSpan of 0 stays 0 on the
            // cell but covers one row in the grid.
            if (rowSpan == 0)
            {
                rowSpan = 1;
            }

            // currentColumn is now one past the cell, so it can only raise the column count.
            columnCount = System.Math.Max(columnCount, currentColumn);
            rowCount = System.Math.Max(rowCount, currentRow + rowSpan);

            // Storing the same reference in every covered slot is what lets later rows skip the
            // slot and lets the enumerator spot repeats.
            for (int i = 0; i < rowSpan; i++)
            {
                for (int j = f; j < currentColumn; j++)
                {
                    currentCells[currentRow + i, j] = cell;
                }
            }

            cellCount++;

            return cell;
        }

        /// <summary>
        /// On a taken slot the jump is the cell's ColumnSpan counted from currentColumn, not from
        /// the cell's own first column.
        /// </summary>
        public void SkipCell()
        {
            if (currentCells[currentRow, currentColumn] != null)
            {
                currentColumn += currentCells[currentRow, currentColumn].ColumnSpan;
                return;
            }

            currentColumn++;
        }

        public TableCell this[int position]
        {
            // Puts a cell straight into the current row. It updates neither columnCount nor
            // cellCount, and it moves currentColumn only when the cell lands exactly on it.
            set
            {
                if (position == currentColumn)
                {
                    currentColumn++;
                }
                currentCells[currentRow, position] = value;
            }
        }

        /// <summary>
        /// Reads and writes the body grid only, with body-local row indices.
        /// </summary>
        public TableCell this[int row, int position]
        {
            get
            {
                return bodyCells[row, position];
            }
            set
            {
                bodyCells[row, position] = value;
            }
        }

        /// <summary>
        /// Section-local indices. Any kind other than Header, Body or Footer throws.
        /// </summary>
        public TableCell GetCell(int row, int position, ContentKind2 contType)
        {
            if (contType == ContentKind2.Header)
            {
                return headCells[row, position];
            }
            if (contType == ContentKind2.Body)
            {
                return bodyCells[row, position];
            }
            if (contType == ContentKind2.Footer)
            {
                return footCells[row, position];
            }
            throw new InvalidOperationException();
        }

        internal List<Segment> RowGroups
        {
            get
            {
                return rowGroups;
            }
        }

        public int CurrentRow
        {
            get
            {
                return currentRow;
            }
        }

        public int CurrentColumn
        {
            get
            {
                return currentColumn;
            }
            set
            {
                currentColumn = value;
            }
        }

        public int ColumnCount
        {
            get { return columnCount; }
        }

        public int HeadRows
        {
            get { return headRows; }
        }

        public int BodyRows
        {
            get { return bodyRows; }
        }

        public int FootRows
        {
            get { return footRows; }
        }

        /// <summary>
        /// row counts across the whole table, and offset returns how many rows come before the
        /// section it falls in. Example: with 2 head rows and 5 body rows, row 4 is body row 2 with
        /// offset 2, and row 8 is footer row 1 with offset 7. Without a footer, footCells is null
        /// there.
        /// </summary>
        public TableCell GetCellWithOffset(int row, int position, out int offset)
        {
            offset = 0;
            if (row < headRows && headRows > 0)
            {
                return headCells[row, position];
            }

            row -= headRows;
            offset += headRows;
            if (row < bodyRows && BodyRows > 0)
            {
                return bodyCells[row, position];
            }

            row -= bodyRows;
            offset += bodyRows;
            return footCells[row, position];
        }

        /// <summary>
        /// Maps the table-wide row the same way as GetCellWithOffset.
        /// </summary>
        public void SetCell(int row, int position, TableCell cell)
        {
            if (row < headRows && headRows > 0)
            {
                headCells[row, position] = cell;
                return;
            }

            row -= headRows;
            if (row < bodyRows && BodyRows > 0)
            {
                bodyCells[row, position] = cell;
                return;
            }

            row -= bodyRows;
            footCells[row, position] = cell;
        }

        public ContentElement Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        public ContentKind2 Section
        {
            get { return section; }
        }

        public bool ExcelMode
        {
            get
            {
                return excelMode;
            }
            set
            {
                excelMode = value;
            }
        }

        public bool FixedLayout
        {
            get
            {
                return fixedLayout;
            }
            set
            {
                fixedLayout = value;
            }
        }

        public void SetColumnCount(int count)
        {
            // Outside ExcelMode the column count comes only from the cells placed, so setting it
            // here throws.
            if (ExcelMode)
            {
                columnCount = count;
                return;
            }

            throw new InvalidOperationException("This method can be use only in case ExcelMode");
        }

        /// <summary>
        /// Sizes the formatting arrays from the final counts, so it must follow Flush.
        /// </summary>
        public void InitFormatting()
        {
            // The check looks at Borders, which this method does not assign. A second call is
            // refused only after a caller has set Borders.
            if (borders != null)
            {
                throw new InvalidOperationException("InitFormatting have already called.");
            }

            columns = new ColumnInfo[columnCount];
            rows = new RowInfo[columnCount];
            int totalRows = headRows + bodyRows + footRows;
            rowSizes = new RowSize[totalRows];
            rowHeights = new double[totalRows];
            // NaN marks a row height that has not been worked out yet.
            for (int i = 0; i < rowHeights.Length; i++)
            {
                rowHeights[i] = double.NaN;
            }
            columnWidths = new double[columnCount];
            spans = new ColumnSpan[totalRows];
            cellBorders = new CellBorder[totalRows, columnCount];
            // -1 is neither Default nor Custom, so both modes read as unset until they are
            // assigned.
            headMode = (CellMode)(-1);
            footMode = (CellMode)(-1);
        }

        public List<int> RowStarts
        {
            get
            {
                return rowStarts;
            }
        }

        public LengthMode Alignment
        {
            get
            {
                return alignment;
            }
            set
            {
                alignment = value;
            }
        }

        public LengthAttribute Width2
        {
            get
            {
                return width2;
            }
            set
            {
                width2 = value;
            }
        }

        public List<IXmlNode> Elements
        {
            get
            {
                return elements;
            }
        }

        public ColumnInfo[] Columns
        {
            get
            {
                return columns;
            }
        }

        public RowInfo[] Rows
        {
            get
            {
                return rows;
            }
        }

        public RowSize[] RowSizes
        {
            get
            {
                return rowSizes;
            }
        }

        public ColumnSpan[] Spans
        {
            get
            {
                return spans;
            }
        }

        public SideMap<Border> Borders
        {
            get
            {
                return borders;
            }
            set
            {
                borders = value;
            }
        }

        public CellBorder[,] CellBorders
        {
            get
            {
                return cellBorders;
            }
        }

        public bool Locked
        {
            get
            {
                return locked;
            }
            set
            {
                locked = value;
            }
        }

        public CellMode HeadMode
        {
            get
            {
                return headMode;
            }
            set
            {
                headMode = value;
            }
        }

        public CellMode FootMode
        {
            get
            {
                return footMode;
            }
            set
            {
                footMode = value;
            }
        }

        #region ICollection<ContentElement> Members

        void ICollection<ContentElement>.Add(ContentElement item)
        {
            // Cells only enter through AddCell, so adding a bare element is refused.
            throw new System.InvalidOperationException("ICollection.Add() not supported in table context!");
        }

        void ICollection<ContentElement>.Clear()
        {
            throw new System.InvalidOperationException("ICollection.Clear() not supported in table context!");
        }

        /// <summary>
        /// Searches the body grid only, by reference. The object casts bypass any == operator on
        /// ContentElement.
        /// </summary>
        bool ICollection<ContentElement>.Contains(ContentElement item)
        {
            int p = bodyCells.Rows;
            int q = bodyCells.Columns;

            for (int i = 0; i < p; i++)
            {
                for (int j = 0; j < q; j++)
                {
                    TableCell cell = bodyCells[i, j];
                    if (cell != null && (object)cell.Element2 == (object)item)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Writes only what the enumerator yields, which is body cells. The array needs room from
        /// arrayIndex for all of them, otherwise indexing throws IndexOutOfRangeException.
        /// </summary>
        public void CopyTo(ContentElement[] array, int arrayIndex)
        {
            foreach (ContentElement c in this)
            {
                array[arrayIndex] = c;
                arrayIndex++;
            }
        }

        /// <summary>
        /// The sum of the per-section totals saved at close. Cells of a section still open are left
        /// out until SwitchSection or Flush.
        /// </summary>
        public int Count
        {
            get { return headCellCount + bodyCellCount + footCellCount; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        bool ICollection<ContentElement>.Remove(ContentElement item)
        {
            // Nothing is removed, and the result is always false.
            return false;
        }

        #endregion

        #region IEnumerable<ContentElement> Members

        public IEnumerator<ContentElement> GetEnumerator()
        {
            // Walks only the body rows, each distinct cell once.
            return new CellEnumerator(bodyCells, bodyRows, columnCount);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        public override string ToString()
        {
            // Example: 5 rows, 3 columns and no width give "5x3 w:NaN".
            return string.Format("{0}x{1} w:{2}", headRows + bodyRows + footRows, columnCount, width2 != null ? width2.ToString() : "NaN");
        }

		/// <summary>
		/// One placed cell: its first row and column in its section's grid, its spans, and the
		/// content it wraps. Column is fixed, but SwitchSection can still shorten RowSpan.
		/// </summary>
		public class TableCell
		{
			private int m_row;

			private readonly int m_col;

			private int m_colSpan;

			private int m_rowSpan;

			private ContentElement m_content;

            /// <summary>
            /// The section the cell was added in, so its Row is local to that section's grid.
            /// </summary>
            private ContentKind2 m_section;

            private LengthAttribute m_width;

            private double m_offsetX;

            private double m_offsetY;

            private VerticalAlign m_format;

			public TableCell(
				int row, 
				int col, 
				int rowSpan, 
				int colSpan, 
                ContentElement content,
                ContentKind2 section)
			{
				m_row = row;
				m_col = col;
				m_colSpan = colSpan;
				// A span of 0 is kept as given. AddCell lays such a cell out as one row or one
				// column.
				m_rowSpan = rowSpan;
				m_content = content;
                m_section = section;
			}

			public int Row
			{
				get
				{
					return m_row;
				}
				set
				{
					m_row = value;
				}
			}

			public int Column
			{
				get
				{
					return m_col;
				}
			}

			public int ColumnSpan
			{
				get
				{
					return m_colSpan;
				}
				set
				{
					m_colSpan = value;
				}
			}

			public int RowSpan
			{
				get
				{
					return m_rowSpan;
				}
				set
				{
					m_rowSpan = value;
				}
			}

			public ContentElement Element2
			{
				get
				{
					return m_content;
				}
				internal set
				{
					m_content = value;
				}
			}

            public LengthAttribute Width
            {
                get
                {
                    return m_width;
                }
                set
                {
                    m_width = value;
                }
            }

            public double OffsetX
            {
                get
                {
                    return m_offsetX;
                }
                set
                {
                    m_offsetX = value;
                }
            }

            public double OffsetY
            {
                get
                {
                    return m_offsetY;
                }
                set
                {
                    m_offsetY = value;
                }
            }

            /// <summary>
            /// The width the content needs unbroken, as the measuring pass stores it in OffsetY.
            /// </summary>
            public double MinWidth
            {
                get
                {
                    return m_offsetY;
                }
            }

            public VerticalAlign Format
            {
                get
                {
                    return m_format;
                }
                set
                {
                    m_format = value;
                }
            }

            public ContentKind2 Section
            {
                get
                {
                    return m_section;
                }
            }

			public override string ToString()
			{
                return string.Format("({0}:{1}, {2}:{3}) w:{4}", 
                    new object[] { 
                        m_row, 
                        m_rowSpan,
                        m_col,
                        m_colSpan,
                        m_width != null? m_width.ToString(): "NaN"
                    });
			}
		}

        /// <summary>
        /// Holds a cell's original side map together with two separately assigned top and bottom
        /// borders.
        /// </summary>
        public class CellBorder
        {
            private readonly SideMap<Border> m_originalBorder;
            private Border m_wdBorder;
            private Border m_hdBorder;

            public CellBorder(SideMap<Border> border)
            {
                m_originalBorder = border;
            }

            public SideMap<Border> Border
            {
                get
                {
                    return m_originalBorder;
                }
            }

            internal Border TopBorder
            {
                get
                {
                    return m_wdBorder;
                }
                set
                {
                    m_wdBorder = value;
                }
            }

            internal Border BottomBorder
            {
                get
                {
                    return m_hdBorder;
                }
                set
                {
                    m_hdBorder = value;
                }
            }
        }

        /// <summary>
        /// Describes one column by index, position and source node, plus an optional width and
        /// border map.
        /// </summary>
        public class ColumnInfo
        {
            private readonly int index;
            private readonly int position;
            private readonly IXmlNode element;
            private LengthAttribute width;
            private SideMap<Border> m_b;

            public ColumnInfo(int index, int position, IXmlNode element)
            {
                this.index = index;
                this.position = position;
                this.element = element;
            }

            public ColumnInfo(int index, int position, LengthAttribute width, SideMap<Border> border, IXmlNode element)
                : this(index, position, element)
            {
                this.width = width;
                m_b = border;
            }

            public int Index
            {
                get
                {
                    return index;
                }
            }

            public int Position
            {
                get
                {
                    return position;
                }
            }

            public IXmlNode Element
            {
                get
                {
                    return element;
                }
            }

            public LengthAttribute Width
            {
                get
                {
                    return width;
                }
                set
                {
                    width = value;
                }
            }

            public SideMap<Border> Border
            {
                get
                {
                    return m_b;
                }
                set
                {
                    m_b = value;
                }
            }

            /// <summary>
            /// Returns null when the builder has no style sheet or ApplyAttributes reports false
            /// for the column's node, so callers must handle null.
            /// </summary>
            public Dalronia.Xml.Css.ComputedStyle CreateRenderer(FlowContentBuilder builder)
            {
                Dalronia.Xml.Css.ComputedStyle.StyleBuilder styleBuilder = builder.GetStyleSheet();
                if (styleBuilder != null && styleBuilder.ApplyAttributes(element))
                {
                    return styleBuilder.Create();
                }

                return null;
            }
        }

        /// <summary>
        /// Describes one row by index, position and source node, with an optional border map.
        /// </summary>
        public class RowInfo
        {
            private readonly int index;
            private readonly int position;
            private readonly IXmlNode element;
            private SideMap<Border> m_b;

            public RowInfo(int index, int position, IXmlNode element)
            {
                this.index = index;
                this.position = position;
                this.element = element;
            }

            public RowInfo(int index, int position, SideMap<Border> border, IXmlNode element)
                : this(index, position, element)
            {
                m_b = border;
            }

            public int Index
            {
                get
                {
                    return index;
                }
            }

            public int Position
            {
                get
                {
                    return position;
                }
            }

            public IXmlNode Element
            {
                get
                {
                    return element;
                }
            }

            public SideMap<Border> Border
            {
                get
                {
                    return m_b;
                }
                set
                {
                    m_b = value;
                }
            }

            /// <summary>
            /// Same as for ColumnInfo, but applied to the row's node.
            /// </summary>
            public Dalronia.Xml.Css.ComputedStyle CreateRenderer(FlowContentBuilder builder)
            {
                Dalronia.Xml.Css.ComputedStyle.StyleBuilder styleBuilder = builder.GetStyleSheet();
                if (styleBuilder != null && styleBuilder.ApplyAttributes(element))
                {
                    return styleBuilder.Create();
                }

                return null;
            }
        }

        /// <summary>
        /// Per-row sizing data: a height, a minimum height and three size modes.
        /// </summary>
        public class RowSize
        {
            private IXmlNode m_xmlElement;
            private SideMap<Border> m_b;
            private double m_height;
            private double m_minHeight;
            /// <summary>
            /// All three modes start as Auto, including for the parameterless constructor.
            /// </summary>
            private SizeSpec m_heightMode = SizeSpec.Auto;
            private SizeSpec m_minHeightMode = SizeSpec.Auto;
            private SizeSpec m_maxHeightMode = SizeSpec.Auto;

            /// <summary>
            /// The heights stay 0.0 here, not NaN, so HasMinHeight is true for a RowSize built this
            /// way.
            /// </summary>
            public RowSize()
            {
            }

            public RowSize(SideMap<Border> border, double height, double minHeight, IXmlNode xmlElement)
            {
                this.m_b = border;
                this.m_height = height;
                this.m_minHeight = minHeight;
                this.m_xmlElement = xmlElement;
            }

            public SideMap<Border> Border
            {
                get
                {
                    return m_b;
                }
                set
                {
                    m_b = value;
                }
            }

            public double Height
            {
                get
                {
                    return m_height;
                }
                set
                {
                    m_height = value;
                }
            }

            public double MinHeight
            {
                get
                {
                    return m_minHeight;
                }
                set
                {
                    m_minHeight = value;
                }
            }

            public bool HasMinHeight
            {
                get
                {
                    // Only NaN counts as "no minimum": 0 still counts as a minimum height.
                    return !double.IsNaN(m_minHeight);
                }
            }

            // The readers hand the border spacing in as Height (across, between columns) and
            // MinHeight (down, between rows); both stay NaN when the cells share collapsed borders.
            // The layout reads them, and the separate-borders flag, under these names.
            public bool IsSeparate { get { return HasMinHeight; } }
            /// <summary>
            /// These add no state. Setting MinHeight to NaN turns IsSeparate, HasGap and
            /// IsCollapsed false together, and setting Height changes Gap and CollapsedWidth.
            /// </summary>
            public bool HasGap { get { return HasMinHeight; } }
            public bool IsCollapsed { get { return HasMinHeight; } }
            public double Spacing { get { return m_minHeight; } }
            public double CollapsedHeight { get { return m_minHeight; } }
            public double Gap { get { return m_height; } }
            public double CollapsedWidth { get { return m_height; } }
            // The row's keeps as the table split reads them: with next, with previous, together.
            public SizeSpec TopSpacing { get { return m_minHeightMode; } }
            /// <summary>
            /// These return the mode fields directly, so assigning MinHeightMode, HeightMode or
            /// MaxHeightMode changes them.
            /// </summary>
            public SizeSpec FirstSplitSpacing { get { return m_heightMode; } }
            public SizeSpec SplitSpacing { get { return m_maxHeightMode; } }

            /// <summary>
            /// Returns null unless a style sheet exists and ApplyAttributes accepts the row's node.
            /// </summary>
            public Dalronia.Xml.Css.ComputedStyle CreateRenderer(FlowContentBuilder builder)
            {
                Dalronia.Xml.Css.ComputedStyle.StyleBuilder styleBuilder = builder.GetStyleSheet();
                if (styleBuilder != null && styleBuilder.ApplyAttributes(m_xmlElement))
                {
                    return styleBuilder.Create();
                }

                return null;
            }

            public SizeSpec HeightMode
            {
                get
                {
                    return m_heightMode;
                }
                set
                {
                    m_heightMode = value;
                }
            }

            public SizeSpec MinHeightMode
            {
                get
                {
                    return m_minHeightMode;
                }
                set
                {
                    m_minHeightMode = value;
                }
            }

            public SizeSpec MaxHeightMode
            {
                get
                {
                    return m_maxHeightMode;
                }
                set
                {
                    m_maxHeightMode = value;
                }
            }
        }

        /// <summary>
        /// An immutable record of index, position, border map and source node. Only CreateRenderer
        /// does any work.
        /// </summary>
        public class ColumnSpan
        {
            private readonly int position;
            private readonly int index;
            private readonly SideMap<Border> m_border;
            private readonly IXmlNode m_xmlElement;

            public ColumnSpan(int index, int position, SideMap<Border> border, IXmlNode xmlElement)
            {
                this.position = position;
                this.index = index;
                this.m_border = border;
                this.m_xmlElement = xmlElement;
            }

            public int Position
            {
                get
                {
                    return position;
                }
            }

            public int Index
            {
                get
                {
                    return index;
                }
            }

            public SideMap<Border> Border
            {
                get
                {
                    return m_border;
                }
            }

            public Dalronia.Xml.Css.ComputedStyle CreateRenderer(FlowContentBuilder builder)
            {
                Dalronia.Xml.Css.ComputedStyle.StyleBuilder styleBuilder = builder.GetStyleSheet();
                // Returns null unless a style sheet exists and ApplyAttributes accepts this node.
                if (styleBuilder != null && styleBuilder.ApplyAttributes(m_xmlElement))
                {
                    return styleBuilder.Create();
                }

                return null;
            }
        }

        /// <summary>
        /// Класс доступа в коллекцию.
        /// </summary>
        private class CellEnumerator : IEnumerator<ContentElement>
        {
            /// <summary>
            /// Walks a grid row by row, skipping empty slots and the repeated slots of spanned
            /// cells. Dispose sets this to null, and later calls then fail.
            /// </summary>
            private DynamicArray2D<TableCell> cells;

            private int row;
            private int column;
            /// <summary>
            /// Set once MoveNext has returned false. After that both MoveNext and Current throw.
            /// </summary>
            private bool reached;

            private readonly int rowCount;
            private readonly int columnCount;

            public CellEnumerator(
                DynamicArray2D<TableCell> cells,
                int rowCount,
                int columnCount)
            {
                this.cells = cells;
                this.rowCount = rowCount;
                this.columnCount = columnCount;
                row = 0;
                // Column -1 makes the first MoveNext start its search at slot (0, 0).
                column = -1;
            }

            #region IEnumerator<ContentElement> Members

            public void Dispose()
            {
                cells = null;
            }

            #endregion

            #region IEnumerator Members

            public bool MoveNext()
            {
                if (reached)
                {
                    throw new System.InvalidOperationException("TableCollection.Enumerator have already reach last element. " +
                        "Call Reset() for reusing.");
                }

                // On the first call, the first non-empty slot is always the top-left slot of its
                // cell, so no repeat check is needed.
                if (column == -1)
                {
                    return MoveToNextCell();
                }

                // A slot is accepted only if its cell differs from the last one yielded and starts
                // in the current row. Example: A at (0,0) with rowSpan 2, then B at (0,1): from B,
                // slot (1,0) holds A again and is skipped, because A starts in row 0.
                TableCell previous = cells[row, column];
                while (MoveToNextCell())
                {
                    TableCell next = cells[row, column];
                    if ((previous.Row != next.Row || previous.Column != next.Column) && next.Row == row)
                    {
                        return true;
                    }
                }

                reached = true;
                return false;
            }

            public void Reset()
            {
                row = -1;
                column = 0;
            }

            public ContentElement Current
            {
                get
                {
                    if (reached)
                    {
                        throw new System.InvalidOperationException("TableCollection.Enumerator have already reach " +
                            "last element. Call Reset() for reusing.");
                    }

                    // Row is -1 only after Reset.
                    if (row == -1)
                    {
                        throw new System.InvalidOperationException("Call MoveNext() firstly.");
                    }

                    return cells[row, column].Element2;
                }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            #endregion

            /// <summary>
            /// Advances one slot, wrapping to the next row at columnCount, and stops at the first
            /// non-null slot. It returns false once the row reaches rowCount.
            /// </summary>
            private bool MoveToNextCell()
            {
                column++;

                if (column == columnCount)
                {
                    column = 0;
                    row++;
                }

                while (column < columnCount && row < rowCount)
                {
                    if (cells[row, column] != null)
                        return true;

                    column++;

                    if (column == columnCount)
                    {
                        column = 0;
                        row++;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// InitFormatting stores -1 in HeadMode and FootMode, a value that is neither of these two.
        /// </summary>
        public enum CellMode
        {
            Default,
            Custom
        }
    }
}
