/*
 * Sizes table columns, measures table cells and splits row areas for layout. LayoutTable is the
 * entry point: the first time it runs it creates the node's TableLayout and resolves borders, and
 * whenever the available width changes it calls DistributeColumnWidths. DistributeColumnWidths
 * measures every cell through ComputeCellSizes, takes a width per column from column and cell
 * width attributes and from measured content, and writes cumulative column offsets into
 * node.pageStyle.Offsets. ComputeCellSizes renders each cell with unbounded width, stores the
 * results in the cell's OffsetY and OffsetX, and skips the node while autoFit is set. Split
 * returns a clone of a row area whose new CellGrid holds the stage areas listed in the request's
 * SegmentLayout. The leading and trailing cell helpers reverse column order when Edges.Over equals
 * Edges.Right.
 */
using System;
using System.Collections.Generic;
using Dalronia.Formatting.Contents;
using Dalronia.Xml.Attributes;

namespace Dalronia.Formatting.Layout
{
    internal partial class Area : SplitStage.IStageOwner
    {
        #region Protected & Internal Methods

        /// <summary>
        /// The base implementation leaves height untouched, so it only has an effect where a
        /// derived area overrides it.
        /// </summary>
        protected virtual void AdjustWidth(ContentElement source, ref double height)
        {
        }

        /// <summary>
        /// When Edges.Over equals Edges.Right, the position is measured from the far end, e.g.
        /// entries [0, 30, 70] with nodeIndex 1 give 70 - 30 = 40; otherwise the entry at nodeIndex
        /// is returned as is, here 30.
        /// </summary>
        private double GetOffset(int nodeIndex, IList<double> columnWidths)
        {
            // The mirrored case counts from the last entry, so the list must hold at least one
            // element and nodeIndex must be in range.
            if (Edges.Over == Edges.Right)
            {
                return columnWidths[columnWidths.Count - 1] - columnWidths[nodeIndex];
            }
            return columnWidths[nodeIndex];
        }

        /// <summary>
        /// In the mirrored layout the leading cell is the last index, e.g. count 4 gives true for
        /// 3; otherwise it is index 0. With count 1 both this and IsTrailingCell return true for
        /// index 0.
        /// </summary>
        private bool IsLeadingCell(int current, int count)
        {
            if (Edges.Over == Edges.Right)
            {
                return current == count - 1;
            }
            return current == 0;
        }

        /// <summary>
        /// Mirror image of IsLeadingCell: index 0 trails when Edges.Over equals Edges.Right, and
        /// the last index trails otherwise.
        /// </summary>
        private bool IsTrailingCell(int current, int count)
        {
            if (Edges.Over == Edges.Right)
            {
                return current == 0;
            }
            return current == count - 1;
        }

