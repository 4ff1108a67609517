/*
 * Moves a cursor one entry at a time through the owner's entries while keeping its layout slot
 * indices in step. Entering an entry forward, or leaving one backward, steps each value collection
 * whose growth bit is set on that entry and is also in the caller's mask. A bounding cursor stops
 * the walk with false, and running off the text while bounded throws.
 */
using System;
using Dalronia.Fonts;

namespace Dalronia.Text
{
	class TextNavigator : Dalronia.Text.TextCursor
	{
		public TextNavigator(Dalronia.Text.TextCursor source) : base(source)
		{
		}

		/// <summary>
		/// Each handled bit is cleared with XOR, so the nested checks skip the rarer collections
		/// once no bits remain. For example, Growth 20 with mask 255 steps kerning (4), then
		/// advance (16), and skips the rest.
		/// </summary>
		public bool MoveNext(Dalronia.Text.TextCursor end, int mask)
		{
			if (end != null && Index == end.Index)
			{
				return false;
			}

			Index = Owner.Entries.StepForward(Index);
			if (Index == -1)
			{
				if (end != null)
				{
					throw new System.InvalidOperationException(
						"Cursor is after end position.");
				}
				return false; // Nothing to move.
			}

			int flags = mask &
				Owner.Entries.Items[Index].Growth;
			if (flags != 0)
			{
				if ((flags & 4) != 0)
				{
					KerningIndex = Owner.Kernings.StepForward(KerningIndex);
					flags ^= 4;
				}
				if (flags != 0)
				{
					if ((flags & 2) != 0)
					{
						SizeIndex = Owner.Sizes.StepForward(SizeIndex);
						flags ^= 2;
					}
					if ((flags & 16) != 0)
					{
						AdvanceIndex = Owner.Advances.StepForward(AdvanceIndex);
						flags ^= 16;
					}
					if ((flags & 32) != 0)
					{
						SpacingIndex = Owner.Spacings.StepForward(SpacingIndex);
						flags ^= 32;
					}
					if (flags != 0)
					{
						if ((flags & 8) != 0)
						{
							SpaceIndex = Owner.Spaces.StepForward(SpaceIndex);
						}
						if ((flags & 1) != 0)
						{
							ValueIndex = Owner.Values.StepForward(ValueIndex);
						}
						if ((flags & 64) != 0)
						{
							StyleIndex = Owner.Styles.StepForward(StyleIndex);
						}
						if ((flags & 128) != 0)
						{
							PositionIndex = Owner.Positions.StepForward(PositionIndex);
						}
					}
				}
			}

			return true;
		}

		public bool MovePrevious(Dalronia.Text.TextCursor start, int mask)
		{
			if (start != null && Index == start.Index)
			{
				return false;
			}

			// The bits come from the entry being left, read before stepping back, because entering
			// that entry is what moved the slots forward; starting from -1, every masked
			// collection steps back.
			int flags = mask;
			if (Index != -1)
			{
				flags = Owner.Entries.Items[Index].Growth & mask;
			}
			Index = Owner.Entries.StepBackward(Index);
			if (Index == -1)
			{
				if (start != null) {
					throw new System.InvalidOperationException(
						"Cursor is before start position.");
				}
				return false; // Nothing to move.
			}

			if (flags != 0)
			{
				if ((flags & 4) != 0)
				{
					KerningIndex = Owner.Kernings.PreviousIndex(KerningIndex);
					flags ^= 4;
				}
				if (flags != 0)
				{
					if ((flags & 2) != 0)
					{
						SizeIndex = Owner.Sizes.PreviousIndex(SizeIndex);
						flags ^= 2;
					}
					if ((flags & 16) != 0)
					{
						AdvanceIndex = Owner.Advances.PreviousIndex(AdvanceIndex);
						flags ^= 16;
					}
					if ((flags & 32) != 0)
					{
						SpacingIndex = Owner.Spacings.PreviousIndex(SpacingIndex);
						flags ^= 32;
					}
					if (flags != 0)
					{
						if ((flags & 8) != 0)
						{
							SpaceIndex = Owner.Spaces.PreviousIndex(SpaceIndex);
						}
						if ((flags & 1) != 0)
						{
							ValueIndex = Owner.Values.PreviousIndex(ValueIndex);
						}
						if ((flags & 64) != 0)
						{
							StyleIndex = Owner.Styles.PreviousIndex(StyleIndex);
						}
						if ((flags & 128) != 0)
						{
							PositionIndex = Owner.Positions.PreviousIndex(PositionIndex);
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Accepts only a cursor over the same TextData, then copies its position and every slot
		/// index.
		/// </summary>
		public void CopyFrom(Dalronia.Text.TextCursor cursor)
		{
			if (cursor == null)
			{
				throw new System.ArgumentNullException("cursor");
			}
			if (Owner != cursor.Owner)
			{
				throw new System.InvalidOperationException(
					"Target cursor belongs to different text data.");
			}

			Set(cursor);
		}

		/// <summary>
		/// The growth bits of the current entry.
		/// </summary>
		public int Attributes
		{
			get
			{
				return Owner.Entries.Items[Index].Growth;
			}
		}
	}
}
