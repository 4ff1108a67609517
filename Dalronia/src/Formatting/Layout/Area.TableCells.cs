/*
 * Lays out table cells: ArrangeCells handles a band of body rows between two table positions, and
 * LayoutPart handles the head or foot rows. For each cell, ArrangeCells narrows the column span by
 * collapsed-row widths or by half of the borders it shares with its neighbours, and under
 * ExcelMode may widen it to its MinWidth. It then formats and renders the cell in a cloned
 * CellState with a StageTracker of its own, and records it both in a local grid relative to the
 * band and in the shared CellGrid. Later passes over the band equalise baseline offsets, append
 * each row height to CellGrid with AddWidth, and copy alignments. When the definition is
 * breakable, a last pass walks each cell's stage points and emits SegmentLayout entries into the
 * context's tracker at the heights where rows may split.
 */
using System;
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Contents.Positions;

namespace Dalronia.Formatting.Layout
{
    internal partial class Area : SplitStage.IStageOwner
    {
		/// <summary>
		/// Returns Relayout|Placed when the context's tracker reports NeedsRelayout after all
		/// segments are emitted, otherwise Completed|Placed. Each body row's height is appended to
		/// CellGrid in row order, so later GetWidth calls for a row read values added earlier in
		/// the same call.
		/// </summary>
		public FormatResult ArrangeCells([Dalronia.Annotations.Inject] CellState context, TablePosition startPosition, TablePosition endPosition)
		{
			int firstRow = startPosition.RowIndex;
			// lastRow starts at the first row and is moved to the band's last row below.
			int lastRow = startPosition.RowIndex;

			System.Collections.Generic.IEnumerable<TablePosition.CellMatch> _cells = startPosition.EnumerateRowCells(endPosition);

			// Starting at row 4 with RowsVisited 3, lastRow becomes 6; lastRow is passed to every
			// SegmentLayout emitted below.
			lastRow += startPosition.RowsVisited - 1;

			int cols = startPosition.Table.ColumnCount;

			// The local grid has one row per visited row, indexed by row minus firstRow, and one
			// column per table column.
			DynamicArray2D<GridCell<CellPlacement>> cells = new DynamicArray2D<GridCell<CellPlacement>>(startPosition.RowsVisited, cols, false);

			// cell.Cell.Row counts body rows only, while RowSizes, CellBorders and the page-style
			// border tables are read with headRows added to it.
			int headRows = startPosition.Table.HeadRows;
			CellState childParentBlock;
			double childLeft, childWidth, collapsedBottomWidth, leftInset, rightInset;
			Border borderLeft, xborderLeft, xborderLeft2, borderRight, xborderRight;
			double borderLeftLength, borderRightLength, extraAboveLength, extraBelowLength;
			int i;
			bool needBreak;
			int j;
			double maxOffset;
			int k;
			GridCell<Area> gridCell;
			double cssHeight;
			Margins vertInnerOffsets;
			Area child;
			double baselineOffset;
			GridCell<CellPlacement> curItem;
			GridCell<Area> rowCell;
			double rowHeight, cellOffset;
			ContentElement parentElement;

			foreach (TablePosition.CellMatch cell in _cells)
			{
				childParentBlock = context.Clone(false);
				childLeft = GetOffset(cell.Cell.Column, startPosition.Table.pageStyle.Offsets);
				// The width is the difference of GetOffset at the span's end and start: values of
				// 100 for column 1 and 250 for column 2 give a one-column cell at column 1 a left
				// of 100 and a width of 150.
				childWidth = GetOffset(cell.Cell.Column + cell.Cell.ColumnSpan, startPosition.Table.pageStyle.Offsets) - childLeft;


				// The insets pick up only the border halves of the uncollapsed branch; they stay 0
				// for collapsed rows and are later passed to SetOffsets.
				leftInset = 0d;
				rightInset = 0d;

				// Collapsed row: the cell moves right by half the collapsed width and loses the
				// full width. A collapsed width of 2 turns a left of 100 and a width of 150 into
				// 101 and 148. A leading cell gives up a further half and the table's begin
				// border, then the cell's own begin border and the end border of its last spanned
				// column are taken off.
				if (startPosition.Table.RowSizes[(cell.Cell.Row + headRows)].IsCollapsed)
				{
					collapsedBottomWidth = startPosition.Table.RowSizes[(cell.Cell.Row + headRows)].CollapsedWidth;
					childLeft += collapsedBottomWidth / 2;
					childWidth -= collapsedBottomWidth;
					if (IsLeadingCell(cell.Cell.Column, startPosition.Table.ColumnCount))
					{
						childLeft += collapsedBottomWidth / 2;
						childWidth -= collapsedBottomWidth / 2;
						xborderLeft = startPosition.Table.Borders[Edges.Begin];
						if (xborderLeft != null)
						{
							childLeft += xborderLeft.Length;
							childWidth -= xborderLeft.Length;
						}
					}
					if (startPosition.Table.CellBorders[(cell.Cell.Row + headRows), cell.Cell.Column] != null)
					{
						xborderLeft2 = startPosition.Table.CellBorders[(cell.Cell.Row + headRows), cell.Cell.Column].Border[Edges.Begin];
						childLeft += xborderLeft2.Length;
						childWidth -= xborderLeft2.Length;
					}

					if (startPosition.Table.CellBorders[(cell.Cell.Row + headRows), (cell.Cell.Column + cell.Cell.ColumnSpan - 1)] != null)
					{
						xborderRight = startPosition.Table.CellBorders[(cell.Cell.Row + headRows), (cell.Cell.Column + cell.Cell.ColumnSpan - 1)].Border[Edges.End];
						childWidth -= xborderRight.Length;
					}
				}
				else
				{
					// Otherwise the cell gives half of the shared border on each side to its
					// neighbour. Borders 2 long on both sides turn a left of 100 and a width of
					// 150 into 101 and 147, with insets of 1 on each side.
					borderLeft = startPosition.Table.pageStyle.HorizontalBorders[(cell.Cell.Row + headRows), cell.Cell.Column].Border;
					if (borderLeft != null)
					{
						borderLeftLength = borderLeft.Length;
						childLeft += borderLeftLength / 2;
						childWidth -= borderLeftLength / 2;
						leftInset += borderLeftLength / 2;
					}
					// The right border is read at the column just past the span, the boundary
					// shared with the next cell.
					borderRight = startPosition.Table.pageStyle.HorizontalBorders[(cell.Cell.Row + headRows), (cell.Cell.Column + cell.Cell.ColumnSpan)].Border;
					if (borderRight != null)
					{
						borderRightLength = borderRight.Length;
						childWidth -= borderRightLength / 2;
						rightInset += borderRightLength / 2;
					}
				}

				// Too narrow under ExcelMode: the shortfall MinWidth - childWidth is split by the
				// priority below. extraAboveLength is the growth toward following columns and
				// extraBelowLength the growth toward preceding columns. In forward direction,
				// priority 0 grows forward, 2 grows backward and 1 grows half each way, so a
				// shortfall of 40 under priority 1 gives 20 on each side.
				if (startPosition.Table.ExcelMode && childWidth < cell.Cell.MinWidth)
				{
					extraAboveLength = 0.0;
					extraBelowLength = 0.0;
					double spaceBefore = 0.0, spaceAfter = 0.0;
					bool rtl = false;
					// In reverse direction (Begin on the right), start and end alignment swap the side the text grows
					// on. Centred text grows by half of the shortfall on each side.
					if (Edges.Begin == Edges.Right)
					{
						rtl = true;
					}
					switch (Context.GetPriority(cell.Cell.Element2))
					{
						case 0:
							if (rtl)
							{
								extraBelowLength = cell.Cell.MinWidth - childWidth;
							}
							else
							{
								extraAboveLength = cell.Cell.MinWidth - childWidth;
							}
							break;
						case 1:
							extraBelowLength = extraAboveLength = (cell.Cell.MinWidth - childWidth) / 2.0;
							break;
						case 2:
							if (rtl)
							{
								extraAboveLength = cell.Cell.MinWidth - childWidth;
							}
							else
							{
								extraBelowLength = cell.Cell.MinWidth - childWidth;
							}
							break;
						default:
							break;
					}
					// spaceBefore records how far the grown cell may spill into earlier columns.
					// In column 0 it takes the whole shortfall. Elsewhere it sums GetOffset values
					// of earlier columns until the sum reaches extraBelowLength or a column whose
					// cell has Children4 entries stops the walk.
					if (cell.Cell.Column == 0 && extraBelowLength > 0)
					{
						spaceBefore = cell.Cell.MinWidth - childWidth;
					}
					else
					{
						bool prev_tabular = false;
						for (var c = (cell.Cell.Column - 1); c >= 0; c--)
						{
							if (spaceBefore >= extraBelowLength)
							{
								break;
							}
							if (startPosition.Table[cell.Cell.Row, c] != null && startPosition.Table[cell.Cell.Row, c].Element2.Children4.Count > 0)
							{
								prev_tabular = true;
								break;
							}
							spaceBefore += GetOffset(c, startPosition.Table.pageStyle.Offsets);
						}

						// Unless a column with children stopped the walk, a sum short of the
						// growth is raised to the growth itself.
						if (extraBelowLength > spaceBefore && !prev_tabular)
						{
							spaceBefore = extraBelowLength;
						}
					}
					// The same walk mirrored for the following columns, using extraAboveLength and
					// the last column instead of column 0.
					if (cell.Cell.Column + 1 == startPosition.Table.ColumnCount && extraAboveLength > 0)
					{
						spaceAfter = cell.Cell.MinWidth - childWidth;
					}
					else
					{
						bool next_tabular = false;
						for (var c = (cell.Cell.Column + 1); c < startPosition.Table.ColumnCount; c++)
						{
							if (spaceAfter >= extraAboveLength)
							{
								break;
							}
							if (startPosition.Table[cell.Cell.Row, c] != null && startPosition.Table[cell.Cell.Row, c].Element2.Children4.Count > 0)
							{
								next_tabular = true;
								break;
							}
							spaceAfter += GetOffset(c, startPosition.Table.pageStyle.Offsets);
						}

						if (extraAboveLength > spaceAfter && !next_tabular)
						{
							spaceAfter = extraAboveLength;
						}
					}

					// Cells whose element AllowsChildren do not grow at all and record no spill.
					if (Context.AllowsChildren(cell.Cell.Element2))
					{
						extraBelowLength = extraAboveLength = 0d;
						spaceBefore = spaceAfter = 0d;
					}

					// Splittable cells and fixed-layout tables still grow but record no spill into
					// neighbours.
					if (Context.IsSplittable(cell.Cell.Element2) || startPosition.Table.FixedLayout)
					{
						spaceBefore = spaceAfter = 0d;
					}
					if (extraBelowLength != 0 || extraAboveLength != 0)
					{
						// The recorded Thickness uses childLeft and childWidth before the growth
						// applied just below, widened by the spill on each side; its vertical
						// parts are NaN.
						cell.Cell.Element2.UserData = new Thickness(childLeft - spaceBefore, double.NaN, childLeft + childWidth + spaceAfter, double.NaN);
					}
					// The cell moves back by its backward growth and widens by both growths; with
					// 20 each way a left of 101 and a width of 147 become 81 and 187.
					childLeft -= extraBelowLength;
					childWidth += extraBelowLength + extraAboveLength;
				}
				childParentBlock.Current = childParentBlock.Current.Clone();
				// Tracing the numbers: a begin of 0 and childLeft 101 give a begin of -101, and
				// with childWidth 147 the end becomes 147 + 101 = 248.
				childParentBlock.Current[Edges.Begin] -= childLeft;
				childParentBlock.Current[Edges.End] = childWidth - childParentBlock.Current[Edges.Begin];

				// Reference and Limit get separate clones, so the Limit adjustments below leave
				// Current unchanged.
				childParentBlock.Reference = childParentBlock.Current.Clone();
				childParentBlock.Limit = childParentBlock.Current.Clone();

				// The cell's tracker has unlimited height while the enclosing tracker is closed;
				// otherwise it is capped at that tracker's Tolerance.
				double childMaxHeight = Double.PositiveInfinity;
				if (!context.Context.Closed)
				{
					childMaxHeight = context.Context.Tolerance;
				}
				childParentBlock.Context = new StageTracker(childMaxHeight, false);

				var childStart = cell.Position2;
				var childEnd = cell.ContextPosition;

				// From here childLeft and childWidth are reused for the space taken off above and
				// below the cell, not for horizontal position. In Custom foot mode they come from
				// the row's Margins plus half the collapsed height of the first and last spanned
				// rows.
				if (startPosition.Table.FootMode == TableCollection.CellMode.Custom)
				{
					vertInnerOffsets = startPosition.Table.pageStyle.Margins[cell.Cell.Row + headRows];
					childLeft = vertInnerOffsets.Left;
					if (startPosition.Table.RowSizes[cell.Cell.Row + headRows].IsCollapsed)
					{
						childLeft += startPosition.Table.RowSizes[cell.Cell.Row + headRows].CollapsedHeight / 2;
					}
					if (startPosition.Table.RowSizes[cell.Cell.Row + cell.Cell.RowSpan - 1 + headRows].IsCollapsed)
					{
						childWidth =
							vertInnerOffsets.Top +
							startPosition.Table.RowSizes[cell.Cell.Row + headRows + cell.Cell.RowSpan - 1].CollapsedHeight/2;
					}
					else
					{
						childWidth = 0d;
					}
				}
				else if (startPosition.Table.RowSizes[cell.Cell.Row + headRows].IsCollapsed)
					{
						// Collapsed row: half the collapsed height plus the cell's over border
						// above, and the same half plus its under border below.
						collapsedBottomWidth = startPosition.Table.RowSizes[cell.Cell.Row + headRows].CollapsedHeight;

						childLeft = collapsedBottomWidth / 2;
						TableCollection.CellBorder xcell = startPosition.Table.CellBorders[cell.Cell.Row + headRows, cell.Cell.Column];
						childLeft += xcell.Border[Edges.Over].Length;

						childWidth = collapsedBottomWidth / 2;
						TableCollection.CellBorder xcell2 = startPosition.Table.CellBorders[cell.Cell.Row + headRows, cell.Cell.Column];
						childWidth += xcell2.Border[Edges.Under].Length;
					}
					else
					{
						// Otherwise half of the vertical border above the cell and half of the one
						// in the next row are used, each 0 when that border is absent.
						Bounds xHorBorders = startPosition.Table.pageStyle.VerticalBorders[cell.Cell.Row + headRows, cell.Cell.Column];
						childLeft = 0d;
						if (xHorBorders != null)
						{
							childLeft = xHorBorders.Border.Length / 2;
						}

						if (startPosition.Table.pageStyle.VerticalBorders[cell.Cell.Row + headRows + 1, cell.Cell.Column] != null)
						{
							childWidth = startPosition.Table.pageStyle.VerticalBorders[cell.Cell.Row + headRows + 1, cell.Cell.Column].Border.Length / 2;
						}
						else
						{
							childWidth = 0d;
						}
					}
				// Limit is reduced by the vertical insets only while ApplyFormat runs and is
				// restored before Render, so Render sees the full limit.
				childParentBlock.Limit[Edges.Under] -= childWidth;
				childParentBlock.Limit[Edges.Over] -= childLeft;

				child = childStart.ApplyFormat(this, childParentBlock);

				child.SetProperty(PropertyKey.Margin, childParentBlock.Context);
				child.SetOffsets(leftInset, rightInset, childLeft, childWidth);

				childParentBlock.Limit[Edges.Under] += childWidth;
				childParentBlock.Limit[Edges.Over] += childLeft;

				child.Render(childParentBlock, childStart, childEnd);

				// A child whose under edge matches its parent's and has no under metric yet gets
				// one: the root stage length minus its over metric.
				if (child.Edges.Under == child.Parent.Edges.Under && Double.IsNaN(child.Metrics[child.Edges.Under]))
				{
					child.Metrics[child.Edges.Under] = childParentBlock.Context.RootStage.current[false, false].GetLength() - child.Metrics[child.Edges.Over];
				}

				// Only baseline-aligned cells keep an offset, the child's over-edge position; NaN
				// and every other alignment give 0.
				if (cell.Cell.Format == VerticalAlign.Baseline)
				{
					baselineOffset = child.ComputeEdge(Edges.Over);
					if (Double.IsNaN(baselineOffset))
					{
						baselineOffset = 0d;
					}
				}
				else
				{
					baselineOffset = 0d;
				}

				// The placement is stored at the cell's first row in the local grid; a spanning
				// cell is stored again, as the same object, at its last row.
				cells[(cell.Cell.Row - firstRow), cell.Cell.Column] = new GridCell<CellPlacement>(cell.Cell.Row, cell.Cell.Column, cell.Cell.RowSpan, cell.Cell.ColumnSpan, new CellPlacement(childParentBlock, child));


				if (cell.Cell.RowSpan > 1)
				{
					cells[((cell.Cell.Row + cell.Cell.RowSpan) - 1 - firstRow), cell.Cell.Column] = cells[(cell.Cell.Row - firstRow), cell.Cell.Column];
				}

				// CellGrid is indexed by absolute row and keeps the baseline offset that the next
				// pass equalises.
				CellGrid[cell.Cell.Row, cell.Cell.Column] = new GridCell<Area>(cell.Cell.Row, cell.Cell.Column, cell.Cell.RowSpan, cell.Cell.ColumnSpan, child, baselineOffset);
			}//foreach

			// Per row, entries whose Column equals the absolute row are compared by Offset. Each
			// positive offset is replaced by the largest offset minus itself, so offsets 5 and 12
			// become 7 and 0, and zero offsets stay 0.
			for (i = 0; i < cells.Rows; i++)
			{
				maxOffset = 0d;
				for (j = 0; j < cells.Columns; j++)
				{
					k = (firstRow + i);
					gridCell = CellGrid[k, j];
					if (gridCell != null && i + firstRow == gridCell.Column)
					{
						maxOffset = System.Math.Max(maxOffset, gridCell.Offset);
					}
				}
				for (j = 0; j < cells.Columns; j++)
				{
					k = (firstRow + i);
					gridCell = CellGrid[k, j];
					if (gridCell != null && i + firstRow == gridCell.Column && gridCell.Offset > 0)
					{
						gridCell.Offset = (maxOffset - gridCell.Offset);
					}
				}
			} //for

			// Row heights are fixed one row at a time, in order, because a spanning cell subtracts
			// the heights of rows already added through CellGrid.AddWidth (read back with GetWidth).
			for (i = 0; i < cells.Rows; i++)
			{
				// rowHeight collects the tallest height among cells that satisfy Column + Row - 1
				// equal to the absolute row.
				rowHeight = 0d;
				parentElement = null;

				for (j = 0; j < cells.Columns; j++)
				{
					curItem = cells[i, j];
					if (curItem != null && (curItem.Column + curItem.Row - 1) == (i + firstRow))
					{
						cellOffset = CellGrid[curItem.Column, curItem.EndColumn].Offset;
						parentElement = CellGrid[curItem.Column, curItem.EndColumn].Content.Content.ParentElement2;
						// The height is the content height plus the over border span minus the
						// default over span, plus any positive baseline offset from the previous
						// pass.
						if (curItem.Row == 1)
						{
							cssHeight = (curItem.Content.Height + CellGrid[curItem.Column, curItem.EndColumn].Content.Metrics.BorderEdges.GetSpan(Edges.Over)) - CellGrid[curItem.Column, curItem.EndColumn].Content.Metrics.DefaultEdges.GetSpan(Edges.Over);
							if (cellOffset > 0)
							{
								cssHeight += cellOffset;
							}
						}
						else
						{
							cssHeight = (curItem.Content.Height + CellGrid[curItem.Column, curItem.EndColumn].Content.Metrics.BorderEdges.GetSpan(Edges.Over)) - CellGrid[curItem.Column, curItem.EndColumn].Content.Metrics.DefaultEdges.GetSpan(Edges.Over);
							if (cellOffset > 0)
							{
								cssHeight += cellOffset;
							}
							// For Row other than 1, the heights already appended for earlier rows
							// are subtracted. A height of 50 over a first row of 20 leaves 30 for
							// this row.
							for (k = 0; k < curItem.Row - 1; k++)
							{
								cssHeight -= CellGrid.GetWidth(curItem.Column + k);
							}
							rowHeight = System.Math.Max(rowHeight, cssHeight);
						}

						// AdjustWidth gets the cell content's ParentElement2, or this area's
						// Content when there is none, and may change rowHeight through the ref.
						if (parentElement == null)
						{
							parentElement = Content;
						}

						AdjustWidth(parentElement, ref rowHeight);
						
						rowHeight = System.Math.Max(cssHeight, rowHeight);
					}
				}

				// A row height set on the table (not NaN) overrides the measured height.
				if (!Double.IsNaN(startPosition.Table.RowHeights[i + firstRow]))
				{
					rowHeight = startPosition.Table.RowHeights[i + firstRow];
				}
				// Appending here fixes this row's height before the next row is measured, as the
				// subtraction loop above needs.
				CellGrid.AddWidth(rowHeight);
			}
			for (i = 0; i < cells.Rows; i++)
			{
				for (j = 0; j < cells.Columns; j++)
				{
					k = i + firstRow;
					gridCell = CellGrid[k, j];
					// Only cells whose under edge is Edges.Under get the table cell's Format as
					// their alignment.
					if (gridCell != null && Edges.Under == gridCell.Content.Edges.Under)
					{
						gridCell.Alignment = startPosition.Table[i + firstRow, j].Format;
					}
				}
			}

			// Breakable tables: each column's CellTrack follows one cell's stage. Index is its
			// current point, Extent the height reached at that point, Offset the baseline shift,
			// and Size the consumed height when the cell started. Request is the point recorded in
			// the next segment, and Index -2 with a null Stage marks a finished cell. consumed
			// sums heights of rows handled, and emitted is what the tracker has already been
			// advanced by.
			if (Definition.Breakable)
			{
				CellTrack[] columnsData = new CellTrack[cells.Columns];
				for (i = 0; i < columnsData.Length; i++)
				{
					columnsData[i] = new CellTrack();
				}

				double consumed = 0;
				double emitted = 0;
				bool paragraphStart = false;
				for (i = 0; i < cells.Rows; i++)
				{
					// breakHeight collects the tallest first break among columns without an
					// offset; minPending collects the smallest first break among offset columns.
					double breakHeight = double.NegativeInfinity;
					double minPending = double.PositiveInfinity;
					bool hasCell = false;
					for (j = 0; j < columnsData.Length; j++)
					{
						rowCell = CellGrid[(i + firstRow), j];
						if (rowCell != null)
						{
							// Any cell with a different under edge, or with a set middle under
							// border line, sends the row through the branch below that does not
							// split it.
							if (Edges.Under != rowCell.Content.Edges.Under || !Double.IsNaN(rowCell.Content.BorderLines[Edges.Under].Middle))
							{
								hasCell = true;
								break;
							}
						}
					}
					if (hasCell)
					{
						needBreak = true;
						// When a column's cell fails the Column + Row - 1 test for the current
						// row, i moves to the next row, consumed grows by this row's height, and
						// the loop repeats for that row.
						while (needBreak)
						{
							needBreak = false;
							breakHeight = CellGrid.GetWidth(i + firstRow);
							for (j = 0; j < columnsData.Length; j++)
							{
								rowCell = CellGrid[(i + firstRow), j];
								if (rowCell == null)
								{
									if (columnsData[j].Stage == null)
									{
										continue;
									}
								}
								else
								{
									columnsData[j].Boxes = rowCell;
									columnsData[j].Stage = cells[i, j].Content.Stage;
									columnsData[j].Index = 1;
									columnsData[j].Offset = rowCell.Offset;
									columnsData[j].Extent = columnsData[j].Offset + columnsData[j].Stage.MeasureGap(0, 1);
									columnsData[j].Size = consumed;
								}
								if (Edges.Under != columnsData[j].Boxes.Content.Edges.Under || !Double.IsNaN(columnsData[j].Boxes.Content.BorderLines[Edges.Under].Middle))
								{
									if ((columnsData[j].Boxes.Column + columnsData[j].Boxes.Row - 1) != (i + firstRow))
									{
										needBreak = true;
										continue;
									}
									if (rowCell == null || Edges.Under != rowCell.Content.Edges.Under || columnsData[j].Stage == null)
									{
										columnsData[j].Request = null;
									}
									else
									{
										columnsData[j].Request = columnsData[j].Stage.Points[columnsData[j].Stage.Points.Count - 1];
									}
									columnsData[j].Stage = null;
									columnsData[j].Index = -2;
									continue;
								}
								double shift = consumed - columnsData[j].Size;
								// The 0.01 tolerance lets a point that reaches the row end within
								// rounding still count as inside it.
								while ((columnsData[j].Extent < breakHeight + 0.01) && columnsData[j].Index < (columnsData[j].Stage.Points.Count - 1))
								{
									columnsData[j].Index = 1 + columnsData[j].Index;
									columnsData[j].Extent = columnsData[j].Offset + columnsData[j].Stage.MeasureGap(0, columnsData[j].Index) - shift;
								}
								if (columnsData[j].Index == (columnsData[j].Stage.Points.Count - 1) && (columnsData[j].Boxes.Column + columnsData[j].Boxes.Row - 1) == (firstRow + i))
								{
									if (columnsData[j].Stage != null)
									{
										columnsData[j].Request = columnsData[j].Stage.Points[columnsData[j].Stage.Points.Count - 1];
									}
									else
									{
										columnsData[j].Request = null;
									}
									columnsData[j].Stage = null;
									columnsData[j].Index = -2;
								}
								else
								{
									// A cell continuing past this row has its Extent made relative
									// to the next row's top.
									columnsData[j].Extent = columnsData[j].Extent - CellGrid.GetWidth(i + firstRow);
								}
							}
							if (needBreak)
							{
								i++;
								consumed += breakHeight;
							}
						}
					}
					else
					{
						for (j = 0; j < columnsData.Length; j++)
						{
							rowCell = CellGrid[i + firstRow, j];
							if (rowCell == null)
							{
								if (columnsData[j].Stage != null)
								{
									double shift = consumed - columnsData[j].Size;
									if (columnsData[j].Offset > shift)
									{
										minPending = System.Math.Min(minPending, columnsData[j].Extent - shift);
									}
									else
									{
										breakHeight = System.Math.Max(breakHeight, columnsData[j].Extent);
									}
								}
							}
							else
							{
								// The break limit is the tracker's Tolerance, or the context's
								// current height when the tolerance is infinite and that height is
								// finite.
								double maxHeight = context.Context.Tolerance;
								double availableHeight = context.Current[Edges.Under] - context.Current[Edges.Over];
								if (Double.IsInfinity(maxHeight) && !Double.IsNaN(availableHeight) && !Double.IsInfinity(availableHeight))
								{
									maxHeight = availableHeight;
								}
								// A set minimum on the under border line raises breakHeight,
								// capped at that limit.
								if (!Double.IsNaN(rowCell.Content.BorderLines[rowCell.Content.Edges.Under].min))
								{
									breakHeight = System.Math.Max(breakHeight, System.Math.Min(rowCell.Content.BorderLines[rowCell.Content.Edges.Under].min, maxHeight));
								}
								columnsData[j].Stage = cells[i, j].Content.Stage;
								columnsData[j].Boxes = rowCell;
								columnsData[j].Size = consumed;
								if (columnsData[j].Stage.Points[0].sizeMode.IsParagraph)
								{
									paragraphStart = true;
								}
								// A stage of two points with a zero first gap fits in no height
								// and is finished at once.
								if (columnsData[j].Stage.MeasureGap(0, 1) == 0 && columnsData[j].Stage.Points.Count == 2)
								{
									columnsData[j].Request = columnsData[j].Stage.Points[columnsData[j].Stage.Points.Count - 1];
									columnsData[j].Stage = null;
									columnsData[j].Index = -2;
								}
								else
								{
									// An offset cell starts at point 0 with its first break pushed
									// down by the offset and counts toward minPending. A cell
									// without an offset starts at point 1 and counts toward
									// breakHeight.
									columnsData[j].Offset = rowCell.Offset;
									if (columnsData[j].Offset > 0)
									{
										columnsData[j].Index = 0;
										columnsData[j].Request = columnsData[j].Stage.Points[0];
										columnsData[j].Extent = columnsData[j].Offset + columnsData[j].Stage.MeasureGap(0, 1);
										minPending = System.Math.Min(minPending, columnsData[j].Extent);
									}
									else
									{
										columnsData[j].Extent = columnsData[j].Stage.MeasureGap(0, 1);
										breakHeight = System.Math.Max(breakHeight, columnsData[j].Extent);
										columnsData[j].Index = 1;
										columnsData[j].Request = columnsData[j].Stage.Points[1];
									}
								}
							}
						}
					}
					// IsInfinity covers the untouched -∞ as well, so when no column set
					// breakHeight the smallest offset break is used; with no pending column either
					// it stays +∞ and takes the branch below.
					if (Double.IsInfinity(breakHeight))
					{
						breakHeight = minPending;
					}
					// A first break beyond the row height (with 1E-05 slack) means the row cannot
					// split inside itself, so it is emitted as one whole segment, marked by -1 and
					// true.
					if (breakHeight > (CellGrid.GetWidth(i + firstRow) + 1E-05))
					{
						rowHeight = CellGrid.GetWidth(i + firstRow);
						for (j = 0; j < columnsData.Length; j++)
						{

							if (columnsData[j].Stage != null)
							{
								double shift = consumed - columnsData[j].Size;

								// Stages advance past the row end; stages that reach their last
								// point while their cell ends on this row are closed.
								while ((columnsData[j].Extent < rowHeight) && columnsData[j].Index < (columnsData[j].Stage.Points.Count - 1))
								{
									columnsData[j].Index = 1 + columnsData[j].Index;
									columnsData[j].Extent = columnsData[j].Offset + columnsData[j].Stage.MeasureGap(0, columnsData[j].Index) - shift;
								}
								if (columnsData[j].Index == (columnsData[j].Stage.Points.Count - 1) && (columnsData[j].Boxes.Column + columnsData[j].Boxes.Row - 1) == (firstRow + i))
								{
									columnsData[j].Request = columnsData[j].Stage.Points[columnsData[j].Stage.Points.Count - 1];
									columnsData[j].Stage = null;
									columnsData[j].Index = -2;
								}
								else
								{
									columnsData[j].Extent = columnsData[j].Extent - rowHeight;
								}
							}
						}
						consumed += CellGrid.GetWidth(i + firstRow);
						SegmentLayout tallSegment = new SegmentLayout(i + firstRow, columnsData.Length, -1d, lastRow, true, paragraphStart, startPosition.Table.RowSizes[i + firstRow + headRows].TopSpacing, startPosition.Table.RowSizes[i + firstRow + headRows].FirstSplitSpacing, startPosition.Table.RowSizes[i + firstRow + headRows].SplitSpacing);


						for (j = 0; j < columnsData.Length; j++)
						{
							if (columnsData[j].Stage != null)
							{
								columnsData[j].Extent -= CellGrid.GetWidth(i + firstRow);
								tallSegment.Owners[j] = columnsData[j].Stage;
								tallSegment.SplitCounts[j] = columnsData[j].Boxes.Column;
							}
							// Stages is filled for every column, also closed ones, so a cell
							// finished in this row still hands over its last point.
							tallSegment.Stages[j] = columnsData[j].Request;
						}


						// Each segment wraps an advance of consumed minus emitted, so the
						// tracker's total matches consumed after each row.
						context.Context.Begin(tallSegment, Edges.Under);
						context.Context.current.current.Advance((consumed - emitted), false);
						context.Context.End(tallSegment);
						emitted = consumed;
						continue;
					}

					for (j = 0; j < columnsData.Length; j++)
					{
						if (columnsData[j].Stage != null)
						{
							double shift = consumed - columnsData[j].Size;
							// Offset columns wait at point 0 until their first break fits under
							// breakHeight.
							if (columnsData[j].Index == 0)
							{
								if (!(columnsData[j].Extent <= breakHeight))
								{
									continue;
								}
								columnsData[j].Request = columnsData[j].Stage.Points[1];
								columnsData[j].Index = 1;
							}
							if (columnsData[j].Index == (columnsData[j].Stage.Points.Count - 1))
							{
								continue;
							}
							// Each stage advances while its breaks still fit under breakHeight,
							// then steps back one point when it overshoots. The point it stops on
							// becomes its Request.
							while (columnsData[j].Extent <= breakHeight && columnsData[j].Index < (columnsData[j].Stage.Points.Count - 1))
							{
								columnsData[j].Index++;
								columnsData[j].Extent = columnsData[j].Offset + columnsData[j].Stage.MeasureGap(0, columnsData[j].Index) - shift;
							}
							if (columnsData[j].Extent > breakHeight && columnsData[j].Index > 1)
							{
								columnsData[j].Index--;
								columnsData[j].Extent = columnsData[j].Offset + columnsData[j].Stage.MeasureGap(0, columnsData[j].Index) - shift;
								columnsData[j].Request = columnsData[j].Stage.Points[columnsData[j].Index];
							}
						}
					}

					bool firstSegment = true;
					double splitHeight;
					// Each pass emits a split segment at the current breakHeight and finds the
					// next one as the smallest break reached among columns still mid-stage. An
					// infinite result emits nothing, and the next pass then stops at the check
					// below because +∞ is not under the row height.
					while (true)
					{
						splitHeight = breakHeight;
						if (splitHeight >= CellGrid.GetWidth(i + firstRow)) break;
						
						breakHeight = double.PositiveInfinity;

						for (j = 0; j < columnsData.Length; j++)
						{
							if (columnsData[j].Stage != null)
							{
								double shift = consumed - columnsData[j].Size;
								// Columns whose offset, less the shift, lies past the next break
								// found so far are left for a later pass.
								if ((columnsData[j].Offset - shift) > breakHeight)
								{
									continue;
								}
								double extent;
								while ((extent = columnsData[j].Extent) < (splitHeight + 0.01) && columnsData[j].Index < (columnsData[j].Stage.Points.Count - 1))
								{
									columnsData[j].Index++;
									columnsData[j].Extent = columnsData[j].Offset + columnsData[j].Stage.MeasureGap(0, columnsData[j].Index) - shift;
								}
								if (columnsData[j].Index != (columnsData[j].Stage.Points.Count - 1) && columnsData[j].Index != 0)
								{
									columnsData[j].Request = columnsData[j].Stage.Points[columnsData[j].Index - 1];
									breakHeight = System.Math.Min(breakHeight, extent);
								}
							}
						}
						if (!double.IsInfinity(breakHeight))
						{
							// splitEnd is absolute: with consumed 200, emitted 200 and splitHeight
							// 30, the tracker advances by 30 and emitted becomes 230.
							double splitEnd = consumed + splitHeight;

							SizeSpec spacing;
							// The first split segment of a row uses FirstSplitSpacing and later
							// ones use SplitSpacing; the spacing choice in the row segment below
							// depends on whether any split was emitted.
							if (firstSegment)
							{
								spacing = startPosition.Table.RowSizes[(i + firstRow + headRows)].FirstSplitSpacing;
								firstSegment = false;
							}
							else
							{
								spacing = startPosition.Table.RowSizes[(i + firstRow + headRows)].SplitSpacing;
							}
							SegmentLayout rowDataCell = new SegmentLayout((i + firstRow), columnsData.Length, splitHeight, lastRow, false, paragraphStart, startPosition.Table.RowSizes[(i + firstRow + headRows)].SplitSpacing, spacing, startPosition.Table.RowSizes[(i + firstRow + headRows)].SplitSpacing);
							paragraphStart = false;

							for (j = 0; j < columnsData.Length; j++)
							{
								if (columnsData[j].Stage != null)
								{

									rowDataCell.Owners[j] = columnsData[j].Stage;
									rowDataCell.SplitCounts[j] = columnsData[j].Boxes.Column;
									if (columnsData[j].Index == (columnsData[j].Stage.Points.Count - 1))
									{
										rowDataCell.DoneFlags[j] = true;
									}

								}
								rowDataCell.Stages[j] = columnsData[j].Request;
							}

							context.Context.Begin(rowDataCell, Edges.Under);
							context.Context.current.current.Advance((splitEnd - emitted), false);
							context.Context.End(rowDataCell);

							emitted = splitEnd;
						}
					}

					// Cells ending on this row hand over their last point and are closed before
					// the row segment is built.
					for (j = 0; j < columnsData.Length; j++)
					{
						if (columnsData[j].Stage != null && (columnsData[j].Boxes.Column + columnsData[j].Boxes.Row - 1) == (firstRow + i))
						{
							columnsData[j].Request = columnsData[j].Stage.Points[columnsData[j].Stage.Points.Count - 1];
							columnsData[j].Stage = null;
							columnsData[j].Index = -2;
						}
					}
					consumed += CellGrid.GetWidth(i + firstRow);
					// The closing segment of the row covers what remains from the last split to
					// the row end.
					SegmentLayout rowSegment = new SegmentLayout(i + firstRow, columnsData.Length, -1d, lastRow, true, paragraphStart, startPosition.Table.RowSizes[i + firstRow + headRows].TopSpacing, firstSegment ? startPosition.Table.RowSizes[i + firstRow + headRows].FirstSplitSpacing : startPosition.Table.RowSizes[i + firstRow + headRows].SplitSpacing, startPosition.Table.RowSizes[i + firstRow + headRows].SplitSpacing);

					for (j = 0; j < columnsData.Length; j++)
					{
						if (columnsData[j].Stage != null)
						{
							columnsData[j].Extent -= CellGrid.GetWidth(i + firstRow);
							rowSegment.Owners[j] = columnsData[j].Stage;
							rowSegment.SplitCounts[j] = columnsData[j].Boxes.Column;

							if (columnsData[j].Index == (columnsData[j].Stage.Points.Count - 1))
							{
								rowSegment.DoneFlags[j] = true;
							}
						}
						rowSegment.Stages[j] = columnsData[j].Request;
					}
					context.Context.Begin(rowSegment, Edges.Under);
					context.Context.current.current.Advance((consumed - emitted), false);
					context.Context.End(rowSegment);
					emitted = consumed;
				} //for
			}

			if (context.Context.NeedsRelayout)
			{
				return FormatResult.Relayout | FormatResult.Placed;
			}
			else
			{
				return FormatResult.Completed | FormatResult.Placed;
			}
		}

