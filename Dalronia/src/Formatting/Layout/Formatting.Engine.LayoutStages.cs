/*
 * Lays out an area's text run in one of three modes, which Execute picks from the cell state's
 * reference mode. FormatContent renders or saves line state at break flags. ScanLines hyphenates
 * and records break markers. MeasureMaxWidth ends a render at hard or unmarked breaks. All three
 * walk a LineBreakState whose StartPosition navigator moves toward EndPosition, calling RenderRow
 * for each entry. AdjustSpacing then trims the Leader text range, sets spacing, advance and size
 * on it and emits it through the output's ShowTextAt. The rest holds table and column data types,
 * two table-cell comparers and TextRange, which derives size hints from the break flags at its
 * cursors.
 */
using Contents = Dalronia.Formatting.Contents;
using Text = Dalronia.Text;
using Input = Dalronia.Publisher.Input;
using Drawing = Dalronia.Drawing;
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Fonts;
using Dalronia.Formatting.Contents.Positions;
using Dalronia.Xml.Attributes;
using System.Collections;
using System;

namespace Dalronia.Formatting.Layout
{
	/// <summary>
	/// Represents a base class for all kinds of layout objects.
	/// </summary>
	internal partial class Area : SplitStage.IStageOwner
	{
		// Adds drawing commands to the layout buffer according to the specified
		// stage/format parameters.
		protected internal virtual FormatResult FormatContent([Dalronia.Annotations.Inject] CellState context, [Dalronia.Annotations.Inject] TextPosition position, [Dalronia.Annotations.Children] TextPosition limit)
		{
			// The injection block runs only when all of these hold: the start text's owner carries
			// annotations, its Tag is not the current page, and the context reports spacing for
			// this content.
			if (position.StartText.Owner.Annotations != null &&
				!ReferenceEquals(Context.CurrentPage, position.StartText.Owner.Tag) &&
				Context.TryGetSpacing(Content, out bool hasSpacing) &&
				hasSpacing)
			{
				var navigator = new Text::TextNavigator(position.StartText);
				while (navigator.MoveNext(position.EndText, 0))
				{
					// Generated and every break bit are cleared first, so the OR below leaves
					// exactly WordBreak plus Generated rather than a mix with the entry's earlier
					// break kind.
					navigator.Owner.Entries.Items[navigator.Index].Flags &=
						~(Text::TextFlags.Generated | Text::TextFlags.BreakMask);
					navigator.Owner.Entries.Items[navigator.Index].Flags |=
						Text::TextFlags.WordBreak | Text::TextFlags.Generated;
				}
				// Each character of the node name is inserted just before the end position, so the
				// name keeps its order: for "ab", 'a' goes in before the end, then 'b' goes in
				// between 'a' and the end.
				var name = Context.GetNodeName(Content);
				foreach (var ch in name)
				{
					var entry = new Text::TextData.CharEntry(ch);
					// The glyph comes from the font found for the content's font descriptor and
					// this character, looked up through that font's encoding by character code.
					var font = Context.Output.Resources.Resources.FontManager.FindFont(Content.Style.FontDescriptor, ch, out double size);
					entry.Font = font.GetGlyph(font.Encoding.GlyphIndexByCode((int)ch));
					entry.Flags |= Text::TextFlags.WordBreak;
					navigator.Owner.Entries.InsertBefore(position.EndText.Index, entry);
				}
			}
			// HasSpace is set only when AllowSplit returns false; the stage is taken from the cell
			// state's tracker.
			var state = new LineBreakState(this, context, position, limit){HasBreak = true, HasSpace = !AllowSplit(), stage = context.Context.current};
			while (state.IsActive &&
				   state.StartPosition.MoveNext(state.EndPosition, 65535))
			{
				state.Measurement = state.StartPosition.Entry;
				RenderRow(state);
				// At the end index, rendering, finishing the line and committing the line are
				// tried in that order; the first success lets the loop go on, and if all three
				// fail formatting stops at once through ComputeStep.
				if (state.StartPosition.Index == state.EndPosition.Index)
				{
					if (!TryRender(state) &&
						!TryFinishLine(state) &&
						!TryCommitLine(state))
					{
						return ComputeStep(state);
					}
				}
				else if ((state.Measurement.Flags & Text::TextFlags.Generated) == 0)
					switch (state.Measurement.Flags & Text::TextFlags.BreakMask)
					{
					// Entries flagged Generated, including text retagged or inserted above, never
					// reach this switch, so they cannot save state or end formatting; an entry
					// with no break flag does nothing here.
					case Text::TextFlags.None:
						break;
					case Text::TextFlags.LineBreak: // by newline
						// A failed render at a newline saves the state and the walk continues.
						if (!TryRender(state))
						{
							SaveState(state);
						}
						break;
					case Text::TextFlags.WordBreak: // by-word
						// A word break acts only when the state is at a line start.
						if (state.AtLineStart && !TryRender(state))
						{
							SaveState(state);
						}
						break;
					case Text::TextFlags.MandatoryBreak:
						// A mandatory break that cannot be rendered ends formatting immediately,
						// with no saved state.
						if (!TryRender(state))
						{
							return ComputeStep(state);
						}
						break;
					case Text::TextFlags.HyphenBreak:
						// A hyphen break is considered only once IsComplete reports the state
						// complete.
						if (IsComplete(state) && !TryRender(state))
						{
							SaveState(state);
						}
						break;
					default:
						// Any other value under BreakMask is rejected.
						throw new ArgumentException("Invalid line-break flag.");
					}
			}
			// Reaching the end of the range, or the state turning inactive, also produces the
			// result through ComputeStep.
			return ComputeStep(state);
		}

