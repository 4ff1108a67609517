/*
 * Holds one hyphenation variant: its alphabets, script, pattern resource name, optional country
 * and script sub-variants, and exception words. Pattern data is loaded from an embedded resource
 * on first access to Dictionary, and only for '#'-prefixed names. The catalog builds these objects
 * and chooses among them by language, script and country.
 */
using System.Reflection;
using Dalronia.Collections;

namespace Dalronia.Text {
	internal class HyphenationPattern {
		private readonly string lowAlphabet;
		private readonly string highAlphabet;
		private readonly CharWidthTable script;
		private readonly string resourceName;
		private readonly StringSegmentTable<HyphenationPattern> subPatterns;
		private readonly ChainedDictionary<CharWidthTable, HyphenationPattern> scriptPatterns;
		/// <summary>
		/// Maps each word to its break offsets, each being the number of letters before an allowed
		/// hyphen. This table may be the same object as the parent language's.
		/// </summary>
		private readonly StringSegmentTable<int[]> exceptions;
		private Unicode.Hyphenator.HyphenationPattern dictionary;
		private bool loaded;

		internal HyphenationPattern(string lowAlphabet, string highAlphabet, CharWidthTable script, string resourceName,
			StringSegmentTable<HyphenationPattern> subPatterns, ChainedDictionary<CharWidthTable, HyphenationPattern> scriptPatterns,
			StringSegmentTable<int[]> exceptions) {
			this.lowAlphabet = lowAlphabet;
			this.highAlphabet = highAlphabet;
			this.script = script;
			this.resourceName = resourceName;
			this.subPatterns = subPatterns;
			this.scriptPatterns = scriptPatterns;
			this.exceptions = exceptions;
			dictionary = null;
			loaded = false;
		}

		public string LowAlphabet {
			get { return lowAlphabet; }
		}

		public string HighAlphabet {
			get { return highAlphabet; }
		}

		public CharWidthTable Script {
			get { return script; }
		}

		public string ResourceName {
			get { return resourceName; }
		}

		public StringSegmentTable<HyphenationPattern> SubPatterns {
			get { return subPatterns; }
		}

		public ChainedDictionary<CharWidthTable, HyphenationPattern> ScriptPatterns {
			get { return scriptPatterns; }
		}

		/// <summary>
		/// The text after '#' is matched as a suffix of the embedded resource names, and the first
		/// match wins. The loaded flag is set only after Parse returns, so a throwing parse is
		/// retried on the next access. Names without '#' leave the result null.
		/// </summary>
		internal Unicode.Hyphenator.HyphenationPattern Dictionary {
			get {
				if (!loaded && resourceName.StartsWith("#")) {
					Assembly assembly = Assembly.GetExecutingAssembly();
					string name = string.Empty;
					foreach (string resource in assembly.GetManifestResourceNames()) {
						if (resource.EndsWith(resourceName.Substring(1))) {
							name = resource;
							break;
						}
					}
					dictionary = Unicode.Hyphenator.HyphenationPattern.Parse(assembly, name);
					loaded = true;
				}
				return dictionary;
			}
		}

		/// <summary>
		/// True once data is loaded or whenever a resource name is set, including names without '#'
		/// that Dictionary never loads.
		/// </summary>
		internal bool HasData {
			get { return loaded || !string.IsNullOrEmpty(resourceName); }
		}

		internal StringSegmentTable<int[]> Exceptions {
			get { return exceptions; }
		}
	}
}
