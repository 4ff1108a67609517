/*
 * Tracks a position in a TextData entry list together with one slot index per layout value
 * collection, so reading a metric at the cursor is a direct lookup into the owner's slot
 * collections. Slot indices do not move on their own. TextNavigator steps them when it passes an
 * entry whose growth bits are set. The Assign and Link methods point a start and end cursor at
 * shared or newly appended slots, marking the entry after the start so later navigation picks up
 * the change. Index -2 is the before-first position, as CreateStartCursor and ToMarkup use it.
 */
using System;
using Dalronia.Fonts;

namespace Dalronia.Text
{
	/// <summary>
	/// A cursor for <see cref="TextData"/> and
	/// its layout values.
	/// </summary>
	class TextCursor : ICloneable<TextCursor>, System.ICloneable, System.IEquatable<TextCursor>
	{
		#region Links
		/// <summary>
		/// Entry index into Owner.Entries; -2 is the before-first position held by start cursors.
		/// </summary>
		public int Index;
		public TextData Owner;
		#endregion

		#region Layout properties
		/// <summary>
		/// Each of these is a slot index into the owner's matching value collection; entries that
		/// share a value share one slot, and start cursors hold -2 in all of them.
		/// </summary>
		internal int SizeIndex;
		internal int SpaceIndex;
		internal int KerningIndex;
		internal int AdvanceIndex;
		internal int SpacingIndex;
		internal int ValueIndex;
		internal int StyleIndex;
		internal int PositionIndex;
		#endregion

		#region Construction
		internal TextCursor(int index, TextData owner)
		{
			this.Index = index;
			this.Owner = owner;
		}
		internal TextCursor(TextCursor src)
		{
			Set(src);
		}
		#endregion

		#region Assigning
		public void Set(TextCursor src)
		{
			Owner = src.Owner;
			Index = src.Index;
			SizeIndex = src.SizeIndex;
			SpaceIndex = src.SpaceIndex;
			KerningIndex = src.KerningIndex;
			AdvanceIndex = src.AdvanceIndex;
			SpacingIndex = src.SpacingIndex;
			ValueIndex = src.ValueIndex;
			StyleIndex = src.StyleIndex;
			PositionIndex = src.PositionIndex;
		}
		/// <summary>
		/// Reassigns through ref so a caller can keep one reusable cursor: a null src clears
		/// target, a null target receives a fresh clone, and otherwise target is overwritten in
		/// place and keeps its object identity for anyone else holding it.
		/// </summary>
		public static void Set(ref TextCursor target, TextCursor src)
		{
			if (src == null)
			{
				target = null;
				return;
			}
			if (target == null)
			{
				target = src.Clone();
				return;
			}
			target.Set(src);
		}
		#endregion

		#region Reading

		#region Properties
		internal Dalronia.Fonts.GlyphMetrics Font
		{
			get
			{
				return Owner.Entries.Items[Index].Font;
			}
		}
		internal TextFlags Flags
		{
			get
			{
				return Owner.Entries.Items[Index].Flags;
			}
		}
		public TextData.CharEntry Entry
		{
			get
			{
				return Owner.Entries.Items[Index];
			}
		}
		public int Unicode
		{
			get
			{
				return Owner.Entries.Items[Index].CodePoint;
			}
		}
		public int Level
		{
			get
			{
				return Owner.Entries.Items[Index].Level;
			}
			set
			{
				Owner.Entries.Items[Index].Level = value;
			}
		}
		#endregion

		#region Character properties
		public CharInfo Category
		{
			get
			{
				return CharInfo.Entries[Unicode];
			}
		}
		#endregion

		#region Metrics properties
		public double Size
		{
			get
			{
				return Owner.Sizes[SizeIndex];
			}
		}
		public double Kerning
		{
			get
			{
				return Owner.Kernings[KerningIndex];
			}
		}
		public double Offset
		{
			get
			{
				return 0;
			}
		}
		public double Advance
		{
			get
			{
				return Owner.Advances[AdvanceIndex];
			}
		}
		public double Spacing
		{
			get
			{
				return Owner.Spacings[SpacingIndex];
			}
		}
		public WritingOrientation Style
		{
			get
			{
				return WritingOrientation.Default;
			}
		}
		#endregion

