/*
 * Holds the font entries found in one source: installed system fonts, the fixed set of standard
 * PDF Type1 fonts, a directory, or a folder saved earlier as XML. Entries are keyed by file path,
 * by path plus collection index for each face of a collection file, or by a prefixed name for
 * standard fonts. Save writes a folder as XML, and Create(XmlReader, ...) reads it back. Refresh
 * compares file times against lastUpdate, reuses entries for files that have not changed and
 * reports through a ref flag whether the set differs. Equality and hashing use only the path.
 */
using System;
using System.Collections.Generic;
using Dalronia.IO;
using System.Xml;
using System.IO;

namespace Dalronia.Fonts.Layout
{
	internal class FontFolder : IEquatable<FontFolder>
	{
		private const string SystemFontsPath = "System Fonts";

		private const string CollectionIndexPrefix = "Collection Index = ";

		private const string StandardFontsPath = "PDF Type1 Fonts";

		private const string StandardFontPrefix = "PDF Type1 Font ";

		/// <summary>
		/// Built on the first call to GetStandardFonts and shared by every later caller.
		/// </summary>
		private static FontFolder standardFonts;

		private Dictionary<string, FontEntry> fonts = new Dictionary<string, FontEntry>();

		private string path;

		private DateTime lastUpdate;

		public int Count => fonts.Count;

		public string Path => path;

		internal ICollection<FontEntry> Fonts => fonts.Values;

		private FontFolder()
		{
		}

		private void AddStandardFont(FontEntry font)
		{
			// Dictionary.Add throws on a duplicate key, so each standard font name must be
			// distinct.
			fonts.Add("PDF Type1 Font " + font.Name, font);
		}

		private void AddFont(FontEntry font)
		{
			// Entries whose location has no path are dropped, because the path is their key.
			if (!string.IsNullOrEmpty(font.Location.Path))
			{
				fonts.Add(font.Location.Path, font);
			}
		}

		private void AddCollection(List<FontEntry> entries)
		{
			for (int i = 0; i < entries.Count; i++)
			{
				// Each face gets its own key, such as "a.ttcCollection Index = 1" for the second
				// face of a.ttc. Refresh probes indices 0, 1, 2, ... until it finds a gap.
				fonts.Add(entries[i].Location.Path + "Collection Index = " + i, entries[i]);
			}
		}

		public static FontFolder CreateSystemFolder(UriResolver resolver, FontCache cache)
		{
			FontFolder folder = new FontFolder();
			folder.path = "System Fonts";
			folder.lastUpdate = DateTime.Now;
			ICollection<string> keys = InstalledFontLocator.GetInstalledFontFiles().Keys;
			foreach (string item in keys)
			{
				URI uri = resolver.Create(item);
				if (!URI.IsReadable(uri))
				{
					continue;
				}
				List<FontEntry> list;
				// Single-face files are tried before collections. Files that are neither, and
				// collections that load as null or empty, add nothing.
				if (Font.IsRecognizedFile(uri))
				{
					FontEntry entry = FontEntry.Create(uri, cache);
					if (entry != null)
					{
						folder.AddFont(entry);
					}
				}
				else if (Font.IsCollectionFile(uri) && (list = Font.LoadCollection(uri, cache)) != null && list.Count != 0)
				{
					folder.AddCollection(list);
				}
			}
			return folder;
		}

		public static FontFolder GetStandardFonts(FontCache cache)
		{
			if (standardFonts == null)
			{
				standardFonts = new FontFolder();
				standardFonts.path = "PDF Type1 Fonts";
				standardFonts.lastUpdate = DateTime.Now;
				// Creates one entry for each EncodingKind value from 0 through 13.
				for (int i = 0; i < 14; i++)
				{
					standardFonts.AddStandardFont(FontEntry.Create((EncodingKind)i, cache));
				}
			}
			return standardFonts;
		}

