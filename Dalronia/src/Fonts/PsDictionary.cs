/*
 * Maps PsName keys to font items, like a PostScript dictionary. The string overloads wrap the key
 * in a new PsName, and this still finds existing entries because PsName equality compares only the
 * text. Clone and the copy constructors copy the key table but share the keys and values.
 */
namespace Dalronia.Fonts
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	// Dictionary
	internal class PsDictionary : ICloneableFontItem
	{

		private Dictionary<PsName, ICloneableFontItem> entries = new Dictionary<PsName, ICloneableFontItem>();

		// INITIALIZE
		internal PsDictionary(Dictionary<PsName, ICloneableFontItem> source)
		{
			entries = new Dictionary<PsName, ICloneableFontItem>(source);
		}

		// CONSTRUCTOR
		public PsDictionary()
		{
		}

		// CONSTRUCTOR
		public PsDictionary(PsDictionary other)
		{
			entries = new Dictionary<PsName, ICloneableFontItem>(other.entries);
		}
		
		// ITEM
		public ICloneableFontItem this[PsName key]
		{
			get
			{
				ICloneableFontItem item;
				// A missing key yields null; the setter adds or overwrites, while Add throws on a
				// duplicate key.
				if (entries.TryGetValue(key, out item)) return item;
				return null;
			}
			set
			{
				entries[key] = value;
			}
		}

		public ICloneableFontItem this[string key]
		{
			get
			{
				ICloneableFontItem item;
				if (entries.TryGetValue(new PsName(key), out item)) return item;
				return null;
			}
			set
			{
				entries[new PsName(key)] = value;
			}
		}

		// COUNT
		public int Count
		{
			get
			{
				return entries.Count;
			}
		}

		public void Remove(PsName key)
		{
			entries.Remove(key);
		}
		
		public void Remove(string key)
		{
			entries.Remove(new PsName(key));
		}
		
		// CLEAR
		public void Clear()
		{
			entries.Clear();
		}
		public bool ContainsKey(PsName key)
		{
			return entries.ContainsKey(key);
		}
		public bool ContainsKey(string key)
		{
			return ContainsKey(new PsName(key));
		}

		public bool ContainsValue(ICloneableFontItem value)
		{
			return entries.ContainsValue(value);
		}

		/// <summary>
		/// Enumerates boxed KeyValuePair&lt;PsName, ICloneableFontItem&gt; entries, which callers
		/// cast back in foreach.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return entries.GetEnumerator();
		}

		public ICollection Keys
		{
			get
			{
				return entries.Keys;
			}
		}

		public void Add(PsName key, ICloneableFontItem value)
		{
			entries.Add(key, value);
		}

		public PdfObjectType Type
		{
			get
			{
				return PdfObjectType.Dictionary;
			}
		}

		public ICloneableFontItem Clone()
		{
			return new PsDictionary(entries);
		}
	}
}
