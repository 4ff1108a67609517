/*
 * Resolves the border grid of a table and then lays out or measures the table area. ResolveBorders
 * fills pageStyle.VerticalBorders (lines between rows), pageStyle.HorizontalBorders (lines between
 * columns), Spacing, Padding and per-row Margins. It picks each line from a six-slot candidate
 * array, using PickBorder for outer edges and ResolveHorizontalBorders or ResolveSpanBorders for
 * inner lines. Arrange then either widens the flow to the table's intrinsic width, or reserves
 * header, footer and edge space from those Margins and arranges row groups until none remain.
 * StoreCellRect and GetCellRect keep a per-content rectangle in a dictionary on the nearest
 * FieldEnd ancestor.
 */
using System;
using Dalronia.Annotations;
using Dalronia.Collections;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Contents.Positions;

namespace Dalronia.Formatting.Layout {
    internal partial class Area : SplitStage.IStageOwner {
        /// <summary>
        /// Builds every border of the current table in one pass, in this order: top edge, bottom
        /// edge, left and right edges, header and footer boundary overrides, lines between rows,
        /// lines between columns, and finally per-row Margins. The order matters because the inner
        /// row lines use the before/after arrays built by the earlier steps, and Margins reads the
        /// finished VerticalBorders.
        /// </summary>
        private void ResolveBorders() {
            // Only a TableCollection child can be resolved; any other child type, or none, ends in
            // the InvalidOperationException below.
            var t = Content.Children4 as TableCollection;
            if (t == null) {
                throw new System.InvalidOperationException("No table content in current content element.");
            }
            int columnCount = t.ColumnCount;
            // HorizontalBorders has one entry per table row (pageStyle.Index rows) and columnCount
            // + 1 column lines, so index 0 is the left edge and columnCount the right edge; for
            // example, 3 rows by 4 columns gives a 3 by 5 array.
            t.pageStyle.HorizontalBorders = new Bounds[t.pageStyle.Index, columnCount + 1];
            // VerticalBorders has pageStyle.Index + 1 row lines per column: index 0 is the top
            // edge, Index the bottom edge, and k the line between rows k-1 and k. Inner entries
            // that the loops below never assign stay null.
            t.pageStyle.VerticalBorders = new Bounds[t.pageStyle.Index + 1, columnCount];
            // Candidate slots shared by every resolver below. For an edge, slot 0 holds the table
            // border, 1 the Rows entry, 2 the Columns entry, 3 the Spans entry, 4 the RowSizes
            // entry and 5 the CellBorders entry. For an inner line, slots 0-2 hold one side and
            // 3-5 the other.
            var v = new Border[6];
            // Holds, per column, the border before (top) and after (bottom) the body;
            // ResolveHorizontalBorders uses these as fallback start and end borders for each inner
            // row line.
            var before = new Border[columnCount];
            var after = new Border[columnCount];
            ///////////////// top borders
            v[0] = t.Borders[Edges.Over];
            // A separate first row takes the table's own top border unchanged for every column,
            // without mixing in row, column or cell borders.
            if (t.RowSizes[0].IsSeparate) {
                for (int column = 0; column < columnCount; column++) {
                    t.pageStyle.VerticalBorders[0, column] = new Bounds(v[0], v[0], v[0], Edges.Over);
                }
                // With no header rows the table border sits before the body; when there are header
                // rows, before is overwritten later from the last header row.
                if (t.HeadRows == 0) {
                    for (int row = 0; row < columnCount; row++) {
                        before[row] = v[0];
                    }
                }
            } else {
                // Slots 3 and 4 depend only on the row, so they are set once here; slots 1, 2 and
                // 5 change per column.
                v[3] = (t.Spans[0] != null) ? t.Spans[0].Border[Edges.Over] : null;
                v[4] = (t.RowSizes[0] != null) ? t.RowSizes[0].Border[Edges.Over] : null;
                //getting maximum of all cell's top borders in one for each cell
                for (int row = 0; row < columnCount; row++) {
                    int column;
                    // The out value is the cell's row offset; only the returned cell's Column is
                    // used in this loop.
                    var cell = t.GetCellWithOffset(0, row, out column);
                    // A cell spanning several columns gets one shared top line: each column after
                    // its first reuses the Bounds and before border stored for its starting
                    // column, which the left-to-right loop has already filled.
                    if (cell != null && t.FootMode == TableCollection.CellMode.Default && row != cell.Column) {
                        t.pageStyle.VerticalBorders[0, row] = t.pageStyle.VerticalBorders[0, cell.Column];
                        before[row] = before[cell.Column];
                    } else {
                        v[1] = (t.Rows[row] != null) ? t.Rows[row].Border[Edges.Over] : null;
                        v[2] = (t.Columns[row] != null) ? t.Columns[row].Border[Edges.Over] : null;
                        v[5] = (t.CellBorders[0, row] != null) ? t.CellBorders[0, row].Border[Edges.Over] : null;
                        // For side Over, PickBorder copies the winner into StartBorder, and that
                        // value becomes this column's before border.
                        t.pageStyle.VerticalBorders[0, row] = PickBorder(v, Edges.Over);
                        before[row] = t.pageStyle.VerticalBorders[0, row].StartBorder;
                    }
                }
            }
            /////////////// bottom borders
            v[0] = t.Borders[Edges.Under];
            // Repeats the top-edge steps for the last row (Index - 1) and stores the results in
            // VerticalBorders at Index.
            if (t.RowSizes[t.pageStyle.Index - 1].IsSeparate) {
                for (int row = 0; row < columnCount; row++) {
                    t.pageStyle.VerticalBorders[t.pageStyle.Index, row] = new Bounds(v[0], v[0], v[0],
                                                                     Edges.Under);
                }
                if (t.FootRows == 0) {
                    for (int row = 0; row < columnCount; row++) {
                        after[row] = v[0];
                    }
                }
            } else {
                v[3] = (t.Spans[t.pageStyle.Index - 1] != null) ? t.Spans[t.pageStyle.Index - 1].Border[Edges.Under] : null;
                v[4] = (t.RowSizes[t.pageStyle.Index - 1] != null) ? t.RowSizes[t.pageStyle.Index - 1].Border[Edges.Under] : null;
                for (int row = 0; row < columnCount; row++) {
                    int row2;
                    var cell = t.GetCellWithOffset(t.pageStyle.Index - 1, row, out row2);
                    if (cell != null && t.FootMode == TableCollection.CellMode.Default && row != cell.Column) {
                        t.pageStyle.VerticalBorders[t.pageStyle.Index, row] = t.pageStyle.VerticalBorders[t.pageStyle.Index, cell.Column];
                        after[row] = after[cell.Column];
                    } else {
                        v[1] = (t.Rows[row] != null) ? t.Rows[row].Border[Edges.Under] : null;
                        v[2] = (t.Columns[row] != null) ? t.Columns[row].Border[Edges.Under] : null;
                        v[5] = (t.CellBorders[t.pageStyle.Index - 1, row] != null)
                                   ? t.CellBorders[t.pageStyle.Index - 1, row].Border[Edges.Under]
                                   : null;
                        t.pageStyle.VerticalBorders[t.pageStyle.Index, row] = PickBorder(v, Edges.Under);
                        // For side Under, PickBorder fills EndBorder, so after receives the
                        // winning bottom border.
                        after[row] = t.pageStyle.VerticalBorders[t.pageStyle.Index, row].EndBorder;
                    }
                }
            }
            /////////////// left borders
            v[0] = (t.Borders != null) ? t.Borders[Edges.Begin] : null;
            // For the left edge the table, Rows[0] and Columns[0] candidates stay fixed; only
            // slots 3-5 change per row.
            v[1] = (t.Rows[0] != null) ? t.Rows[0].Border[Edges.Begin] : null;
            v[2] = (t.Columns[0] != null) ? t.Columns[0].Border[Edges.Begin] : null;
            for (int row = 0; row < t.pageStyle.Index; row++) {
                // Separate rows take only the table's Begin border, with no start or end border.
                if (t.RowSizes[row].IsSeparate) {
                    t.pageStyle.HorizontalBorders[row, 0] = new Bounds(v[0], null, null, Edges.Begin);
                } else {
                    int column;
                    var cell = t.GetCellWithOffset(row, 0, out column);
                    // A cell spanning several rows shares one left line: each row below its first
                    // (cell.Row plus the offset) copies the Bounds of that first row, which the
                    // top-down loop has already set.
                    if (cell != null && t.HeadMode == TableCollection.CellMode.Default && row != cell.Row + column) {
                        t.pageStyle.HorizontalBorders[row, 0] = t.pageStyle.HorizontalBorders[cell.Row + column, 0];
                    } else {
                        v[3] = (t.Spans[row] != null) ? t.Spans[row].Border[Edges.Begin] : null;
                        v[4] = (t.RowSizes[row] != null) ? t.RowSizes[row].Border[Edges.Begin] : null;
                        v[5] = (t.CellBorders[row, 0] != null) ? t.CellBorders[row, 0].Border[Edges.Begin] : null;
                        t.pageStyle.HorizontalBorders[row, 0] = PickBorder(v, Edges.Begin);
                    }
                }
            }
            // Spacing grows to the longest left-edge border length. It is never lowered here, so
            // an earlier larger value stays.
            for (int i = 0; i < t.pageStyle.Index; i++) {
                if (t.pageStyle.HorizontalBorders[i, 0] != null && t.pageStyle.HorizontalBorders[i, 0].Border != null
                    &&
                    t.pageStyle.HorizontalBorders[i, 0].Border.Length > t.pageStyle.Spacing) {
                    t.pageStyle.Spacing = t.pageStyle.HorizontalBorders[i, 0].Border.Length;
                }
            }

            ///////////////// right borders
            v[0] = (t.Borders != null) ? t.Borders[Edges.End] : null;
            // The right edge repeats the left-edge steps against the last column and stores into
            // HorizontalBorders at index ColumnCount.
            v[1] = (t.Rows[t.ColumnCount - 1] != null) ? t.Rows[t.ColumnCount - 1].Border[Edges.End] : null;
            v[2] = (t.Columns[t.ColumnCount - 1] != null) ? t.Columns[t.ColumnCount - 1].Border[Edges.End] : null;
            for (int row = 0; row < t.pageStyle.Index; row++) {
                if (t.RowSizes[row].IsSeparate) {
                    t.pageStyle.HorizontalBorders[row, t.ColumnCount] = new Bounds(v[0], null, null, Edges.End);
                } else {
                    int column;
                    var cell = t.GetCellWithOffset(row, t.ColumnCount - 1, out column);
                    if (cell != null && t.HeadMode == TableCollection.CellMode.Default && row != cell.Row + column) {
                        t.pageStyle.HorizontalBorders[row, t.ColumnCount] = t.pageStyle.HorizontalBorders[cell.Row + column, t.ColumnCount];
                    } else {
                        v[3] = (t.Spans[row] != null) ? t.Spans[row].Border[Edges.End] : null;
                        v[4] = (t.RowSizes[row] != null) ? t.RowSizes[row].Border[Edges.End] : null;
                        v[5] = (t.CellBorders[row, t.ColumnCount - 1] != null)
                                   ? t.CellBorders[row, t.ColumnCount - 1].Border[Edges.End]
                                   : null;
                        t.pageStyle.HorizontalBorders[row, t.ColumnCount] = PickBorder(v, Edges.End);
                    }
                }
            }
            // Padding likewise grows to the longest right-edge border length and is never lowered.
            for (int i = 0; i < t.pageStyle.Index; i++) {
                if (t.pageStyle.HorizontalBorders[i, t.ColumnCount] != null && t.pageStyle.HorizontalBorders[i, t.ColumnCount].Border != null
                    &&
                    t.pageStyle.HorizontalBorders[i, t.ColumnCount].Border.Length > t.pageStyle.Padding) {
                    t.pageStyle.Padding = t.pageStyle.HorizontalBorders[i, t.ColumnCount].Border.Length;
                }
            }

            // Clears the slots so the header and footer steps below see only the three slots they
            // set.
            for (int i = 0; i < v.Length; i++) {
                v[i] = null;
            }
            // With header rows, each column's before border becomes the strongest Under border
            // among the last header row's span, row size and cell. This replaces the table-edge
            // value chosen above. The first non-null slot is the starting choice, and a later slot
            // replaces it when the choice compares lower with argument 1. If all three slots are
            // null, before becomes null.
            if (t.HeadRows > 0) {
                int row = t.HeadRows - 1;
                v[0] = (t.Spans[row] != null) ? t.Spans[row].Border[Edges.Under] : null;
                v[1] = (t.RowSizes[row] != null) ? t.RowSizes[row].Border[Edges.Under] : null;
                for (int column = 0; column < columnCount; column++) {
                    v[2] = (t.CellBorders[row, column] != null) ? t.CellBorders[row, column].Border[Edges.Under] : null;
                    Border b = null;
                    int i = 0;
                    for (; i < 3; i++) {
                        if (v[i] != null) {
                            b = v[i];
                            break;
                        }
                    }
                    // The increment skips the slot already chosen, so only later slots are
                    // compared.
                    if (b != null) {
                        i++;
                        for (; i < 3; i++) {
                            if (b.CompareTo(v[i], 1) < 0) {
                                b = v[i];
                            }
                        }
                    }
                    before[column] = b;
                }
            }
            if (t.FootRows > 0) {
                // The first footer row is Index - FootRows; for example, 10 rows with 2 footer
                // rows gives row 8, whose Over borders set after for each column.
                int row = t.pageStyle.Index - t.FootRows;
                v[0] = (t.Spans[row] != null) ? t.Spans[row].Border[Edges.Over] : null;
                v[1] = (t.RowSizes[row] != null) ? t.RowSizes[row].Border[Edges.Over] : null;
                for (int column = 0; column < columnCount; column++) {
                    v[2] = (t.CellBorders[row, column] != null) ? t.CellBorders[row, column].Border[Edges.Over] : null;
                    Border b = null;
                    int i = 0;
                    for (; i < 3; i++) {
                        if (v[i] != null) {
                            b = v[i];
                            break;
                        }
                    }
                    if (b != null) {
                        i++;
                        for (; i < 3; i++) {
                            if (b.CompareTo(v[i], 1) < 0) {
                                b = v[i];
                            }
                        }
                    }
                    after[column] = b;
                }
            }
            // Resolves each line between row and row + 1 and writes it to VerticalBorders[row +
            // 1]. Slots 0-2 collect the Under side of the upper row and slots 3-5 the Over side of
            // the lower row. A separate row contributes nothing, and if both rows are separate the
            // line is not resolved at all.
            for (int row = 0; row < t.pageStyle.Index - 1; row++) {
                bool hasBorders = false;
                if (!t.RowSizes[row].IsSeparate) {
                    hasBorders = true;
                    // A span border applies only on the span's last row, where Index + Position -
                    // 1 equals row; for example, Index 2 and Position 3 match at row 4.
                    if (t.Spans[row] != null && t.Spans[row].Index + t.Spans[row].Position - 1 == row) {
                        v[0] = t.Spans[row].Border[Edges.Under];
                    } else {
                        v[0] = null;
                    }
                    v[1] = (t.RowSizes[row] != null) ? t.RowSizes[row].Border[Edges.Under] : null;
                } else {
                    v[0] = null;
                    v[1] = null;
                }
                if (!t.RowSizes[row + 1].IsSeparate) {
                    hasBorders = true;
                    // On the lower side, the span border applies only where the span starts, that
                    // is, where Index equals row + 1.
                    if (t.Spans[row + 1] != null && t.Spans[row + 1].Index == row + 1) {
                        v[3] = t.Spans[row + 1].Border[Edges.Over];
                    } else {
                        v[3] = null;
                    }
                    v[4] = (t.RowSizes[row + 1] != null) ? t.RowSizes[row + 1].Border[Edges.Over] : null;
                } else {
                    v[3] = null;
                    v[4] = null;
                }
                if (hasBorders) {
                    for (int column = 0; column < columnCount; column++) {
                        int column2;
                        var cell = t.GetCellWithOffset(row, column, out column2);
                        // The line is resolved only under a cell that ends at this row; below a
                        // cell that continues into row + 1, the entry stays null. Example: a cell
                        // at row 1 with offset 0 and RowSpan 2 gives 1 + 0 + 2 - 1 = 2, so the
                        // line after row 1 is skipped and the line after row 2 is resolved.
                        if (cell == null || cell.Row + column2 + cell.RowSpan - 1 == row) {
                            v[2] = (t.CellBorders[row, column] != null)
                                       ? t.CellBorders[row, column].Border[Edges.Under]
                                       : null;
                            v[5] = (t.CellBorders[row + 1, column] != null)
                                       ? t.CellBorders[row + 1, column].Border[Edges.Over]
                                       : null;
                            // before and after replace the chosen sides as start and end borders
                            // unless the chosen sides outrank them.
                            t.pageStyle.VerticalBorders[row + 1, column] = ResolveHorizontalBorders(v, before[column], after[column]);
                        }
                    }
                }
            }
            // Resolves each line between column index row and row + 1 into HorizontalBorders[*,
            // row + 1]; here row counts columns and the inner loop variable counts table rows. The
            // Rows and Columns candidates apply only when their group ends at this column (End
            // side) or starts at the next column (Begin side).
            for (int row = 0; row < t.ColumnCount - 1; row++) {
                if (t.Rows[row] != null && t.Rows[row].Index + t.Rows[row].Position - 1 == row) {
                    v[0] = t.Rows[row].Border[Edges.End];
                } else {
                    v[0] = null;
                }
                if (t.Columns[row] != null && t.Columns[row].Index + t.Columns[row].Position - 1 == row) {
                    v[1] = t.Columns[row].Border[Edges.End];
                } else {
                    v[1] = null;
                }
                if (t.Rows[row + 1] != null && t.Rows[row + 1].Index == row + 1) {
                    v[3] = t.Rows[row + 1].Border[Edges.Begin];
                } else {
                    v[3] = null;
                }
                if (t.Columns[row + 1] != null && t.Columns[row + 1].Index == row + 1) {
                    v[4] = t.Columns[row + 1].Border[Edges.Begin];
                } else {
                    v[4] = null;
                }

                for (int column = 0; column < t.pageStyle.Index; column++) {
                    // Separate rows get no inner column lines, so those entries stay null.
                    if (!t.RowSizes[column].IsSeparate) {
                        int row2;
                        var cell = t.GetCellWithOffset(column, row, out row2);
                        // As with rows, the line is resolved only to the right of a cell whose
                        // last spanned column is this one, so lines inside a multi-column cell
                        // stay null.
                        if (cell == null || cell.Column + cell.ColumnSpan - 1 == row) {
                            v[2] = (t.CellBorders[column, row] != null)
                                       ? t.CellBorders[column, row].Border[Edges.End]
                                       : null;
                            v[5] = (t.CellBorders[column, row + 1] != null)
                                       ? t.CellBorders[column, row + 1].Border[Edges.Begin]
                                       : null;
                            t.pageStyle.HorizontalBorders[column, row + 1] = ResolveSpanBorders(v);
                        }
                    }
                }
            }
            // Each row's Margins come from the resolved lines above and below it; Arrange later
            // reads the first and last rows' entries to reserve the table's top and bottom space.
            t.pageStyle.Margins = new Margins[t.pageStyle.Index];
            double tableTop = 0;
            double tableBottom = 0;
            // Without table borders, the separate-row case uses 0 for its table top and bottom.
            if (t.Borders != null) {
                tableTop = t.Borders[Edges.Over].Length;
                tableBottom = t.Borders[Edges.Under].Length;
            }
            for (int row = 0; row < t.pageStyle.Index; row++) {
                double top = 0;
                double bottom = 0;
                double topInner = 0;
                double bottomInner = 0;
                if (t.RowSizes[row].IsSeparate) {
                    // In Default FootMode a separate row uses the table's top and bottom border
                    // lengths for both its outer and inner values; otherwise it uses the largest
                    // cell border lengths found in the row.
                    if (t.FootMode == TableCollection.CellMode.Default) {
                        top = tableTop;
                        topInner = tableTop;
                        bottom = tableBottom;
                        bottomInner = tableBottom;
                    } else {
                        for (int column = 0; column < columnCount; column++) {
                            if (t.CellBorders[row, column] != null) {
                                var lines = t.CellBorders[row, column].Border;
                                top = Math.Max(top, lines[Edges.Over].Length);
                                bottom = Math.Max(bottom, lines[Edges.Under].Length);
                                // The inner values come from TopBorder and BottomBorder and count
                                // only where those are non-null.
                                Border border = t.CellBorders[row, column].TopBorder;
                                if (border != null) {
                                    topInner = Math.Max(topInner, border.Length);
                                }
                                border = t.CellBorders[row, column].BottomBorder;
                                if (border != null) {
                                    bottomInner = Math.Max(bottomInner, border.Length);
                                }
                            }
                        }
                    }
                } else {
                    // For a collapsed row, top is the longest Border of the line above, and
                    // topInner the longest EndBorder of that line, which is the lower-side winner.
                    // An entry with a null Border adds nothing, not even its EndBorder.
                    for (int column = 0; column < columnCount; column++) {
                        var bounds = t.pageStyle.VerticalBorders[row, column];
                        if (bounds != null) {
                            var border = bounds.Border;
                            if (border != null) {
                                top = Math.Max(top, border.Length);
                                border = bounds.EndBorder;
                                if (border != null) {
                                    topInner = Math.Max(topInner, border.Length);
                                }
                            }
                        }
                        // bottom and bottomInner come the same way from the line below, using
                        // StartBorder, which is the upper-side winner and so belongs to this row.
                        bounds = t.pageStyle.VerticalBorders[row + 1, column];
                        if (bounds != null) {
                            var border = bounds.Border;
                            if (border != null) {
                                bottom = Math.Max(bottom, border.Length);
                                border = bounds.StartBorder;
                                if (border != null) {
                                    bottomInner = Math.Max(bottomInner, border.Length);
                                }
                            }
                        }
                    }
                }
                t.pageStyle.Margins[row] = new Margins(top, bottom, topInner, bottomInner);
            }
        }
        /// <summary>
        /// Returns an empty Bounds with side -1 when every candidate in slots 0..5 is null.
        /// </summary>
        private Bounds PickBorder(Border[] candidates, Side side) {
            // Scans for the first non-null slot, then lets each later slot up to 4 replace the
            // choice when the choice compares lower with argument -1. Slot 5 is then tested on its
            // own and wins when it compares greater than the choice with argument 1. Example: with
            // only slots 1 and 5 set, the choice starts at slot 1, and the CellBorders entry in
            // slot 5 replaces it only if its CompareTo is positive.
            Border border = null;
            Border start = null;
            Border end = null;
            int i = 0;
            for (; i < 6; i++) {
                if (candidates[i] != null) {
                    border = candidates[i];
                    break;
                }
            }
            if (border == null) {
                return new Bounds(null, null, null, (Side)(-1));
            }
            i++;
            for (; i < 5; i++) {
                if (candidates[i] != null && border.CompareTo(candidates[i], -1) < 0) {
                    border = candidates[i];
                }
            }
            if (candidates[5] != null && candidates[5].CompareTo(border, 1) > 0) {
                border = candidates[5];
            }
            // Only Over and Under fill StartBorder or EndBorder; for the left and right edges both
            // come back null.
            if (side == Edges.Over) {
                start = border;
            }else if (side == Edges.Under) {
                end = border;
            }
            return new Bounds(border, start, end, side);
        }
        /// <summary>
        /// Chooses the winner for a line between two rows. Each side is scanned downward from slot
        /// 2 (or 5), so the cell border is the first candidate, then the row size, then the span.
        /// Each replaces the choice only when the choice compares lower with argument 1.
        /// StartBorder and EndBorder take each side's winner when it beats the before or after
        /// fallback, and the fallback otherwise. When all six slots are null, Border is null and
        /// Side is Under.
        /// </summary>
        private Bounds ResolveHorizontalBorders(Border[] candidates, Border before, Border after) {
            Bounds r = new Bounds();
            Border above = null;
            int aboveIndex = 0;
            int i = 2;
            for (; i > -1; i--) {
                if (candidates[i] != null) {
                    above = candidates[i];
                    aboveIndex = i;
                    break;
                }
            }
            if (above != null) {
                i--;
                for (; i > -1; i--) {
                    if (candidates[i] != null && above.CompareTo(candidates[i], 1) < 0) {
                        above = candidates[i];
                        aboveIndex = i;
                    }
                }
            }
            Border below = null;
            int belowIndex = 0;
            i = 5;
            for (; i > 2; i--) {
                if (candidates[i] != null) {
                    below = candidates[i];
                    belowIndex = i;
                    break;
                }
            }
            if (below != null) {
                i--;
                for (; i > 2; i--) {
                    if (candidates[i] != null && below.CompareTo(candidates[i], 1) < 0) {
                        below = candidates[i];
                        belowIndex = i;
                    }
                }
            }
            // Shifting belowIndex into 0-2 makes aboveIndex - belowIndex the difference in slot
            // level between the two winners, which is passed as CompareTo's second argument. For
            // example, an upper cell in slot 2 against a lower row size in slot 4 (shifted to 1)
            // passes 1.
            belowIndex -= 3;
            if (above != null && above.CompareTo(before, 0) > 0) {
                r.StartBorder = above;
            } else {
                r.StartBorder = before;
            }
            if (below != null && below.CompareTo(after, 0) > 0) {
                r.EndBorder = below;
            } else {
                r.EndBorder = after;
            }
            // When there is no upper winner, or the upper winner compares lower, the line goes to
            // the lower side with Side Under; otherwise the upper side wins with Side Over.
            if (above == null || above.CompareTo(below, aboveIndex - belowIndex) < 0) {
                r.Border = below;
                r.Side = Edges.Under;
            } else {
                r.Border = above;
                r.Side = Edges.Over;
            }
            return r;
        }
        /// <summary>
        /// Uses the same selection as ResolveHorizontalBorders for a line between two columns, but
        /// without start and end borders. Slots 0-2 hold one column's side and 3-5 the next
        /// column's. Side is End when the 3-5 winner is taken and Begin when the 0-2 winner is.
        /// </summary>
        private Bounds ResolveSpanBorders(Border[] candidates) {
            Bounds r = new Bounds();
            Border leading = null;
            int leadingIndex = 0;
            for (int i = 2; i > -1; i--) {
                if (candidates[i] != null) {
                    leading = candidates[i];
                    leadingIndex = i;
                    break;
                }
            }
            if (leading != null) {
                for (int i = leadingIndex - 1; i > -1; i--) {
                    if (candidates[i] != null && leading.CompareTo(candidates[i], 1) < 0) {
                        leading = candidates[i];
                        leadingIndex = i;
                    }
                }
            }
            Border trailing = null;
            int trailingIndex = 0;
            for (int i = 5; i > 2; i--) {
                if (candidates[i] != null) {
                    trailing = candidates[i];
                    trailingIndex = i;
                    break;
                }
            }
            if (trailing != null) {
                for (int i = trailingIndex - 1; i > 2; i--) {
                    if (candidates[i] != null && trailing.CompareTo(candidates[i], 1) < 0) {
                        trailing = candidates[i];
                        trailingIndex = i;
                    }
                }
            }
            // As in the row case, trailingIndex drops into 0-2 so the index difference compares
            // slot levels.
            trailingIndex -= 3;
            if (leading == null || leading.CompareTo(trailing, leadingIndex - trailingIndex) < 0) {
                r.Border = trailing;
                r.Side = Edges.End;
            } else {
                r.Border = leading;
                r.Side = Edges.Begin;
            }
            return r;
        }
        /// <summary>
        /// With a non-Default referenceMode, Arrange only measures: it widens the flow to fit the
        /// table and returns Completed without placing anything. Otherwise it builds the CellGrid,
        /// lays out the header and footer once, reserves their heights and the table's outer
        /// margins in the current region, and arranges row groups until NextRowGroup2 returns
        /// false.
        /// </summary>
        public FormatResult Arrange([Inject] CellState context, [Inject] TablePosition start, [Children] TablePosition end) {
            if (context.referenceMode != FormatOption.Default) {
                // On the same axis as the parent's Under edge, the needed width is the sum of
                // per-column intrinsic widths; on the other axis it is the Middle of the parent's
                // End border line.
                if (DockingHelper.IsSameAxis(Edges.Under, Parent.Edges.Under)) {
                    double[] intrWidths = new double[start.Table.ColumnCount];
                    for (int column = 0; column < intrWidths.Length; column++) {
                        intrWidths[column] = 0;
                    }
                    // Standard mode sizes columns by each cell's OffsetX, and any other
                    // non-Default mode by OffsetY; both use the same two passes.
                    if (context.referenceMode == FormatOption.Standard) {
                        for (int column = 0; column < start.Table.ColumnCount; column++) {
                            for (int row = 0; row < start.Table.HeadRows + start.Table.BodyRows + start.Table.FootRows;
                                 row++) {
                                int offset;
                                var cell = start.Table.GetCellWithOffset(row, column, out offset);
                                // First pass: each column takes its widest single-column cell,
                                // counted only at the cell's anchor, where cell.Row plus the
                                // offset is this row and cell.Column is this column.
                                if (cell != null && cell.Row + offset == row && cell.Column == column
                                    && cell.ColumnSpan <= 1 && cell.OffsetX > intrWidths[column]) {
                                    intrWidths[column] = cell.OffsetX;
                                }
                            }
                        }
                        for (int column = 0; column < start.Table.ColumnCount; column++) {
                            for (int row = 0; row < start.Table.HeadRows + start.Table.BodyRows + start.Table.FootRows;
                                 row++) {
                                int offset;
                                var cell = start.Table.GetCellWithOffset(row, column, out offset);
                                // Second pass: a multi-column cell wider than its columns' current
                                // sum spreads the shortfall equally. Example: columns of 30 and 50
                                // under a 2-column cell of 100 have a total of 80, so each gains
                                // 10, giving 40 and 60.
                                if (cell != null && cell.Row + offset == row && cell.Column == column
                                    && cell.ColumnSpan != 1) {
                                    double total = 0;
                                    for (int k = 0; k < cell.ColumnSpan; k++) {
                                        total += intrWidths[column + k];
                                    }
                                    if (cell.OffsetX > total) {
                                        for (int k = 0; k < cell.ColumnSpan; k++) {
                                            intrWidths[column + k] += (cell.OffsetX - total)/cell.ColumnSpan;
                                        }
                                    }
                                }
                            }
                        }
                    } else {
                        // Runs the same two passes with OffsetY in place of OffsetX.
                        for (int column = 0; column < start.Table.ColumnCount; column++) {
                            for (int row = 0; row < start.Table.HeadRows + start.Table.BodyRows + start.Table.FootRows;
                                 row++) {
                                int offset;
                                var cell = start.Table.GetCellWithOffset(row, column, out offset);
                                if (cell != null && cell.Row + offset == row && cell.Column == column
                                    && cell.ColumnSpan <= 1 && cell.OffsetY > intrWidths[column]) {
                                    intrWidths[column] = cell.OffsetY;
                                }
                            }
                        }
                        for (int column = 0; column < start.Table.ColumnCount; column++) {
                            for (int row = 0; row < start.Table.HeadRows + start.Table.BodyRows + start.Table.FootRows;
                                 row++) {
                                int offset;
                                var cell = start.Table.GetCellWithOffset(row, column, out offset);
                                if (cell != null && cell.Row + offset == row && cell.Column == column
                                    && cell.ColumnSpan != 1) {
                                    double total = 0;
                                    for (int k = 0; k < cell.ColumnSpan; k++) {
                                        total += intrWidths[column + k];
                                    }
                                    if (cell.OffsetY > total) {
                                        for (int k = 0; k < cell.ColumnSpan; k++) {
                                            intrWidths[column + k] += (cell.OffsetY - total)/cell.ColumnSpan;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    double neededWidth = 0;
                    for (int i = 0; i < intrWidths.Length; i++) {
                        neededWidth += intrWidths[i];
                    }
                    // The flow is only pushed by the shortfall, never shrunk; for example, a span
                    // of 120 against a needed 150 pushes 30 at the End edge.
                    if (context.Current.GetSpan(Edges.End) < neededWidth) {
                        ((FlowNode) context.Current).PushFlow(neededWidth - context.Current.GetSpan(Edges.End), Edges.End);
                    }
                } else {
                    var lines = BorderLines;
                    // A NaN Middle is skipped, so no push happens for it.
                    if (!Double.IsNaN(lines[Parent.Edges.End].Middle)) {
                        if (lines[Parent.Edges.End].Middle > context.Current.GetSpan(Parent.Edges.End)) {
                            ((FlowNode) context.Current).PushFlow(
                                    lines[Parent.Edges.End].Middle - context.Current.GetSpan(Parent.Edges.End), Parent.Edges.End);
                        }
                    }
                }
                // Moves the position back to end and clears the stored BorderLines and Offsets
                // before reporting Completed.
                start.RetreatTo(end);
                BorderLines = null;
                start.Table.pageStyle.Offsets = null;
                return FormatResult.Completed;
            } else {
                Children = new CellGrid(start);
                // A clone of the context is kept only when there is a header or footer to lay out
                // separately.
                if (start.Table.HeadRows > 0 || start.Table.FootRows > 0) {
                    CellGrid.Layout = context.Clone(false);
                }
                if (start.Table.HeadRows > 0) {
                    // The header is laid out once per CellGrid; later calls reuse the stored part
                    // and height in Previous and Left, but the region is reserved again on each
                    // call.
                    if (CellGrid.Previous == null) {
                        double headerHeight;
                        CellGrid.Previous = LayoutPart(ContentKind2.Header, start, context, out headerHeight);
                        CellGrid.Left = headerHeight;
                    }
                    // The header height grows the extent and shifts both Over edges by that
                    // amount, so the body starts past the header.
                    context.Context.current.Extent.Grow(CellGrid.Left, false);
                    context.Context.current.Get(Edges.Over, true).Shift(CellGrid.Left, false);
                    context.Context.current.Get(Edges.Over, false).Shift(CellGrid.Left, false);
                }
                if (start.Table.FootRows > 0) {
                    // The footer is stored the same way in Next and Right, and its height grows
                    // both Under edges.
                    if (CellGrid.Next == null) {
                        double footerHeight;
                        CellGrid.Next = LayoutPart(ContentKind2.Footer, start, context, out footerHeight);
                        CellGrid.Right = footerHeight;
                    }
                    context.Context.current.Get(Edges.Under, true).Grow(CellGrid.Right, false);
                    context.Context.current.Get(Edges.Under, false).Grow(CellGrid.Right, false);
                }
                double top = 0, bottom = 0;
                // In Default FootMode a collapsed edge reserves half its margin; for example, a
                // first-row margin of 4 reserves 2. A separate first row instead reserves the full
                // margin plus half the row spacing; for example, 2 plus 6/2 gives 5.
                if (start.Table.FootMode == TableCollection.CellMode.Default) {
                    if (start.Table.RowSizes[0].IsSeparate) {
                        double halfSpacing = start.Table.RowSizes[0].Spacing/2;
                        top = start.Table.pageStyle.Margins[0].Left + halfSpacing;
                        bottom = start.Table.pageStyle.Margins[start.Table.pageStyle.Index - 1].Top + halfSpacing;
                    } else {
                        top = start.Table.pageStyle.Margins[0].Left/2;
                        bottom = start.Table.pageStyle.Margins[start.Table.pageStyle.Index - 1].Top/2;
                    }
                } else {
                    // Other modes reserve the full margins, adding half the first row's spacing
                    // for each end row that is separate.
                    top = start.Table.pageStyle.Margins[0].Left;
                    if (start.Table.RowSizes[0].IsSeparate) {
                        top += start.Table.RowSizes[0].Spacing/2;
                    }
                    bottom = start.Table.pageStyle.Margins[start.Table.pageStyle.Index - 1].Top;
                    if (start.Table.RowSizes[start.Table.RowSizes.Length - 1].IsSeparate) {
                        bottom += start.Table.RowSizes[0].Spacing/2;
                    }
                }
                context.Context.current.Get(Edges.Over, true).Shift(top, false);
                context.Context.current.Get(Edges.Over, false).Shift(top, false);
                context.Context.current.Extent.Grow(top, false);
                context.Context.current.Get(Edges.Under, true).Grow(bottom, false);
                context.Context.current.Get(Edges.Under, false).Grow(bottom, false);

                // extra totals the space reserved outside the body rows; StoreCellRect adds it to
                // the tracked length.
                double extra = top + bottom + CellGrid.Left + CellGrid.Right;
                // A table with no body rows, or a position whose row is not valid for end, asks
                // for a retry after placing; in the invalid case the position also moves back to
                // end.
                if (start.Table.BodyRows == 0) {
                    return FormatResult.Retry | FormatResult.Placed;
                } else if (!start.IsRowValid(end)) {
                    start.RetreatTo(end);
                    return FormatResult.Retry | FormatResult.Placed;
                } else {
                    // HasTypedAncestor relaxes overflow: when it returns true, overflow while
                    // RowIndex is below 3 does not stop arrangement.
                    bool isNaNHeight = HasTypedAncestor();
                    FormatResult result;
                    do {
                        // Before each group, a NaN or infinite Under limit is replaced on both
                        // current and previous by the context's Tolerance, or by 1000000 when the
                        // tolerance is infinite.
                        if (Double.IsNaN(context.previous[Edges.Under]) || Double.IsInfinity(context.previous[Edges.Under])) {
                            if (Double.IsInfinity(context.Context.Tolerance)) {
                                context.Current[Edges.Under] = context.previous[Edges.Under] = 1000000;
                            } else {
                                context.Current[Edges.Under] = context.previous[Edges.Under] = context.Context.Tolerance;
                            }
                        }
                        result = ArrangeCells(context, start, end);
                        if (!isNaNHeight || start.RowIndex >= 3) {
                            if ((result & FormatResult.Overflow) != 0) {
                                return FormatResult.Retry | FormatResult.Placed;
                            }
                        }
                    } while (start.NextRowGroup2(end));
                    // The rectangle is stored even when NeedsRelayout then turns the result into a
                    // retry.
                    StoreCellRect(context.Context, extra);
                    FormatResult flags = FormatResult.Completed | FormatResult.Placed;
                    // ExcelStyle is added only to the Completed result; the retry result below
                    // does not carry it.
                    if (start.Table.ExcelMode) {
                        flags |= FormatResult.ExcelStyle;
                    }
                    if (context.Context.NeedsRelayout) {
                        return (FormatResult.Retry | FormatResult.Placed);
                    }
                    return flags;
                }
            }
        }
        /// <summary>
        /// Records the table's rectangle under this content's Id in a dictionary kept under
        /// PropertyKey.Padding on the nearest FieldEnd ancestor. The dictionary is created on first
        /// use, and a later call replaces any earlier entry for the same Id. Without such an
        /// ancestor nothing is stored.
        /// </summary>
        private void StoreCellRect(StageTracker tracker, double extra) {
            var parent = GetParent(ElementKind.FieldEnd);
            if (parent == null) {
                return;
            }
            var rects = parent.GetProperty<IntDictionary<Thickness>>(PropertyKey.Padding, null);
            if (rects == null) {
                rects = new IntDictionary<Thickness>();
                parent.SetProperty(PropertyKey.Padding, rects);
            }
            // length is the tracked extent plus the reserved extra, and offset measures back from
            // MeasureLength(0). Example: MeasureLength(0) of 500 and length of 120 give an offset
            // of 380, so CreateInner receives -380 and 500.
            var length = tracker.Current.GetLength() + extra;
            var offset = tracker.MeasureLength(0) - length;
            var rect = Thickness.CreateInner(Parent.Edges, -offset, offset + length, Metrics[Edges.Begin], Metrics[Edges.End]);
            rects[Content.Id] = rect;
        }
        /// <summary>
        /// Reads back what StoreCellRect stored for id, returning null when there is no FieldEnd
        /// ancestor, no dictionary yet, or no entry for id.
        /// </summary>
        internal Thickness GetCellRect(int id) {
            var parent = GetParent(ElementKind.FieldEnd);
            if (parent == null) {
                return null;
            }
            var rects = parent.GetProperty<IntDictionary<Thickness>>(PropertyKey.Padding, null);
            if (rects != null && rects.ContainsKey(id)) {
                return rects[id];

            } else {
                return null;
            }
        }
    }
}