		// Determines the layout boundary for the specified format parameters.
		protected internal virtual FormatResult ScanLines([Dalronia.Annotations.Inject] CellState context, [Dalronia.Annotations.Inject] TextPosition position, [Dalronia.Annotations.Children] TextPosition limit)
		{
			var state = new LineBreakState(this, context, position, limit);
			// Unlike the other two modes, scanning starts with AtLineEnd set.
			state.AtLineEnd = true;
			// Hyphenation runs only on a non-empty range, before the walk, so the hyphen flags it
			// adds are visible to the switch below.
			if (position.StartText.Index != position.EndText.Index)
			{
				Text::Unicode.Hyphenate(new Text::TextSpan(position.StartText, position.EndText), GetGlyph(), Content.Context.CharWriter, Output.Resources, Content.Style);
			}
			while (state.IsActive &&
				   state.StartPosition.MoveNext(state.EndPosition, 65535))
			{
				state.Measurement = state.StartPosition.Entry;
				RenderRow(state);
				// At the end index EndRender runs, and the entry still goes through the break
				// switch after that.
				if (state.StartPosition.Index == state.EndPosition.Index)
				{
					EndRender(state);
				}
				// Generated entries are not skipped here. Entries with no flag, mandatory breaks
				// and newlines each record a break; hyphen breaks record one only when complete;
				// word breaks record none.
				switch (state.Measurement.Flags & Text::TextFlags.BreakMask)
				{
				case Text::TextFlags.None:
				case Text::TextFlags.MandatoryBreak:
				case Text::TextFlags.LineBreak:
					RecordBreak(state);
					break;
				case Text::TextFlags.HyphenBreak:
					if (IsComplete(state))
					{
						RecordBreak(state);
					}
					break;
				default:
					throw new ArgumentException("Invalid line-break flag.");
				case Text::TextFlags.WordBreak:
					break;
				}
			}
			return FormatResult.Completed;
		}

		/// <summary>
		/// EndRender runs on a new navigator built from the current one, which is then kept as the
		/// Marker. The original navigator is put back so the scan loop resumes from the same place,
		/// unaffected by what EndRender did to StartPosition.
		/// </summary>
		private void RecordBreak(LineBreakState state)
		{
			var navigator = state.StartPosition;
			state.StartPosition = new Text::TextNavigator(state.StartPosition);
			EndRender(state);
			state.Marker = state.StartPosition;
			state.StartPosition = navigator;
		}

		// Determines the minimal box width that is required for the layout
		// process.
		protected internal virtual FormatResult MeasureMaxWidth([Dalronia.Annotations.Inject] CellState context, [Dalronia.Annotations.Inject] TextPosition position, [Dalronia.Annotations.Children] TextPosition limit)
		{
			// EndRender closes a measured run at entries with no flag and at mandatory breaks;
			// newline, word and hyphen breaks pass without action.
			var state = new LineBreakState(this, context, position, limit);
			while (state.IsActive &&
				   state.StartPosition.MoveNext(state.EndPosition, 65535))
			{
				state.Measurement = state.StartPosition.Entry;
				RenderRow(state);
				if (state.StartPosition.Index == state.EndPosition.Index)
				{
					EndRender(state);
				}
				switch (state.Measurement.Flags & Text::TextFlags.BreakMask)
				{
				case Text::TextFlags.None:
				case Text::TextFlags.MandatoryBreak:
					EndRender(state);
					break;
				default:
					throw new ArgumentException("Invalid line-break flag.");
				case Text::TextFlags.LineBreak:
					break;
				case Text::TextFlags.WordBreak:
					break;
				case Text::TextFlags.HyphenBreak:
					break;
				}
			}
			return FormatResult.Completed;
		}

