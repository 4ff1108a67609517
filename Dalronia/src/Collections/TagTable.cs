using System;
using System.Text;
using Dalronia.Collections;
using System.Xml;

namespace Dalronia.Collections
{
    /// <summary>
    /// Collection of tags
    /// </summary>
    internal class TagTable : StringSegmentTable<Tag>
    {
        /// <summary>
        /// Only consulted on lookup misses: when set, every LookupTag overload that misses creates
        /// a tag instead of returning EmptyTag.Instance.
        /// </summary>
        private bool supportCreate;
        private bool supportIntGetter;
        /// <summary>
        /// One past the largest code handed out or registered. New tags take codes from here, so
        /// auto-created codes never reuse a code passed to RegisterTag.
        /// </summary>
        private int count;
        private XmlNameTable xmlNameTable;
        /// <summary>
        /// tags1 holds codes below 16777216 by direct index. tags2 holds larger codes by their top
        /// byte (code &gt;&gt; 24). Both stay null until SupportIntGetter is switched on.
        /// </summary>
        private Tag[] tags1, tags2;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="capacity">initial capacity</param>
        /// <param name="flag">option passed to the base table</param>
        public TagTable(int capacity, bool flag)
            : base(capacity, flag)
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="flag">option passed to the base table</param>
        /// <param name="predefined">predefined tags for fast comparison (be careful, all these tags will be added as is!)</param>
        public TagTable(bool flag, params NamedValue<Tag>[] predefined)
            : base(flag, predefined)
        {
        }


        /// <summary>
        /// true if lookup of an unknown tag creates and registers it
        /// </summary>
        public bool AllowNewTags
        {
            get { return supportCreate; }
            set { supportCreate = value; }
        }

        /// <summary>
        /// true if int getter is enabled
        /// </summary>
        public bool SupportIntGetter
        {
            get { return supportIntGetter; }
            // This can be done once only, and only while the table is empty. Tags inserted earlier
            // would have no slot in the code arrays, so LookupTag(int) could not find them.
            set
            {
                if (supportIntGetter)
                    throw new InvalidOperationException("Getter by int have been already initialized");
                else if (Count > 0)
                    throw new InvalidOperationException("TagsTable is not empty");
                else
                {
                    // Codes that index tags1 must stay below 6500. Codes from 16777216 up need
                    // code >> 24 below 100.
                    this.tags1 = new Tag[6500];
                    this.tags2 = new Tag[100];
                    this.supportIntGetter = value;
                }
            }
        }

        /// <summary>
        /// XmlNameTable for compatibility with XmlReader
        /// </summary>
        public XmlNameTable XmlNameTable
        {
            get
            {
                // Created lazily and then reused, so every XmlReader given this table shares one
                // adapter over the same tags.
                if (xmlNameTable == null)
                    xmlNameTable = new XmlNameTableAdapter(this);

                return xmlNameTable;
            }
        }

        /// <summary>
        /// Get Tag by value and Code
        /// when this Tag already exists, it checked against given code.
        /// It is time-consuming procedure
        /// </summary>
        /// <param name="value">Tag name</param>
        /// <param name="code">Tag Code</param>
        public Tag RegisterTag(string value, int code)
        {
            // search - by value and code
            int hash = GetHashCode(value);
            // If the name exists, its code must match. A second registration with the same name
            // and code returns the existing tag and does not insert again.
            int ind = FindEntry(value, hash);
            Tag item;
            if (ind >= 0)
            {
                // found - check against code
                item = Entries[ind].value;
                if (item.Code != code)
                    throw new ArgumentException("Given key is already registered with different code", value);
            }
            else
            {
                // not found - add this tag
                item = new Tag(code, value);
                Insert(hash, value, item);
                // For example, registering code 40 on a table whose count is 10 moves count to 41,
                // so the next auto-created tag gets code 41.
                count = Math.Max(count, code + 1);
            }

            // Code 0 is never stored for lookup by code, so LookupTag(0) always throws "not
            // registered".
            if (code > 0 && supportIntGetter)
            {
                // register in LookupTag(int)
                if (code < 16777216)
                    tags1[code] = item;
                else
                    tags2[code >> 24] = item;
            }

            return item;
        }

        /// <summary>
        /// Get Tag by value (create if not found)
        /// It is faster than RegisterTag(value, code) because does not compare with code
        /// It is time-consuming procedure
        /// </summary>
        /// <param name="value">Tag name</param>
        public Tag GetTag2(string value)
        {
            // New tags are written straight into tags1, so the code arrays must already exist.
            if (!supportIntGetter)
                throw new InvalidOperationException("Because of SupportIntGetter is false use GetTag()");

            int hash = GetHashCode(value);
            int ind = FindEntry(value, hash);
            Tag item;
            if (ind >= 0)
            {
                // found
                item = Entries[ind].value;
            }
            else
            {
                // Creates the tag regardless of AllowNewTags and takes the next free code from
                // count.
                item = new Tag(count++, value);
                Insert(hash, value, item);
                tags1[item.Code] = item;
            }

            return item;
        }

