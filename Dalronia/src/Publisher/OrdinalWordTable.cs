using System.Collections.Generic;

namespace Dalronia.Publisher
{
    /// <summary>
    /// Ordinal words of one language by number, as listed by the subclass. A number without an
    /// entry below 100 is written as its tens word followed by its units word; larger numbers
    /// without an entry fall back to digits.
    /// </summary>
    internal abstract class OrdinalWordTable : ITextResolver
    {
        protected readonly Dictionary<int, string> Names = new Dictionary<int, string>();

        protected OrdinalWordTable()
        {
            FillNames();
        }

        protected abstract void FillNames();

        public string ResolveText(int id)
        {
            string word;
            if (Names.TryGetValue(id, out word))
                return word;
            string tens, units;
            if (id > 10 && id < 100 && Names.TryGetValue(id - id % 10, out tens) && Names.TryGetValue(id % 10, out units))
                return tens + " " + units;
            return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