		/// <summary>
		/// Determines the proper action (layouting, boundary and min width computing,
		/// etc.) for the specified format parameters.
		/// </summary>
		public virtual FormatResult Execute([Dalronia.Annotations.Inject] CellState context, [Dalronia.Annotations.Inject] TextPosition position, [Dalronia.Annotations.Children] TextPosition limit)
		{
			// Format renders, Standard scans for break markers and MaxWidth measures; any other
			// mode throws.
			switch (context.referenceMode)
			{
			case FormatOption.Format:
				return FormatContent(context, position, limit);
			case FormatOption.Standard:
				return ScanLines(context, position, limit);
			case FormatOption.MaxWidth:
				return MeasureMaxWidth(context, position, limit);
			default:
				throw new ArgumentException("Invalid format action.");
			}
		}

		/// <summary>
		/// Clones the layout object.
		/// </summary>
		/// <returns>The reference to the new object.</returns>
		protected internal virtual Area CreateStage(CellRange range)
		{
			// Splits the stage at the given range: this object keeps text up to the end cursor of
			// the start owner, and the clone starts at the start cursor of the end owner, each
			// with its owner's metrics. Both owners must be TextRange instances, because the casts
			// use "as" and are then dereferenced.
			var before = range.start;
			var after = range.end;
			var clone = Clone();
			clone.IsCloned = false;
			// The trailing-space flag is cleared on this object, not on the clone.
			HasTrailingSpace = false;
			this.Leader.End3 = (before.owner as TextRange).End3;
			this.Leader.Metrics = (before.owner as TextRange).Metrics;
			clone.Leader.Start = (after.owner as TextRange).Start;
			clone.Leader.Metrics = (after.owner as TextRange).Metrics;
			return clone;
		}

		/// <summary>
		/// Returns true when this area carries an End break flag. Otherwise it climbs parents and
		/// returns false as soon as any step's child is not the last entry of its parent's
		/// ChildFrames; for example a second child of three gives index 1 &lt; 2 and false. It
		/// returns true after checking an ancestor whose definition type is Root2.
		/// </summary>
		private bool IsAtBlockEnd()
		{
			if (BreakFlags[Edges.End]) return true;
			Area current = this;
			Area child;
			do
			{
				child = current;
				current = current.Parent;
				int index = current.ChildFrames.items.IndexOf(child);
				if (index < current.ChildFrames.items.Count - 1) return false;
			} while (current.Definition.type != ElementKind.Root2);
			return true;
		}