		public static void AssignSize(double value, TextCursor start, TextCursor end)
		{
			if (start.Index == end.Index)
			{
				return; // Do not change.
			}

			Dalronia.Collections.SlotCollection<double> values;
			values = start.Owner.Positions;
			if (values.Items[values.LastIndex()] == value)
			{
				// Reuse existing value.
				if (start.Index != -2) {
					start.PositionIndex = values.LastIndex();
				}
				end.PositionIndex = values.LastIndex();
				return;
			}

			if (start.Index == -2)
			{
				// Assume that values were loaded here.
				values.Items[values.FirstIndex()] = value;
				return;
			}

			start.PositionIndex = values.LastIndex();
			values.Add(value);
			end.PositionIndex = values.LastIndex();

			// Mark grow flags.
			ref TextData.CharEntry entry = ref start.Owner.Entries.Items[
				start.Owner.Entries.StepForward(start.Index)];
			entry.Growth |= 128;
		}
		/// <summary>
		/// Points both cursors at the newest advance slot without adding one; a start cursor at -2
		/// keeps its -2 index.
		/// </summary>
		public static void LinkAdvance(TextCursor start, TextCursor end)
		{
			Dalronia.Collections.SlotCollection<double> values;
			values = start.Owner.Advances;
			if (start.Index != -2) {
				start.AdvanceIndex = values.LastIndex();
			}
			end.AdvanceIndex = values.LastIndex();
		}
		/// <summary>
		/// Gives the range from start to end one advance value. If the newest slot already holds
		/// it, both cursors link to that slot. Otherwise start points at the old last slot, a new
		/// slot is appended for end, and the entry after start gets growth bit 16 so a navigator
		/// entering it steps AdvanceIndex into the new slot.
		/// </summary>
		public static void AssignAdvance(double value, TextCursor start, TextCursor end)
		{
			// An empty range (same index on both cursors) changes nothing.
			if (start.Index == end.Index)
			{
				return; // Do not change.
			}

			Dalronia.Collections.SlotCollection<double> values;
			values = start.Owner.Advances;
			if (values.Items[values.LastIndex()] == value)
			{
				// Reuse existing value.
				if (start.Index != -2) {
					start.AdvanceIndex = values.LastIndex();
				}
				end.AdvanceIndex = values.LastIndex();
				return;
			}

			// At the before-first position the first slot is overwritten instead of a slot being
			// appended.
			if (start.Index == -2)
			{
				// Assume that values were loaded here.
				values.Items[values.FirstIndex()] = value;
				return;
			}

			start.AdvanceIndex = values.LastIndex();
			values.Add(value);
			end.AdvanceIndex = values.LastIndex();

			// Mark grow flags.
			ref TextData.CharEntry entry = ref start.Owner.Entries.Items[
				start.Owner.Entries.StepForward(start.Index)];
			entry.Growth |= 16;
		}
		public static void LinkSpacing(TextCursor start, TextCursor end)
		{
			Dalronia.Collections.SlotCollection<double> values;
			values = start.Owner.Spacings;
			if (start.Index != -2) {
				start.SpacingIndex = values.LastIndex();
			}
			end.SpacingIndex = values.LastIndex();
		}
		/// <summary>
		/// Works like AssignAdvance with growth bit 32, except in the reuse branch below.
		/// </summary>
		public static void AssignSpacing(double value, TextCursor start, TextCursor end)
		{
			if (start.Index == end.Index)
			{
				return; // Do not change.
			}

			Dalronia.Collections.SlotCollection<double> values;
			values = start.Owner.Spacings;
			if (values.Items[values.LastIndex()] == value)
			{
				// Reuse existing value.
				if (start.Index != -2)
				{
					// The cursor is not virtual.
					if ((start.Owner.Entries[start.Index].Growth & 32) != 0)
					{
						// The start entry already carries bit 32, so its own spacing slot is
						// overwritten in place; otherwise start is relinked to the newest slot.
						start.Owner.Spacings[start.SpacingIndex] = value;
					}
					else
					{
						start.SpacingIndex = values.LastIndex();
					}
				}
				end.SpacingIndex = values.LastIndex();
				return;
			}

			if (start.Index == -2)
			{
				// Assume that values were loaded here.
				values.Items[values.FirstIndex()] = value;
				return;
			}

			start.SpacingIndex = values.LastIndex();
			values.Add(value);
			end.SpacingIndex = values.LastIndex();

			// Mark grow flags.
			ref TextData.CharEntry entry = ref start.Owner.Entries.Items[
				start.Owner.Entries.StepForward(start.Index)];
			entry.Growth |= 32;
		}
		public double Position
		{
			get
			{
				return Owner.Positions[PositionIndex];
			}
		}
		public int Value
		{
			get
			{
				return Owner.Values[ValueIndex];
			}
			// Copy-on-write. When the entry does not yet own a value slot (bit 1 clear), a new
			// slot is inserted after the shared one and bit 1 is set, so earlier entries that
			// shared the old slot keep their value. Once the bit is set, later writes overwrite
			// that slot directly. Writing the current value does nothing.
			set
			{
				Dalronia.Collections.SlotCollection<int> values =
					Owner.Values;
				if (!CommonUtilities.Equals(values.Items[ValueIndex], value))
				{
					if ((Owner.Entries.Items[Index].Growth & 1) != 0)
					{
						values.Items[ValueIndex] = value;
					}
					else
					{
						ValueIndex = values.InsertAfter(ValueIndex, value);

						// Mark grow flags.
						ref TextData.CharEntry entry = ref Owner.Entries.Items[Index];
						entry.Growth |= 1;
					}
				}
			}
		}
		#endregion

		#region Operations

		/// <summary>
		/// Inserts a new entry after the cursor's entry; the cursor keeps pointing at its old
		/// entry.
		/// </summary>
		public void SetEntry(
			int codePoint, Dalronia.Fonts.GlyphMetrics font, TextFlags flags)
		{
			Owner.Entries.InsertAfter(Index, new TextData.CharEntry(codePoint,
				font, flags));
		}

		#endregion

		#region Other methods
		public TextCursor Clone()
		{
			return new TextCursor(this);
		}

		object System.ICloneable.Clone()
		{
			return Clone();
		}

		#region IEquatable<TextCursor> Members
		/// <summary>
		/// Compares position and owner only, so two cursors at the same entry are equal even if
		/// their slot indices differ.
		/// </summary>
		public bool Equals(TextCursor other)
		{
			return Index == other.Index && Owner == other.Owner;
		}
		#endregion
		#endregion
	}
}
