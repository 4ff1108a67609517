using System;
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Formatting.Layout;
namespace Dalronia.Formatting.Contents.Positions
{
    /// <summary>
    /// Represents position of table content.
    /// </summary>
    internal class TablePosition : ContentPosition
    {
        /// <summary>
        /// Represents one position in row.
        /// </summary>
        public class CellPosition
        {
            private readonly TableCollection.TableCell cell;
            private readonly ContentPosition position;

            /// <summary>
            /// Copy constructor.
            /// </summary>
            /// <param name="tcp">Source position.</param>
            public CellPosition(TablePosition.CellPosition tcp)
            {
                cell = tcp.cell;
                position = tcp.position.Clone();
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="CellPosition"/> class.
            /// </summary>
            /// <param name="cell">Table cell.</param>
            /// <param name="position">Position in cell.</param>
            public CellPosition(TableCollection.TableCell cell, ContentPosition position)
            {
                this.cell = cell;
                this.position = position;
            }

            /// <inheritdoc />
            public TablePosition.CellPosition Clone()
            {
                return new CellPosition(this);
            }

            /// <summary>
            /// Gets a cell of row.
            /// </summary>
            public TableCollection.TableCell Cell
            {
                get { return cell; }
            }
            /// <summary>
            /// Gets a position in cell.
            /// </summary>
            public ContentPosition Position
            {
                get { return position; }
            }
        }

        private readonly TablePosition.CellPosition[] cellPositions; // positions of not fully placed cells
        private TableCollection table;
        private int rowIndex; // current row number
        private int rowGroupIndex; // current group number

        private bool finished;
        /// <summary>
        /// Initilizes a new instance of the <see cref="TablePosition"/> class.
        /// </summary>
        /// <param name="element">Element used for creating table position.</param>
        public TablePosition(ContentElement element)
            : base(element)
        {
            table = element.Children4 as TableCollection;
            if (table == null)
                throw new ArgumentException("element is incorrect table element.");

            rowIndex = 0; // start from first visible row
            rowGroupIndex = 0;
            if (table.BodyRows > 0)
            {
                // create and zero position for starting from scratch
                cellPositions = new CellPosition[table.ColumnCount];
                for (var iCol = 0; iCol < table.ColumnCount; ++iCol)
                {
                    // Only the top-left slot of a spanning cell holds a position; other slots of
                    // the span stay null.
                    if (table[rowIndex, iCol] != null && table[rowIndex, iCol].Column == iCol)
                    {
                        cellPositions[iCol] = new CellPosition(table[rowIndex, iCol],
                                                  table[rowIndex, iCol].Element2.CreatePosition(null, null));
                    }
                    else
                        cellPositions[iCol] = null;
                }
            }
            else
                finished = true;
        }

