/*
 * Holds the fonts of a list of folders and an index for looking them up by the words of their
 * names. Each font name becomes a FamilyKey with its trailing style words trimmed, and the font is
 * filed under every non-empty subset of the remaining words. Each entry carries a score for how
 * much of the name that subset covers. GetMatches sums those scores over every subset of the
 * query's words and memoizes the result in matchCache, which RemoveFolder and RebuildIndex clear.
 * The cache is read from and written to a fonts-cache XML element, and each folder reads and
 * writes its own child element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Dalronia.IO;

namespace Dalronia.Fonts.Layout
{
    internal class FontCache : ICloneable<FontCache>, ICloneable
    {
	    /// <summary>
	    /// False when the folders have changed since Fonts last built its sorted list.
	    /// </summary>
	    private bool fontListValid;
	    private readonly List<FontFolder> folders = new List<FontFolder>();
	    private List<FontEntry> fonts = new List<FontEntry>();
        /// <summary>
        /// Maps each word-subset key to the fonts filed under it, together with their coverage
        /// scores.
        /// </summary>
        private readonly Dictionary<FamilyKey, List<FontMatch>> index = new Dictionary<FamilyKey, List<FontMatch>>();
	    /// <summary>
	    /// Next FontEntry id. FontEntry's constructor takes it and increments it, so ids are unique
	    /// within one cache.
	    /// </summary>
	    internal int IdCounter;

        /// <summary>
        /// Memoized GetMatches results, keyed by query key.
        /// </summary>
        internal Dictionary<FamilyKey, List<FontMatch>> matchCache =
            new Dictionary<FamilyKey, List<FontMatch>>();

        public FontCache()
        {
            fontListValid = true;
        }

	    /// <summary>
	    /// Adds the source's own folder objects, not copies, and indexes their fonts into this
	    /// cache's fresh index.
	    /// </summary>
	    private FontCache(FontCache src)
	    {
		    foreach (var folder in src.folders)
			    AddFolder(folder);
	    }

	    /// <summary>
	    /// For a non-empty element, reading and then closing a subtree reader leaves the reader on
	    /// that element's end tag, so the caller's next Read moves to the following node. Empty
	    /// elements and other node types need nothing.
	    /// </summary>
	    private static void SkipElement(System.Xml.XmlReader reader)
	    {
		    if (reader.NodeType == System.Xml.XmlNodeType.Element && !reader.IsEmptyElement)
			    reader.ReadSubtree().Close();
	    }

	    /// <summary>
	    /// Trims style words from the name first, as IndexFont does, so the keys match the keys
	    /// the font was indexed under.
	    /// </summary>
	    private void RemoveFromIndex(FontEntry font)
	    {
		    var key = new FamilyKey(font.Name, false);
		    var keystyle = new FamilyKey.KeyAttributes(key);
		    if (!ReferenceEquals(key.Segments, keystyle.Segments))
			    key.Set(keystyle.Segments);
		    // Visits every non-empty subset that IndexFont filed the font under. Where a list
		    // holds the font more than once, only the last occurrence is removed.
		    var combinations = 1 << key.Count;
		    for (var mask = 1; mask < combinations; mask++)
		    {
			    var subset = new FamilyKey(key, mask);
                List<FontMatch> matches;
                if (index.TryGetValue(subset, out matches))
                {
                    var found = -1;
                    for (var i = 0; i < matches.Count; i++)
                    {
                        if (matches[i].Equals(font))
                            found = i;
                    }
                    if (found != -1)
                        matches.RemoveAt(found);
                }
            }
	    }

	    private void AddToIndex(FamilyKey key, int score, FontEntry font)
	    {
            List<FontMatch> matches;
            // The list for a new key is created on first use.
            if (!index.TryGetValue(key, out matches))
                index[key] = matches = new List<FontMatch>();
            matches.Add(new FontMatch(score, font, true));
	    }

	    private void IndexFont(FontEntry font)
	    {
            if (string.IsNullOrEmpty(font.Name))
                return;
	    
	        // Parses the name without dropping keywords, then trims trailing style words, so "Foo
	        // Sans Bold" is filed under the words of "Foo Sans".
	        var fnt = new FamilyKey(font.Name,false);
	        var fntstyle = new FamilyKey.KeyAttributes(fnt);            
	    
            if (!ReferenceEquals(fnt.Segments,fntstyle.Segments))
		        fnt.Set(fntstyle.Segments);
            
            // sum is the total character length of the kept words. It is positive whenever there
            // is at least one word, and both loops that divide by it run only in that case.
            var sum = 0;
            var lengths = new int[fnt.Count];
            for (var i = 0; i < lengths.Length; i++)
            {
                lengths[i] = FamilyKey.GetLength(fnt.Segments[i]);
                sum += lengths[i];
            }            

            // A name containing Arial is also filed under the single Helvetica key, and the
            // reverse, with score 80 / sum. For the name "Arial" alone that is 80 / 5 = 16.
            foreach (var v in fnt.Segments)
            {
                switch (v)
                {
                    case 1: // arial
                        AddToIndex(new FamilyKey(2), 80 / sum, font);
                        break;
                    case 2: // helvetica
                        AddToIndex(new FamilyKey(1), 80 / sum, font);
                        break;
                }
            }

            /* index every non-empty subset of the name's words.*/
            var combinations = 1 << lengths.Length;
            // The score is the share of the name's characters that the subset covers, as an
            // integer percent. For "Foo Sans" (lengths 3 and 4, sum 7) the subsets score 42, 57
            // and 100.
            for (var mask = 1; mask < combinations; mask++)
            {
	            var subset = new FamilyKey(fnt,mask);
                var covered = 0;
                var bit = 1;
                for (var i = 0; i < lengths.Length; i++)
                {
                    if ((bit & mask) != 0)
                        covered += lengths[i];
                    bit <<= 1;
                }
                AddToIndex(subset, 100 * covered / sum, font);
            }
	    }

	    /// <summary>
	    /// Serialized by lock(this). For a key of two or more words, it adds up each font's scores
	    /// over every non-empty subset of the key, so fonts sharing more words rank higher.
	    /// Querying [Foo, Sans] scores "Foo Sans" 42 + 57 + 100 = 199, while "Foo Serif" gets only
	    /// its Foo score of 37.
	    /// </summary>
	    internal List<FontMatch> GetMatches(FamilyKey key)
	    {
		    lock (this)
		    {
                List<FontMatch> result;
                if (!matchCache.TryGetValue(key, out result))
                {
                    var combinations = 1 << key.Count;
                    if (combinations > 2)
                        {
                            var t = new Dictionary<FontEntry, double>();
                            for (var mask = 1; mask < combinations; mask++)
                            {
                                var subset = new FamilyKey(key, mask);
                                List<FontMatch> temp;
                                if (index.TryGetValue(subset, out temp))
                                    foreach (var pair in temp)
                                    {
                                        double sum;
                                        if (t.TryGetValue(pair.Entry, out sum))
                                            t[pair.Entry] = sum + pair.Score;
                                        else
                                            t[pair.Entry] = pair.Score;
                                    }
                            }
                            result = new List<FontMatch>();
                            foreach (var pair in t)
                                result.Add(new FontMatch(pair.Value, pair.Key, true));
                    }
                    else
                    {
                        // For one word or none, the index's own list is used; it is sorted in
                        // place and cached as the same object.
                        if (!index.TryGetValue(key, out result))
                            result = new List<FontMatch>();
                    }
                    // The sorted list is returned unchanged to every later call with an equal key,
                    // until matchCache is cleared.
                    result.Sort();
                    matchCache.Add(key, result);
                }
                return result;
            }
	    }

	    /* folders */

	    internal List<FontFolder> Folders
	    {
		    get { return folders; }
	    }

	    /// <summary>
	    /// The reader is closed only when location.TakesOwnership is set.
	    /// </summary>
	    public static FontCache Create(URI location)
	    {
            var reader = location.CreateXmlReader();
		    try
		    {
			    return Create(reader, location.Storage);
		    }
		    finally
		    {
			    if (location.TakesOwnership)
				    reader.Close();			    
		    }		    
	    }

	    /// <summary>
	    /// Moves to the first element and returns null if there is none, if it is not fonts-cache,
	    /// or if it is empty. Child fonts-folder elements become folders, and any other node is
	    /// skipped. Reading stops at the first end tag met in this loop or at the end of input, and
	    /// the index is rebuilt in either case.
	    /// </summary>
	    public static FontCache Create(System.Xml.XmlReader xml, UriResolver resolver)
	    {
		    while (xml.NodeType != System.Xml.XmlNodeType.Element)
			    if (!xml.Read())
				    return null;
		    if (xml.LocalName != "fonts-cache")
			    return null;
		    if (xml.IsEmptyElement)
			    return null;

		    var cache = new FontCache();

		    while (xml.Read())
		    {
			    switch (xml.NodeType)
			    {
				    case System.Xml.XmlNodeType.Element:
					    if (xml.LocalName == "fonts-folder")
					    {
                            var folder = FontFolder.Create(xml, resolver, cache);
						    if (folder != null)
							    cache.folders.Add(folder);
					    }
					    else
					    {
						    SkipElement(xml);
					    }
					    break;
				    case System.Xml.XmlNodeType.EndElement:
					    cache.RebuildIndex(resolver);
					    return cache;
				    default:
					    SkipElement(xml);
					    break;
			    }
		    }

		    cache.RebuildIndex(resolver);
		    return cache;
	    }

	    /// <summary>
	    /// Null is ignored. The folder's fonts are indexed at once, and the sorted Fonts list is
	    /// marked for rebuild.
	    /// </summary>
	    public void AddFolder(FontFolder folder)
	    {
		    if (folder == null)
			    return;
            folders.Add(folder);
		    this.fontListValid = false;

		    foreach (var font in folder.Fonts)
		    {
			    IndexFont(font);
		    }
	    }

	    /// <summary>
	    /// Only the first folder with an equal path is removed. Its fonts leave the index before
	    /// the folder is dropped, and matchCache is cleared so no stale ranking survives.
	    /// </summary>
	    public void RemoveFolder(string path)
	    {
		    var found = -1;
		    for (var i = 0; i < folders.Count; i++)
		    {
			    if (folders[i].Path == path)
			    {
				    found = i;
					break;
			    }
		    }

		    if (found != -1)
		    {
			    foreach (var font in folders[found].Fonts)
			    {
				    RemoveFromIndex(font);
			    }
				folders.RemoveAt(found);
				this.fontListValid = false;
				matchCache.Clear();
			}
        }

	    public void Save(string fileName)
	    {
            // The using block disposes the writer, which closes the file, after the nested Save
            // has flushed it.
            using (var writer = new System.Xml.XmlTextWriter(fileName, System.Text.Encoding.UTF8))
                Save(writer);
	    }

	    public void Save (System.Xml.XmlTextWriter writer)
	    {
		    writer.WriteStartElement ("fonts-cache");
		    foreach (var cur in folders)
			    cur.Save (writer);
		    writer.WriteEndElement ();
		    writer.Flush ();
	    }

	    /// <summary>
	    /// Rebuilt lazily under lock(this) from all folders in order, then sorted by
	    /// FontEntry.CompareTo: higher MatchRank first, then by name.
	    /// </summary>
	    internal List<FontEntry> Fonts
	    {
		    get
		    {
                lock (this)
                {
                    if (!fontListValid)
                    {
                        fonts = new List<FontEntry>();
                        foreach (var cur in folders)
                        {
                            foreach (var cur2 in cur.Fonts)
                            {
                                fonts.Add(cur2);
                            }
                        }
                        fonts.Sort();
                        this.fontListValid = true;
                    }
                }
			    return fonts;
		    }
	    }

	    /// <summary>
	    /// Each folder's Refresh may set the shared changed flag. Only if one did are the index and
	    /// matchCache cleared and every font re-indexed, so an unchanged cache keeps its index.
	    /// </summary>
	    public void RebuildIndex(UriResolver resolver)
	    {
		    var changed = false;
		    foreach (var cur in folders)
			    cur.Refresh(ref changed, resolver, this);

		    if (changed)
			    fontListValid = false;

		    if (changed)
		    {
			    index.Clear();
			    matchCache.Clear();
			    foreach (var folder in folders)
			    {
				    foreach (var font in folder.Fonts)
				    {
					    IndexFont(font);
				    }
			    }
			}
	    }

	    /// <summary>
	    /// The clone shares folder objects with the source but builds its own index, match cache
	    /// and font list.
	    /// </summary>
	    public FontCache Clone()
	    {
		    return new FontCache(this);
	    }

        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }
}
