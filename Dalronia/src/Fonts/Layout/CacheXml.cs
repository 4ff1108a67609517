/*
 * Names the XML elements and attributes of the font cache file, and maps each generic font family
 * flag to the attribute name it is stored under, and back again. A static constructor fills two
 * dictionaries in step through Register, so both lookups cover the same five families.
 * FontEntry.Save uses GetAttributeName to write generic-family scores, and FontEntry.Create uses
 * GetGenericFamily to read them.
 */
using System.Collections.Generic;

namespace Dalronia.Fonts.Layout
{
    internal static class CacheXml
    {
        #region CONSTANTS AND PRIVATE FIELDS
        public const string FontsCacheElement = "fonts-cache";	// element
        public const string FontsFolderElement = "fonts-folder";	// element
        public const string LastUpdateElement = "last-update";	// attribute
        public const string Path = "path";	// attribute
        public const string Font = "font";	// element
        public const string Style = "style";	// attribute
        public const string Name = "name";		// attribute
        public const string StretchAttribute = "stretch";	// attribute
        public const string WeightAttribute = "weight";	// attribute
        public const string EmbedAttribute = "embed";		// attribute
        public const string SubsetAttribute = "subset";		// attribute

        /// <summary>
        /// These two tables mirror each other and are filled only by Register, so a family and its
        /// attribute name always map to each other.
        /// </summary>
        private static readonly Dictionary<FontFlags, string> attributeNames = new Dictionary<FontFlags, string>();
        private static readonly Dictionary<string, FontFlags> familiesByAttribute = new Dictionary<string, FontFlags>();
        #endregion

        static CacheXml()
        {
            // This table is separate from FamilyKey's keywords, where "cursive" counts as an
            // italic style word rather than a family.
            Register(FontFlags.Cursive, "cursive");
            Register(FontFlags.Fantasy, "fantasy");
            Register(FontFlags.Monospace, "monospace");
            Register(FontFlags.SansSerif, "sansserif");
            Register(FontFlags.Serif, "serif");
        }

        /// <summary>
        /// Adds the pair in both directions at once. Dictionary.Add throws on a repeated key, so
        /// each family and each attribute name can be registered only once.
        /// </summary>
        private static void Register(FontFlags family, string attribute)
        {
            attributeNames.Add(family, attribute);
            familiesByAttribute.Add(attribute, family);
        }

        /// <summary>
        /// Returns null for any flag the static constructor did not register, including
        /// FontFlags.None.
        /// </summary>
        public static string GetAttributeName(FontFlags family)
        {
            string s;
            if (attributeNames.TryGetValue(family, out s))
                return s;
            return null;
        }

        /// <summary>
        /// Returns FontFlags.None for an unknown attribute name. FontEntry.Create relies on this to
        /// ignore attributes it does not recognise.
        /// </summary>
        public static FontFlags GetGenericFamily(string attribute)
        {
            FontFlags k;
            if (familiesByAttribute.TryGetValue(attribute, out k))
                return k;
            return FontFlags.None;
        }
    }
}
