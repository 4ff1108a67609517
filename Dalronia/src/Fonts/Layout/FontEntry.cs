/*
 * Describes one font face in the cache: its name, style, weight, stretch, file location, embedding
 * and subsetting permissions, and generic-family scores. An entry is created from a cache XML
 * element, with defaults for omitted attributes, and written back by Save, which leaves default
 * values out. The actual Font is loaded only on demand through the Font property, and loading
 * replaces the cached metadata with the font's own values. Identity is the Id taken from the
 * owning FontCache's counter, and CompareTo orders entries by MatchRank, then by name.
 */
using System;
using Dalronia.IO;

namespace Dalronia.Fonts.Layout
{
    internal class FontEntry : IEquatable<FontEntry>, IComparable<FontEntry>
    {
        #region Generic Fonts
        /// <summary>
        /// MatchRank checks whether the lowercased name contains any of these as a substring.
        /// </summary>
        readonly static string[] preferredFamilies = new string[] { "times new roman", "bodoni", "garamonda", "trebuchet", "arial", "verdana", "courier" };
        #endregion

        internal int Id;
        internal string name;
        internal FontStyle StyleValue;
        internal double StretchValue;
        internal int weight;
        internal URI LocationUri;
        internal bool IsLoaded;
        internal Font LoadedFont;
        /// <summary>
        /// 0 means not yet computed; MatchRank replaces it with 1, -1, -2 or -3.
        /// </summary>
        internal int MatchRankCache;
        internal FontFeatureSet GenericSet = new FontFeatureSet();
        internal bool EmbedAllowed = true;
        internal bool SubsetAllowed = true;
        /// <summary>
        /// -1 makes Load open the file with Font.Create; any other value is passed as the face
        /// index to FontCollectionReader.OpenFont.
        /// </summary>
        internal int FaceIndex = -1;

        /// <summary>
        /// Taking the next id from the cache's counter lets Equals and GetHashCode tell entries of
        /// one cache apart even when their names or paths are equal.
        /// </summary>
        internal FontEntry(FontCache cache)
        {
            Id = cache.IdCounter++;
        }

        /// <summary>
        /// IsLoaded is set before any check, so an unreadable location or a failed open is never
        /// retried. On success, the name, style, stretch, weight, generic set and permission flags
        /// read from the cache are overwritten with the loaded font's values.
        /// </summary>
        internal void Load()
        {
            lock (this)
            {
                if (IsLoaded)
                    return;
                IsLoaded = true;
                if (!URI.IsReadable(LocationUri))
                    return;

                if (FaceIndex == -1)
                    LoadedFont = Font.Create(LocationUri);
                else
                    LoadedFont = FontCollectionReader.OpenFont(LocationUri, FaceIndex);

                if (LoadedFont == null)
                    return;
                name = LoadedFont.FontName;
                StyleValue = LoadedFont.Style;
                StretchValue = LoadedFont.Stretch;
                weight = LoadedFont.Weight;
                GenericSet = LoadedFont.Generic;
                SubsetAllowed = LoadedFont.IsEmbeddable;
                EmbedAllowed = LoadedFont.IsFixedPitch;
            }
        }

        internal static FontEntry Create(EncodingKind baseName, FontCache cache)
        {
            return StandardFont.CreateStandard(baseName, cache);
        }

        /// <summary>
        /// Reads the attributes of the current element, starting from weight 400, Normal style and
        /// stretch 100, the same defaults Save leaves out. An element with no attributes yields
        /// null. A numeric attribute that fails to parse becomes 0, because TryParse writes 0 to
        /// its out argument on failure.
        /// </summary>
        public static FontEntry Create(System.Xml.XmlReader reader, UriResolver resolver, FontCache cache)
        {
            var font = new FontEntry(cache);
            font.weight = 400;
            font.StyleValue = FontStyle.Normal;
            font.StretchValue = 100.0;

            if (!reader.MoveToFirstAttribute())
                return null;
            do
            {
                switch (reader.LocalName)
                {
                    case CacheXml.Name:
                        font.name = reader.Value;
                        break;
                    case CacheXml.Path:
                        font.LocationUri = resolver.Create(reader.Value);
                        break;
                    case CacheXml.StretchAttribute:
                        double.TryParse(reader.Value, out font.StretchValue);
                        break;
                    case CacheXml.Style:
                        int style;
                        int.TryParse(reader.Value, out style);
                        font.StyleValue = (FontStyle)style;
                        break;
                    case CacheXml.WeightAttribute:
                        int.TryParse(reader.Value, out font.weight);
                        break;
                    // Only the exact text "False", which is what Save writes through
                    // false.ToString(), disables embedding or subsetting; any other value keeps
                    // the default true.
                    case CacheXml.EmbedAttribute:
                        if (reader.Value != "False")
                            break;
                        font.EmbedAllowed = false;
                        break;
                    case CacheXml.SubsetAttribute:
                        if (reader.Value != "False")
                            break;
                        font.SubsetAllowed = false;
                        break;
                    // Other names are looked up as generic-family attributes. Unknown names and
                    // non-integer values are ignored.
                    default:
                        var family = CacheXml.GetGenericFamily(reader.LocalName);
                        if (family != FontFlags.None)
                        {
                            int val;
                            if (int.TryParse(reader.Value, out val))
                                font.GenericSet[family] = val;
                        }
                        break;
                }
            } while (reader.MoveToNextAttribute());
            // Returns to the element and reads past its start tag, so the caller continues after
            // this entry. The location check comes afterwards, so the reader advances even when
            // null is returned.
            reader.MoveToElement();
            reader.Read();

            if (!URI.IsReadable(font.LocationUri))
                return null;

            return font;
        }