		private void AdjustSpacing(bool render)
		{
			// Progress advances per line when there is trailing space and the content is neither
			// white space nor already flagged. With LineCount 4 it moves by 0.25, or 0.125 in the
			// resolving pass. Flagged is set only outside the second pass.
			if (HasTrailingSpace &&
				!Content.Context.IsWhiteSpace(Content) && !Content.Flagged)
			{
				if (!Context.IsSecondPass)
				{
					Content.Flagged = true;
				}
				if (Context.IsResolvingPass)
				{
					Output.Log.AdvanceProgress(0.5 / Content.Context.LineCount);
				}
				else
				{
					Output.Log.AdvanceProgress(1.0 / Content.Context.LineCount);
				}
			}
			// In the second pass only progress is reported; no text is emitted.
			if (Context.IsSecondPass)
			{
				return;
			}
			var range = Leader;
			if (range != null)
			{
				if (render &&
					range.Start.Index != range.End3.Index)
				{
					var first = new Text::TextNavigator(range.Start.Clone());
					var last = new Text::TextNavigator(range.End3.Clone());
					Side side;
					// The side comes from the writing mode's starting direction: left-to-right
					// gives Left, right-to-left Right, top-to-bottom Top, bottom-to-top Bottom.
					// Unknown modes default to Left.
					switch (Edges.Mode)
					{
					case TextAlignment.LrTb:
					case TextAlignment.LrBt:
						side = Side.Left;
						break;
					case TextAlignment.RlTb:
					case TextAlignment.RlBt:
						side = Side.Right;
						break;
					case TextAlignment.TbRl:
					case TextAlignment.TbLr:
						side = Side.Top;
						break;
					case TextAlignment.BtLr:
					case TextAlignment.BtRl:
						side = Side.Bottom;
						break;
					default:
						side = Side.Left;
						break;
					}
					var origin = this.Origin + DockingHelper.GetOffset(side, Metrics[Edges.Begin]);
					var width = Metrics.edges.GetSpan(Edges.End);
					// Once the destination is recording, the left link length is added straight
					// away. Otherwise leading spaces and deleted entries are skipped: at the first
					// visible non-space, first steps back one so the span starts just before it.
					// If a non-empty LeftEdge property is found, the scan stops at the first
					// leading entry and the left link is added instead.
					if (Context.Output.Dest.IsRecording)
					{
						origin += DockingHelper.GetOffset(side, (range.Metrics[false, false].leftLink ?? FuzzyValue.EmptyData).GetLength(LengthTolerance));
						width += (range.Metrics[false, false].leftLink ?? FuzzyValue.EmptyData).GetLength(LengthTolerance);
					}
					else
					{
						FuzzyValue leftEdge = null;
						while (first.MoveNext(last, 65535))
						{
							var entry = first.Owner.Entries[first.Index];
							if (!entry.IsDeleted && entry.CodePoint != 32)
							{
								first.MovePrevious(null, 65535);
								break;
							}
							leftEdge = leftEdge ?? this.GetProperty(PropertyKey.LeftEdge, default(FuzzyValue));
							if (leftEdge != null && !ReferenceEquals(leftEdge[true, false], FuzzyValue.EmptyData))
							{
								first.MovePrevious(null, 65535);
								origin += DockingHelper.GetOffset(WritingOrientation.Create(0, Edges.Mode).Begin,
															 (range.Metrics[false, false].leftLink ?? FuzzyValue.EmptyData).GetLength(LengthTolerance));
								width += (range.Metrics[false, false].leftLink ?? FuzzyValue.EmptyData).GetLength(LengthTolerance);
								break;
							}
						}
					}
					// At the end of a block, last moves backward over trailing spaces and deleted
					// entries, not inspecting a position whose index is -2. If the character it
					// stops on carries HyphenBreak, it is marked Hyphenated, and
					// EnumerateSpaceWidths then adds a hyphen glyph's width. Elsewhere trailing
					// spaces stay and the right link length is added to the width.
					if (IsAtBlockEnd())
					{
						do
						{
							if (last.Index != -2)
							{
								var entry = last.Entry;
								if (!entry.IsDeleted && entry.CodePoint != 32)
								{
									break;
								}
							}
						} while (last.MovePrevious(first, 65535));
						if (last.Index != -2 &&
							(last.Entry.Flags & Text::TextFlags.HyphenBreak) != 0)
						{
							last.Owner.Entries.Items[last.Index].Flags |= Text::TextFlags.Hyphenated;
						}
					}
					else
					{
						width += (range.Metrics[false, false].rightLink ?? FuzzyValue.EmptyData).GetLength(LengthTolerance);
					}
					// The scan advances before checking, so the entry at first itself is never
					// tested. If every later entry up to last is deleted, nothing is emitted.
					bool allDeleted = true;
					int index = first.Index;
					while (index != last.Index)
					{
						index = first.Owner.Entries.NextIndex(index);
						if (!first.Owner.Entries[index].IsDeleted)
						{
							allDeleted = false;
							break;
						}
					}
					if (!allDeleted)
					{
						// Recording is switched on before the text is shown, so any later call on
						// the same destination takes the left-link branch above instead of
						// scanning.
						Context.Output.Dest.IsRecording = true;
						FillBlack();
						if (EndBounds != null)
						{
							// Spacing is twice the EndBounds length, or linked when there is none.
							// Advance is the Leading length minus Offset, or linked. Size comes
							// from the Weight property, defaulting to 1.0, and the shown width is
							// clamped to at least zero.
							Text::TextCursor.AssignSpacing(2.0 * EndBounds.GetLength(false, false, LengthTolerance), first, last);
						}
						else
						{
							Text::TextCursor.LinkSpacing(first, last);
						}
						if (Leading != null)
						{
							Text::TextCursor.AssignAdvance(Leading.GetLength(false, false, LengthTolerance) - Offset, first, last);
						}
						else
						{
							Text::TextCursor.LinkAdvance(first, last);
						}
						Text::TextCursor.AssignSize(this.GetProperty(PropertyKey.Weight, 1.0), first, last);
						var text = Context.Output.Dest.ShowTextAt(new Text::TextSpan(first, last), origin.X, origin.Y, Edges.Mode);
						text.Width = Math.Max(width, 0.0);
						ApplyDecoration();
					}
				}
			}
		}

