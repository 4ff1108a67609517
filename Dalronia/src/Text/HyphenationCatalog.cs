/*
 * Builds a hyphenation catalog from locale XML in which each child of the root describes one
 * language. A language may hold alphabets, a pattern resource name, exception words, country
 * variants and script variants. Languages are stored under their two- and three-letter codes.
 * Variants fall back to the language's alphabets and resource when they omit them. FindPattern and
 * FindPatternByPath look up a language and narrow it to a script variant, then to a country
 * variant. Parsing is one forward pass over the XmlReader, in which each helper starts on a start
 * tag and consumes through its element's end tag.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using Dalronia.Collections;

namespace Dalronia.Text {
	internal class HyphenationCatalog {
		/// <summary>
		/// Accepts only two or three lowercase ASCII letters, so "en" and "deu" pass while "EN" and
		/// "en_US" do not.
		/// </summary>
		private static readonly Regex LanguageCode = new Regex("^[a-z]{2,3}$", RegexOptions.Compiled);

		private readonly StringSegmentTable<HyphenationPattern> patterns;

		private HyphenationCatalog() {
			patterns = new StringSegmentTable<HyphenationPattern>(7, false);
		}

		public StringSegmentTable<HyphenationPattern> PatternsByName {
			get { return patterns; }
		}

		public static HyphenationCatalog Create(XmlReader reader) {
			HyphenationCatalog catalog = new HyphenationCatalog();
			List<string> names = new List<string>(3);
			// Each element met here is read as one language and stored under every code it
			// declares. A language with no valid code is dropped, and a later language with the
			// same code replaces the earlier one. The root's end tag ends the loop.
			while (reader.Read()) {
				switch (reader.NodeType) {
				case XmlNodeType.Element:
					HyphenationPattern pattern = ReadLanguage(reader, names);
					foreach (string name in names)
						catalog.patterns[name] = pattern;
					break;
				case XmlNodeType.EndElement:
					return catalog;
				}
			}
			return catalog;
		}

		/// <summary>
		/// Codes come from name2 and from the semicolon-separated name3; for example,
		/// name3="srp;scc" adds both. Codes that fail LanguageCode are skipped.
		/// </summary>
		private static void ReadNames(XmlReader reader, ICollection<string> names) {
			names.Clear();
			string code = reader.GetAttribute("name2");
			if (!string.IsNullOrEmpty(code) && LanguageCode.IsMatch(code))
				names.Add(code);
			code = reader.GetAttribute("name3");
			if (!string.IsNullOrEmpty(code)) {
				foreach (string part in code.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries)) {
					if (LanguageCode.IsMatch(part))
						names.Add(part);
				}
			}
		}

		/// <summary>
		/// A missing, empty or multi-character hyphen attribute falls back to '-'.
		/// </summary>
		private static char ReadHyphenChar(XmlReader reader) {
			string hyphen = reader.GetAttribute("hyphen");
			if (string.IsNullOrEmpty(hyphen) || hyphen.Length > 1)
				return '-';
			return hyphen[0];
		}

		/// <summary>
		/// Values pass down in document order: a country or script element gets only the alphabets,
		/// resource and exceptions read before it. A missing or unknown script attribute gives
		/// Zzzz. Each recognised child's helper consumes that child's end tag, so the next end tag
		/// seen here closes the language.
		/// </summary>
		private static HyphenationPattern ReadLanguage(XmlReader reader, ICollection<string> names) {
			string low = string.Empty;
			string high = string.Empty;
			string resource = string.Empty;
			StringSegmentTable<int[]> exceptions = null;
			StringSegmentTable<HyphenationPattern> countries = null;
			ChainedDictionary<CharWidthTable, HyphenationPattern> scripts = null;

			ReadNames(reader, names);
			CharWidthTable script;
			if (!CommonUtilities.TryGetScriptCode(reader.GetAttribute("script"), out script))
				script = CharWidthTable.Zzzz;

			bool reading = true;
			while (reading && reader.Read()) {
				switch (reader.NodeType) {
				case XmlNodeType.Element:
					switch (reader.Name) {
					case "alphabet-low":
						if (!reader.IsEmptyElement)
							low = ReadText(reader);
						break;
					case "alphabet-high":
						if (!reader.IsEmptyElement)
							high = ReadText(reader);
						break;
					case "hyph":
						if (!reader.IsEmptyElement)
							resource = ReadText(reader);
						break;
					case "hyph-exceptions": {
						char hyphenChar = ReadHyphenChar(reader);
						string text = reader.IsEmptyElement ? string.Empty : ReadText(reader);
						if (exceptions == null)
							exceptions = new StringSegmentTable<int[]>(7, true);
						ParseExceptions(text, hyphenChar, exceptions);
						break;
					}
					case "country": {
						List<string> countryNames = new List<string>();
						// A fresh name list keeps ReadNames from clearing the language's own
						// codes, which Create still needs.
						HyphenationPattern country = ReadCountry(reader, low, high, script, resource, exceptions, countryNames);
						if (countries == null)
							countries = new StringSegmentTable<HyphenationPattern>(3, false);
						foreach (string name in countryNames)
							countries[name] = country;
						break;
					}
					case "script":
						if (scripts == null)
							scripts = new ChainedDictionary<CharWidthTable, HyphenationPattern>();
						ReadScript(scripts, reader, low, high, resource, exceptions);
						break;
					}
					break;
				case XmlNodeType.EndElement:
					reading = false;
					break;
				}
			}
			return new HyphenationPattern(low, high, script, resource, countries, scripts, exceptions);
		}

		/// <summary>
		/// Values the country omits fall back to those passed in, and its script defaults to the
		/// parent's. An unknown child element throws XmlSchemaValidationException.
		/// </summary>
		private static HyphenationPattern ReadCountry(XmlReader reader, string low, string high, CharWidthTable script,
			string resource, StringSegmentTable<int[]> exceptions, ICollection<string> names) {
			string countryLow = null;
			string countryHigh = null;
			string countryResource = null;
			// A country without its own exceptions uses the parent's table object itself.
			StringSegmentTable<int[]> countryExceptions = exceptions;

			ReadNames(reader, names);
			CharWidthTable countryScript;
			if (!CommonUtilities.TryGetScriptCode(reader.GetAttribute("script"), out countryScript))
				countryScript = script;

			bool reading = true;
			while (reading && reader.Read()) {
				switch (reader.NodeType) {
				case XmlNodeType.Element:
					switch (reader.Name) {
					case "alphabet-low":
						if (!reader.IsEmptyElement)
							countryLow = ReadText(reader);
						break;
					case "alphabet-high":
						if (!reader.IsEmptyElement)
							countryHigh = ReadText(reader);
						break;
					case "hyph":
						if (!reader.IsEmptyElement)
							countryResource = ReadText(reader);
						break;
					case "hyph-exceptions": {
						char hyphenChar = ReadHyphenChar(reader);
						string text = reader.IsEmptyElement ? string.Empty : ReadText(reader);
						// A country's own exceptions go into a new table built from the parent's,
						// so the parent's table is not changed.
						countryExceptions = exceptions != null
							? new StringSegmentTable<int[]>((IDictionary<string, int[]>) exceptions)
							: new StringSegmentTable<int[]>(7, true);
						ParseExceptions(text, hyphenChar, countryExceptions);
						break;
					}
					default:
						throw new XmlSchemaValidationException(string.Format("{0} - unexpected element", reader.Name));
					}
					break;
				case XmlNodeType.EndElement:
					reading = false;
					break;
				}
			}
			countryLow = countryLow ?? low;
			countryHigh = countryHigh ?? high;
			countryResource = countryResource ?? resource;
			return new HyphenationPattern(countryLow, countryHigh, countryScript, countryResource, null, null, countryExceptions);
		}

		/// <summary>
		/// A script whose name attribute is not a known script code is skipped entirely. Countries
		/// nested in it receive the values this script has read so far and no exceptions. The
		/// script has exceptions only if it declares hyph-exceptions, and those start from the
		/// language's table. The result replaces any earlier variant for the same script.
		/// </summary>
		private static void ReadScript(IDictionary<CharWidthTable, HyphenationPattern> scripts, XmlReader reader,
			string low, string high, string resource, StringSegmentTable<int[]> exceptions) {
			string scriptLow = null;
			string scriptHigh = null;
			string scriptResource = null;
			StringSegmentTable<int[]> scriptExceptions = null;
			StringSegmentTable<HyphenationPattern> countries = null;

			CharWidthTable script;
			if (!CommonUtilities.TryGetScriptCode(reader.GetAttribute("name"), out script)) {
				SkipElement(reader);
				return;
			}

			bool reading = true;
			while (reading && reader.Read()) {
				switch (reader.NodeType) {
				case XmlNodeType.Element:
					switch (reader.Name) {
					case "alphabet-low":
						if (!reader.IsEmptyElement)
							scriptLow = ReadText(reader);
						break;
					case "alphabet-high":
						if (!reader.IsEmptyElement)
							scriptHigh = ReadText(reader);
						break;
					case "hyph":
						if (!reader.IsEmptyElement)
							scriptResource = ReadText(reader);
						break;
					case "hyph-exceptions": {
						char hyphenChar = ReadHyphenChar(reader);
						string text = reader.IsEmptyElement ? string.Empty : ReadText(reader);
						scriptExceptions = exceptions != null
							? new StringSegmentTable<int[]>((IDictionary<string, int[]>) exceptions)
							: new StringSegmentTable<int[]>(7, true);
						ParseExceptions(text, hyphenChar, scriptExceptions);
						break;
					}
					case "country": {
						List<string> countryNames = new List<string>();
						HyphenationPattern country = ReadCountry(reader, scriptLow, scriptHigh, script, scriptResource, null, countryNames);
						if (countries == null)
							countries = new StringSegmentTable<HyphenationPattern>(3, false);
						foreach (string name in countryNames)
							countries[name] = country;
						break;
					}
					default:
						throw new XmlSchemaValidationException(string.Format("{0} - unexpected element", reader.Name));
					}
					break;
				case XmlNodeType.EndElement:
					reading = false;
					break;
				}
			}
			scriptLow = scriptLow ?? low;
			scriptHigh = scriptHigh ?? high;
			scriptResource = scriptResource ?? resource;
			scripts[script] = new HyphenationPattern(scriptLow, scriptHigh, script, scriptResource, countries, null, scriptExceptions);
		}

		/// <summary>
		/// Words are split on whitespace, and each hyphen character records the number of letters
		/// before it. For example, "hy-phen-ation" with '-' stores "hyphenation" with breaks [2,
		/// 6]. The buffers hold 100 letters and 100 breaks per word; more throws
		/// IndexOutOfRangeException. A later entry for the same word replaces the earlier one.
		/// </summary>
		private static void ParseExceptions(IEnumerable<char> text, char hyphenChar, StringSegmentTable<int[]> exceptions) {
			char[] word = new char[100];
			int length = 0;
			int[] breaks = new int[100];
			int count = 0;
			foreach (char c in text) {
				if (c == '\t' || c == '\n' || c == '\r' || c == ' ') {
					if (length > 0)
						StoreException(word, length, breaks, count, exceptions);
					length = count = 0;
				} else if (c == hyphenChar) {
					breaks[count++] = length;
				} else {
					word[length++] = c;
				}
			}
			if (length > 0)
				StoreException(word, length, breaks, count, exceptions);
		}

		private static void StoreException(char[] word, int length, int[] breaks, int count, StringSegmentTable<int[]> exceptions) {
			// Only the used breaks are copied, because the buffer is reused for the next word.
			int[] positions = new int[count];
			Array.Copy(breaks, positions, count);
			exceptions[new string(word, 0, length)] = positions;
		}

		/// <summary>
		/// Returns the trimmed value of the last text or CDATA node and consumes the end tag. A
		/// nested element throws.
		/// </summary>
		private static string ReadText(XmlReader reader) {
			if (reader.IsEmptyElement)
				return string.Empty;
			string text = string.Empty;
			string name = reader.Name;
			while (reader.Read()) {
				switch (reader.NodeType) {
				case XmlNodeType.Text:
				case XmlNodeType.CDATA:
					text = reader.Value.Trim();
					break;
				case XmlNodeType.EndElement:
					return text;
				case XmlNodeType.Element:
					throw new XmlSchemaValidationException(string.Format("{0} couldn't have child elements.", name));
				}
			}
			return text;
		}

		/// <summary>
		/// Consumes everything through this element's end tag. Nested non-empty elements recurse,
		/// so their end tags are not mistaken for this one.
		/// </summary>
		private static void SkipElement(XmlReader reader) {
			if (reader.IsEmptyElement)
				return;
			while (reader.Read()) {
				switch (reader.NodeType) {
				case XmlNodeType.Element:
					if (!reader.IsEmptyElement)
						SkipElement(reader);
					break;
				case XmlNodeType.EndElement:
					return;
				}
			}
		}

		/// <summary>
		/// The language is narrowed first to a script variant, then to a country variant of
		/// whichever pattern was chosen. A missing variant keeps the broader pattern. Zzzz, the
		/// reader's default when no script is given, skips the script step. An empty or unknown
		/// name returns null.
		/// </summary>
		public HyphenationPattern FindPattern(string name, CharWidthTable script, string country) {
			HyphenationPattern pattern = null;
			if (!string.IsNullOrEmpty(name))
				patterns.TryGetValue(name, out pattern);
			if (pattern == null)
				return null;
			HyphenationPattern variant;
			if (script != CharWidthTable.Zzzz && pattern.ScriptPatterns != null && pattern.ScriptPatterns.TryGetValue(script, out variant))
				pattern = variant;
			if (!string.IsNullOrEmpty(country) && pattern.SubPatterns != null && pattern.SubPatterns.TryGetValue(country, out variant))
				pattern = variant;
			return pattern;
		}

		public HyphenationPattern FindPatternByPath(string path) {
			// Path like "sr-Latn-RS": the first part is the language, and the rest are tried as
			// script codes, then as country codes under 4 characters. Unmatched parts are ignored.
			// A run without a language (the Word reader's unset lang, null) has no pattern, as in FindPattern.
			if (path == null)
				return null;
			string[] parts = path.Split(new char[] {'-'}, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return null;
			HyphenationPattern pattern;
			if (!patterns.TryGetValue(parts[0], out pattern))
				return null;
			// Each part narrows the pattern found so far. A part that parses as a script code is
			// tried only as a script. Country variants have no sub-tables, so parts after a
			// country match change nothing.
			for (int i = 1; i < parts.Length; i++) {
				HyphenationPattern variant;
				CharWidthTable script;
				if (CommonUtilities.TryGetScriptCode(parts[i], out script)) {
					if (pattern.ScriptPatterns != null && pattern.ScriptPatterns.TryGetValue(script, out variant))
						pattern = variant;
				} else if (!string.IsNullOrEmpty(parts[i]) && pattern.SubPatterns != null && parts[i].Length < 4 && pattern.SubPatterns.TryGetValue(parts[i], out variant)) {
					pattern = variant;
				}
			}
			return pattern;
		}
	}
}