        public static FontEntry Create(URI location, FontCache cache)
        {
            return Font.LoadTrueTypeFile(location, cache);
        }

        public string Name
        {
            get { return this.name; }
        }

        public FontStyle Style
        {
            get { return StyleValue; }
        }

        public int Weight
        {
            get { return weight; }
        }

        /// <summary>
        /// Computed once. It is 1 if the name contains a preferred family and -1 otherwise; it then
        /// becomes -2 if subsetting is not allowed and -3 if embedding is not allowed, the later
        /// test overriding the earlier ones. For example, "Arial Bold" with embedding disallowed
        /// ends at -3.
        /// </summary>
        public int MatchRank
        {
            get
            {
                if (MatchRankCache == 0)
                {
                    MatchRankCache = -1;
                    if (Name != null)
                        for (var k = 0; k < preferredFamilies.Length; k++)
                        {
                            if (Name.ToLower().IndexOf(preferredFamilies[k]) != -1)
                            {
                                MatchRankCache = 1;
                                break;
                            }
                        }
                    if (!HasSubsetting)
                        this.MatchRankCache = -2;
                    if (!HasEmbedding)
                        MatchRankCache = -3;
                }

                return MatchRankCache;
            }
        }

        public double Stretch
        {
            get { return StretchValue; }
        }

        public bool HasEmbedding
        {
            get { return EmbedAllowed; }
        }

        public bool HasSubsetting
        {
            get { return SubsetAllowed; }
        }

        public FontFeatureSet Generic
        {
            get { return GenericSet; }
        }

        public URI Location
        {
            get { return LocationUri; }
        }

        public Font Font
        {
            // Loads on first access. After a failed load this stays null, because Load returns at
            // once once IsLoaded is set.
            get
            {
                if (LoadedFont == null)
                    Load();
                return LoadedFont;
            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FontEntry);
        }

        public bool Equals(FontEntry other)
        {
            if (other == null)
                return false;
            // Identity is the Id alone, consistent with GetHashCode.
            return this.Id == other.Id;
        }

        public override int GetHashCode()
        {
            return Id;
        }

        public void Save(System.Xml.XmlTextWriter writer)
        {
            // Path and name are always written; every other attribute is written only when it
            // differs from the defaults Create starts from, so omitted attributes read back as
            // those defaults.
            writer.WriteStartElement(CacheXml.Font);
            writer.WriteAttributeString(CacheXml.Path, LocationUri.Path);
            writer.WriteAttributeString(CacheXml.Name, this.name);
            if (StretchValue != 100.0)
                writer.WriteAttributeString(CacheXml.StretchAttribute, this.StretchValue.ToString());
            if (StyleValue != FontStyle.Normal)
                writer.WriteAttributeString(CacheXml.Style, ((int)StyleValue).ToString());
            if (weight != 400)
                writer.WriteAttributeString(CacheXml.WeightAttribute, weight.ToString());
            if (!EmbedAllowed)
                writer.WriteAttributeString(CacheXml.EmbedAttribute, false.ToString());
            if (!SubsetAllowed)
                writer.WriteAttributeString(CacheXml.SubsetAttribute, false.ToString());
            // Casts each value from 1 through 5 to FontFlags and writes those with a nonzero
            // score, under the attribute name CacheXml gives that flag.
            for (var value = 1; value < 6; value++)
            {
                var family = (FontFlags)value;
                if (GenericSet[family] != 0)
                    writer.WriteAttributeString(CacheXml.GetAttributeName(family), GenericSet[family].ToString());
            }
            writer.WriteEndElement();
        }

        public int CompareTo(FontEntry other)
        {
            // Comparing other's rank to this one sorts by descending MatchRank; ties fall back to
            // ascending Name.
            var result = other.MatchRank.CompareTo(MatchRank);
            if (result != 0)
                return result;
            return this.Name.CompareTo(other.Name);
        }
    }
}