		public static FontFolder Create(XmlReader reader, UriResolver resolver, FontCache cache)
		{
			FontFolder folder = new FontFolder();
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					if (reader.LocalName == "last-update")
					{
						// If parsing fails, TryParse leaves DateTime.MinValue. A later Refresh
						// then finds no file older than lastUpdate and rebuilds every entry.
						DateTime.TryParse(reader.Value, out folder.lastUpdate);
					}
					else if (reader.LocalName == "path")
					{
						folder.path = reader.Value;
					}
				}
				while (reader.MoveToNextAttribute());
				reader.MoveToElement();
				// Steps off the start tag into the element's content, where the loop below reads
				// the font elements.
				reader.Read();
			}
			// Returns null when the saved path is missing or no longer names an existing
			// directory, so the caller receives no folder.
			if (folder.path == null || !Directory.Exists(folder.path))
			{
				return null;
			}
			if (reader.IsEmptyElement)
			{
				return folder;
			}
			// Font elements become entries, and any other element is skipped along with its
			// subtree. The first end tag closes the folder.
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					if (reader.LocalName == "font")
					{
						FontEntry entry = FontEntry.Create(reader, resolver, cache);
						if (entry != null)
						{
							folder.AddFont(entry);
						}
					}
					else
					{
						SkipElement(reader);
					}
					break;
				case XmlNodeType.EndElement:
					return folder;
				default:
					SkipElement(reader);
					break;
				}
			}
			return folder;
		}

		public static FontFolder Create(string directory, UriResolver resolver, FontCache cache)
		{
			FontFolder folder = new FontFolder();
			folder.lastUpdate = DateTime.Now;
			folder.path = directory;
			FontEntry entry;
			foreach (URI item in resolver.GetFiles(directory))
			{
				List<FontEntry> list;
				if (!URI.IsReadable(item))
				{
					continue;
				}
				if (Font.IsRecognizedFile(item))
				{
					entry = FontEntry.Create(item, cache);
					if (entry != null)
					{
						folder.AddFont(entry);
					}
				}
				else if (Font.IsCollectionFile(item) && (list = Font.LoadCollection(item, cache)) != null && list.Count != 0)
				{
					folder.AddCollection(list);
				}
			}
			return folder;
		}

		public bool Equals(FontFolder other)
		{
			return path == other.path;
		}

		public override int GetHashCode()
		{
			return path.GetHashCode();
		}

		public void Refresh(ref bool changed, UriResolver resolver, FontCache cache)
		{
			// The system branch rebuilds the whole map from the currently installed files. Files
			// dropped since the last scan vanish because they are never copied over.
			if (path == "System Fonts")
			{
				ICollection<string> keys = InstalledFontLocator.GetInstalledFontFiles().Keys;
				Dictionary<string, FontEntry> dictionary = new Dictionary<string, FontEntry>();
				{
					foreach (string item in keys)
					{
						// Files unchanged since the last scan reuse their stored entries, keyed by the
						// path or, for the faces of a collection, by the path and index; a file that
						// was never added has none.
						if (System.IO.File.GetLastWriteTime(item) < lastUpdate)
						{
							FontEntry stored;
							if (fonts.TryGetValue(item, out stored))
							{
								dictionary.Add(item, stored);
							}
							for (int i = 0; fonts.TryGetValue(item + CollectionIndexPrefix + i, out stored); i++)
							{
								dictionary.Add(item + CollectionIndexPrefix + i, stored);
							}
							continue;
						}
						// A changed file is re-created as one entry under its plain path, even if
						// it was stored as collection faces before.
						FontEntry font = FontEntry.Create(resolver.Create(item), cache);
						if (font != null)
						{
							dictionary.Add(item, font);
							changed = true;
						}
					}
				}
				// New entries already set changed. This check also catches removals when nothing
				// new was added.
				if (fonts.Count != dictionary.Count)
				{
					changed = true;
				}
				fonts = dictionary;
				lastUpdate = DateTime.Now;
			}
			else
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(path);
				if (!directoryInfo.Exists)
				{
					// A vanished directory reports a change only if the folder held entries. The
					// stored entries stay in place.
					if (fonts.Count != 0)
					{
						changed = true;
					}
					else
					{
						fonts.Clear();
					}
					lastUpdate = DateTime.Now;
				}
				else if (!(directoryInfo.LastWriteTime <= lastUpdate))
				{
					Dictionary<string, FontEntry> dictionary = new Dictionary<string, FontEntry>();
					foreach (URI file in resolver.GetFiles(path))
					{
						if (string.IsNullOrEmpty(file.Path))
						{
							continue;
						}
						if (file.LastWriteTime < lastUpdate)
						{
							FontEntry stored;
							if (fonts.TryGetValue(file.Path, out stored))
							{
								dictionary.Add(file.Path, stored);
							}
							for (int i = 0; fonts.TryGetValue(file.Path + CollectionIndexPrefix + i, out stored); i++)
							{
								dictionary.Add(file.Path + CollectionIndexPrefix + i, stored);
							}
							continue;
						}
						FontEntry font = FontEntry.Create(file, cache);
						if (font != null)
						{
							dictionary.Add(file.Path, font);
							changed = true;
						}
					}
					if (fonts.Count != dictionary.Count)
					{
						changed = true;
					}
					fonts = dictionary;
					lastUpdate = DateTime.Now;
				}
				else
				{
					lastUpdate = DateTime.Now;
				}
			}
		}

		public void Save(XmlTextWriter writer)
		{
			writer.WriteStartElement("fonts-folder");
			writer.WriteAttributeString("path", path);
			// The timestamp is written with DateTime.ToString and read back by DateTime.TryParse
			// in Create, so both sides depend on the current culture.
			writer.WriteAttributeString("last-update", lastUpdate.ToString());
			foreach (FontEntry value in fonts.Values)
			{
				value.Save(writer);
			}
			writer.WriteEndElement();
		}

		private static void SkipElement(XmlReader reader)
		{
			// ReadSubtree().Close() leaves the reader on the element's end tag, so the caller's
			// next Read moves past the whole element. Empty elements and non-element nodes need
			// nothing, because the next Read already advances.
			if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
			{
				reader.ReadSubtree().Close();
			}
		}
	}
}