		/// <summary>
		/// Accumulates running widths along the Leader and calls action with the previous and
		/// current cumulative length each time a run ends: false for a closed text run, true for a
		/// closed space run. For "ab c", 'a' and 'b' give w, then the space calls action(0, w,
		/// false), then 'c' calls action(w, w+s, true), and the end calls action(w+s, total,
		/// false).
		/// </summary>
		private void EnumerateSpaceWidths(SpanAction action)
		{
			var start = Leader.Start;
			var end = Leader.End3;
			var navigator = new Text::TextNavigator(start);
			bool? lastWasSpace = null;
			FuzzyValue spacing = EndBounds;
			FuzzyValue spaceValue = null;
			QuadSpan span = new QuadSpan();
			double previous = 0.0;
			bool atBegin = BreakFlags[Edges.Begin];
			var atEnd = false;
			while (navigator.MoveNext(end, 65535))
			{
				var entry = navigator.Entry;
				// Skipped and generated entries add no width.
				if ((entry.Flags & (Text::TextFlags.Skipped | Text::TextFlags.Generated)) == 0)
				{
					if (entry.CodePoint == 32)
					{
						if (lastWasSpace == false)
						{
							var data = span[atBegin, atEnd];
							var length = data.GetLength(LengthTolerance);
							action(previous, length, false);
							previous = length;
						}
						lastWasSpace = true;
						// The space width is built once from spacing, Leading and spacing, then
						// reused for every space.
						spaceValue = spaceValue ?? FuzzyValue.Combine(spacing, FuzzyValue.Combine(Leading, spacing));
						span.Prepend(spaceValue, false);
					}
					else
					{
						if (lastWasSpace == true)
						{
							var data = span[atBegin, atEnd];
							var length = data.GetLength(LengthTolerance);
							action(previous, length, true);
							previous = length;
						}
						lastWasSpace = false;
						span.Prepend(spacing, false);
						// A character adds spacing on each side of its glyph advance, which is
						// (width + kerning) multiplied by size and position.
						span.Prepend((entry.Font.Width(navigator.Style) + navigator.Kerning) * navigator.Size * navigator.Position, false);
						span.Prepend(spacing, false);
						if ((entry.Flags & Text::TextFlags.Hyphenated) != 0)
						{
							GlyphMetrics hyphen = entry.Font.Font.GetGlyph(entry.Font.Font.Encoding.GlyphIndexByCode('-'));
							span.Prepend(spacing, false);
							span.Prepend(hyphen.Width(navigator.Style) * navigator.Size * navigator.Position, false);
							span.Prepend(spacing, false);
						}
					}
				}
			}
			if (lastWasSpace == true)
			{
				// A trailing space run is reported only when the End-side decoration has content;
				// a trailing text run is always reported.
				if (!Metrics.decorations[Edges.End].Content.IsEmpty)
				{
					var data = span[atBegin, atEnd];
					var length = data.GetLength(LengthTolerance);
					action(previous, length, true);
				}
			}
			else if (lastWasSpace == false)
			{
				var length = span[atBegin, atEnd].GetLength(LengthTolerance);
				action(previous, length, false);
			}
		}

		/// <summary>
		/// Decorations are painted on the owner of the Leader's start cursor, only when a list
		/// style exists and reports itself decorated.
		/// </summary>
		private void ApplyDecoration()
		{
			var style = CreateListStyle();
			if (style != null &&
				style.IsDecorated())
			{
				new DecorationPainter(this, style).PaintDecorations(Leader.Start.Owner);
			}
		}

		private static readonly RowComparer rowComparer = new RowComparer();
		private static readonly ColumnComparer columnComparer = new ColumnComparer();
		/// <summary>
		/// Exactly one sizing phase pins weight and priority to infinity: Normalize does so when
		/// the stage is not continued, and Refine does so when it is.
		/// </summary>
		private class ContinuationStage : SplitStage.IStageOwner
		{
			public bool IsContinued;
			public QuadSpan GetCell(Side side, bool isChild) { return new QuadSpan(); }
			public void ResolveMode(ref SizeSpec spec) { }
			public void Normalize(ref SizeSpec spec)
			{
				if (!this.IsContinued)
				{
					spec.Weight = float.PositiveInfinity;
					spec.Priority = float.PositiveInfinity;
				}
			}
			public void Refine(ref SizeSpec spec)
			{
				if (this.IsContinued)
				{
					spec.Weight = float.PositiveInfinity;
					spec.Priority = float.PositiveInfinity;
				}
			}
			public void ApplyScale(double tolerance) { }
		}

		public class AnchorInfo
		{
			public LengthUnit Stream;
			public Area Box;
			public Thickness Lengths;
			public Drawing::Graphics.PathBuilder<double> Canvas;
			public bool IsVisible2;
			public StageTracker Stage;
			public double Extent;
			public CellState Action;
		}

		public class ContentPosition
		{
			public Contents::Positions.ContentPosition Position;
			public Contents::ContentElement Content;
		}

		public class LineMeasure
		{
			public List<Area.SpanMetrics> Spans;
			public double Width;
			public double? Limit;
			public bool IsComplete;
			public TablePartPosition Bounds;
		}

		public class SpanMetrics
		{
			public double Start, End2;
			public StageTracker Stage;
			public IntDictionary<Thickness> Lines;
			public IntDictionary<IntDictionary<Thickness>> Groups;
			public IntDictionary<Thickness> Items;
			public IntDictionary<Thickness> Pending;