        /// <summary>
        /// Initilizes a new instance of the <see cref="TablePosition"/> class for
        /// positioning starting from second logical page.
        /// </summary>
        /// <param name="element">Element used for creating table position.</param>
        /// <param name="grid">Input layout info position.</param>
        public TablePosition(ContentElement element, CellGrid grid)
            : base(element)
        {
            if (element.Children4 == null)
                throw new ArgumentException("element is incorrect table element.");
            table = element.Children4 as TableCollection;
            if (table == null)
                throw new ArgumentException("element is incorrect table element.");
            if (table.CellBorders == null)
                throw new InvalidOperationException("Contents of element have to be already filled.");

            // restore row number from input layout position
            rowIndex = grid.FirstColumn;

            // current group number from rowIndex content position
            rowGroupIndex = -1;
            for (var i = 0; i < table.BodyRows; ++i)
            {
                // The first group whose end is past rowIndex is the group holding that row; groups
                // are assumed ordered by Start.
                if (rowIndex < table.RowGroups[i].Start + table.RowGroups[i].Length)
                {
                    rowGroupIndex = i;
                    break;
                }
            }

            if (rowGroupIndex == -1)
                throw new ArgumentException("rowNr");

            cellPositions = new CellPosition[table.ColumnCount];
            for (var iCol = 0; iCol < cellPositions.Length; ++iCol)
            {
                GridCell<Area> gridCell = grid[rowIndex, iCol];
                if (gridCell != null)
                {
                    TableCollection.TableCell cell = table[rowIndex, iCol];
                    // The shared table cell is modified here with values taken from the grid cell.
                    cell.Row = gridCell.Column;
                    cell.RowSpan = gridCell.Row;

                    cellPositions[iCol] = new CellPosition(
                        new TableCollection.TableCell(gridCell.Column, gridCell.EndColumn, gridCell.Row, gridCell.EndRow, gridCell.Content.Content, ContentKind2.Header),
                        gridCell.Content.CreatePosition(null));
                }
                else
                {

                    // table tells us it didn't display
                    TableCollection.TableCell tableCell = table[rowIndex, iCol];
                    if (tableCell != null && tableCell.Row == rowIndex)
                    {
                        cellPositions[iCol] = new CellPosition(tableCell,
                                                  tableCell.Element2.CreatePosition(null, null));
                        if (grid.IsLocked)
                        {
                            // no more contents excepts rows remain which start here
                            cellPositions[iCol].Position.RetreatTo(null);
                        }
                    }
                }

                if (grid.RowFlags[iCol])
                {
                    // table tells us content is done (due to clipping)
                    cellPositions[iCol].Position.RetreatTo(null);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TablePosition"/> class by
        /// specifying a source.
        /// </summary>
        /// <param name="source">Source object.</param>
        protected TablePosition(TablePosition source)
            : base(source.element)
        {
            table = source.table;
            rowIndex = source.rowIndex;
            rowGroupIndex = source.rowGroupIndex;
            finished = source.finished;
            if (source.cellPositions != null)
            {
                // Each cell position is cloned so the copy and source advance on their own.
                cellPositions = new CellPosition[table.ColumnCount];
                for (var i = 0; i < cellPositions.Length; ++i)
                {
                    cellPositions[i] = source.cellPositions[i] != null ? source.cellPositions[i].Clone() : null;
                }
            }
        }

        /// <inheritdoc />
        public override bool IsAtEnd
        {
            get
            {
                if (table.BodyRows == 0)
                    return true;

                // Only row zero can be at the start; any later row means content was already
                // placed.
                if (rowIndex != 0)
                    return false;

                foreach (var pos in cellPositions)
                {
                    if (pos != null)
                        if (!pos.Position.IsAtEnd)
                            return false;
                }
                return true;
            }
        }

        /// <inheritdoc />
        public override bool IsEmpty
        {
            get
            {
                if (finished)
                    return true;
                // A row still to come means content remains; past the body rows, nothing remains.
                if (rowIndex < table.BodyRows)
                    return false;
                if (rowIndex > table.BodyRows)
                    return true;

                // need falling from is not enough, must last not placed contents complity
                foreach (var pos in cellPositions)
                {
                    if (pos != null)
                    {
                        if (!pos.Position.IsEmpty)
                            return false;
                    }
                }
                return true;
            }
        }
        /// <inheritdoc />
        public override void AdvanceTo(ContentPosition limit)
        {
            throw new InvalidOperationException("Unsupported operation in table context.");
        }
        /// <inheritdoc />
        public override void RetreatTo(ContentPosition source)
        {
            if (source == null)
            {
                if (table.BodyRows > 0)
                {
                    // Builds end-state cell positions for the last row, so comparisons against
                    // this position see every cell fully placed.
                    rowIndex = table.BodyRows - 1; // last table row for navigating through all contents elements
                    for (var iCol = 0; iCol < table.ColumnCount; ++iCol)
                    {
                        var cell = table[rowIndex, iCol];
                        if (cell == null || cell.Row != rowIndex || cell.Column != iCol)
                            cellPositions[iCol] = null;
                        else
                        {
                            var position = cell.Element2.CreatePosition(null, null);
                            position.RetreatTo(null);
                            cellPositions[iCol] = new CellPosition(cell, position);
                        }
                    }
                }
                // Index one past the last row marks the end of the table.
                rowIndex = table.BodyRows; // table index after last row
                return;
            }

            TablePosition pos = (TablePosition)source;
            rowIndex = pos.rowIndex;
            // cellPositions keeps its own array size, so the source is assumed to be over a table
            // with the same column count.
            table = pos.table;

            for (var i = 0; i < cellPositions.Length; ++i)
            {
                cellPositions[i] = pos.cellPositions[i] != null ?
                    pos.cellPositions[i].Clone() : null;
            }
        }

        /// <inheritdoc />
        public override ContentPosition Clone()
        {
            return new TablePosition(this);
        }

        /// <inheritdoc />
        public override bool IsBefore(ContentPosition limit)
        {
            // there's no required elements
            if (table.BodyRows == 0)
                return false;

            if (limit == null)
            {
                if (rowIndex < table.BodyRows)
                    return true;
                return false;
            }

            var tablePos = (TablePosition)limit;
            // A row behind the limit's row returns false here, unlike the sequence positions.
            if (rowIndex < tablePos.RowIndex)
                return false;
            // Past the last row only unfinished cell parts can still be before the limit.
            if (rowIndex == table.BodyRows)
            {
                // if last row have uncommitted parts
                for (var i = 0; i < cellPositions.Length; ++i)
                {
                    if (cellPositions[i] != null && tablePos.Cells[i] != null
                        && cellPositions[i].Position.IsBefore(tablePos.Cells[i].Position))
                        return true;
                }
            }

            return false;
        }
        /// <inheritdoc />
        public override ContentPosition Next(ContentPosition limit, out ContentPosition childLimit, CellState context)
        {
            throw new InvalidOperationException("Unsupported operation in table context.");
        }

        /// <summary>
        /// Returns false if recent row is before row of <paramref name="limit"/>.
        /// </summary>
        /// <param name="limit">Layout pos.</param>
        public bool IsRowValid(TablePosition limit)
        {
            // With no limit, any row before the body row count is valid; with a limit, only rows
            // at or past its row.
            if (limit == null && rowIndex < table.BodyRows)
                return true;
            if (limit != null && rowIndex < limit.RowIndex)
                return false;
            return true;
        }

        /// <summary>
        /// Returns true if next row group exist.
        /// </summary>
        /// <param name="limit">Not null for checking ufinished parts.</param>
        public bool NextRowGroup2(TablePosition limit)
        {
            if (rowGroupIndex == table.RowGroups.Count - 1)
            {
                // Last group reached: the position is marked finished, so IsEmpty becomes true.
                finished = true;
                return false;
            }
            rowGroupIndex++;
            // The group index is advanced before this check, so a false return here still leaves
            // it moved on.
            if (limit != null && table.RowGroups[rowGroupIndex].Start > limit.rowIndex)
                return false;
            // Cell positions are reset to fresh starts for the group's first row; only origin
            // slots of spans get positions.
            rowIndex = table.RowGroups[rowGroupIndex].Start;
            for (var i = 0; i < table.ColumnCount; ++i)
            {
                if (table[rowIndex, i] != null && table[rowIndex, i].Column == i)
                {
                    cellPositions[i] = new CellPosition(table[rowIndex, i],
                                              table[rowIndex, i].Element2.CreatePosition(null, null));
                }
                else cellPositions[i] = null;
            }
            return true;
        }


        /// <summary>
        /// Row data from recent position to end of current row group.
        /// </summary>
        public class CellMatch
        {
            private readonly TableCollection.TableCell cell;
            private readonly ContentPosition current;
            private readonly ContentPosition limit;

            /// <summary>
            /// Initializes a new instance of the <see cref="CellMatch"/> class.
            /// </summary>
            /// <param name="cell">Table cell.</param>
            /// <param name="current">Current position in cell.</param>
            /// <param name="limit">Limiting position in cell. Can be null.</param>
            public CellMatch(TableCollection.TableCell cell, ContentPosition current, ContentPosition limit)
            {
                this.cell = cell;
                this.limit = limit;
                this.current = current;
            }
            /// <summary>
            /// Gets a table cell.
            /// </summary>
            public TableCollection.TableCell Cell
            {
                get { return cell; }
            }

            /// <summary>
            /// Gets a current position in a cell.
            /// </summary>
            public ContentPosition Position2
            {
                get { return current; }
            }

            /// <summary>
            /// Gets a limiting position in a cell.
            /// </summary>
            public ContentPosition ContextPosition
            {
                get { return limit; }
            }

            /// <inheritdoc />
            public override string ToString()
            {
                return cell.ToString();
            }
        }

        /// <summary>
        /// Gets a row data from recent position to end of current row group.
        /// </summary>
        public IEnumerable<CellMatch> EnumerateRowCells(TablePosition limit)
        {
            var chunk = table.RowGroups[rowGroupIndex];
            // The same match list is reused on each call, so earlier results are overwritten.
            matches.Clear();
            RowsVisited = 0;
            while (true)
            {
                for (var i = 0; i < table.ColumnCount; ++i)
                {
                    var cell = table[rowIndex, i];
                    if (cell != null && cell.Row == rowIndex && cell.Column == i)
                    {
                        var curr = FindPosition(i, cellPositions);
                        if (curr != null)
                        {
                            ContentPosition limitPosition = null;
                            // Limits are taken only for cells whose rows reach the limit's row.
                            if (limit != null && limit.RowIndex <= cell.Row + cell.RowSpan)
                            {
                                limitPosition = FindPosition(i, limit.Cells);
                            }
                            matches.Add(new CellMatch(cell, curr, limitPosition));
                        }
                    }
                }
                RowsVisited++;
                rowIndex++;
                // Stopping at the limit row: positions for that row are prepared so layout can
                // resume there next time.
                if (limit != null && rowIndex == limit.rowIndex)
                {
                    if (rowIndex >= table.BodyRows)
                        break;
                    // last row is not fully forwarded or it will will be modified
                    for (var i = 0; i < table.ColumnCount; ++i)
                    {
                        var cell = table[rowIndex, i];
                        // Empty slots of that row get no position.
                        if (cell == null)
                            cellPositions[i] = null;
                        else if (cell.Row == rowIndex && cell.Column == i)
                        {
                            cellPositions[i] = new CellPosition(cell,
                                                  cell.Element2.CreatePosition(null, null));
                        }
                        else
                        {
                            cellPositions[i] = new CellPosition(cell,
                                                                                                 FindPosition(i, cellPositions));
                        }
                    }
                    break;
                }
                // Leaves at the end of the current row group; otherwise new cells of the next row
                // start fresh.
                if (rowIndex >= chunk.Start + chunk.Length)
                    break;
                // not the end of row group
                for (var i = 0; i < table.ColumnCount; ++i)
                {
                    var cell = table[rowIndex, i];
                    if (cell != null && cell.Row == rowIndex && cell.Column == i)
                    {
                        cellPositions[i] = new CellPosition(cell, cell.Element2.CreatePosition(null, null));
                    }
                }
            }
            return matches;
        }

        /// <summary>
        /// Gets cell data of table header or footer.
        /// </summary>
        public IEnumerable<CellMatch> EnumerateParts(ContentKind2 part)
        {
            matches.Clear();
            int rowCount;
            DynamicArray2D<TableCollection.TableCell> cells;
            if (part == ContentKind2.Header)
            {
                rowCount = table.HeadRows;
                cells = table.headCells;
            }
            else if (part == ContentKind2.Footer)
            {
                rowCount = table.FootRows;
                cells = table.footCells;
            }
            else
                throw new InvalidOperationException("Invalid part type.");

            if (rowCount == 0)
                return matches;

            // Header and footer cells always start from the beginning; they keep no progress
            // between pages.
            var partPositions = new CellPosition[table.ColumnCount];
            for (var iRow = 0; iRow < rowCount; iRow++)
            {
                for (var iCol = 0; iCol < table.ColumnCount; iCol++)
                {
                    var cell = cells[iRow, iCol];
                    if (cell != null && cell.Row == iRow && cell.Column == iCol)
                        partPositions[iCol] = new CellPosition(cell, cell.Element2.CreatePosition(null, null));
                }

                for (var iCol = 0; iCol < table.ColumnCount; ++iCol)
                {
                    var cell = cells[iRow, iCol];
                    if (cell != null && cell.Row == iRow && cell.Column == iCol)
                    {
                        var curr = FindPosition(iCol, partPositions);
                        matches.Add(new CellMatch(cell, curr, null));
                    }
                }
            }
            // Every header or footer row counts as drawn, even with no cells in it.
            RowsVisited = rowCount;
            return matches;
        }

        /// <summary>
        /// Current row group.
        /// </summary>
        public Segment CurrentRowGroup
        {
            get
            {
                // The index can be -1 or past the last group, so it is range-checked before use.
                if (rowGroupIndex > -1 && rowGroupIndex < table.RowGroups.Count)
                    return table.RowGroups[rowGroupIndex];
                throw new InvalidOperationException(
                    "There is no current row group. Call NextRowGroup() firstly.");
            }
        }

        /// <summary>
        /// RowGroup number.
        /// </summary>
        public int RowGroupIndex
        {
            get
            {
                return rowGroupIndex;
            }
        }

        private readonly List<CellMatch> matches = new List<CellMatch>();


        private static ContentPosition FindPosition(int column,
                                     IEnumerable<CellPosition> positions)
        {
            if (positions != null)
            {
                foreach (CellPosition pos in positions)
                {
                    // Matches on the cell's own column, so a spanning cell is found from its
                    // starting column only.
                    if (pos != null && pos.Cell.Column == column)
                        return pos.Position;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets table row number where recent positions.
        /// </summary>
        public int RowIndex
        {
            get { return rowIndex; }
        }

        /// <summary>
        /// Gets recent positions of all not fully placed cells.
        /// </summary>
        public CellPosition[] Cells
        {
            get { return cellPositions; }
        }

        /// <summary>
        /// Gets table.
        /// </summary>
        public TableCollection Table
        {
            get { return table; }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Format("TableCP: {0} : {1}", table, rowIndex);
        }

        /// <summary>
        /// Number of drawn fractions.
        /// </summary>
        public int RowsVisited;
    }
}
