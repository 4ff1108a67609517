/*
 * Paints table cell borders. For each cell it works out two opposite corners of the border
 * rectangle from origin, the row and column sizes, the page style's offsets and margins, and the
 * cell's own border lengths. It wraps the four corners in EdgeResolver objects and hands the 2×2
 * array to EdgeResolver.ResolveGrid, which writes to Output.Dest. Both painting methods read the
 * table from Content.Children4 and the cell's borders from CellBorders at the offset row. Two
 * further helpers build the four-slot SideSet for one corner from neighbouring Bounds, and a kind
 * flag picks which border of the crossing bound applies.
 */
using System;
using Dalronia.Formatting.Contents;

namespace Dalronia.Formatting.Layout {
    internal partial class Area {
        /// <summary>
        /// Paints one cell's borders by building a 2×2 grid of corner resolvers and handing it to
        /// EdgeResolver.ResolveGrid. rowOffset shifts cell.Row into table row indices, but grid is
        /// always read by cell.Row without the offset. A single-row cell gets one rectangle. A
        /// multi-row cell is painted in two independent parts, and each part is drawn only when its
        /// own row's HasMinHeight is set.
        /// </summary>
        private void PaintBordersWithSpan(TableCollection.TableCell cell, int rowOffset, CellGrid grid, Vector2D origin) {
            // The cast throws InvalidCastException if Content.Children4 holds anything other than
            // a TableCollection.
            TableCollection table = (TableCollection)Content.Children4;
            // A cell with RowSpan 1 is painted as one rectangle from its own row's values. Any
            // other RowSpan, including 0 or a negative value, takes the two-part path below.
            if(cell.RowSpan == 1) {
                // Nothing is drawn for a row whose HasMinHeight is false, so later steps can assume the
                // row is painted.
                if(!table.RowSizes[cell.Row + rowOffset].HasMinHeight)
                    return;
                // corners[r, c] puts row 0 on the Over side and column 0 on the Begin side, and
                // each entry pairs a position with the segments that meet there.
                EdgeResolver[,] corners = new EdgeResolver[2, 2];
                Vector2D topLeft = origin, bottomRight = origin;
                Border topBorder = table.CellBorders[cell.Row + rowOffset, cell.Column].Border[Edges.Over];
                BorderDrawing.BorderSegment topSegment = null;
                // Cell-side borders mark absence with the shared Border.Empty instance and are
                // tested by reference, so a separate Border instance, whatever its values, still
                // counts as present and gets a segment. Table-level borders in table.Borders use
                // null instead.
                if(!object.ReferenceEquals(topBorder, Border.Empty)) {
                    // The top corner moves down by half of MinHeight and by the row's Margins.Left,
                    // then back up by half the border length so the line is centred on that
                    // position. For example, MinHeight 4, margin 2 and length 6 give 2 + 2 − 3, a net
                    // move of 1 down.
                    topLeft.Move(Edges.Under, table.RowSizes[cell.Row + rowOffset].MinHeight / 2);
                    topLeft.Move(Edges.Under, table.pageStyle.Margins[cell.Row + rowOffset].Left);
                    topLeft.Move(Edges.Over, topBorder.Length / 2);
                    topSegment = new BorderDrawing.BorderSegment(topBorder, 0, Edges.Over, Edges, Edges.Over);
                } else if(cell.Row + rowOffset == 0) {
                    topLeft.Move(Edges.Over, table.RowSizes[cell.Row + rowOffset].MinHeight / 2);
                    if(table.Borders[Edges.Over] != null)
                        topLeft.Move(Edges.Over, table.Borders[Edges.Over].Length / 2);
                }
                // bottomRight starts one grid row extent below origin, and the steps below pull it
                // back up. For example, extent 20, MinHeight 6 on an inner row, margin Top 1 and
                // border length 2 give 20 − 3 − 1 + 1 = 17. On the page's last row the same values
                // give 20 − 6 − 1 + 1 = 14.
                bottomRight.Move(Edges.Under, grid.GetWidth(cell.Row));
                Border bottomBorder = table.CellBorders[cell.Row + rowOffset, cell.Column].Border[Edges.Under];
                BorderDrawing.BorderSegment bottomSegment = null;
                if(!object.ReferenceEquals(bottomBorder, Border.Empty)) {
                    // The page's last row (pageStyle.Index − 1) takes the full MinHeight instead of
                    // half, because no row below shares that spacing.
                    if(cell.Row + rowOffset == table.pageStyle.Index - 1)
                        bottomRight.Move(Edges.Over, table.RowSizes[cell.Row + rowOffset].MinHeight);
                    else
                        bottomRight.Move(Edges.Over, table.RowSizes[cell.Row + rowOffset].MinHeight / 2);
                    bottomRight.Move(Edges.Over, table.pageStyle.Margins[cell.Row + rowOffset].Top);
                    bottomRight.Move(Edges.Under, bottomBorder.Length / 2);
                    bottomSegment = new BorderDrawing.BorderSegment(bottomBorder, 0, Edges.Under, Edges, Edges.Under);
                } else if(cell.Row + rowOffset + cell.RowSpan == table.pageStyle.Index) {
                    bottomRight.Move(Edges.Under, table.RowSizes[cell.Row + rowOffset + cell.RowSpan - 1].MinHeight / 2);
                    if(table.Borders[Edges.Under] != null)
                        bottomRight.Move(Edges.Under, table.Borders[Edges.Under].Length / 2);
                }
                // The first column takes the full Height while inner columns take half, since an
                // inner gap is split between two neighbouring cells.
                if(cell.Column == 0)
                    topLeft.Move(Edges.End, table.RowSizes[cell.Row + rowOffset].Height);
                else
                    topLeft.Move(Edges.End, table.RowSizes[cell.Row + rowOffset].Height / 2);
                // Unlike the top and bottom, the start side has no table-edge fallback. An empty
                // start border leaves topLeft at the Height step and startSegment null.
                BorderDrawing.BorderSegment startSegment = null;
                Border startBorder = table.CellBorders[cell.Row + rowOffset, cell.Column].Border[Edges.Begin];
                if(!object.ReferenceEquals(startBorder, Border.Empty)) {
                    topLeft.Move(Edges.End, startBorder.Length / 2);
                    startSegment = new BorderDrawing.BorderSegment(startBorder, 0, Edges.Begin, Edges, Edges.Begin);
                }
                // The end corner is measured from origin by the offset after the last spanned
                // column, so pageStyle.Offsets needs an entry at index ColumnCount for cells that
                // reach the last column. For example, offset 100, inner Height 8 and end border
                // length 2 give 100 − 4 − 1 = 95.
                bottomRight.Move(Edges.End, table.pageStyle.Offsets[cell.Column + cell.ColumnSpan]);
                if(cell.Column + cell.ColumnSpan == table.ColumnCount)
                    bottomRight.Move(Edges.Begin, table.RowSizes[cell.Row + rowOffset].Height);
                else
                    bottomRight.Move(Edges.Begin, table.RowSizes[cell.Row + rowOffset].Height / 2);
                Border endBorder = table.CellBorders[cell.Row + rowOffset, cell.Column].Border[Edges.End];
                BorderDrawing.BorderSegment endSegment = null;
                if(!object.ReferenceEquals(endBorder, Border.Empty)) {
                    bottomRight.Move(Edges.Begin, endBorder.Length / 2);
                    endSegment = new BorderDrawing.BorderSegment(endBorder, 0, Edges.End, Edges, Edges.End);
                }
                // In each SideSet the first two slots take start/end-edge segments and the last
                // two take top/bottom-edge segments. Within a pair, the first slot holds the
                // segment that reaches the corner and the second the one that leaves it. So the
                // top-left corner gets startSegment and topSegment as leaving segments, and the
                // bottom-right corner gets endSegment and bottomSegment as reaching ones.
                corners[0, 0] = new EdgeResolver(topLeft, SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, null, startSegment, null, topSegment));
                // The top-end corner is built from topLeft on the Over side and bottomRight on the
                // End side, and the bottom-begin corner below is built the other way round. Only
                // the two stored points therefore need adjusting.
                corners[0, 1] = new EdgeResolver(Vector2D.Combine(topLeft, Edges.Over, bottomRight, Edges.End), SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, null, endSegment, topSegment, null));
                corners[1, 0] = new EdgeResolver(Vector2D.Combine(topLeft, Edges.Begin, bottomRight, Edges.Under), SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, startSegment, null, null, bottomSegment));
                corners[1, 1] = new EdgeResolver(bottomRight, SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, endSegment, null, bottomSegment, null));
                // All four array entries are filled before this call, and every empty cell border
                // reaches ResolveGrid as a null slot.
                EdgeResolver.ResolveGrid(corners, Edges, Output.Dest);
            } else {
                // spanCorners is shared by both parts. Each part overwrites all four entries
                // before its own ResolveGrid call, so the second part never resolves corners left
                // by the first.
                EdgeResolver[,] spanCorners = new EdgeResolver[2, 2];
                if(table.RowSizes[cell.Row + rowOffset].HasMinHeight) {
                    // рисуем левую верхнюю часть
                    Vector2D topLeft = origin, bottomRight = origin;
                    Border topBorder = table.CellBorders[cell.Row + rowOffset, cell.Column].Border[Edges.Over];
                    BorderDrawing.BorderSegment topSegment = null;
                    if(!object.ReferenceEquals(topBorder, Border.Empty)) {
                        topLeft.Move(Edges.Under, table.RowSizes[cell.Row + rowOffset].MinHeight / 2);
                        topLeft.Move(Edges.Under, table.pageStyle.Margins[cell.Row + rowOffset].Left);
                        topLeft.Move(Edges.Over, topBorder.Length / 2);
                        topSegment = new BorderDrawing.BorderSegment(topBorder, 0, Edges.Over, Edges, Edges.Over);
                    } else if(cell.Row + rowOffset == 0) {
                        topLeft.Move(Edges.Over, table.RowSizes[cell.Row + rowOffset].MinHeight / 2);
                        if(table.Borders[Edges.Over] != null)
                            topLeft.Move(Edges.Over, table.Borders[Edges.Over].Length / 2);
                    }
                    // The first part spans only the first row's grid extent, GetWidth(cell.Row),
                    // and its bottom edge gets no margin or border adjustment.
                    bottomRight.Move(Edges.Under, grid.GetWidth(cell.Row));
                    if(cell.Column == 0)
                        topLeft.Move(Edges.End, table.RowSizes[cell.Row + rowOffset].Height);
                    else
                        topLeft.Move(Edges.End, table.RowSizes[cell.Row + rowOffset].Height / 2);
                    Border startBorder = table.CellBorders[cell.Row + rowOffset, cell.Column].Border[Edges.Begin];
                    BorderDrawing.BorderSegment startSegment = null;
                    if(!object.ReferenceEquals(startBorder, Border.Empty)) {
                        topLeft.Move(Edges.End, startBorder.Length / 2);
                        startSegment = new BorderDrawing.BorderSegment(startBorder, 0, Edges.Begin, Edges, Edges.Begin);
                    }
                    bottomRight.Move(Edges.End, table.pageStyle.Offsets[cell.Column + cell.ColumnSpan]);
                    if(cell.Column + cell.ColumnSpan == table.ColumnCount)
                        bottomRight.Move(Edges.Begin, table.RowSizes[cell.Row + rowOffset].Height);
                    else
                        bottomRight.Move(Edges.Begin, table.RowSizes[cell.Row + rowOffset].Height / 2);
                    Border endBorder = table.CellBorders[cell.Row + rowOffset, cell.Column].Border[Edges.End];
                    BorderDrawing.BorderSegment endSegment = null;
                    if(!object.ReferenceEquals(endBorder, Border.Empty)) {
                        bottomRight.Move(Edges.Begin, endBorder.Length / 2);
                        endSegment = new BorderDrawing.BorderSegment(endBorder, 0, Edges.End, Edges, Edges.End);
                    }
                    spanCorners[0, 0] = new EdgeResolver(topLeft, SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, null, startSegment, null, topSegment));
                    spanCorners[0, 1] = new EdgeResolver(Vector2D.Combine(topLeft, Edges.Over, bottomRight, Edges.End), SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, null, endSegment, topSegment, null));
                    // The lower corners of the first part get no bottom segments, so this part
                    // draws the top, start and end edges and leaves its bottom edge open.
                    spanCorners[1, 0] = new EdgeResolver(Vector2D.Combine(topLeft, Edges.Begin, bottomRight, Edges.Under), SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, startSegment, null, null, null));
                    spanCorners[1, 1] = new EdgeResolver(bottomRight, SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, endSegment, null, null, null));
                    EdgeResolver.ResolveGrid(spanCorners, Edges, Output.Dest);
                }
                if(table.RowSizes[cell.Row + rowOffset + cell.RowSpan - 1].HasMinHeight) {
                    // рисуем нижнюю правую
                    Vector2D topLeft = origin, bottomRight = origin;
                    // topLeft moves down past every spanned row except the last, and bottomRight
                    // then adds the last row's extent, so this part covers only the final spanned
                    // row. For example, RowSpan 3 with extents 10, 12 and 14 puts topLeft 22 below
                    // origin and bottomRight 36 below it, before the border steps.
                    for(int row = cell.Row; row < cell.Row + cell.RowSpan - 1; row++)
                        topLeft.Move(Edges.Under, grid.GetWidth(row));
                    bottomRight = topLeft;
                    bottomRight.Move(Edges.Under, grid.GetWidth(cell.Row + cell.RowSpan - 1));
                    Border bottomBorder = table.CellBorders[cell.Row + rowOffset, cell.Column].Border[Edges.Under];
                    BorderDrawing.BorderSegment bottomSegment = null;
                    if(!object.ReferenceEquals(bottomBorder, Border.Empty)) {
                        if(cell.Row + rowOffset == table.pageStyle.Index - 1)
                            bottomRight.Move(Edges.Over, table.RowSizes[cell.Row + rowOffset].MinHeight);
                        else
                            bottomRight.Move(Edges.Over, table.RowSizes[cell.Row + rowOffset].MinHeight / 2);
                        bottomRight.Move(Edges.Over, table.pageStyle.Margins[cell.Row + rowOffset].Top);
                        bottomRight.Move(Edges.Under, bottomBorder.Length / 2);
                        bottomSegment = new BorderDrawing.BorderSegment(bottomBorder, 0, Edges.Under, Edges, Edges.Under);
                    } else if(cell.Row + rowOffset + cell.RowSpan == table.pageStyle.Index) {
                        bottomRight.Move(Edges.Under, table.RowSizes[cell.Row + rowOffset + cell.RowSpan - 1].MinHeight / 2);
                        if(table.Borders[Edges.Under] != null)
                            bottomRight.Move(Edges.Under, table.Borders[Edges.Under].Length / 2);
                    }
                    if(cell.Column == 0)
                        topLeft.Move(Edges.End, table.RowSizes[cell.Row + rowOffset].Height);
                    else
                        topLeft.Move(Edges.End, table.RowSizes[cell.Row + rowOffset].Height / 2);
                    Border startBorder = table.CellBorders[cell.Row + rowOffset, cell.Column].Border[Edges.Begin];
                    BorderDrawing.BorderSegment startSegment = null;
                    if(!object.ReferenceEquals(startBorder, Border.Empty)) {
                        topLeft.Move(Edges.End, startBorder.Length / 2);
                        startSegment = new BorderDrawing.BorderSegment(startBorder, 0, Edges.Begin, Edges, Edges.Begin);
                    }
                    bottomRight.Move(Edges.End, table.pageStyle.Offsets[cell.Column + cell.ColumnSpan]);
                    if(cell.Column == table.ColumnCount - 1)
                        bottomRight.Move(Edges.Begin, table.RowSizes[cell.Row + rowOffset].Height);
                    else
                        bottomRight.Move(Edges.Begin, table.RowSizes[cell.Row + rowOffset].Height / 2);
                    Border endBorder = table.CellBorders[cell.Row + rowOffset, cell.Column].Border[Edges.End];
                    BorderDrawing.BorderSegment endSegment = null;
                    if(!object.ReferenceEquals(endBorder, Border.Empty)) {
                        bottomRight.Move(Edges.Begin, endBorder.Length / 2);
                        endSegment = new BorderDrawing.BorderSegment(endBorder, 0, Edges.End, Edges, Edges.End);
                    }
                    // The upper corners of the second part get no top segments, so it draws only
                    // the start, end and bottom edges of the last spanned row.
                    spanCorners[0, 0] = new EdgeResolver(topLeft, SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, null, startSegment, null, null));
                    spanCorners[0, 1] = new EdgeResolver(Vector2D.Combine(topLeft, Edges.Over, bottomRight, Edges.End), SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, null, endSegment, null, null));
                    spanCorners[1, 0] = new EdgeResolver(Vector2D.Combine(topLeft, Edges.Begin, bottomRight, Edges.Under), SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, startSegment, null, null, bottomSegment));
                    spanCorners[1, 1] = new EdgeResolver(bottomRight, SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, endSegment, null, bottomSegment, null));
                    EdgeResolver.ResolveGrid(spanCorners, Edges, Output.Dest);
                }
            }
        }

        /// <summary>
        /// Paints a cell as a single rectangle covering all of its spanned rows. It returns early
        /// when the row's HasMinHeight is false or the cell has no CellBorders entry. Here half border
        /// lengths shift the corners inward, toward the cell interior, unlike PaintBordersWithSpan.
        /// </summary>
        private void PaintBordersForColumn(TableCollection.TableCell cell, int rowOffset, CellGrid grid, Vector2D origin) {
            TableCollection table = (TableCollection)Content.Children4;
            // Because || short-circuits, CellBorders is not read at all for a row whose
            // HasMinHeight is false.
            if(!table.RowSizes[cell.Row + rowOffset].HasMinHeight || table.CellBorders[cell.Row + rowOffset, cell.Column] == null)
                return;
            EdgeResolver[,] spanCorners = new EdgeResolver[2, 2];
            Vector2D topLeft = origin, bottomRight = origin;
            // The top corner always starts half of MinHeight below origin, whether or not a top
            // border is present, and a top border pushes it a further half length inward. For
            // example, MinHeight 4 and length 2 give 2 + 1 = 3 below origin.
            topLeft.Move(Edges.Under, table.RowSizes[cell.Row + rowOffset].MinHeight / 2);
            Border topBorder = table.CellBorders[cell.Row + rowOffset, cell.Column].Border[Edges.Over];
            BorderDrawing.BorderSegment topSegment = null;
            if(!object.ReferenceEquals(topBorder, Border.Empty)) {
                topLeft.Move(Edges.Under, topBorder.Length / 2);
                topSegment = new BorderDrawing.BorderSegment(topBorder, 0, Edges.Over, Edges, Edges.Over);
            }
            // The bottom corner sums the heights of every spanned row, then moves back up by half
            // of the last row's MinHeight.
            for(int row = cell.Row; row < cell.Row + cell.RowSpan; row++)
                bottomRight.Move(Edges.Under, grid.GetWidth(row));
            // With row extents 10 and 12, last-row MinHeight 4 and a bottom border of length 2,
            // the corner ends 22 − 2 − 1 = 19 below origin.
            bottomRight.Move(Edges.Over, table.RowSizes[cell.Row + rowOffset + cell.RowSpan - 1].MinHeight / 2);
            Border bottomBorder = table.CellBorders[cell.Row + rowOffset, cell.Column].Border[Edges.Under];
            BorderDrawing.BorderSegment bottomSegment = null;
            if(!object.ReferenceEquals(bottomBorder, Border.Empty)) {
                bottomRight.Move(Edges.Over, bottomBorder.Length / 2);
                bottomSegment = new BorderDrawing.BorderSegment(bottomBorder, 0, Edges.Under, Edges, Edges.Under);
            }
            // The begin corner is placed by the column's own offset, Offsets[cell.Column], before
            // the Height step. For example, offset 40 in column 0 with Height 8, a table start
            // border of 2 and a cell start border of 2 gives 40 + 8 + 2 + 1 = 51.
            topLeft.Move(Edges.End, table.pageStyle.Offsets[cell.Column]);
            // In the first column, the start corner also clears the full Height and the full width
            // of the table's start border, not half.
            if(cell.Column == 0) {
                topLeft.Move(Edges.End, table.RowSizes[cell.Row + rowOffset].Height);
                if(table.Borders[Edges.Begin] != null)
                    topLeft.Move(Edges.End, table.Borders[Edges.Begin].Length);
            } else
                topLeft.Move(Edges.End, table.RowSizes[cell.Row + rowOffset].Height / 2);
            Border startBorder = table.CellBorders[cell.Row + rowOffset, cell.Column].Border[Edges.Begin];
            BorderDrawing.BorderSegment startSegment = null;
            if(!object.ReferenceEquals(startBorder, Border.Empty)) {
                topLeft.Move(Edges.End, startBorder.Length / 2);
                startSegment = new BorderDrawing.BorderSegment(startBorder, 0, Edges.Begin, Edges, Edges.Begin);
            }
            // A cell that ends at the last column reads Offsets at index ColumnCount here.
            bottomRight.Move(Edges.End, table.pageStyle.Offsets[cell.Column + cell.ColumnSpan]);
            // Only half of Height is taken on the end side, whatever the column.
            bottomRight.Move(Edges.Begin, table.RowSizes[cell.Row + rowOffset].Height / 2);
            Border endBorder = table.CellBorders[cell.Row + rowOffset, cell.Column].Border[Edges.End];
            BorderDrawing.BorderSegment endSegment = null;
            if(!object.ReferenceEquals(endBorder, Border.Empty)) {
                bottomRight.Move(Edges.Begin, endBorder.Length / 2);
                endSegment = new BorderDrawing.BorderSegment(endBorder, 0, Edges.End, Edges, Edges.End);
            }
            // The corner slots follow the same layout as in PaintBordersWithSpan, so all four
            // edges of the whole span resolve as one rectangle.
            spanCorners[0, 0] = new EdgeResolver(topLeft, SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, null, startSegment, null, topSegment));
            spanCorners[0, 1] = new EdgeResolver(Vector2D.Combine(topLeft, Edges.Over, bottomRight, Edges.End), SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, null, endSegment, topSegment, null));
            spanCorners[1, 0] = new EdgeResolver(Vector2D.Combine(topLeft, Edges.Begin, bottomRight, Edges.Under), SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, startSegment, null, null, bottomSegment));
            spanCorners[1, 1] = new EdgeResolver(bottomRight, SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, endSegment, null, bottomSegment, null));
            EdgeResolver.ResolveGrid(spanCorners, Edges, Output.Dest);
        }

        /// <summary>
        /// Builds the segment set for one corner from two segments already reaching it and two
        /// neighbouring Bounds that leave it. The main bound contributes its Border. The cross
        /// bound contributes Border, StartBorder or EndBorder for kind 0, 1 or −1, and any other
        /// kind gives no cross segment. The results go into FromPairs in the order beforeMain,
        /// main, beforeCross, cross.
        /// </summary>
        private SideSet<BorderDrawing.BorderSegment> BuildSideBorderLayout(BorderDrawing.BorderSegment beforeCross, BorderDrawing.BorderSegment beforeMain, Bounds afterMain, Bounds afterCross, int kind) {
            BorderDrawing.BorderSegment crossSegment = null;
            // A null afterCross skips the switch and leaves crossSegment null, whatever kind is.
            if(afterCross != null)
                switch(kind) {
                case 0:
                    // The cross segment is shifted by half its border length, negative when the
                    // bound's Side is Over and positive otherwise. A length of 4 gives −2 on an
                    // Over side and +2 on any other side, while the main segment here always gets
                    // offset 0.
                    if(afterCross.Border != null)
                        crossSegment = new BorderDrawing.BorderSegment(afterCross.Border, (afterCross.Side == Edges.Over ? -1 : 1) * afterCross.Border.Length / 2, afterCross.Side, Edges, afterCross.Side);
                    break;
                case 1:
                    if(afterCross.StartBorder != null)
                        crossSegment = new BorderDrawing.BorderSegment(afterCross.StartBorder, (afterCross.Side == Edges.Over ? -1 : 1) * afterCross.StartBorder.Length / 2, afterCross.Side, Edges, afterCross.Side);
                    break;
                case -1:
                    if(afterCross.EndBorder != null)
                        crossSegment = new BorderDrawing.BorderSegment(afterCross.EndBorder, (afterCross.Side == Edges.Over ? -1 : 1) * afterCross.EndBorder.Length / 2, afterCross.Side, Edges, afterCross.Side);
                    break;
                }
            BorderDrawing.BorderSegment mainSegment = null;
            if(afterMain != null && afterMain.Border != null)
                mainSegment = new BorderDrawing.BorderSegment(afterMain.Border, 0, afterMain.Side, Edges, afterMain.Side);
            // When all four segments are null, the shared EmptyResult is returned in place of a
            // new SideSet.
            if(beforeCross != null || mainSegment != null || crossSegment != null || beforeMain != null)
                return SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, beforeMain, mainSegment, beforeCross, crossSegment);
            else
                return EmptyResult;
        }

        /// <summary>
        /// Picks segments exactly as BuildSideBorderLayout does, but creates every segment,
        /// including the cross one, with offset 0. A border of length 4 on an Over side therefore
        /// starts at 0 rather than −2.
        /// </summary>
        private SideSet<BorderDrawing.BorderSegment> BuildSideBorderLayoutNoOffset(BorderDrawing.BorderSegment beforeCross, BorderDrawing.BorderSegment beforeMain, Bounds afterMain, Bounds afterCross, int kind) {
            BorderDrawing.BorderSegment crossSegment = null;
            if(afterCross != null)
                switch(kind) {
                case 0:
                    if(afterCross.Border != null)
                        crossSegment = new BorderDrawing.BorderSegment(afterCross.Border, 0, afterCross.Side, Edges, afterCross.Side);
                    break;
                case 1:
                    if(afterCross.StartBorder != null)
                        crossSegment = new BorderDrawing.BorderSegment(afterCross.StartBorder, 0, afterCross.Side, Edges, afterCross.Side);
                    break;
                case -1:
                    if(afterCross.EndBorder != null)
                        crossSegment = new BorderDrawing.BorderSegment(afterCross.EndBorder, 0, afterCross.Side, Edges, afterCross.Side);
                    break;
                }
            BorderDrawing.BorderSegment mainSegment = null;
            if(afterMain != null && afterMain.Border != null)
                mainSegment = new BorderDrawing.BorderSegment(afterMain.Border, 0, afterMain.Side, Edges, afterMain.Side);
            if(beforeCross != null || mainSegment != null || crossSegment != null || beforeMain != null)
                return SideSet<BorderDrawing.BorderSegment>.FromPairs(Edges, beforeMain, mainSegment, beforeCross, crossSegment);
            else
                return EmptyResult;
        }
    }
}
