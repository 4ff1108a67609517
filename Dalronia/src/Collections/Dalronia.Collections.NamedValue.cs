/*
 * Pairs a string key with a value; StringSegmentTable's params constructor adds these pairs.
 */
namespace Dalronia.Collections
{
    internal struct NamedValue<T>
    {
        internal string key;
        internal T value;

        public NamedValue(string key, T value)
        {
            this.key = key;
            this.value = value;
        }
    }
}
