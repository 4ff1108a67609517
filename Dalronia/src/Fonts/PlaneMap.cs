namespace Dalronia.Fonts
{
	using Dalronia.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Stores code-to-glyph pairs both in a sorted list for ordered output and in an IntDictionary
	/// for lookups, and Add and Restrict keep the two in step.
	/// </summary>
	internal class PlaneMap
	{
		private SortedList<int, int> pairs = new SortedList<int, int>();
		private IntDictionary<int> lookup = new IntDictionary<int>();

		/// <summary>
		/// Remaps both 16-bit halves of each key through glyphMap and drops a pair if either half
		/// is out of range or maps to -1; key (3&lt;&lt;16)|5 with glyphMap[3]=0 and glyphMap[5]=1
		/// becomes 1.
		/// </summary>
		public void Restrict(List<int> glyphMap)
		{
			int first, second;
			var restrictedPairs = new SortedList<int, int>();
			var restrictedLookup = new IntDictionary<int>();
			foreach (var item in pairs)
			{
				first = item.Key >> 16;
				second = item.Key & 0xFFFF;
				if (glyphMap.Count > first && glyphMap.Count > second)
				{
					int g1 = glyphMap[first];
					int g2 = glyphMap[second];
					if (g1 != -1 && g2 != -1)
					{
						restrictedPairs.Add((g1 << 16) | g2, item.Value);
						restrictedLookup.Set((g1 << 16) | g2, item.Value);

					}
				}
			}
			pairs = restrictedPairs;
			lookup = restrictedLookup;
		}

		/// <summary>
		/// The first value for a key wins, later duplicates are ignored, and Get returns 0 for a
		/// missing code.
		/// </summary>
		public void Add(int key, int value)
		{
			if (!lookup.ContainsKey(key))
			{
				pairs.Add(key, value);
				lookup.Set(key, value);
			}
		}

		public int Get(int code)
		{
			int value = 0;
			if (lookup.TryGetValue(code, out value))
			{
				return value;
			}
			return 0;
		}
		
		public SortedList<int, int> ToSortedList()
		{
			return pairs;
		}
		
		public int Count
		{
			get
			{
				return pairs.Count;
			}
		}
	}
}
