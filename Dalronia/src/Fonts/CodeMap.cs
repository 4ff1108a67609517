/*
 * Maps character codes to glyph indices. It keeps one combined map of every pair plus one map per
 * plane number, and Add writes to both. GetGlyph searches within a plane, GetCodeGlyph searches
 * the combined map, and Restrict remaps every map and drops planes left empty.
 */
namespace Dalronia.Fonts
{
	using System.Collections.Generic;

	internal class CodeMap
	{
		private PlaneMap allPairs = new PlaneMap();
		private SortedList<int, PlaneMap> planes = new SortedList<int, PlaneMap>();
		/// <summary>
		/// Plane numbers in first-added order; Restrict rebuilds the list in ascending order
		/// without empty planes.
		/// </summary>
		private List<int> planeKeys = new List<int>();
		
		public void Restrict(List<int> glyphMap)
		{
			allPairs.Restrict(glyphMap);
			var restricted = new SortedList<int, PlaneMap>();
			planeKeys = new List<int>();
			foreach (var item in planes)
			{
				var map = item.Value;
				map.Restrict(glyphMap);
				if (map.Count != 0)
				{
					planeKeys.Add(item.Key);
					restricted.Add(item.Key, map);
				}
			}
			planes = restricted;
		}
		
		public void Add(int code, int glyph, int plane)
		{
			allPairs.Add(code, glyph);
			if (!planes.ContainsKey(plane))
			{
				planes[plane] = new PlaneMap();
				planeKeys.Add(plane);
			}
			planes[plane].Add(code, glyph);
		}
		
		public void Add(int first, int second, int glyph, int plane)
		{
			// Packs two 16-bit halves into one key: first 1 and second 2 give 65538.
			Add((first << 16) + second, glyph, plane);
		}
		
		public int GetGlyph(int code, int plane)
		{
			PlaneMap map = null;
			if (planes.TryGetValue(plane, out map))
			{
				return map.Get(code);
			}
			return 0;
		}
		
		public int GetCodeGlyph(int first, int second)
		{
			return allPairs.Get((first << 16) + second);
		}
		
		public int Count
		{
			get
			{
				return allPairs.Count;
			}
		}
		
		public bool IsEmpty
		{
			get
			{
				return allPairs.Count == 0;
			}
		}
		
		public int[] GetKeys()
		{
			return planeKeys.ToArray();
		}
		
		public PlaneMap GetPlane(int plane)
		{
			return planes[plane];
		}
	}
}
