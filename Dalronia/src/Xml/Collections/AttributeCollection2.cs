/*
 * Stores the attributes of one node, keyed by AttributeDefinition, in a hash table that is created
 * only when first needed, so nodes without attributes allocate none. Values can be looked up by
 * definition or by integer code. The definition indexer reads through
 * AttributeDefinition.GetAttribute with the owning node but writes straight into the table. The
 * copying constructor shares the source's table, while Clone builds an independent one.
 */
using Dalronia.Collections;
using Dalronia.Xml.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dalronia.Xml.Collections
	{
	internal class AttributeCollection2 : IEnumerable<KeyValuePair<AttributeDefinition, IAttributeValue>>
		{
		/// <summary>
		/// Initial table capacity used when the indexer setter creates the first table.
		/// </summary>
		private const int MinSize = 5;
		/// <summary>
		/// Headroom factor for EnsureCapacity. For example, a requested size of 10 creates a table
		/// of capacity 15.
		/// </summary>
		private const double Enlarge = 1.5;

		private AttributeTable dictionary;
		private readonly IXmlNode node;

		#region Constructors

		public AttributeCollection2(IXmlNode node)
			{
			this.node = node;
			}

		public AttributeCollection2(AttributeCollection2 src, IXmlNode node)
			{
			// The table reference is shared, not copied, so later writes through either collection
			// are seen by both. A null source gives a collection with no table.
			this.dictionary = src == null ? null : src.dictionary;
			this.node = node;
			}

		private AttributeCollection2(AttributeTable dict, IXmlNode node)
			{
			this.dictionary = dict;
			this.node = node;
			}

		#endregion

		#region Get

		public IAttributeValue Get(Tag enl, Tag enl2)
			{
			if (dictionary != null)
				{
				IAttributeValue all;
				// The key is the sum of the two tags' codes, with a missing second tag counting as
				// 0. For example, codes 40 and 3 look up key 43 through the code lookup in
				// AttributeTable.
				if (dictionary.TryGetValue(enl.Code + (enl2 == null ? 0 : enl2.Code), out all))
					return all;
				}

			return null;
			}

		#endregion

		public void EnsureCapacity(int size)
			{
			// Only creates a table when none exists. An existing table is left at its current
			// capacity.
			if (dictionary == null)
				dictionary = new AttributeTable((int)(size * Enlarge));
			}

		#region Get/Put/Remove/Contains/Clear

		public IAttributeValue Get(int name)
			{
			IAttributeValue result;
			if (dictionary != null)
				if (dictionary.TryGetValue(name, out result))
					return result;

			return null;
			}

		public IAttributeValue Get(AttributeDefinition name)
			{
			IAttributeValue result;
			if (dictionary != null)
				if (dictionary.TryGetValue(name, out result))
					return result;

			return null;
			}

		public IAttributeValue this[AttributeDefinition name]
			{
			// Reading does not consult this table directly. It goes through the definition, which
			// receives the owning node.
			get { return name.GetAttribute(node); }

			set
				{
				// The first write allocates the table. Writing to an existing key replaces its
				// value.
				if (dictionary == null)
					dictionary = new AttributeTable(MinSize);

				dictionary[name] = value;
				}
			}

		public IAttributeValue this[int index]
			{
			// Integer access goes through the code lookup, so it matches a definition whose hash
			// code equals the number given.
			get { return Get(index); }
			}

		public void Remove(AttributeDefinition name)
			{
			// Removing an absent definition, or removing from a collection with no table, does
			// nothing.
			if (dictionary != null && dictionary.ContainsKey(name))
				dictionary.Remove(name);
			}

		public int Count
			{
			get
				{
				if (dictionary != null)
					return dictionary.Count;

				return 0;
				}
			}

		public bool Contains(AttributeDefinition tagType)
			{
			return dictionary != null && dictionary.Keys.Contains(tagType);
			}

		public void Clear()
			{
			// Clear empties the table but keeps it allocated.
			if (dictionary != null)
				dictionary.Clear();
			}

		#endregion

		#region Clone

		public AttributeCollection2 Clone()
			{
			// Copies entries into a new table, so later writes do not affect the source. The
			// values themselves are shared.
			if (dictionary != null)
				return new AttributeCollection2(dictionary.Clone(), node);

			// A collection with no table clones to a new empty instance.
			// The node is not carried over.
			return new AttributeCollection2((IXmlNode)null);
			}

		#endregion

		/// <summary>
		/// A shared instance with no node and no table.
		/// </summary>
		public static readonly AttributeCollection2 Empty = new AttributeCollection2((IXmlNode)null);

		#region Class: AttributeTable

		/// <summary>
		/// Extends ChainedDictionary with lookups by integer code, reading its Buckets and Entries
		/// arrays directly.
		/// </summary>
		private class AttributeTable : ChainedDictionary<AttributeDefinition, IAttributeValue>
			{
			public AttributeTable(int capacity)
													: base(capacity)
				{
				}

			#region Lookup by code rather than by definition

			internal int FindEntry(int key, int hash)
				{
				// Walks one bucket chain until Next turns negative. An entry matches when its
				// stored hash equals hash and its key's hash code equals the code.
				int i = Buckets[hash % Buckets.Length];
				while (i >= 0)
					{
					if (hash == Entries[i].HashCode && object.Equals(key, Entries[i].Key.GetHashCode()))
						return i;

					i = Entries[i].Next;
					}
				return -1;
				}

			public bool TryGetValue(int key, out IAttributeValue value)
				{
				// Masking the sign bit keeps the hash non-negative, so the bucket index stays in
				// range. For example, -5 becomes 2147483643.
				int i = FindEntry(key, key & 0x7FFFFFFF);
				if (i == -1)
					{
					value = null;
					return false;
					}

				value = Entries[i].value;
				return true;
				}

			#endregion

			public AttributeTable Clone()
				{
				// Sized to the current count, so the clone starts with no spare capacity.
				AttributeTable dictionary = new AttributeTable(Count);

				foreach (KeyValuePair<AttributeDefinition, IAttributeValue> item in this)
					dictionary.Add(item.Key, item.Value);

				return dictionary;
				}
			}

		#endregion

		#region IEnumerable<KeyValuePair<AttributeDefinition,n012AAttribute>> Members

		IEnumerator<KeyValuePair<AttributeDefinition, IAttributeValue>> IEnumerable<KeyValuePair<AttributeDefinition, IAttributeValue>>.GetEnumerator()
			{
			// With no table yet, enumeration comes from the shared empty ChainedDictionary, so
			// callers never receive a null enumerator.
			if (object.ReferenceEquals(dictionary, null))
				return ChainedDictionary<AttributeDefinition, IAttributeValue>.Empty.GetEnumerator();

			return dictionary.GetEnumerator();
			}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
			{
			// The non-generic enumerator delegates to the generic one.
			return ((IEnumerable<KeyValuePair<AttributeDefinition, IAttributeValue>>)this).GetEnumerator();
			}

		#endregion
		}
	}
