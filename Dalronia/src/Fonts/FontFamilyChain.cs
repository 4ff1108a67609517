/*
 * Holds an ordered list of font families that is compared by value, plus a builder that collects
 * families and returns a shared, reference-counted chain from a cache. The builder is itself a
 * chain, so it can be hashed and looked up in the cache before any copy is made. Create then
 * either copies the list into a new chain or reuses the cached one, and resets the builder for the
 * next chain.
 */
using System;
using System.Collections.Generic;

using Dalronia.Collections;
using Dalronia.Xml.Attributes;

namespace Dalronia.Fonts
{
    internal class FontFamilyChain : IEquatable<FontFamilyChain>
    {

        public class FontFamilyChainBuilder : FontFamilyChain
        {
            private Set<FontFamilyChain> cache;

            public FontFamilyChainBuilder(Set<FontFamilyChain> cache)
            {
                this.cache = cache;
            }
            public void Reset()
            {
                families.Clear();
            }
            public void Add(FontFamily family)
            {
                families.Add(family);
            }
            public void Add(string name)
            {
                families.Add(new FontFamily(name));
            }
            public void Add(FontFlags family)
            {
                families.Add(new FontFamily(family));
            }

            public void Set(FontFamilyChain src)
            {
                families.Clear();
                families.AddRange(src.families);
            }

            /// <summary>
            /// With a cache, an equal chain already present is returned and its count is
            /// incremented; otherwise a copy is inserted with count 1. The builder is reset in
            /// every case, and the returned chain never shares the builder's list, so later Add
            /// calls do not change it.
            /// </summary>
            public FontFamilyChain Create()
            {
                FontFamilyChain family;
                if (cache != null)
                {
                    int hashCode = cache.GetHashCode(this);
                    int index = cache.FindEntry(this, hashCode);
                    if (index == -1)
                    {
                        family = new FontFamilyChain(this);
                        cache.Insert(hashCode, family, 1);
                    }
                    else
                    {
                        family = cache.Entries[index].Key;
                        cache.Entries[index].value += 1;
                    }
                }
                else
                {
                    family = new FontFamilyChain(this);
                }
                Reset();
                return family;
            }
        }
        List<FontFamily> families = new List<FontFamily>();

        public FontFamilyChain()
        {

        }

        private FontFamilyChain(FontFamilyChain src)
        {
            families.AddRange(src.families);
        }

        public FontFamilyChain(string name)
        {
            families.Add(new FontFamily(name));
        }

        public FontFamilyChain(FontFlags family)
        {
            families.Add(new FontFamily(family));
        }

        public FontFamily this[int index]
        {
            get
            {
                return families[index];
            }
        }

        public int Count
        {
            get
            {
                return families.Count;
            }
        }

        /// <summary>
        /// Order matters: [A, B] and [B, A] are not equal.
        /// </summary>
        public bool Equals(FontFamilyChain other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (families.Count != other.families.Count)
            {
                return false;
            }

            for (int i = 0; i < families.Count; i++)
            {
                if (!families[i].Equals(other.families[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(other as FontFamilyChain);
        }

        /// <summary>
        /// Order-sensitive hash that depends only on the families, so equal chains hash alike; for
        /// hashes 1 and 2 the result is 29*1 + 2 = 31. An empty chain gives 0, and overflow wraps
        /// in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 0;
            for (int i = 0; i < families.Count; i++)
            {
                result = 29 * result + families[i].GetHashCode();
            }
            return result;
        }
    }
}