			public SpanMetrics(double start, double end)
			{
				this.Start = start;
				this.End2 = end;
			}
		}

		protected internal class ColumnSet
		{
			public Input::DrawingContext Input;
			public Thickness Offsets;
			public SideMap<ColumnDefinition> Columns;
			public bool IsFixed;
			public bool IsLocked;

			public class ColumnDefinition
			{
				public double Size;
				public FuzzyNumber Length;
				public double[] Candidates;
				public bool IsStar;
				public LengthAttribute Binding;
				/// <summary>
				/// Without a binding the offset is offsets[side] minus origin[side]. With one, the
				/// bound length is resolved as a percentage of the origin span minus the offsets
				/// span, then shifted by the same base, falling back to the base when that gives
				/// NaN.
				/// </summary>
				public double ComputeOffset(Thickness offsets, Thickness origin, Side side)
				{
					if (Binding == null)
					{
						return -origin[side] + offsets[side];
					}
					else
					{
						var offset = Binding.GetLength(AttributeKind.Percent, null,
													origin.GetSpan(side) - offsets.GetSpan(side)) -
													origin[side] + offsets[side];
						if (!double.IsNaN(offset)) return offset;
						return -origin[side] + offsets[side];
					}
				}
				/// <summary>
				/// The last candidate inside Length wins: with candidates 10, 20 and 30 and a
				/// Length containing only 10 and 20, the result is 20. With no match or no
				/// candidates, Length.Middle is used.
				/// </summary>
				public double ResolveLength()
				{
					double result = double.NaN;
					if (Candidates != null)
					{
						foreach (double candidate in Candidates)
						{
							if (Length.Contains(candidate)) result = candidate;
						}
					}
					if (double.IsNaN(result)) result = Length.Middle;
					return result;
				}
			}
		}

		// -----------------------------------------------------------------------------------
		// Table Formatting

		public class PendingStage
		{
			public Thickness Bounds;
			public Area Owner;
			public StageTracker Stage;
		}

		public class TableState
		{
			public CellState Action;
			public bool IsInitialized;
			public bool IsFinal;
			public Area Box;
			public bool IsSplitting;
			public Contents::ContentRegion Grid;
			public Contents::ContentState Rows;
			public Contents::PagedContent Table;
			public List<Area> Boxes;
			/// <summary>
			/// NaN marks that no remaining extent has been computed yet.
			/// </summary>
			public double Remaining = double.NaN;
		}

		public class SplitOptions
		{
			public int Index = -1;
			public int LeadingLines = 2;
			public int TrailingLines = 2;
		}

		public class StageState
		{
			public FuzzyNumber Spacing;
			public Area.Edge Alignment;
			public double Left;
			public double Right;
			public bool IsLast;
			public SplitStage stage;
			public Area.AxisAlignment Mode;
			public BorderStyle Fill;
			public double Height4;
			public Drawing::Colors.ColorValue Color;

			/// <summary>
			/// NaN marks a baseline that has not been set.
			/// </summary>
			public double Baseline = double.NaN;
			public StageTracker Owner;
			public Area Box;
		}

		internal class Bounds
		{
			private Border border;
			private Border endBorder;
			private Border startBorder;
			private Side side;


			public Bounds() { }

			public Bounds(Border border, Border startBorder, Border endBorder, Side side)
			{
				this.border = border;
				this.endBorder = endBorder;
				this.startBorder = startBorder;
				this.side = side;
			}

			public Border Border
			{
				get { return border; }
				set { border = value; }
			}

			public Border StartBorder
			{
				get { return startBorder; }
				set { startBorder = value; }
			}

			public Border EndBorder
			{
				get { return endBorder; }
				set { endBorder = value; }
			}

			public Side Side
			{
				get { return side; }
				set { side = value; }
			}

		}

		/// <summary>
		/// Immutable four-sided margin values, fixed at construction.
		/// </summary>
		internal class Margins
		{
			private readonly double left;
			private readonly double top;
			private readonly double right;
			private readonly double bottom;

			public Margins(double left, double top, double right, double bottom)
			{
				this.left = left;
				this.top = top;
				this.right = right;
				this.bottom = bottom;
			}

			public double Left
			{
				get { return left; }
			}

			public double Top
			{
				get { return top; }
			}

			public double Right
			{
				get { return right; }
			}

			public double Bottom
			{
				get { return bottom; }
			}
		}

		private class SizeRange
		{
			public double Min;
			public double Max;
			public bool IsPercent;
			public bool IsStar;

			public SizeRange() { }

