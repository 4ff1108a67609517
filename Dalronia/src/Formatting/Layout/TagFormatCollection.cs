/*
 * Stores areas by tag and enumerates only the areas, not the tags; adding and lookup go straight
 * to the dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using Dalronia.Annotations;
using Dalronia.Collections;

namespace Dalronia.Formatting.Layout
{
	internal class TagFormatCollection : EmptyEnumerable
	{
		[Inject]
		private readonly ChainedDictionary<Tag, Area> formats;

		public TagFormatCollection()
		{
			formats = new ChainedDictionary<Tag, Area>();
		}
		
		[Inject]
		public override IEnumerator<Area> GetEnumerator()
		{
			return formats.Values.GetEnumerator();
		}

		public void Add(Tag tag, Area value)
		{
			formats.Add(tag, value);
		}

		public bool TryGetValue(Tag tag, out Area value)
		{
			return formats.TryGetValue(tag, out value);
		}
	}
}
