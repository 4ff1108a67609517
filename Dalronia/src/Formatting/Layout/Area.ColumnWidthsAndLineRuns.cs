/*
 * Computes table column widths from cell and column width settings, and builds the width runs
 * (QuadSpan values) that line breaking measures for text. DistributeMinimums spreads each cell's
 * OffsetY and OffsetX into per-column maxWidths and minWidths. DistributeWidths takes those arrays
 * and turns per-column SizeRange values (minimum, maximum, percent and star flags) into the final
 * widths. The line-break methods share one LineBreakState: RenderRow adds each measured entry to
 * state.current, SaveState moves current into Pending (keeping an earlier Pending as Boundary),
 * TryRender, TryFinishLine and TryCommitLine decide how a line ends, and ComputeStep and EndRender
 * hand the collected runs to the parent context.
 */
namespace Dalronia.Formatting.Layout
{
	using System;
	using System.Collections.Generic;
	using Dalronia;
	using Dalronia.Drawing;
	using Dalronia.Drawing.Colors;
	using Dalronia.Text;
	using Dalronia.Publisher.Output;
	using Dalronia.Fonts;
	using Dalronia.Formatting;
	using Dalronia.Formatting.Contents;
	using Dalronia.Annotations;

	internal partial class Area
		: SplitStage.IStageOwner
	{
		/// <summary>
		/// Results go into widths, one entry per column; minWidths can be scaled down in place
		/// first. Each column's SizeRange starts from its minimum and is then widened by cell
		/// widths, then by column definitions with Position 1. The leftover space is then shared
		/// out in one of several ways, depending on whether the percentages reach 100% and on
		/// preferPercent.
		/// </summary>
		protected void DistributeWidths(TableCollection table, List<TableCollection.TableCell> cells, double[] widths, double limit, double[] columnWidths, double available, bool preferPercent, double[] minWidths, double[] maxWidths, FormatOption action)
		{
			// Kept because available is reduced by the minimum total further down, while the final
			// sharing starts again from the full width.
			var originalAvailable = available;
			var totalMin = 0d;
			for (int i = 0; i < minWidths.Length; i++) totalMin += minWidths[i];
			// Only for a Custom foot mode with a positive limit: each minimum gives up its share
			// of the excess. Example: minimums 60 and 40 with limit 80 lose 12 and 8, giving 48
			// and 32.
			if (totalMin > limit && table.FootMode == TableCollection.CellMode.Custom && limit > 0d)
			{
				var excess = totalMin - limit;
				for (int i = 0; i < minWidths.Length; i++) minWidths[i] -= excess * (minWidths[i] / totalMin);
				totalMin = limit;
			}
			SizeRange[]
				ranges = new SizeRange[table.ColumnCount];
			for (int i = 0; i < ranges.Length; i++)
			{
				ranges[i]
					=
					new SizeRange { Min = minWidths[i] }
					;
			}
			{
				// Single-span fixed columns whose minimum ends up above their maximum; they are
				// raised after all cells are read.
				var pendingColumns = new List<int>(ranges.Length);
				foreach (var cell in cells)
				{
					double fixedWidth, percent;
					// A missing part of the width comes back as NaN, so a width can be fixed,
					// percent, or both.
					if (TryGetWidth(cell.Width, out fixedWidth, out percent))
					{
						// With both parts present, preferPercent drops the fixed part; otherwise
						// the percent is folded into it. Example: 20 plus 0.1 with available 500
						// gives a fixed 70.
						if (!double.IsNaN(fixedWidth) && !double.IsNaN(percent))
							if (preferPercent)
							{
								fixedWidth = double.NaN;
							}
							else
							{
								fixedWidth += percent * available;
								percent = double.NaN;
							}
						if (!double.IsNaN(percent))
						{
							// A single-span percent replaces any fixed maximum the first time;
							// after that the column keeps the largest percent seen.
							if (cell.ColumnSpan == 1)
							{
								if (ranges[cell.Column]
									.IsPercent)
								{
									ranges[cell.Column].Max = Math.Max(ranges[cell.Column].Max, percent);
								}
								else
								{
									ranges[cell.Column].Max = percent;
									ranges[cell.Column].IsPercent = true;
								}
							}
							else
							{
								// The percent already held by percent columns in the span is
								// subtracted, and only the rest is shared out. Example: span 3,
								// one column at 0.2, cell at 0.5: the remaining 0.3 goes as 0.15
								// to each of the two other columns, which become percent and star.
								int openCount = 0;
								double percentSum = 0d;
								for (int col = cell.Column; col < cell.Column + cell.ColumnSpan; col++)
								{
									if (!ranges[col].IsPercent)
									{
										openCount++;
									}
									else
									{
										percentSum += ranges[col].Max;
									}
								}
								var remaining = percent - percentSum;
								if (remaining > 0)
								{
									if (openCount == 0)
									{
										for (int col = cell.Column; col < cell.Column + cell.ColumnSpan; col++)
										{
											ranges[col]
												.Max
												+=
												remaining
												/
												cell.ColumnSpan
												;
										}
									}
									else
									{
										for (int col = cell.Column; col < cell.Column + cell.ColumnSpan; col++)
										{
											if (!ranges[col]
												.IsPercent)
											{
												ranges[col]
													.Max
													=
													remaining
													/
													openCount
													;
												ranges[col].IsStar = true;
												ranges[col].IsPercent = true;
											}
										}
									}
								}
							}
						}
						else if (cell.ColumnSpan == 1)
						{
							// A fixed width does not change a column that is already a percent
							// column.
							if (!ranges[cell.Column]
								.IsPercent)
							{
								ranges[cell.Column].Max = Math.Max(ranges[cell.Column].Max, fixedWidth);
								if (ranges[cell.Column].Min > ranges[cell.Column].Max && !pendingColumns.Contains(cell.Column))
								{
									pendingColumns.Add(cell.Column);
								}
							}
						}
						else
						{
							// The span's current maximums are subtracted from the cell width, so
							// only the amount still missing is shared out; openCount counts
							// columns not yet marked star.
							int openCount = 0;
							var hasPercent = false;
							for (int col = cell.Column; col < cell.Column + cell.ColumnSpan; col++)
							{
								if (ranges[col].IsPercent)
								{
									hasPercent = true;
									break;
								}
								fixedWidth -= ranges[col].Max;
								if (!ranges[col].IsStar) openCount++;
							}
							// A spanned fixed-width cell that crosses a percentage column is
							// skipped; the cells after it are still read.
							if (hasPercent) continue;
							// First, any column whose even share would fall below its minimum is
							// pinned at that minimum. What is left then goes evenly to the other
							// open columns. Example: 100 over two empty columns with minimums 70
							// and 10: the first is pinned at 70, and the second gets 30.
							if (fixedWidth > 0)
							{
								if (openCount > 0)
								{
									for (int col = cell.Column; col < cell.Column + cell.ColumnSpan; col++)
									{
										if (!ranges[col]
											.IsStar
											&&
											fixedWidth > 0
											&&
											openCount > 0
											&&
											(fixedWidth
											/
											openCount
											<
											ranges[col]
											.Min
											))
										{
											ranges[col]
												.Max
												=
												ranges[col]
												.Min
												;
											ranges[col].IsStar = true;
											fixedWidth -= ranges[col].Min;
											openCount--;
										}
									}
									if (fixedWidth > 0 && openCount > 0)
									{
										for (int col = cell.Column; col < cell.Column + cell.ColumnSpan; col++)
										{
											if (!ranges[col]
												.IsStar)
											{
												ranges[col]
													.Max
													+=
													fixedWidth
													/
													openCount
													;
												ranges[col].IsStar = true;
											}
										}
									}
								}
								else
								{
									// Every spanned column is already star, so the remainder is
									// split evenly over the whole span.
									for (int col = cell.Column; col < cell.Column + cell.ColumnSpan; col++)
									{
										ranges[col]
											.Max
											+=
											fixedWidth
											/
											cell.ColumnSpan
											;
									}
								}
							}
						}
						// Every cell with a width marks its first column star, except a spanned
						// fixed cell that was skipped because it crosses a percentage column.
						ranges[cell.Column].IsStar = true;
					}
					else if (!ranges[cell.Column].IsStar)
					{
						// A cell with no width uses the maxWidths entry of its last spanned
						// column, or the final entry if the span reaches the end. It fills only
						// the gap above the current maximums.
						var openCount = 0;
						fixedWidth = cell.Column + cell.ColumnSpan < maxWidths.Length ? maxWidths[cell.Column + cell.ColumnSpan - 1] : maxWidths[maxWidths.Length - 1];
						for (int col = cell.Column; col < cell.Column + cell.ColumnSpan; col++)
						{
							fixedWidth -= ranges[col].Max;
							if (!ranges[col].IsStar) openCount++;
						}
						if (fixedWidth > 0)
						{
							if (openCount > 0)
							{
								for (int col = cell.Column; col < cell.Column + cell.ColumnSpan; col++)
								{
									if (!ranges[col]
										.IsStar)
									{
										ranges[col]
											.Max
											+=
											fixedWidth
											/
											openCount
											;
									}
								}
							}
							else
							{
								for (int col = cell.Column; col < cell.Column + cell.ColumnSpan; col++)
								{
									ranges[col]
										.Max
										+=
										fixedWidth
										/
										cell.ColumnSpan
										;
								}
							}
						}
					}
				}
				// Raises each flagged column still fixed and star to its minimum, and adds the
				// raise to totalMin so the space check below counts it.
				foreach (var pending in pendingColumns)
				{
					if (!ranges[pending]
						.IsPercent
						&&
						ranges[pending]
						.IsStar
						&&
						ranges[pending]
						.Min
						>
						ranges[pending]
						.Max
						)
					{
						totalMin
							+=
							ranges[pending]
							.Min
							-
							ranges[pending]
							.Max
							;
						ranges[pending]
							.Max
							=
							ranges[pending]
							.Min
							;
					}
				}
				// Column definitions are applied after all cells. A fixed width replaces the
				// maximum of a column that no cell has marked star; otherwise the larger value is
				// kept. A percent follows the same rules as for cells.
				for (int i = 0; i < table.ColumnCount; ++i)
				{
					var column = table.Columns[i];
					if (column != null
						&&
						column.Position == 1
						&&
						TryGetWidth(column.Width, out var columnFixed, out var columnPercent)
						)
					{
						if (!double.IsNaN(columnFixed)
							&&
							!double.IsNaN(columnPercent))
						{
							if (preferPercent)
							{
								columnFixed = double.NaN;
							}
							else
							{
								columnFixed += columnPercent * available;
								columnPercent = double.NaN;
							}
						}
						if (double.IsNaN(columnPercent) && !ranges[i].IsPercent)
						{
							if (!ranges[i].IsStar && columnFixed > 0)
							{
								ranges[i].Max = columnFixed;
							}
							else
							{
								ranges[i].Max = Math.Max(ranges[i].Max, columnFixed);
							}
						}
						else if (!double.IsNaN(columnPercent))
						{
							if (ranges[i].IsPercent)
							{
								ranges[i].Max = Math.Max(ranges[i].Max, columnPercent);
							}
							else
							{
								ranges[i].Max = columnPercent;
								ranges[i].IsPercent = true;
							}
						}
						else if (!ranges[i].IsPercent)
						{
							ranges[i].Max = Math.Max(ranges[i].Max, columnFixed);
						}
					}
				}
				// A tiny remainder is snapped to zero. If the minimums alone do not fit, every
				// column gets its minimum and nothing more.
				available -= totalMin;
				if (Math.Abs(available) < 0.0001) available = 0;
				if (available < 0)
				{
					for (int i = 0; i < ranges.Length; ++i)
					{
						widths[i] = ranges[i].Min;
					}
					return;
				}
				var percentTotal = 0d;
				var minTotal = 0d;
				var maxTotal = 0d;
				// Percent capping below works on copies. Because percentTotal adds the uncapped
				// ranges values, it can end above 1.
				var adjusted = new SizeRange[ranges.Length];
				for (int index = 0; index < ranges.Length; index++)
				{
					adjusted[index] = ranges[index].Clone();
				}
				for (int index = 0; index < adjusted.Length; index++)
				{
					if (adjusted[index].IsPercent)
					{
						// Percentages are capped at a running total of 1. Example: 0.6, 0.5 and
						// 0.2 give 0.6 and 0.4, and the third column falls back to a fixed column
						// at its minimum.
						if (percentTotal < 1 && percentTotal + adjusted[index].Max >= 1)
						{
							adjusted[index].Max -= percentTotal + adjusted[index].Max - 1;
						}
						else if (percentTotal >= 1)
						{
							adjusted[index].Max
								=
								adjusted[index].Min
								;
							adjusted[index].IsPercent
								=
								false
								;
							widths[index]
								=
								adjusted[index].Min
								;
							minTotal
								+=
								adjusted[index].Min
								;
						}
						percentTotal
							+=
							ranges[index].Max
							;
					}
					else
					{
						// Non-percent columns start at their minimum; minTotal and maxTotal add up
						// their bounds.
						widths[index]
							=
							adjusted[index].Min
							;
						minTotal
							+=
							adjusted[index].Min
							;
						maxTotal
							+=
							adjusted[index].Max
							;
					}
				}
				// Nothing to share out; the minimums already written stay as they are.
				if (minTotal == 0 && percentTotal == 0 && maxTotal == 0) return;
				var total = originalAvailable;
				// The percents fill all the space left after the fixed minimums. A column whose
				// share falls below its minimum takes the minimum and drops out, and the others
				// are scaled by the remaining percent. Example: 400 left, two columns at 0.5 with
				// minimums 250 and 10: the first takes 250, and the second gets 150.
				if (percentTotal >= 1)
				{
					percentTotal = 1d;
					available = total - minTotal;
					var reduced = false;
					for (int k = 0; k < adjusted.Length; k++)
					{
						if (adjusted[k].IsPercent)
						{
							if (available * adjusted[k].Max >= adjusted[k].Min)
							{
								widths[k] = available * adjusted[k].Max;
							}
							else
							{
								widths[k] = adjusted[k].Min;
								available -= adjusted[k].Min;
								adjusted[k].IsPercent = false;
								reduced = true;
								percentTotal -= adjusted[k].Max;
							}
						}
					}
					if (reduced)
					{
						for (int k = 0; k < adjusted.Length; k++)
						{
							if (adjusted[k].IsPercent && percentTotal != 0)
							{
								widths[k] = available * adjusted[k].Max / percentTotal;
							}
						}
						return;
					}
				}
				else
				{
					var scaled = false;
					if (preferPercent)
					{
						// The smallest total width that lets the non-percent columns reach their
						// maximums, raised if a percent column needs more to reach its minimum.
						// Example: maxTotal 200 with percentTotal 0.5 gives 400, so a 0.5 column
						// gets 200. This is used only if it fits in total.
						var scale = maxTotal / (1d - percentTotal);
						for (int k = 0; k < adjusted.Length; k++)
						{
							if (adjusted[k].Max > 0 && adjusted[k].IsPercent && adjusted[k].Min / adjusted[k].Max > scale)
							{
								scale = adjusted[k].Min / adjusted[k].Max;
							}
						}
						if (scale <= total)
						{
							for (int k = 0; k < adjusted.Length; k++)
							{
								if (adjusted[k].IsPercent)
								{
									widths[k] = adjusted[k].Max * scale;
								}
								else
								{
									widths[k] = adjusted[k].Max;
								}
							}
							scaled = true;
						}
					}
					if (!scaled)
					{
						// Percent columns take their share of the full total, or fall back to
						// their minimum as fixed columns. Non-percent columns start at their
						// minimum; freeMax adds up the maximums of the columns not marked star.
						available = total;
						var percentUsed = 0d;
						var minUsed = 0d;
						var maxUsed = 0d;
						var freeMax = 0d;
						var reduced = false;
						for (int k = 0; k < adjusted.Length; k++)
						{
							if (adjusted[k].IsPercent)
							{
								if (available * adjusted[k].Max >= adjusted[k].Min)
								{
									widths[k] = available * adjusted[k].Max;
									percentUsed += widths[k];
								}
								else
								{
									widths[k] = adjusted[k].Min;
									adjusted[k].IsPercent = false;
									percentTotal -= adjusted[k].Max;
									adjusted[k].Max = adjusted[k].Min;
									reduced = true;
									minUsed += widths[k];
									maxUsed += widths[k];
								}
							}
							else
							{
								widths[k] = adjusted[k].Min;
								minUsed += widths[k];
								maxUsed += adjusted[k].Max;
								if (!adjusted[k].IsStar)
								{
									freeMax += adjusted[k].Max;
								}
							}
						}
						if (reduced)
						{
							// If the percent shares plus the minimums overflow after a fallback,
							// the remaining percent columns are rescaled over the space left after
							// the minimums, and the method ends.
							if (percentUsed + minUsed > available)
							{
								available -= minUsed;
								if (percentTotal > 0)
								{
									for (int k = 0; k < adjusted.Length; k++)
									{
										if (adjusted[k].IsPercent)
										{
											widths[k] = available * adjusted[k].Max / percentTotal;
										}
									}
								}
								return;
							}
							else
							{
								available -= percentUsed;
							}
						}
						else
						{
							available -= percentUsed;
						}
						// When the maximums do not fit, each non-percent column moves the same
						// fraction of the way from its minimum to its maximum. Example: ranges
						// 50–150 and 100–100 with 200 available: spare is 50 and range is 100,
						// giving 100 and 100.
						if (maxUsed > available + 0.01)
						{
							var spare = available - minUsed;
							var range = maxUsed - minUsed;
							if (range > 0)
							{
								for (int k = 0; k < adjusted.Length; ++k)
								{
									if (!adjusted[k].IsPercent)
									{
										var grow = adjusted[k].Max - adjusted[k].Min;
										widths[k]
											= adjusted[k].Min
											+ grow * spare / range;
										available -= widths[k];
									}
								}
							}
						}
						else
						{
							// When there is room beyond the maximums, columns take their maximum
							// and the extra goes in proportion to their maximums. Only non-star
							// columns share it when any exist. Example: extra 60 with free
							// maximums 100 and 200 adds 20 and 40. With no maximums at all, the
							// extra follows the current widths over percentUsed.
							var extra = available - maxUsed;
							for (int k = 0; k < adjusted.Length; ++k)
							{
								if (maxUsed == 0)
								{
									var share = percentUsed > 0 ? extra * widths[k] / percentUsed : 0;
									widths[k] += share;
									available -= share;
								}
								else if (!adjusted[k].IsPercent)
								{
									widths[k] = adjusted[k].Max;
									if (freeMax == 0)
									{
										if (maxUsed > 0)
										{
											widths[k] += extra * widths[k] / maxUsed;
										}
									}
									else if (!adjusted[k].IsStar && freeMax > 0)
									{
										widths[k] += extra * widths[k] / freeMax;
									}
									available -= widths[k];
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Raises per-column bounds so that each cell fits: OffsetY feeds maxWidths and OffsetX
		/// feeds minWidths. A single-span cell simply lifts its column. A spanned cell adds only
		/// its shortfall over the span's current totals.
		/// </summary>
		private static void DistributeMinimums(List<TableCollection.TableCell> cells, double[] preferred, double[] minWidths, double[] maxWidths)
		{
			foreach (var cell in cells)
			{
				var offsetY = cell.OffsetY;
				var offsetX = cell.OffsetX;
				if (cell.ColumnSpan == 1)
				{
					maxWidths[cell.Column]
						=
						Math.Max(maxWidths[cell.Column], offsetY);
					minWidths[cell.Column]
						=
						Math.Max(minWidths[cell.Column], offsetX);
				}
				else
				{
					var maxSum = 0d;
					var minSum = 0d;
					var preferredSum = 0d;
					// The negated comparison also treats a NaN preferred width as not fitting.
					var fits = true;
					for (int i = cell.Column; i < cell.Column + cell.ColumnSpan; i++)
					{
						maxSum += maxWidths[i];
						minSum += minWidths[i];
						preferredSum += preferred[i];
						if (!(preferred[i] >= minWidths[i])) fits = false;
					}
					// The shortfall is spread evenly when a preferred width is below a minimum,
					// all preferred widths are zero, or all preferred widths equal their minimums.
					// Otherwise it is weighted by how far each
					// preferred width sits above its minimum. Negative weights are clipped to
					// zero.
					if (!fits || preferredSum == 0 || preferredSum == minSum)
					{
						var delta = offsetY - maxSum;
						if (delta > 0)
						{
							for (int i = cell.Column; i < cell.Column + cell.ColumnSpan; i++)
							{
								maxWidths[i]
									+=
									delta
									/
									cell.ColumnSpan
									;
							}
						}
						delta = offsetX - minSum;
						if (delta > 0)
						{
							for (int i = cell.Column; i < cell.Column + cell.ColumnSpan; i++)
							{
								minWidths[i]
									+=
									delta
									/
									cell.ColumnSpan
									;
							}
						}
					}
					else
					{
						// The maximums use the same weights, taken from the minimums before the
						// loop below raises them.
						if (offsetY > maxSum)
						{
							for (int i = cell.Column; i < cell.Column + cell.ColumnSpan; i++)
							{
								// The divisor is positive here, as the preferred widths exceed
								// the minimums in total.
								maxWidths[i]
									+=
									Math.Max(0, (offsetY - maxSum) * (preferred[i] - minWidths[i]) / (preferredSum - minSum))
									;
							}
						}
						// Example: preferred 30 and 70, minimums 10 and 10, OffsetX 60: the
						// shortfall of 40 is weighted 20/80 and 60/80, adding 10 and 30.
						if (offsetX > minSum)
						{
							for (int i = cell.Column; i < cell.Column + cell.ColumnSpan; i++)
							{
								minWidths[i]
									+=
									Math.Max(0, (offsetX - minSum) * (preferred[i] - minWidths[i]) / (preferredSum - minSum))
									;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Set by ComputeStep to the full range of the last step with its combined runs; stored
		/// under PropertyKey.Selection, and null when unset.
		/// </summary>
		[Children]
			protected internal virtual Area.TextRange Leader
		{
			get
			{
				return
					GetProperty<Area.TextRange>(PropertyKey.Selection, null);
			}
			set
			{
				SetProperty<Area.TextRange>(PropertyKey.Selection, value);
			}
		}

		/// <summary>
		/// Cached by RenderRow on the first space, so every later space reuses bounds built from
		/// that first measured width.
		/// </summary>
		[Children]
			protected internal virtual FuzzyValue Leading
		{
			get
			{
				return
					GetProperty<FuzzyValue>(PropertyKey.LeftEdge, null);
			}
			set
			{
				SetProperty<FuzzyValue>(PropertyKey.LeftEdge, value);
			}
		}

		[Children]
			protected internal virtual FuzzyValue EndBounds
		{
			get
			{
				return
					GetProperty<FuzzyValue>(PropertyKey.RightEdge, null);
			}
			set
			{
				SetProperty<FuzzyValue>(PropertyKey.RightEdge, value);
			}
		}

		/// <summary>
		/// Cached by GetGlyph the first time it is needed.
		/// </summary>
		[Children]
			protected internal virtual CharSpan Glyph
		{
			get
			{
				return
					GetProperty<CharSpan>(PropertyKey.Justification, null);
			}
			set
			{
				SetProperty<CharSpan>(PropertyKey.Justification, value);
			}
		}

		[Inject]
			protected internal virtual FuzzyValue EmptyBounds()
		{
			return FuzzyValue.Empty;
		}

		/// <summary>
		/// The given width is passed as both of the first two values, together with the owner's
		/// metric for Edges.End and int.MaxValue.
		/// </summary>
		protected internal virtual FuzzyValue.Data
			BuildData(double width)
		{
			return
				new FuzzyValue.Data
				(
					width,
					width,
					Owner.Metrics.edges[Edges.End], int.MaxValue
				);
		}


		/// <summary>
		/// The justification decides which side may stretch: Open and Prefix stretch only the end,
		/// Close only the start, and all others both. The two sides swap when this area's end edge
		/// differs from its container's.
		/// </summary>
		[Inject]
			protected internal virtual FuzzyValue CreateBounds(double width)
		{
			bool
				startStretch,
				endStretch;
			switch (Content.Style.Justification)
			{
				case BreakClass.Open:
				case BreakClass.Prefix:
					startStretch = false;
					endStretch = true;
					break;
				case BreakClass.Close:
					startStretch = true;
					endStretch = false;
					break;
				default:
					startStretch = true;
					endStretch = true;
					break;
			}
			if (Edges.End != GetContainer().Edges.End)
			{
				var swap = startStretch;
				startStretch = endStretch;
				endStretch = swap;
			}
			return FuzzyValue.Create(BuildData(width), startStretch, endStretch);
		}

		/// <summary>
		/// Built lazily from the style's Shadow and then cached, so later changes to the style do
		/// not reach an existing glyph.
		/// </summary>
		[Inject]
			protected internal virtual CharSpan GetGlyph()
		{
			var glyph = Glyph;
			if (glyph == null)
			{
				var pattern = Content.Style.Shadow;
				Glyph = glyph = new CharSpan(2, 2, pattern);
			}
			return glyph;
		}

		protected internal virtual void FillBlack()
		{
			Output.Dest.SetFillColor(Colors.Black);
		}

		/// <summary>
		/// Adds the width of state.Measurement to the current run. A space (code 32) uses
		/// stretchable bounds built once per state. Any other character adds a fixed width of size
		/// times scale times (glyph width plus kerning), between Origin markers. A soft hyphen at
		/// line end also adds a cached hyphen run.
		/// </summary>
		internal protected void RenderRow([Inject]LineBreakState state)
		{
			if (state.Measurement.Font != null)
			{
				if (state.current == null)
				{
					state.current = new QuadSpan();
				}
				if (state.Measurement.CodePoint == 32)
				{
					if (state.Reference == null)
					{
						state.Pivot = Leading;
						if (state.Pivot == null)
						{
							// Also stores the computed space width in Offset.
							Leading = state.Pivot = CreateBounds(Offset = state.StartPosition.Size * state.Scale * state.Measurement.Font.Width(state.State));
						}
						state.Reference = FuzzyValue.Combine(state.Origin, FuzzyValue.Combine(state.Pivot, state.Origin));
					}
					// With kerning, the kerning amount is added using the pivot's Inverted flag
					// instead of the shared Reference.
					if (state.StartPosition.Kerning != 0)
					{
						state.current.Prepend(state.Origin, false);
						state.current.Prepend(state.Pivot, false);
						state.current.Prepend(state.StartPosition.Size * state.StartPosition.Kerning, state.Pivot.Inverted);
						state.current.Prepend(state.Origin, false);
					}
					else
					{
						state.current.Prepend(state.Reference, false);
					}
				}
				else
				{
					state.current.Prepend(state.Origin, false);
					state.current.Prepend(state.StartPosition.Size * state.Scale * (state.Measurement.Font.Width(state.State) + state.StartPosition.Kerning), false);
					state.current.Prepend(state.Origin, false);
				}
			}
			if ((state.Measurement.Flags & TextFlags.SoftHyphen) != 0 && state.AtLineEnd)
			{
				// The hyphen run uses the glyph for code 45 from the style's font. It is built and
				// sealed once, then reused until an entry arrives that is not a soft hyphen at
				// line end.
				if (state.Candidate == null)
				{
					state.Candidate = new QuadSpan();
					state.Candidate.Prepend(state.Origin, false);
					var font = Output.Resources.Resources.FontManager.FindFont(Content.Style.FontDescriptor, 45, out var size);
					var glyph = font.GetGlyph(font.Encoding.GlyphIndexByCode(45));
					state.Candidate.Prepend(state.StartPosition.Size * state.Scale * glyph.Width(state.State), false);
					state.Candidate.Prepend(state.Origin, false);
					state.Candidate.Seal();
				}
				if (state.current != null)
				{
					state.current.Prepend(state.Candidate, false);
				}
			}
			else
			{
				// Clearing it here means a hyphen run never outlives the entry that created it.
				state.Candidate = null;
			}
		}
		
		/// <summary>
		/// The stage's run is rebuilt from Pending then current before the CanSplit check, so the
		/// stage sees them even when this returns false. If neither finishing nor committing
		/// applies, the state is marked done and inactive.
		/// </summary>
		internal protected bool TryRender([Inject] LineBreakState state)
		{
			if (state.stage.Mode.IsFinished) return false;
			state
				.stage
				.current
				= new QuadSpan();
			if (state.Pending != null)
			{
				state
					.stage
					.current
					.Prepend(state.Pending, false);
			}
			if (state.current != null)
			{
				state
					.stage
					.current
					.Prepend(state.current, false);
			}
			if (!state.Parent.Context.CanSplit) return false;
			if (TryFinishLine(state)) return true;
			if (TryCommitLine(state)) return true;
			state.IsDone = true;
			state.IsActive = false;
			return true;
		}
		
		/// <summary>
		/// Hyphenates the text from the marker (or the working position) to the start position. It
		/// then rewinds StartPosition there and drops current. Setting AtLineEnd makes later calls
		/// return false at once.
		/// </summary>
		internal protected bool TryFinishLine([Inject] LineBreakState state)
		{
			if (state.AtLineEnd)
			{
				return false;
			}
			if (!state.HasBreak)
			{
				return false;
			}
			Unicode.Hyphenate
			(
				new TextSpan
					(
						state.Marker ?? state.WorkingPosition,
						state.StartPosition
					),
				GetGlyph(),
				Content.Context.CharWriter,
				Output.Resources,
				Content.Style
			);
			state.StartPosition
				.CopyFrom(state.Marker ?? state.WorkingPosition);
			state.current = null;
			state.AtLineEnd = true;
			return true;
		}
		
		/// <summary>
		/// Acts only when the line is not at its start, has no space, and exactly one of Pending
		/// and current is set. With current alone, it rewinds to the marker. With Pending alone, it
		/// restarts at the working position.
		/// </summary>
		internal protected bool TryCommitLine([Inject] LineBreakState state)
		{
			if (state.AtLineStart || state.HasSpace)
			{
				return false;
			}
			if (state.Pending == null && state.current == null)
			{
				return false;
			}
			if (state.Pending != null && state.current != null)
			{
				return false;
			}
			if (state.Pending == null)
			{
				state.StartPosition.CopyFrom(state.Marker ?? state.WorkingPosition);
				state.current = null;
			}
			else
			{
				// An earlier Pending saved as Boundary is restored, and the entries from the
				// restored marker to EndPosition are measured again through RenderRow. AtLineStart
				// stays false, so a later call can commit again.
				if (state.Boundary != null)
				{
					TextCursor.Set(ref state.Marker, state.Limit ?? (state.WorkingPosition.Clone()));
					state.Pending = state.Boundary;
					state.StartPosition.CopyFrom(state.Marker);
					state.Boundary = null;
					state.Limit = null;
					while (state.StartPosition.MoveNext(state.EndPosition, 65535))
					{
						state.Measurement = state.StartPosition.Entry;
						RenderRow(state);
					}
					return false;
				}
				state.StartPosition.CopyFrom(state.Marker = state.WorkingPosition.Clone());
				state.Pending = null;
			}
			// Setting AtLineStart makes any further commit return false until it is reset.
			state.AtLineStart = true;
			return true;
		}
		
		/// <summary>
		/// Moves current into Pending. If Pending already holds a run, it is first copied to
		/// Boundary and the marker to Limit, which TryCommitLine uses to go back. Finally, the
		/// marker moves to StartPosition.
		/// </summary>
		internal protected void SaveState([Inject] LineBreakState state)
		{
			if (state.current != null)
			{
				if (state.Pending != null)
				{
					state.Boundary =
						new QuadSpan(state.Pending, false);
					TextCursor.Set(ref state.Limit, state.Marker ?? state.WorkingPosition.Clone());
					state.Pending.Prepend(state.current, false);
				}
				else
				{
					state.Pending =
						new QuadSpan(state.current, false);
				}
			}
			TextCursor.Set(ref state.Marker, state.StartPosition);
			state.current = null;
		}
		
		/// <summary>
		/// Sends Pending (working position to marker) and then current (marker to start position)
		/// to the parent context as separate ranges. Leader records their union. The step counts as
		/// complete only when the start position has reached EndPosition, an index of -2 is
		/// excluded, the state is not done, and there is no hard break.
		/// </summary>
		internal protected FormatResult ComputeStep([Inject] LineBreakState state)
		{
			state.Parent.Context.current.current = new QuadSpan();
			if (state.Pending != null)
			{
				var pendingRange = new TextRange(state.WorkingPosition, state.Marker ?? state.WorkingPosition);
				pendingRange.Metrics = new QuadSpan(state.Pending, false);
				state.Parent.Context.Begin(pendingRange, Edges.End);
				state.Parent.Context.Current.Prepend(state.Pending, false);
				state.Parent.Context.End(pendingRange);
			}
			if (state.current != null)
			{
				var currentRange = new TextRange(state.Marker ?? state.WorkingPosition, state.StartPosition.Clone());
				currentRange.Metrics = new QuadSpan(state.current, false);
				state.Parent.Context.Begin(currentRange, Edges.End);
				state.Parent.Context.Current.Prepend(state.current, false);
				state.Parent.Context.End(currentRange);
			}
			var range = new TextRange(state.WorkingPosition, state.StartPosition.Clone());
			range.Metrics = new QuadSpan();
			if (state.Pending != null)
			{
				range.Metrics.Prepend(state.Pending, false);
			}
			if (state.current != null)
			{
				range.Metrics.Prepend(state.current, false);
			}
			Leader = range;
			if (
				state.EndPosition.Index != -2
				&&
				state.EndPosition.Index == state.StartPosition.Index
				&&
				!state.IsDone
				&&
				(state.StartPosition.Entry.Flags & TextFlags.HardBreak) == 0
				)
			{
				return FormatResult.Completed | FormatResult.Placed;
			}
			else
			{
				// A hard break at the start position makes the parent context break the line.
				if (state.StartPosition.Index != -2
					&&
					(state.StartPosition.Entry.Flags & TextFlags.HardBreak) != 0)
				{
					state.Parent.Context.ForcedBreak = true;
				}
				// The run stopped part way (the first commit's Continue): the line ends, breaking at
				// the best of the ranges recorded above, and the rest is taken up on the next one.
				return FormatResult.Continued | FormatResult.Retry | FormatResult.Placed;
			}
		}
		
		/// <summary>
		/// True once TryFinishLine has ended the line.
		/// </summary>
		internal protected bool IsComplete([Inject] LineBreakState state)
		{
			return state.AtLineEnd;
		}
		
		/// <summary>
		/// Hands any remaining current run to the parent context as one range from the marker to
		/// StartPosition. It then clears current, so a repeat call adds nothing.
		/// </summary>
		internal protected virtual void EndRender([Inject] LineBreakState state)
		{
			if (state.current != null)
			{
				var range = new TextRange(state.Marker ?? state.WorkingPosition, state.StartPosition);
				state.Parent.Context.Begin(range, Edges.End);
				state.Parent.Context.Current.Prepend(state.current, false);
				state.Parent.Context.End(range);
			}
			state.current = null;
		}

		/// <summary>
		/// Always allows a split here; overrides can return false.
		/// </summary>
		protected virtual bool AllowSplit()
		{
			return true;
		}
	}
}