			private SizeRange(double min, double max, bool isPercent, bool isStar)
			{
				Min = min;
				Max = max;
				IsPercent = isPercent;
				IsStar = isStar;
			}
			public SizeRange Clone()
			{
				return new SizeRange(Min, Max, IsPercent, IsStar);
			}

			public override string ToString()
			{
				// For example, min 1, max 2.5 and a percent range format as "min:1.000;
				// max:2.500%"; a star range appends "*".
				return string.Format("min:{0:F3}; max:{1:F3}{2}{3}", Min, Max, IsPercent ? "%" : String.Empty, IsStar ? "*" : String.Empty);
			}
		}

		internal class TableLayout
		{
			internal List<double> Offsets;
			internal Area.Bounds[,] HorizontalBorders;
			internal Area.Bounds[,] VerticalBorders;
			internal double Spacing;
			internal double Padding;
			internal Area.Margins[] Margins;
			internal double Total;
			internal double Height3;
			internal CellState Action;
			internal int Index = -1;
		}

		internal class SpanInfo
		{
			public int Row;
			public int Column;
			public double Width;
			public double Height2;
		}

		internal class CellPlacement
		{
			private readonly double height;
			private readonly StageTracker stage2;

			/// <summary>
			/// Height and stage are captured once at construction. The height is the box's border
			/// line on its parent's Under edge, resolved against the default edge span for that
			/// side.
			/// </summary>
			public CellPlacement(CellState context, Area box)
			{
				stage2 = context.Context;
				height = box.BorderLines[box.Parent.Edges.Under].GetLength(
				  box.Metrics.DefaultEdges.GetSpan(box.Parent.Edges.Under));
			}

			public double Height
			{
				get { return height; }
			}

			public StageTracker Stage
			{
				get { return stage2; }
			}
		}

		internal class CellTrack
		{
			internal StageTracker Stage;
			internal double Size;
			internal double Offset;
			internal double Extent;
			internal CellRange Request;
			internal int Index;
			internal GridCell<Area> Boxes;
		}

		internal class SegmentLayout : SplitStage.IStageOwner
		{
			private readonly SizeSpec beforeMetrics;
			private readonly SizeSpec afterMetrics;
			private readonly SizeSpec resetMetrics;
			private readonly int columnCount;
			private readonly CellRange[] stages;
			private readonly StageTracker[] stageOwners;
			private readonly int[] splitCounts;
			private double[] heights;
			private readonly bool isFirstPass;
			private readonly double totalHeight;
			private readonly int rowIndex;
			private readonly bool isContinued;
			private readonly bool[] done;

			/// <summary>
			/// The per-stage arrays all have length count, which is independent of columnCount.
			/// </summary>
			public SegmentLayout(int columnCount, int count, double totalHeight, int rowIndex, bool isFirstPass, bool isContinued, SizeSpec beforeMetrics,
						 SizeSpec afterMetrics, SizeSpec resetMetrics)
			{
				this.resetMetrics = resetMetrics;
				this.beforeMetrics = beforeMetrics;
				this.afterMetrics = afterMetrics;
				this.columnCount = columnCount;
				stages = new CellRange[count];
				stageOwners = new StageTracker[count];
				done = new bool[count];
				splitCounts = new int[count];
				this.isFirstPass = isFirstPass;
				this.totalHeight = totalHeight;
				this.rowIndex = rowIndex;
				this.isContinued = isContinued;
			}
			public QuadSpan GetCell(Side side, bool isChild) { return new QuadSpan(); }
			public void ResolveMode(ref SizeSpec spec) { spec.MergeFrom(resetMetrics); }
			/// <summary>
			/// Merges the before metrics, then the size mode of every stage slot that is filled and
			/// not yet marked done.
			/// </summary>
			public void Normalize(ref SizeSpec spec)
			{
				spec.MergeFrom(beforeMetrics);
				for (int a = 0; a < stages.Length; a++)
				{
					if (!done[a] &&
						stages[a] != null)
					{
						spec.MergeFrom(stages[a].sizeMode);
					}
				}
			}
			/// <summary>
			/// After the after metrics are merged, IsParagraph reflects whether the segment is
			/// continued.
			/// </summary>
			public void Refine(ref SizeSpec spec)
			{
				spec.MergeFrom(afterMetrics);
				spec.IsParagraph = isContinued;
			}
			public void ApplyScale(double tolerance) { }

			public int ColumnCount
			{
				get { return columnCount; }
			}

			public CellRange[] Stages
			{
				get { return stages; }
			}

			public StageTracker[] Owners
			{
				get { return stageOwners; }
			}

			public double[] Heights
			{
				// Allocated on first access, with one slot per stage.
				get { return heights ?? (heights = new double[stages.Length]); }
			}

			public bool IsFirstPass
			{
				get { return isFirstPass; }
			}

