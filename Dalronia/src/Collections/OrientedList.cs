/*
 * Wraps a list so that it can be indexed from either end. An index given with the stored side
 * reads the list directly, one given with the opposite side (as DockingHelper.IsOpposite decides)
 * counts from the end, and any other side throws InvalidOperationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dalronia.Collections
{
	internal class OrientedList<T> : IEnumerable
	{
		/// <summary>
		/// Shares the caller's list, so changes made through either one are seen by both.
		/// </summary>
		public OrientedList(List<T> src, Side pageSide)
		{
			_List = src;
			_PageSide = pageSide;
		}

		/// <summary>
		/// Copies the source into a new list.
		/// </summary>
		public OrientedList(IEnumerable<T> src, Side pageSide)
		{
			_List = new List<T>(src);
			_PageSide = pageSide;
		}

		public T First(Side pageSide)
		{
			return this[0, pageSide];
		}

		public T Last(Side pageSide)
		{
			return this[this.Count - 1, pageSide];
		}

		// 0-based, from appropriate side
		public T this[int index, Side pageSide]
		{
			get
			{
				if (pageSide == _PageSide)
					return _List[index];

				// Example: with 5 items, index 0 from the opposite side reads _List[4].
				if (DockingHelper.IsOpposite(_PageSide, pageSide) == true)
					return _List[this.Count - index - 1];

				throw new InvalidOperationException();
			}
			set
			{
				if (pageSide == _PageSide)
				{
					_List[index] = value;
					return;
				}

				if (DockingHelper.IsOpposite(_PageSide, pageSide) == true)
				{
					_List[this.Count - index - 1] = value;
					return;
				}
			
				throw new InvalidOperationException();
			}
		}

		public int Count
		{
			get { return _List.Count; }
		}

		#region IEnumerable Members

		/// <summary>
		/// Enumerates in stored order, whatever side is used for indexing.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _List.GetEnumerator();
		}

		#endregion

		private List<T> _List;
		private Side _PageSide;
	}
}
