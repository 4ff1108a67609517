using System;

namespace Dalronia
{
    /// <summary>
    /// Tag returned by TagTable (holds code of tag name, similar to XmlNameTable)
    /// </summary>
    internal class Tag : IEquatable<Tag>
    {
        /// <summary>
        /// 0 means "no code". Equality and hashing then use the name instead.
        /// </summary>
        private readonly int code;
        private readonly string name;

        /// <summary>
        /// Parametrical ctor
        /// </summary>
        /// <param name="code">tag code</param>
        /// <param name="name">tag name</param>
        public Tag(int code, string name)
        {
            this.code = code;
            this.name = name;
        }

        /// <summary>
        /// Tag code (used in enum comparing instead of compating by tag name)
        /// </summary>
        public int Code
        {
            get { return code; }
        }

        /// <summary>
        /// Tag name
        /// </summary>
        public virtual string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Tag comparing
        /// </summary>
        public bool Equals(Tag other)
        {
            // A zero-code tag equals only another zero-code tag with the same name. A tag with a
            // code equals any tag with that code, whatever its name.
            if (ReferenceEquals(other, null))
                return false;

            // if tag code is not set, compare by names
            if (code == 0)
                return other.code == 0 && name.Equals(other.name);

            // compare by tag codes
            return code == other.code;
        }

        /// <summary>
        /// Object comparing (if other object is Tag -> return Equals(Tag))
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as Tag);
        }

        /// <summary>
        /// Getting object hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Matches Equals: equal codes give equal hashes, and zero-code tags hash by name, like
            // their name comparison.
            if (code != 0)
                return code;
            return name.GetHashCode();
        }

        /// <summary>
        /// Object as string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return name;
        }
    }
}