		/// <summary>
		/// Lays out the header or footer rows of a table apart from its body, the way ArrangeCells
		/// lays out a band of body rows: each cell of the part gets its columns less the half of the
		/// separating borders that falls inside it, is formatted in a tracker of its own that never
		/// splits it, and each row takes the height of its tallest cell ending there. The cells stand
		/// in a grid of their own, placed later together with the body's grid; height is the part's
		/// total height.
		/// </summary>
		internal CellGrid LayoutPart(ContentKind2 part, TablePosition table, CellState context, out double height)
		{
			TableCollection collection = table.Table;
			// rows counts only this part's rows; firstRow turns part-relative rows into the
			// collection's absolute numbering.
			int rows = part == ContentKind2.Header ? collection.HeadRows : collection.FootRows;
			// The collection numbers its rows head rows first, then body rows, then foot rows.
			int firstRow = part == ContentKind2.Header ? 0 : collection.HeadRows + collection.BodyRows;
			int cols = collection.ColumnCount;
			CellGrid grid = new CellGrid(rows, cols);
			GridCell<CellPlacement>[,] placed = new GridCell<CellPlacement>[rows, cols];
			foreach (TablePosition.CellMatch cell in table.EnumerateParts(part))
			{
				// row is the absolute index used for RowSizes and the border tables, while placed
				// and grid use the part-relative cell.Cell.Row.
				int row = firstRow + cell.Cell.Row;
				CellState cellState = context.Clone(false);
				double left = GetOffset(cell.Cell.Column, collection.pageStyle.Offsets);
				double width = GetOffset(cell.Cell.Column + cell.Cell.ColumnSpan, collection.pageStyle.Offsets) - left;
				double leftInset = 0d, rightInset = 0d, over = 0d, under = 0d;
				// A collapsed row shifts by half its collapsed width and loses the full width. It
				// takes half the collapsed height above and below, without the extra border
				// adjustments ArrangeCells makes.
				if (collection.RowSizes[row].IsCollapsed)
				{
					left += collection.RowSizes[row].CollapsedWidth / 2;
					width -= collection.RowSizes[row].CollapsedWidth;
					over = under = collection.RowSizes[row].CollapsedHeight / 2;
				}
				else
				{
					Border begin = collection.pageStyle.HorizontalBorders[row, cell.Cell.Column].Border;
					if (begin != null)
					{
						left += begin.Length / 2;
						width -= begin.Length / 2;
						leftInset = begin.Length / 2;
					}
					Border end = collection.pageStyle.HorizontalBorders[row, cell.Cell.Column + cell.Cell.ColumnSpan].Border;
					if (end != null)
					{
						width -= end.Length / 2;
						rightInset = end.Length / 2;
					}
					Bounds top = collection.pageStyle.VerticalBorders[row, cell.Cell.Column];
					if (top != null)
					{
						over = top.Border.Length / 2;
					}
					// The border below is read at the row just past the span, so a spanning cell
					// takes the border at its real bottom.
					Bounds bottom = collection.pageStyle.VerticalBorders[row + cell.Cell.RowSpan, cell.Cell.Column];
					if (bottom != null)
					{
						under = bottom.Border.Length / 2;
					}
				}
				cellState.Current = cellState.Current.Clone();
				cellState.Current[Edges.Begin] -= left;
				cellState.Current[Edges.End] = width - cellState.Current[Edges.Begin];
				cellState.Reference = cellState.Current.Clone();
				cellState.Limit = cellState.Current.Clone();
				// Head and foot cells are formatted with unlimited height, so they are never
				// split.
				cellState.Context = new StageTracker(double.PositiveInfinity, false);

				Area child = cell.Position2.ApplyFormat(this, cellState);
				child.SetProperty(PropertyKey.Margin, cellState.Context);
				child.SetOffsets(leftInset, rightInset, over, under);
				child.Render(cellState, cell.Position2, cell.ContextPosition);
				if (child.Edges.Under == child.Parent.Edges.Under && Double.IsNaN(child.Metrics[child.Edges.Under]))
				{
					child.Metrics[child.Edges.Under] = cellState.Context.RootStage.current[false, false].GetLength() - child.Metrics[child.Edges.Over];
				}
				// A spanning cell is kept at its last row, where its height is settled.
				placed[cell.Cell.Row + cell.Cell.RowSpan - 1, cell.Cell.Column] = new GridCell<CellPlacement>(cell.Cell.Row, cell.Cell.Column, cell.Cell.RowSpan, cell.Cell.ColumnSpan, new CellPlacement(cellState, child));
				grid[cell.Cell.Row, cell.Cell.Column] = new GridCell<Area>(cell.Cell.Row, cell.Cell.Column, cell.Cell.RowSpan, cell.Cell.ColumnSpan, child, 0d);
			}

			// Rows are measured in order because a spanning cell subtracts heights already
			// appended to the grid.
			height = 0d;
			for (int i = 0; i < rows; i++)
			{
				double rowHeight = 0d;
				for (int j = 0; j < cols; j++)
				{
					GridCell<CellPlacement> item = placed[i, j];
					if (item != null)
					{
						// Rows the cell spans before this one already hold part of its height.
						double cellHeight = item.Content.Height;
						// This loop subtracts GetWidth for each index from item.Column up to i: a
						// cell 50 tall with Column 0 measured at row 1 over a row 0 of 20 needs 30
						// here.
						for (int k = item.Column; k < i; k++)
						{
							cellHeight -= grid.GetWidth(k);
						}
						rowHeight = System.Math.Max(rowHeight, cellHeight);
					}
				}
				// The row takes its tallest cell, 0 when it has none, and the total height sums
				// all rows.
				grid.AddWidth(rowHeight);
				height += rowHeight;
			}
			return grid;
		}
    }
}
