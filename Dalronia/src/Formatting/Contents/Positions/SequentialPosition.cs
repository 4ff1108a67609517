/*
 * Tracks progress through an ordered list of child elements. Index selects the current child and
 * ChildPosition holds the nested position inside it, which Next creates on demand. IsBefore,
 * AdvanceTo and RetreatTo compare or move this pair against another position of the same element.
 * Clone copies the child position but shares the Elements list. When there are no children, the
 * isExhausted flag reports emptiness instead of Index.
 */
using System;
using System.Collections.Generic;
namespace Dalronia.Formatting.Contents.Positions
{
	/// <summary>
	/// Represents sequential structured content position.
	/// </summary>
	internal class SequentialPosition: ContentPosition
	{
		/// <summary>
		/// Shared by every instance built with a null list, so Elements is never null and Count
		/// checks need no null test.
		/// </summary>
		protected static List<ContentElement> EmptyElements = new List<ContentElement>();

		internal ContentPosition ChildPosition;
		internal int Index;
		internal List<ContentElement> Elements;
		private bool isExhausted;

		protected SequentialPosition(SequentialPosition src)
			:base(src.element)
		{
			Elements = src.Elements;
			Index = src.Index;

			ChildPosition = src.ChildPosition == null ? null : src.ChildPosition.Clone();
			isExhausted = src.isExhausted;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SequentialPosition"/> class.
		/// </summary>
		/// <param name="element">Element used for creating position.</param>
		/// <param name="elements">List of elements inside element <paramref name="element"/>.</param>
		public SequentialPosition(ContentElement element, List<ContentElement> elements)
			:base(element)
		{
			this.Elements = elements ?? EmptyElements;
		}

		/// <inheritdoc />
		public override bool IsBefore(ContentPosition limit)
		{
			if (limit == null)
			{
				if (Index < 0)
					return true;

				if (ChildPosition != null)
				{
					if (ChildPosition.IsBefore(null))
						return true;

					// A child position that has nothing left before its end still leaves content
					// if this is not the last element; with 3 elements and Index 2 this returns
					// false.
					return Index < Elements.Count - 1;
				}
				return Index < Elements.Count;
			}

			SequentialPosition pos = limit as SequentialPosition;
			if (pos == null || !ReferenceEquals(element, pos.element))
				throw new ArgumentException("Invalid position.");

			if (Index < pos.Index)
				return true;

			if (Index == pos.Index)
			{
				if (ChildPosition == null)
					return pos.ChildPosition != null && pos.ChildPosition.IsAtEnd;

				if (pos.ChildPosition == null)
					return false;

				return ChildPosition.IsBefore(pos.ChildPosition);
			}

			return false;
		}

		/// <inheritdoc />
		public override bool IsEmpty
		{
			get
			{
				if (Elements.Count == 0)
					return isExhausted;

				// With 3 elements, this is empty when Index is 3 or more, or when Index is 2 and
				// the child position there is itself empty.
				return Index >= Elements.Count || Index 
					== Elements.Count - 1 && ChildPosition != null && ChildPosition.IsEmpty;
			}
		}
        
		/// <inheritdoc />
		public override bool IsAtEnd
		{
			get
			{
				if (Elements.Count == 0)
					return isExhausted;

				return Index > 0 || (Index == 0 && ChildPosition != null && ChildPosition.IsAtEnd);
			}
		}

		/// <inheritdoc />
		public override void RetreatTo(ContentPosition source)
		{
			if (source == null)
			{
				ChildPosition = null;
				// Index equal to Count with no child means past every element. For an empty list
				// Index is already 0 == Count, so isExhausted is what marks the position as
				// retreated.
				Index = Elements.Count;
				
				if (Elements.Count == 0)
				{
					isExhausted = true;
					return;
				}
					
			}
				
			else
			{
				SequentialPosition pos = source as SequentialPosition;

				if (pos == null || !ReferenceEquals(element, pos.element))
					throw new ArgumentException("Invalid position.");

				Index = pos.Index;
				// Takes a clone of the source's child rather than the source's own reference.
				ChildPosition = pos.ChildPosition == null ? null : pos.ChildPosition.Clone();
				isExhausted = pos.isExhausted;
			}
		}

		/// <inheritdoc />
		public override ContentPosition Next(ContentPosition limit, out ContentPosition childLimit, CellState context)
		{
			// A child that has run out moves Index to the next element first, so the code below
			// creates a fresh child position for that element.
			if (ChildPosition != null && ChildPosition.IsEmpty)
			{
				Index++;
				ChildPosition = null;
			}
				
			childLimit = null;

			if (limit == null)
			{
				if (ChildPosition == null && Index < Elements.Count)
					ChildPosition = Elements[Index].CreatePosition(this, context);
			}
			else
			{
				SequentialPosition pos = limit as SequentialPosition;

				if (pos == null || !ReferenceEquals(element, pos.element))
					throw new ArgumentException("Invalid position.");

				if (ChildPosition == null)
				{
					// Before the limit's index the child gets no limit. At the limit's index it is
					// bounded by a clone of the limit's child. Past it, ChildPosition stays null
					// and null is returned.
					if (Index < pos.Index)
					{
						ChildPosition = Elements[Index].CreatePosition(this, context);
					}
					else if (Index == pos.Index && pos.ChildPosition != null)
					{
						ChildPosition = Elements[Index].CreatePosition(this, context);
						childLimit = pos.ChildPosition.Clone();
					}
				}
				else if (Index == pos.Index && pos.ChildPosition != null)
				{
					childLimit = pos.ChildPosition.Clone();
				}
			}

			return ChildPosition;
		}

		/// <inheritdoc />
		public override void AdvanceTo(ContentPosition limit)
		{
			// Skips the whole current child at once: if still before the limit, the child is
			// dropped and Index moves to the next element; otherwise nothing changes.
			if (!IsBefore(limit))
				return;
			ChildPosition = null;
			Index++;
		}

		/// <inheritdoc />
		public override ContentPosition Clone()
		{
			return new SequentialPosition(this);
		}

		/// <inheritdoc />
		public override string ToString()
		{
			return element != null
			       ? string.Format("SeqCP: {0}", element)
			       : string.Format("SeqContentPosition: {0}", element);
		}
	}
}