			public int[] SplitCounts
			{
				get { return splitCounts; }
			}

			public double TotalHeight
			{
				get { return totalHeight; }
			}

			public int RowIndex
			{
				get { return rowIndex; }
			}

			public bool[] DoneFlags
			{
				get { return done; }
			}

			public override string ToString()
			{
				return "TableSplitStage";
			}
		}

		private class RowComparer : IComparer<Contents::TableCollection.TableCell>
		{
			public int Compare(Contents::TableCollection.TableCell x, Contents::TableCollection.TableCell y)
			{
				// When exactly one of the two cells spans a single column, the span difference
				// decides, so single-column cells sort first; for example spans 1 and 3 give -2.
				// Otherwise cells sort by row, then by the column where they end.
				if ((x.ColumnSpan == 1) ^ (y.ColumnSpan == 1)) return x.ColumnSpan - y.ColumnSpan;
				if (x.Row == y.Row)
				{
					return x.Column + x.ColumnSpan -
						   y.Column - y.ColumnSpan;
				}
				return x.Row - y.Row;
			}
		}

		private class ColumnComparer : IComparer<Contents::TableCollection.TableCell>
		{
			public int Compare(Contents::TableCollection.TableCell x, Contents::TableCollection.TableCell y)
			{
				// Cells sort by the column where they end, then by row.
				if (x.Column + x.ColumnSpan == y.Column + y.ColumnSpan)
				{
					return x.Row - y.Row;
				}
				return x.Column + x.ColumnSpan -
					   y.Column - y.ColumnSpan;
			}
		}

		/// <summary>
		/// Represents a formatting state stage object that takes note of a text
		/// formatting state before and after an actual layout.
		/// </summary>
		protected internal class TextRange : SplitStage.IStageOwner, ICloneable
		{
			[Dalronia.Annotations.Inject]
			public Text::TextCursor Start;
			[Dalronia.Annotations.Inject]
			public Text::TextCursor End3;
			public QuadSpan Metrics;

			public TextRange([Dalronia.Annotations.Inject] Text::TextCursor start, [Dalronia.Annotations.Inject] Text::TextCursor end)
			{
				this.Start = start;
				this.End3 = end;
			}

			public object Clone()
			{
				return new TextRange(Start.Clone(), End3.Clone());
			}
			/// <summary>
			/// Collects the code points after Start up to and including End3. Strings longer than
			/// 20 characters show the first 8 and last 8 joined by "...".
			/// </summary>
			public override string ToString()
			{
				var builder = new System.Text.StringBuilder();
				int index = Start.Index;
				while (index != End3.Index)
				{
					index = Start.Owner.Entries.NextIndex(index);
					builder.Append((char)Start.Owner.Entries[index].CodePoint);
				}
				if (builder.Length > 20)
				{
					return string.Format("{0}...{1}", builder.ToString(0, 8), builder.ToString(builder.Length - 8, 8));
				}
				return builder.ToString();
			}
			public QuadSpan GetCell(Side side, bool isChild)
			{
				return QuadSpan.Empty;
			}
			public void ResolveMode(ref SizeSpec spec)
			{
				// do nothing
			}
			/// <summary>
			/// Reads End3's break flag. A word break sets Length to float.MaxValue, a mandatory
			/// break sets Flags to 3, and hyphen breaks, newlines or no flag leave the spec
			/// unchanged; an empty range is ignored.
			/// </summary>
			public void Normalize(ref SizeSpec spec)
			{
				if (Start.Index != End3.Index)
				{
					switch (End3.Entry.Flags & Text::TextFlags.BreakMask)
					{
					case Text::TextFlags.HyphenBreak:
					case Text::TextFlags.LineBreak:
						return;
					case Text::TextFlags.WordBreak:
						spec.Length = float.MaxValue;
						return;
					case Text::TextFlags.MandatoryBreak:
						spec.Flags = 3;
						return;
					}
				}
			}
			/// <summary>
			/// Applies the same rules as Normalize to the entry at Start, skipping empty ranges and
			/// a Start index of -2.
			/// </summary>
			public void Refine(ref SizeSpec spec)
			{
				if (Start.Index != End3.Index &&
					Start.Index != -2)
				{
					var entry = Start.Owner.Entries[Start.Index];
					switch (entry.Flags & Text::TextFlags.BreakMask)
					{
					case Text::TextFlags.HyphenBreak:
					case Text::TextFlags.LineBreak:
						return;
					case Text::TextFlags.WordBreak:
						spec.Length = float.MaxValue;
						return;
					case Text::TextFlags.MandatoryBreak:
						spec.Flags = 3;
						return;
					}
				}
			}
			public void ApplyScale(double tolerance)
			{
				// do nothing
			}
		}
	}
}