        /// <summary>
        /// Get Tag by code
        /// </summary>
        /// <param name="code">Tag Code</param>
        public Tag LookupTag(int code)
        {
            if (!supportIntGetter)
                throw new InvalidOperationException("TagsTable doesn't support Get() by int. See property TagsTable.SupportIntGetter");

            // No bounds check is made here. A negative code, or a code past either array, raises
            // the array's own exception rather than the "not registered" one.
            Tag res = code < 16777216 ? tags1[code] : tags2[code >> 24];
            if (res == null)
                throw new InvalidOperationException("Tag with this code not registered.");
            return res;
        }

        /// <summary>
        /// Get Tag by value
        /// </summary>
        public Tag LookupTag(string value)
        {
            // A null name returns null rather than EmptyTag.Instance, so callers must check for
            // both.
            if (ReferenceEquals(value, null))
                return null;

            int hash = GetHashCode(value);
            int ind = FindEntry(value, hash);
            if (ind >= 0)
                return Entries[ind].value;
            else if (supportCreate)
            {
                // Auto-created tags are not put into tags1 here, so they cannot be found by code
                // even when SupportIntGetter is on.
                Tag item = new Tag(count++, value);
                Insert(hash, value, item);
                return item;
            }
            else
                return EmptyTag.Instance;
        }

        /// <summary>
        /// Get Tag by value (created only when AllowNewTags is set)
        /// </summary>
        public Tag LookupTag(char[] chars, int offset, int count)
        {
            // Hashes and matches the character range in place, so a hit allocates no string. A
            // string is built only when a new tag is inserted.
            int hash = GetHashCode(chars, offset, count);
            int ind = FindIndex(chars, offset, count, hash);
            if (ind >= 0)
                return Entries[ind].value;
            else if (supportCreate)
            {
                string value = new string(chars, offset, count);
                // this.count is the table field. The parameter count is the length of the
                // character range.
                Tag item = new Tag(this.count++, value);
                Insert(hash, value, item);
                return item;
            }
            else
                return EmptyTag.Instance;
        }

        /// <summary>
        /// Get Tag by value (created only when AllowNewTags is set)
        /// </summary>
        public Tag LookupTag(string value, int offset, int count)
        {
            // Matches the substring without allocating. Substring runs only when a new tag is
            // inserted.
            int hash = GetHashCode(value, offset, count);
            int ind = FindIndex(value, offset, count, hash);
            if (ind >= 0)
                return Entries[ind].value;
            else if (supportCreate)
            {
                string res = value.Substring(offset, count);
                Tag item = new Tag(this.count++, res);
                Insert(hash, res, item);
                return item;
            }
            else
                return EmptyTag.Instance;
        }

        /// <summary>
        /// Get Tag by value (created only when AllowNewTags is set)
        /// </summary>
        public Tag LookupTag(StringBuilder value, int offset, int count)
        {
            // Matches the range of the builder without allocating. ToString(offset, count) runs
            // only when a new tag is inserted.
            int hash = GetHashCode(value, offset, count);
            int ind = FindIndex(value, offset, count, hash);
            if (ind >= 0)
                return Entries[ind].value;
            else if (supportCreate)
            {
                string res = value.ToString(offset, count);
                Tag item = new Tag(this.count++, res);
                Insert(hash, res, item);
                return item;
            }
            else
                return EmptyTag.Instance;
        }

        /// <summary>
        /// Returns sum of tag numbers in full tag name ([prefix:]localName)
        /// </summary>
        public int SumCodes(string prefix, string localName)
        {
            // An unknown part adds 0, since EmptyTag has code 0, unless AllowNewTags creates it.
            // For example, prefix code 3 plus local name code 17 gives 20.
            int sum = 0;
            // LookupTag(string) may create tags, so with AllowNewTags this call can grow the
            // table.
            if (!string.IsNullOrEmpty(prefix))
                sum += LookupTag(prefix).Code;
            if (!string.IsNullOrEmpty(localName))
                sum += LookupTag(localName).Code;
            return sum;
        }


        /// <summary>
        /// XmlNameTable implementation
        /// </summary>
        private class XmlNameTableAdapter : XmlNameTable
        {
            private readonly TagTable tags;
            public XmlNameTableAdapter(TagTable tags)
            {
                this.tags = tags;
            }

            /// <summary>
            /// Get and Add behave the same here. Whether a miss adds a name depends only on
            /// AllowNewTags, and if it does not, the result is "#empty", not null.
            /// </summary>
            public override string Get(char[] array, int offset, int length)
            {
                return tags.LookupTag(array, offset, length).Name;
            }

            public override string Get(string array)
            {
                // A null name makes LookupTag return null, so .Name throws NullReferenceException.
                return tags.LookupTag(array).Name;
            }

            public override string Add(char[] array, int offset, int length)
            {
                return tags.LookupTag(array, offset, length).Name;
            }

            public override string Add(string array)
            {
                return tags.LookupTag(array).Name;
            }
        }


        /// <summary>
        /// Empty value Tag
        /// </summary>
        private class EmptyTag : Tag
        {
            /// <summary>
            /// Code 0 means Equals falls back to comparing names. The empty tag therefore equals
            /// only other zero-code tags named "#empty".
            /// </summary>
            private EmptyTag()
                : base(0, UNUSED)
            {
            }

            public override string Name
            {
                get { return UNUSED; }
            }

            public static EmptyTag Instance
            {
                get { return instance; }
            }

            private static readonly EmptyTag instance = new EmptyTag();
            private const string UNUSED = "#empty";
        }

    }

}
