/*
 * Provides a base enumerable of areas that yields nothing, with a shared Empty instance and a
 * Count computed by enumerating. ItemList builds on it with a backing list that supplies
 * enumeration, indexing, count and next-item lookup.
 */
namespace Dalronia.Formatting.Layout
{
	using System;
	using System.Collections.Generic;

	internal class EmptyEnumerable : IEnumerable<Area>
	{
		public static EmptyEnumerable Empty = new EmptyEnumerable();

		protected EmptyEnumerable()
		{

		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			// Routes the non-generic enumerator through the virtual generic one, so subclasses
			// only need to override GetEnumerator.
			return this.GetEnumerator();
		}

		/// <summary>The number of areas enumerated.</summary>
		public virtual int Count
		{
			get
			{
				// Costs one full enumeration per call; ItemList overrides it with the list count.
				int count = 0;
				foreach (Area area in this)
				{
					count++;
				}
				return count;
			}
		}

		public virtual IEnumerator<Area> GetEnumerator()
		{
			return EmptyEnumerator.Instance2;
		}

		private class EmptyEnumerator : IEnumerator<Area>
		{
			public void Dispose()
			{
			}

			public bool MoveNext()
			{
				return false;
			}

			public void Reset()
			{

			}

			object System.Collections.IEnumerator.Current
			{
				get
				{
					throw new InvalidOperationException();
				}
			}

			public Area Current
			{
				get
				{
					throw new InvalidOperationException();
				}
			}

			/// <summary>
			/// A single instance is shared because the enumerator holds no state and MoveNext
			/// always returns false.
			/// </summary>
			public static EmptyEnumerator Instance2 = new EmptyEnumerator();
		}
	}

	internal class ItemList : EmptyEnumerable
	{

		public void Add(Area item)
		{
			this.items.Add(item);
		}
		
		public override int Count
		{
			get
			{
				return this.items.Count;
			}
		}

		public Area GetNext(Area item)
		{
			// IndexOf finds the first equal entry, so with duplicates the result is the item after
			// the first one. With items a, b, c, GetNext(a) returns b, while GetNext(c) and an
			// absent item both return null.
			int index = this.items.IndexOf(item);
			if (index != -1 && index < this.items.Count - 1)
			{
				return this.items[index + 1];
			}
			return null;
		}


		public Area this[int index]
		{
			get
			{
				return this.items[index];
			}
		}

		public override IEnumerator<Area> GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		internal readonly List<Area> items = new List<Area>();
	}
}