        /// <summary>
        /// Starts at Parent, so the area itself is not tested; returns true as soon as any
        /// ancestor's definition has type Row, and false at the top of the chain.
        /// </summary>
        private bool HasTypedAncestor()
        {
            for (Area a = Parent; a != null; a = a.Parent)
            {
                if (a.Definition.Type == ElementKind.Row)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Marks interior break points whose segments would be narrower than the content's minimum
        /// width, by setting their length to infinity; the first and last points are never changed.
        /// </summary>
        protected virtual void ClearOverflowPoints(GridCell<Area> cell, StageTracker tracker, double availableWidth)
        {
            if (cell.Content != null)
            {
                // Minimum width recorded on the content's Under edge; when it is NaN the loop
                // below is skipped and no point is changed.
                double width = cell.Content.BorderLines[cell.Content.Edges.Under].min;
                // Space left over after the whole tracked run, e.g. availableWidth 200, Offset 10
                // and a total gap of 150 leave 40.
                double actualWidth = availableWidth - cell.Offset - tracker.MeasureGap(0, tracker.Points.Count - 1);
                if (!double.IsNaN(width))
                {
                    // Example with width 50 and Offset 10: a point whose distance from the start
                    // is 30 gives 40 < 50, so it is blocked.
                    for (int i = 1; i < tracker.Points.Count - 1; i++)
                    {
                        //minimum block witdth area break
						if (tracker.MeasureGap(0, i) + cell.Offset < width)
                        {
                            tracker.Points[i].sizeMode.Length = Single.PositiveInfinity;
                        }
						// This tests the part after point i plus the leftover space; it is skipped
						// when availableWidth is NaN, because actualWidth is then NaN as well.
						if (!Double.IsNaN(availableWidth) && tracker.MeasureGap(i, tracker.Points.Count - 1) + actualWidth < width)
                        {
                            tracker.Points[i].sizeMode.Length = Single.PositiveInfinity;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Format-specific subclasses must override this; LayoutTable calls it the first time a
        /// table is laid out, so the base version throws.
        /// </summary>
        protected virtual void RenderSpecific(Thickness bounds)
        {
            throw new InvalidOperationException("Override this method in format specific area class.");
        }

        /// <summary>
        /// Sets the IsDirty property on the given area, which may be another area than this one.
        /// </summary>
        protected void EnableFlag(Area area)
        {
            area.SetProperty(PropertyKey.IsDirty, true);
        }

        /// <summary>
        /// Reads IsDirty with false as the default, so an area that never had the flag set reports
        /// false.
        /// </summary>
        protected bool IsFlagSet(Area area)
        {
            return area.GetProperty(PropertyKey.IsDirty, false);
        }

        /// <summary>
        /// Only valid for Row areas. The clone receives a new CellGrid holding the stage areas from
        /// the request's SegmentLayout, while this area's grid loses the columns past the split and
        /// its spanning cells are shortened.
        /// </summary>
        protected internal virtual Area Split(CellRange request)
        {
            if (Definition.type != ElementKind.Row)
            {
                throw new InvalidOperationException();
            }

            // The clone is marked as not cloned, and this area drops its trailing space, since the
            // row now continues in the clone.
            Area cloning = Clone();
            cloning.IsCloned = false;
            HasTrailingSpace = false;
            // The request's start owner must be a SegmentLayout; any other type makes the cast
            // throw.
            SegmentLayout map = (SegmentLayout)request.start.owner;
            CellGrid grid = (CellGrid)Children;
            // One slot per owner. Finished owners reuse the area of their root stage, pending
            // owners get a new area built from their saved stage, and null owners leave the slot
            // null.
            Area[] formatAreas = new Area[map.Owners.Length];
            // first create all clonned results
            for (int i = 0; i < map.Owners.Length; i++)
            {
                if (map.DoneFlags[i])
                {
                    formatAreas[i] = (Area)map.Owners[i].RootStage.owner;
                }
                else if (map.Owners[i] != null)
                {
                    formatAreas[i] = map.Owners[i].BuildStage(map.Stages[i]);
                }
            }

            CellGrid mobile;
            // On the first pass the new grid is one column wider than the map's count; later
            // passes use the count itself and lock the new grid.
            if (map.IsFirstPass)
            {
                int mobileLenght = map.ColumnCount + 1;
                mobile = new CellGrid(grid, mobileLenght);
                cloning.Children = mobile;
                // count is read once before the loop, so decrementing ColumnCount inside the loop
                // does not move the end bound; each column from mobileLenght up to FirstColumn +
                // count is cleared.
                for (int count = CellGrid.ColumnCount, k = mobileLenght; k < CellGrid.FirstColumn + count; k++)
                {
                    CellGrid.ClearColumn(k);
                    CellGrid.ColumnCount -= 1;
                }

                // Each stage with a built area gets a cell in the new grid at column mobileLenght,
                // split off from the sibling cell found at its split count.
                for (int i = 0; i < map.Stages.Length; i++)
                {
                    if (formatAreas[i] != null)
                    {
                        GridCell<Area> siblingCell = CellGrid[map.SplitCounts[i], i];
                        // The sibling's Row value is divided between the two cells: e.g.
                        // mobileLenght 4, Column 2 and Row 5 give difference 2, so the new cell
                        // gets 3 and the original keeps 2.
                        int difference = mobileLenght - siblingCell.Column;
                        mobile[mobileLenght, i] = new GridCell<Area>(mobileLenght, i, siblingCell.Row - difference, siblingCell.EndRow, formatAreas[i]);
                        siblingCell.Row = difference;
                        // The matching TableCell's RowSpan is set to the sibling's new Row value,
                        // so the table collection and the grid agree.
                        TableCollection.TableCell currentTableResult = ((TableCollection)Content.Children4)[siblingCell.Column, i];
                        currentTableResult.RowSpan = siblingCell.Row;
                    }
                    // RowFlags copy the done flags for every stage, including those whose area
                    // slot is null.
                    mobile.RowFlags[i] = map.DoneFlags[i];
                }
            }
            else
            {
                int mobileLenght = map.ColumnCount;
                mobile = new CellGrid(grid, mobileLenght) { IsLocked = true };
                cloning.Children = mobile;

                for (int i = 0; i < map.Stages.Length; i++)
                {
                    if (formatAreas[i] != null)
                    {
                        // Same split as the first pass, except that the original cell keeps
                        // difference + 1: e.g. mobileLenght 3, Column 1 and Row 5 give difference
                        // 2, the new cell Row 3 and the original Row 3.
                        GridCell<Area> siblingCell = CellGrid[map.SplitCounts[i], i];
                        int difference = mobileLenght - siblingCell.Column;
                        mobile[mobileLenght, i] = new GridCell<Area>(mobileLenght, i, siblingCell.Row - difference, siblingCell.EndRow, formatAreas[i]);
                        siblingCell.Row = difference + 1;
                        TableCollection.TableCell currentTableResult = ((TableCollection)Content.Children4)[siblingCell.Column, i];
                        currentTableResult.RowSpan = siblingCell.Row;
                    }
                    mobile.RowFlags[i] = map.DoneFlags[i];
                }

                // The width is set before trimming, and the trimming here starts one column later
                // than on the first pass, at mobileLenght + 1.
                CellGrid.SetWidth(map.ColumnCount, map.TotalHeight);
                for (int count = CellGrid.ColumnCount, k = mobileLenght + 1; k < CellGrid.FirstColumn + count; k++)
                {
                    CellGrid.ClearColumn(k);
                    CellGrid.ColumnCount -= 1;
                }
            }
            return cloning;
        }

        /// <summary>
        /// Measures every cell once by rendering it with unbounded width. OffsetY receives the
        /// MaxWidth result and, unless maximumOnly is set, OffsetX receives the Standard result;
        /// border, spacing and corner allowances are then added. autoFit makes later calls return
        /// at once.
        /// </summary>
        protected void ComputeCellSizes(TableCollection node, bool maximumOnly)
        {
            if (node.autoFit)
            {
                return;
            }
            node.autoFit = true;
            // Walks head, body and foot rows as one sequence of indices.
            for (int rows = node.HeadRows + node.BodyRows + node.FootRows, row = 0; row < rows; row++)
            {
                for (int column = 0; column < node.ColumnCount; column++)
                {
                    Int32 cellRow;
                    TableCollection.TableCell cell = node.GetCellWithOffset(row, column, out cellRow);
                    // A spanning cell is returned for every row and column it covers, so it is
                    // measured only at its origin row and first column.
                    if (cell != null && cell.Row + cellRow == row && cell.Column == column)
                    {
                        Contents.Positions.ContentPosition measuring = cell.Element2.CreatePosition(null, null);
                        // The tracker has infinite width, so content is laid out without wrapping
                        // limits; the MaxWidth mode selects the widest measure.
                        CellState position = new CellState
                        {
                            Context = new StageTracker(Double.PositiveInfinity, false),
                            referenceMode = FormatOption.MaxWidth
                        };
                        // The reference node has infinite span, and the current node is chained to
                        // it with zero span so the render accumulates into it.
                        position.Reference = position.previous = new FlowNode(null, Edges.Begin, null, 0d, null, Double.PositiveInfinity);
                        position.Current = new FlowNode(
                            (FlowNode)position.previous, Edges.Begin, (FlowNode)position.previous, 0d, (FlowNode)position.previous, 0d);

                        Area measureArea = cell.Element2.Context.ResolveBox(cell.Element2, this, position, measuring, ElementKind.Body);
                        // Render is called repeatedly until its result carries the Completed bit,
                        // so content that comes back in parts is fully measured; the loop ends
                        // only when that bit is returned.
                        do
                        {
                        } while((measureArea.Render(position, measuring, null) & FormatResult.Completed) == 0);

                        // A zero End span on the current node means nothing was laid out, so the
                        // measure is zero instead of the previous node's span.
                        if (position.Current.GetSpan(Edges.End) == 0)
                        {
                            cell.OffsetY = 0;
                        }
                        else
                        {
                            cell.OffsetY = position.previous.GetSpan(Edges.End);
                        }
                        // The second pass measures the same cell in Standard mode, into OffsetX;
                        // it is skipped when only maximum widths are needed.
                        if (!maximumOnly)
                        {
                            measuring = cell.Element2.CreatePosition(null, null);
                            position = new CellState
                            {
                                Context = new StageTracker(Double.PositiveInfinity, false),
                                referenceMode = FormatOption.Standard
                            };
                            measureArea = cell.Element2.Context.ResolveBox(
                                cell.Element2, this, position, measuring, ElementKind.Body);
 
                            position.Reference = position.previous = new FlowNode(null, Edges.Begin, null, 0d, null, Double.PositiveInfinity);
                            position.Current = new FlowNode(
                                (FlowNode)position.previous, Edges.Begin, (FlowNode)position.previous, 0d, (FlowNode)position.previous, 0d);

                            do
                            {
                            } while((measureArea.Render(position, measuring, null) & FormatResult.Completed) == 0);

                            if (position.Current.GetSpan(Edges.End) == 0)
                            {
                                cell.OffsetX = 0;
                            }
                            else
                            {
                                cell.OffsetX = position.previous.GetSpan(Edges.End);
                            }
                        }

                        double height = 0;
                        double width = 0;
                        // Where rows have spacing, every cell gets the full gap, and the outermost
                        // cells get another half gap plus half of the table's outer border when
                        // HeadMode is 0. Example: Gap 4, border 2, leading cell gives 4 + 2 + 1 =
                        // 7.
                        if (node.RowSizes[row].HasGap)
                        {
                            double gap = node.RowSizes[row].Gap;
                            // A single-column table hits both this and the trailing branch, so its
                            // one cell receives both halves.
                            if (IsLeadingCell(column, node.ColumnCount))
                            {
                                gap += node.RowSizes[row].Gap / 2;
                                if (node.HeadMode == 0)
                                {
                                    gap += node.Borders[Edges.Begin].Length / 2;
                                }
                            }
                            if (IsTrailingCell(column, node.ColumnCount))
                            {
                                gap += node.RowSizes[row].Gap / 2;
                                if (node.HeadMode == 0)
                                {
                                    gap += node.Borders[Edges.End].Length / 2;
                                }
                            }
                            if (!maximumOnly)
                            {
                                cell.OffsetX += gap;
                            }
                            cell.OffsetY += gap;
                            // With spacing, the cell's own begin and end border lengths are added
                            // in full further down.
                            TableCollection.CellBorder border = node.CellBorders[cell.Row + cellRow, column];
                            height = border.Border[Edges.Begin].Length;
                            width = border.Border[Edges.End].Length;
                        }
                        else
                        {
                            // Without spacing, neighbouring cells share a border, so each side
                            // counts half of the border at its start column and at the column just
                            // past its span.
                            Bounds startBounds = node.pageStyle.HorizontalBorders[row, column];
                            Bounds endBounds = node.pageStyle.HorizontalBorders[row, column + cell.ColumnSpan];
                            height = startBounds.Border.Length / 2;
                            width = endBounds.Border.Length / 2;
                        }

                        // Corner radii only count when FootMode is Custom and the matching
                        // decoration is not a star length.
                        Border2 topLeft = measureArea.Metrics.GetCornerRadius(Edges.Begin);
                        Border2 topRight = measureArea.Metrics.GetCornerRadius(Edges.End);
                        double marginRight = 0;
                        double marginLeft = 0;
                        FixedLength top = (FixedLength)measureArea.Metrics.Decorations[Edges.Begin];
                        FixedLength bottom = (FixedLength)measureArea.Metrics.Decorations[Edges.End];

                        if (!top.IsStar && node.FootMode == TableCollection.CellMode.Custom)
                        {
                            marginLeft = topLeft.Length;
                        }
                        if (!bottom.IsStar && node.FootMode == TableCollection.CellMode.Custom)
                        {
                            marginRight = topRight.Length;
                        }

                        // Each side takes the larger of border and radius. Example: border halves
                        // 1 and 1, radius 3 on the left and 0 on the right: total is 3 + 1 = 4,
                        // OffsetX gains 4 - 3 = 1 and OffsetY gains 2.
                        double total = Math.Max(height, marginLeft) + Math.Max(width, marginRight);
                        if (!maximumOnly)
                        {
                            cell.OffsetX += -(marginLeft + marginRight) + total;
                        }
                        cell.OffsetY += height + width;
                    }
                }
            }
        }

        /// <summary>
        /// Sets sizes[End].Middle to the table's total width. Column offsets are recomputed only
        /// when none exist or when the available width differs from the one stored in Height3, so
        /// repeated calls at the same width reuse them.
        /// </summary>
        private void LayoutTable(SideMap<FuzzyNumber> sizes, CellState position)
        {
            TableCollection node = (TableCollection)Content.Children4;
            // First layout of this table: the TableLayout is created with Index set to the total
            // row count, which later loops use as the row bound; then formatting and borders are
            // initialised.
            if (node.pageStyle == null)
            {
                node.pageStyle = new TableLayout { Index = node.HeadRows + node.BodyRows + node.FootRows };
                node.InitFormatting();
                RenderSpecific(position.Current.Clone());
                ResolveBorders();
            }
            // In ExcelMode, Total is reported as it stands and offsets are rebuilt straight from
            // ColumnWidths, e.g. widths 40 and 60 give offsets 0, 40, 100.
            if (node.ExcelMode)
            {
                ResolveBorders();
                sizes[Edges.End].Middle = node.pageStyle.Total;
                double accum = 0;
                node.pageStyle.Offsets = new List<double>(node.ColumnCount + 1) { 0 };
                for (int i = 0; i < node.ColumnCount; i++)
                {
                    accum += node.ColumnWidths[i];
                    node.pageStyle.Offsets.Add(accum);
                }
            }

            double availableWidth = position.Current.GetSpan(Edges.End);
            Xml.Attributes.LengthAttribute storedWidth = node.Width2;
            // A width with a percentage part is swapped out only for this computation. When
            // referenceMode is 0 it is resolved to a length against the available width; otherwise
            // it is dropped, so measuring ignores it. The original is restored afterwards.
            if (node.Width2 != null && !Double.IsNaN(node.Width2.GetUnitLength(AttributeKind.Percent2)))
            {
                node.Width2 = position.referenceMode == 0
                    ? new NumberAttribute(node.Width2.GetLength(AttributeKind.Percent, null, availableWidth), AttributeKind.Percent)
                    : null;
            }
            // Height3 holds the available width the offsets were computed for.
            if (node.pageStyle.Offsets == null || node.pageStyle.Height3 != availableWidth)
            {
                node.pageStyle.Offsets = new List<double>(node.ColumnCount + 1);
                node.pageStyle.Height3 = availableWidth;
                // DistributeColumnWidths appends to the fresh Offsets list, which ends with one
                // entry more than there are columns.
                DistributeColumnWidths(position.Current.GetSpan(Edges.End), node, position.referenceMode);
                double width = 0;
                // The trailing inset mirrors the leading one added in DistributeColumnWidths.
                // Example: last offset 200, HeadMode 0, Gap 4 and Padding 2 give 2 + 2, so Total
                // is 204.
                if (node.HeadMode == 0)
                {
                    if (node.RowSizes[0].HasGap)
                    {
                        width = node.RowSizes[0].Gap / 2 + node.pageStyle.Padding;
                    }
                    else
                    {
                        width = node.pageStyle.Padding / 2;
                    }
                }
                else if (node.RowSizes[0].HasGap)
                {
                    width = node.RowSizes[0].Gap / 2 + node.pageStyle.Padding / 2;
                }
                node.pageStyle.Total = node.pageStyle.Offsets[node.pageStyle.Offsets.Count - 1] + width;
            }
            // Restores the width attribute that may have been replaced above, so later passes see
            // the original value.
            node.Width2 = storedWidth;
            sizes[Edges.End].Middle = node.pageStyle.Total;
        }

        /// <summary>
        /// Fills node.pageStyle.Offsets with a leading 0 and the cumulative width after each
        /// column. Widths come from explicit column widths, cell widths and measured content
        /// depending on table width, Alignment and FootMode, and columns left without a width count
        /// as 0.
        /// </summary>
        protected virtual void DistributeColumnWidths(double availableWidth, TableCollection node, FormatOption mode)
        {
            // ExcelMode takes ColumnWidths as given and measures cells with the maximum-only pass.
            if (node.ExcelMode)
            {
                double accum = 0;
                ComputeCellSizes(node, true);
                node.pageStyle.Offsets.Add(0);
                for (int i = 0; i < node.ColumnCount; i++)
                {
                    accum += node.ColumnWidths[i];
                    node.pageStyle.Offsets.Add(accum);
                }
                return;
            }
            // Only Alignment 0 or Fixed are accepted; any other value throws.
            if (node.Alignment != 0 && node.Alignment != LengthMode.Fixed)
            {
                throw new InvalidOperationException("Invalid TableLayout property.");
            }

            double[] columnWidths = new double[node.ColumnCount];
            double tableWidth = Double.NaN;
            // An explicit table width is resolved against the available width and never exceeds
            // it.
            if (node.Width2 != null)
            {
                tableWidth = node.Width2.GetLength(AttributeKind.Percent, null, availableWidth);
                if (tableWidth > availableWidth)
                {
                    tableWidth = availableWidth;
                }
            }
            // With no table width, or a zero one, widths come from content; in MaxWidth mode the
            // target is unbounded, otherwise it is the available width.
            bool useAvailableWidths = Double.IsNaN(tableWidth) || tableWidth == 0;
            bool useContent = useAvailableWidths || node.Alignment == LengthMode.Auto;
            if (Double.IsNaN(tableWidth) || tableWidth == 0)
            {
                tableWidth = mode == FormatOption.MaxWidth ? Double.PositiveInfinity : availableWidth;
            }
            // Margin is the horizontal space taken by spacing and padding, counted only when the
            // first row has a gap; when HeadMode is not 0 spacing and padding count half.
            double margin = 0;
            if (node.RowSizes[0].HasGap)
            {
                margin += node.RowSizes[0].Gap;
                if (node.HeadMode == 0)
                {
                    margin += node.pageStyle.Spacing;
                    margin += node.pageStyle.Padding;
                }
                else
                {
                    margin += node.pageStyle.Spacing / 2;
                    margin += node.pageStyle.Padding / 2;
                }
            }
            // values holds a width per column from the column definitions, with -1 for columns
            // that have none.
            double[] values = new double[node.ColumnCount];
            if (useContent || node.FootMode == TableCollection.CellMode.Custom)
            {
                for (int i = 0; i < node.ColumnCount; i++)
                {
                    TableCollection.ColumnInfo cell = node.Columns[i];
                    if (cell != null)
                    {
                        double absolute;
                        double relative;

                        // On the content path only single-position columns with a purely absolute
                        // width give a value; a percentage part, no absolute part or a
                        // proportional part gives -1.
                        if (cell.Position == 1 && TryGetWidth(cell.Width, out absolute, out relative))
                        {
                            if (!Double.IsNaN(relative))
                            {
                                absolute = -1;
                            }
                            else if (Double.IsNaN(absolute))
                            {
                                absolute = -1;
                            }
                        }
                        else
                        {
                            absolute = -1;
                        }

                        values[i] = absolute;
                        // A column definition covering several positions writes its value into
                        // each position and moves i past them.
                        for (int k = 1; k < cell.Position; k++)
                        {
                            i++;
                            values[i] = absolute;
                        }
                    }
                    else
                    {
                        values[i] = -1;
                    }
                }
            }
            else
            {
                // Fixed table width: partial sums the proportional parts, and result is the table
                // width minus the absolute and percentage parts, floored at 0. Percentages use the
                // width after the margin is removed, while result starts from the width before it.
                double partial = 0;
                double result = tableWidth;
                tableWidth -= margin;
                for (int i = 0; i < node.ColumnCount; i++)
                {
                    double absolute;
                    double relative;
                    double mm;
                    if (node.Columns[i] != null && TryGetWidth(node.Columns[i].Width, out absolute, out relative, out mm))
                    {
                        if (!Double.IsNaN(mm))
                        {
                            partial += mm;
                        }

                        if (!Double.IsNaN(absolute))
                        {
                            result -= absolute;
                        }

                        if (!Double.IsNaN(relative))
                        {
                            result -= relative * tableWidth;
                        }
                    }
                }
                if (result < 0)
                {
                    result = 0;
                }
                // Each column gets absolute + percentage of the table width + its share of result,
                // divided over its positions. Example: width 300, margin 0, columns 100, 20%, 1
                // and 3 parts: result 140, widths 100, 60, 35, 105.
                for (int i = 0; i < node.ColumnCount; i++)
                {
                    TableCollection.ColumnInfo cell = node.Columns[i];
                    if (cell != null)
                    {
                        double absolute;
                        double relative;
                        double mm;
                        if (TryGetWidth(cell.Width, out absolute, out relative, out mm))
                        {
                            if (Double.IsNaN(absolute))
                            {
                                absolute = 0;
                            }

                            if (!Double.IsNaN(relative))
                            {
                                absolute += relative * tableWidth;
                            }

                            if (!Double.IsNaN(mm))
                            {
                                absolute += mm / partial * result;
                            }

                            absolute = absolute / cell.Position;
                        }
                        else
                        {
                            absolute = -1;
                        }
                        values[i] = absolute;

                        for (int k = 1; k < cell.Position; k++)
                        {
                            i++;
                            values[i] = absolute;
                        }
                    }
                    else
                    {
                        values[i] = -1;
                    }
                }
            }

            // The full measure fills OffsetX and OffsetY for every cell before widths are
            // distributed.
            ComputeCellSizes(node, false);
            // The content path has not yet removed the margin; a NaN or infinite width is left
            // unchanged.
            if ((useContent || node.FootMode == TableCollection.CellMode.Custom) && !Double.IsNaN(tableWidth) && !Double.IsInfinity(tableWidth))
            {
                tableWidth -= margin;
            }
            List<TableCollection.TableCell> filteredCells = new List<TableCollection.TableCell>();
            double[] rowCounts = new double[node.ColumnCount];
            bool hasPercent = false;
            bool isValid = true;
            // rowCounts gets, per column, the largest explicit width of any cell ending there, net
            // of the columns that cell spans before it. Example: a cell over columns 0 and 1 with
            // width 150 and rowCounts[0] 60 asks for 90 in column 1.
            for (int column = 0; column < node.ColumnCount; column++)
            {
                bool invalid = false;
                for (int row = 0; row < node.pageStyle.Index; row++)
                {
                    Int32 indexIn;
                    TableCollection.TableCell cell = node.GetCellWithOffset(row, column, out indexIn);
                    // Each cell is taken once, at its origin row and its last spanned column, so
                    // the columns it spans before that are already settled.
                    if (cell != null && cell.Row + indexIn == row && cell.Column + cell.ColumnSpan - 1 == column)
                    {
                        filteredCells.Add(cell);
                        double absolute;
                        double relative;
                        // A cell with no width or with a proportional part makes its column
                        // invalid, which later turns off the explicit widths.
                        if (!TryGetWidth(cell.Width, out absolute, out relative))
                        {
                            invalid = true;
                        }
                        else
                        {
                            if (!Double.IsNaN(relative))
                            {
                                hasPercent = true;
                                // When widths come from available space, percentage cells are
                                // skipped and add nothing to rowCounts.
                                if (useAvailableWidths)
                                {
                                    continue;
                                }

                                if (Double.IsNaN(absolute))
                                {
                                    absolute = 0;
                                }

                                absolute += relative * tableWidth;
                            }

                            for (int k = cell.Column; k < cell.Column + cell.ColumnSpan - 1; k++)
                            {
                                absolute -= rowCounts[k];
                            }
                            rowCounts[column] = Math.Max(rowCounts[column], absolute);
                        }
                    }
                }
                if (invalid)
                {
                    isValid = false;
                }
            }

            double sum = 0;
            foreach (double n in rowCounts)
            {
                sum += n;
            }
            // A zero, negative or NaN sum also invalidates the explicit widths.
            if (sum <= 0 || Double.IsNaN(sum))
            {
                isValid = false;
            }
            // With FootMode 0 or invalid data, explicit widths are blanked to NaN before the
            // minimums are distributed.
            if (node.FootMode == 0 || !isValid)
            {
                for (int i = 0; i < rowCounts.Length; i++)
                {
                    rowCounts[i] = Double.NaN;
                }
            }

            // Cell order for distribution depends on FootMode, then Alignment; otherwise the cells
            // keep collection order.
            if (node.FootMode == 0)
            {
                filteredCells.Sort(rowComparer);
            }
            else if (node.Alignment == 0)
            {
                filteredCells.Sort(columnComparer);
            }
            double[] minimumWidths = new double[node.ColumnCount];
            double[] maximumWidths = new double[node.ColumnCount];

            // rowCounts and the filtered cells go to DistributeMinimums together with the empty
            // minimumWidths and maximumWidths arrays, which the code below reads per column.
            DistributeMinimums(filteredCells, rowCounts, minimumWidths, maximumWidths);
            if (node.Alignment == LengthMode.Fixed)
            {
                if (isValid)
                {
                    // With no table width, the explicit sum becomes the target when it, or the
                    // available width, exceeds the summed minimums.
                    if (useAvailableWidths)
                    {
                        double rest = 0;
                        for (int i = 0; i < minimumWidths.Length; i++)
                        {
                            rest += minimumWidths[i];
                        }
                        if (sum > rest || availableWidth > rest)
                        {
                            availableWidth = sum;
                            tableWidth = sum - margin;
                            useAvailableWidths = false;
                        }
                    }
                    else
                    {
                        // A given table width is shared out in proportion. Example: rowCounts 100
                        // and 200 (sum 300) with width 450 give diff 150, so 150 and 300.
                        double diff = tableWidth - sum;
                        for (int i = 0; i < rowCounts.Length; i++)
                        {
                            rowCounts[i] += diff * rowCounts[i] / sum;
                        }
                    }
                }
            }
            // An unbounded target falls back to the sum of maximum widths minus the margin.
            if (Double.IsNaN(tableWidth) || Double.IsInfinity(tableWidth))
            {
                tableWidth = 0;
                foreach (double limit in maximumWidths)
                {
                    tableWidth += limit;
                }
                tableWidth -= margin;
            }
            // Fixed layout with valid explicit widths and no percentages uses rowCounts directly.
            if (node.FootMode == TableCollection.CellMode.Custom && isValid && node.Alignment == LengthMode.Fixed && !hasPercent)
            {
                for (int i = 0; i < rowCounts.Length; i++)
                {
                    columnWidths[i] = rowCounts[i];
                }
            }
            else if (useContent || node.FootMode == TableCollection.CellMode.Custom)
            {
                DistributeWidths(node, filteredCells, columnWidths, availableWidth, values, tableWidth, useAvailableWidths, minimumWidths, maximumWidths, mode);
            }
            else
            {
                // Fixed table width: columns start at -1 and take values from the column
                // definitions first.
                for (int i = 0; i < node.ColumnCount; i++)
                {
                    columnWidths[i] = -1;
                }
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] > -1)
                    {
                        columnWidths[i] = values[i];
                    }
                }
                int valueCount = 0;
                for (int i = 0; i < node.ColumnCount; i++)
                {
                    // A column still without a width takes the first-row cell's width, split
                    // evenly over that cell's span; the spanned columns are then no longer -1 and
                    // are subtracted when the loop reaches them.
                    if (columnWidths[i] == -1)
                    {
                        Int32 indexIn;
                        TableCollection.TableCell cell = node.GetCellWithOffset(0, i, out indexIn);
                        if (cell != null && cell.Width != null)
                        {
                            double constraint = Double.NaN;
                            if (cell.Width != null)
                            {
                                constraint = cell.Width.GetLength(AttributeKind.Percent, null, availableWidth);
                            }
                            if (!Double.IsNaN(constraint))
                            {
                                for (int k = 0; k < cell.ColumnSpan; k++)
                                {
                                    columnWidths[i + k] = constraint / cell.ColumnSpan;
                                }
                                tableWidth -= columnWidths[i];
                                valueCount++;
                            }
                        }
                    }
                    else
                    {
                        tableWidth -= columnWidths[i];
                        valueCount++;
                    }
                }
                // Leftover width is spread equally over all columns when each has a width, or else
                // over the unset ones only. Example: 4 columns, 2 set, 100 left gives 50 each.
                if (tableWidth > 0)
                {
                    if (node.ColumnCount == valueCount)
                    {
                        for (int i = 0; i < node.ColumnCount; i++)
                        {
                            columnWidths[i] += tableWidth / node.ColumnCount;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < node.ColumnCount; i++)
                        {
                            if (columnWidths[i] == -1)
                            {
                                columnWidths[i] = tableWidth / (node.ColumnCount - valueCount);
                            }
                        }
                    }
                }
            }

            // Offsets begin with 0, but the running total starts at the leading inset. Example:
            // HeadMode 0, Spacing 4, Gap 2, widths 50 and 70 give offsets 0, 55, 125.
            double accumulated;
            if (node.HeadMode == 0)
            {
                if (node.RowSizes[0].HasGap)
                {
                    accumulated = node.pageStyle.Spacing + node.RowSizes[0].Gap / 2;
                }
                else
                {
                    accumulated = node.pageStyle.Spacing / 2;
                }
            }
            else if (node.RowSizes[0].HasGap)
            {
                accumulated = node.RowSizes[0].Gap / 2;
            }
            else
            {
                accumulated = 0;
            }
            node.pageStyle.Offsets.Add(0);
            for (int i = 0; i < node.ColumnCount; i++)
            {
                // Columns still at -1 contribute zero width.
                if (columnWidths[i] == -1)
                {
                    columnWidths[i] = 0;
                }
                accumulated += columnWidths[i];
                node.pageStyle.Offsets.Add(accumulated);
            }
        }

        /// <summary>
        /// Splits a width attribute into its absolute length, its percentage as a fraction, e.g. 25
        /// gives 0.25, and its proportional part; returns true when any of the three is present,
        /// and a null attribute gives three NaNs and false.
        /// </summary>
        private static bool TryGetWidth(Xml.Attributes.LengthAttribute value, out double absolute, out double relative, out double mm)
        {
            if (value == null)
            {
                absolute = relative = mm = Double.NaN;
                return false;
            }
            else
            {
                absolute = value.GetUnitLength(AttributeKind.Percent);
                relative = value.GetUnitLength(AttributeKind.Percent2) / 100;
                mm = value.GetUnitLength(AttributeKind.Relative);
                return !Double.IsNaN(absolute) || !Double.IsNaN(relative) || !Double.IsNaN(mm);
            }
        }

        /// <summary>
        /// Returns true only for widths that have an absolute or percentage part and no
        /// proportional part; the proportional part is read but never passed to the caller.
        /// </summary>
        private static bool TryGetWidth(Xml.Attributes.LengthAttribute value, out double absolute, out double relative)
        {
            double trueWidth;
            if (TryGetWidth(value, out absolute, out relative, out trueWidth))
            {
                if (Double.IsNaN(trueWidth))
                {
                    return true;
                }
                return false;
            }

            return false;
        }

        #endregion
    }
}
