using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Dalronia.Fonts
{
	/// <summary>
	/// Static class to convert arrays to string output very useful for dumping fonts in string format.
	/// </summary>
	internal sealed class FontNameTables
	{
		#region Static Members
		/// <summary>
		/// The position in macLanguages is the Macintosh language ID, from 0 to 22.
		/// </summary>
		private static readonly string[] macLanguages;
		private static readonly Hashtable windowsLanguages;
		private static readonly Dictionary<CidFontKind, string> kindNames;
		private static readonly string[] unicodeEncodings;
		private static readonly string[] macEncodings;
		private static readonly string[] isoEncodings;
		private static readonly string[] windowsEncodings;
		#endregion

		#region Static Ctor

		/// <summary>
		/// Prevents instances of the Dump class.
		/// </summary>
		private FontNameTables() { }

		/// <summary>
		/// Static constructor for the Dump class.
		/// </summary>
		static FontNameTables()
		{
			#region Initialize Private members
			// The size must cover the highest index assigned below, which is 22.
			macLanguages = new string[23];
			// Keys are boxed ints, so lookups must pass an int. A boxed short or ushort would
			// never match.
			windowsLanguages = new Hashtable();
			kindNames = new Dictionary<CidFontKind, string>();

			// In these arrays the position is the encoding ID, so reordering changes every name.
			// For example, macEncodings[0] is "Roman".
			unicodeEncodings = new string[] { "Unicode 1.0", "Unicode 1.1", "ISO 10646:1993", "Unicode 2.0" };
			macEncodings = new string[] { "Roman", "Japanese", "Traditional Chinese", "Korean", "Arabic", "Hebrew", "Greek", "Russian", "RSymbol",
							  "Devanagari", "Gurmukhi", "Gujarati", "Oriya", "Bengali", "Tamil", "Telugu", "Kannada", "Malayalam",
							  "Sinhalese", "Burmese", "Khmer", "Thai", "Laotian", "Georgian", "Armenian", "Simplified Chinese",
							  "Tibetan", "Mongolian", "Geez", "Slavic", "Vietnamese", "Sindhi", "Uninterp" };
			isoEncodings = new string[] { "7-bit ASCII", "ISO 10646", "ISO 8859-1" };
			windowsEncodings = new string[] { "Symbol", "Unicode", "ShiftJIS", "Big5", "PRC", "Wansung", "Johab" };

			// ToString looks up every CidFontKind here, and a kind not listed throws
			// KeyNotFoundException.
			kindNames[CidFontKind.CFFFontCollection] = "CFFFontCollection";
			kindNames[CidFontKind.CFFMultipleMasterFont] = "CFFMultipleMasterFont";
			kindNames[CidFontKind.CIDFontType0] = "CIDFontType0";
			kindNames[CidFontKind.CIDFontType1] = "CIDFontType1";
			kindNames[CidFontKind.CIDFontType2] = "CIDFontType2";
			kindNames[CidFontKind.CIDFontType4] = "CIDFontType4";
			kindNames[CidFontKind.OpenTypeFont] = "OpenTypeFont";
			kindNames[CidFontKind.OriginalCompositeFont] = "OriginalCompositeFont";
			kindNames[CidFontKind.PSMultipleMasterFont] = "PSMultipleMasterFont";
			kindNames[CidFontKind.FontCollectionReader] = "TrueTypeCollection";
			kindNames[CidFontKind.TrueTypeFont] = "TrueTypeFont";
			kindNames[CidFontKind.Type0Font] = "Type0Font";
			kindNames[CidFontKind.Type14Font] = "Type14Font";
			kindNames[CidFontKind.Type1Font] = "Type1Font";
			kindNames[CidFontKind.Type2Font] = "Type2Font";
			kindNames[CidFontKind.Type3Font] = "Type3Font";
			kindNames[CidFontKind.Type42Font] = "Type42Font";
			kindNames[CidFontKind.Type4Font] = "Type4Font";
			kindNames[CidFontKind.Type5Font] = "Type5Font";

			macLanguages[0] = "English";
			macLanguages[1] = "French";
			macLanguages[2] = "German";
			macLanguages[3] = "Italian";
			macLanguages[4] = "Dutch";
			macLanguages[5] = "Swedish";
			macLanguages[6] = "Spanish";
			macLanguages[7] = "Danish";
			macLanguages[8] = "Portuguese";
			macLanguages[9] = "Norwegian";
			macLanguages[10] = "Hebrew";
			macLanguages[11] = "Japanese";
			macLanguages[12] = "Arabic";
			macLanguages[13] = "Finnish";
			macLanguages[14] = "Greek";
			macLanguages[15] = "Icelandic";
			macLanguages[16] = "Maltese";
			macLanguages[17] = "Turkish";
			macLanguages[18] = "Yugoslavian";
			macLanguages[19] = "Chinese";
			macLanguages[20] = "Urdu";
			macLanguages[21] = "Hindi";
			macLanguages[22] = "Thai";

			windowsLanguages[1052] = "Albanian";
			windowsLanguages[1069] = "Basque";
			windowsLanguages[1059] = "Belarussian";
			windowsLanguages[1026] = "Bulgarian";
			windowsLanguages[1027] = "Catalan";
			windowsLanguages[1050] = "Croatian";
			windowsLanguages[1029] = "Chzech";
			windowsLanguages[1030] = "Danish";
			windowsLanguages[1043] = "Dutch (Standard)";
			windowsLanguages[2067] = "Dutch (Flemish)";
			windowsLanguages[1033] = "English (American)";
			windowsLanguages[2057] = "English (British)";
			windowsLanguages[3081] = "English (Australian)";
			windowsLanguages[4105] = "English (Canadian)";
			windowsLanguages[5129] = "English (New Zealand)";
			windowsLanguages[6153] = "English (Ireland)";
			windowsLanguages[1061] = "Estonian";
			windowsLanguages[1035] = "Finnish";
			windowsLanguages[1036] = "French (Standard)";
			windowsLanguages[2060] = "French (Belgian)";
			windowsLanguages[3084] = "French (Canadian)";
			windowsLanguages[4108] = "French (Swiss)";
			windowsLanguages[5132] = "French (Luxembourg)";
			windowsLanguages[1031] = "German (Standard)";
			windowsLanguages[2055] = "German (Swiss)";
			windowsLanguages[3079] = "German (Austrian)";
			windowsLanguages[4103] = "German (Luxembourg)";
			windowsLanguages[5127] = "German (Liechtenstein)";
			windowsLanguages[1032] = "Greek";
			windowsLanguages[1038] = "Hungarian";
			windowsLanguages[1039] = "Icelandic";
			windowsLanguages[1040] = "Italian (Standard)";
			windowsLanguages[2064] = "Italian (Swiss)";
			windowsLanguages[1062] = "Latvian";
			windowsLanguages[1063] = "Lithuanian";
			windowsLanguages[1071] = "Macedonian";
			windowsLanguages[1044] = "Norwegian (Bokmal)";
			windowsLanguages[2068] = "Norwegian (Nynorsk)";
			windowsLanguages[1045] = "Polish";
			windowsLanguages[1046] = "Portuguese (Brazilian)";
			windowsLanguages[2070] = "Portuguese (Standard)";
			windowsLanguages[1048] = "Romanian";
			windowsLanguages[1049] = "Russian";
			windowsLanguages[1051] = "Slovak";
			windowsLanguages[1060] = "Slovenian";
			windowsLanguages[1034] = "Spanish (Traditional)";
			windowsLanguages[2058] = "Spanish (Mexican)";
			windowsLanguages[3082] = "Spanish (Modern)";
			windowsLanguages[1053] = "Swedish";
			windowsLanguages[1055] = "Turkish";
			windowsLanguages[1058] = "Ukranian";
			windowsLanguages[1041] = "Japanese";
			windowsLanguages[1028] = "Chinese Taiwan";
			windowsLanguages[2052] = "Chinese PRC";
			windowsLanguages[3076] = "Chinese Hong-Kong";
			windowsLanguages[4100] = "Chinese Singapore";
			windowsLanguages[5124] = "Chinese Macau";
			windowsLanguages[1042] = "Korean";
			#endregion
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Converts object to string depending on its type.
		/// For top-level datatypes this function is called from all
		/// dumping methods. This function analyses the object type
		/// and calls the appropriate dumping method. Since this is a
		/// static class, this function can be called by any class to
		/// dump an object of any type. Very useful for debugging.
		/// </summary>
		/// <param name="value">Object to dump, must be of top-level type.</param>
		/// <returns>String format of the specified object.</returns>
		public static string ToString(object value)
		{
			#region Determine type and call appropriate function

			// The value must not be null, since GetType is called on it.
			var type = value.GetType();

			if (type == typeof(Rectangle))
			{
				var rect = (Rectangle)value;
				// Printed as corners, so a box built from FontBBox prints its original values. For
				// example, Rectangle(-50, -200, 1050, 1100) gives "[-50 -200 1000 900]".
				return string.Format("[{0} {1} {2} {3}]", rect.Left, rect.Top, rect.Right, rect.Bottom);
			}
			if (type == typeof(CidFontKind))
				return kindNames[(CidFontKind)value];

			if (value is Array)
			{
				var array = value as Array;
				var text = "[";

				foreach (var obj in array)
				{
					// Elements must not be null. The trailing space is removed below, and an empty
					// array gives "[]".
					text += (obj.ToString() + ' ');
				}

				return (array.Length > 0 ? text.Remove(text.Length - 1, 1) : text) + ']';
			}

			return value.ToString();

			#endregion
		}

		/// <summary>
		/// Converts kern format flags to string.
		/// </summary>
		/// <param name="coverage">the flags of the kerning table.</param>
		/// <returns>String format of the flags.</returns>
		public static string DescribeCoverage(int coverage)
		{
			#region Convert flags to string and return

			var result = "";
			// Bit 0 selects Horizontal or Vertical, and bit 1 selects Minimum or Kerning. For
			// example, 0x0001 gives "Horizontal Kerning".
			if ((coverage & 0x0001) == 1)
				result += "Horizontal";
			else
				result += "Vertical";

			if ((coverage & 0x0002) != 0)
				result += " Minimum";
			else
				result += " Kerning";

			// CrossStream is printed only when bit 15 is clear. For example, 0x0005 adds it but
			// 0x8005 does not.
			if (((coverage & 0x0004) != 0) && ((coverage & 0x8000) == 0))
				result += " CrossStream";

			if ((coverage & 0x0008) != 0)
				result += " Override";

			return result;

			#endregion
		}

		/// <summary>
		/// Converts the platform id to string.
		/// </summary>
		/// <param name="platformId">ID of the platform to dump.</param>
		/// <returns>String format of the specified ID.</returns>
		public static string PlatformName(int platformId)
		{
			#region Convert platform ID to string

			// These are the platform IDs used by the TrueType name and cmap tables.
			switch (platformId)
			{
				case 0:
					return "Unicode";

				case 1:
					return "Macintosh";

				case 2:
					return "ISO";

				case 3:
					return "Microsoft";

				case 4:
					return "Custom";

				default:
					return "Unknown";
			}

			#endregion
		}

		/// <summary>
		/// Converts platform specific encoding to string.
		/// </summary>
		/// <param name="platformId">ID of the platform.</param>
		/// <param name="encodingId">ID of the specific encoding for the platform.</param>
		/// <returns>String format of the specified encoding.</returns>
		public static string EncodingName(int platformId, int encodingId)
		{
			#region Convert platform specific encoding ID to string

			switch (platformId)
			{
				case 0:
					// Only the upper bound is checked, so IDs above the table give "" and a
					// negative ID throws.
					if (encodingId < unicodeEncodings.Length)
						return unicodeEncodings[encodingId];

					return "";

				case 1:
					if (encodingId < macEncodings.Length)
						return macEncodings[encodingId];

					return "";

				case 2:
					if (encodingId < isoEncodings.Length)
						return isoEncodings[encodingId];

					return "";

				case 3:
					if (encodingId < windowsEncodings.Length)
						return windowsEncodings[encodingId];

					// Encoding 10 lies beyond the table's indices 0 to 6, so it is checked
					// separately.
					if (encodingId == 10)
						return "UCS4";

					return "";

				default:

					return "";
			}

			#endregion
		}

		/// <summary>
		/// Converts platform and platform specific ID to language.
		/// </summary>
		/// <param name="platformId">ID of the platform.</param>
		/// <param name="languageId">Language ID for the platform.</param>
		/// <returns>String format of the specified language.</returns>
		public static string LanguageName(int platformId, int languageId)
		{
			#region Convert platform and platform specific ID to language

			// Only the Macintosh and Microsoft platforms have language names. Every other platform
			// gives "".
			switch (platformId)
			{
				case 1:
					if (languageId < macLanguages.Length)
						return macLanguages[languageId];

					return "";

				case 3:
					// Windows language IDs not listed give "". For example, 1033 gives "English
					// (American)".
					if (windowsLanguages.ContainsKey(languageId))
						return (string)windowsLanguages[languageId];

					return "";

				default:
					return "";
			}

			#endregion
		}

		/// <summary>
		/// Dumps almost human readable format of platform, specific and language ID.
		/// </summary>
		/// <param name="platformId">ID of the platform.</param>
		/// <param name="specificId">Specific ID of the platform.</param>
		/// <returns>Somewhat human readable information.</returns>
		public static string FullEncodingName(int platformId, int specificId)
		{
			#region Analyse platform and dump the specified ID

			switch (platformId)
			{
				// Unicode and ISO return the bare encoding name, or "Unknown" when it is not in
				// the table.
				case 0:
				case 2:
					var str = EncodingName(platformId, specificId);
					if (str != "")
						return str;
					return "Unknown";

				case 1:
				default:
					// Other platforms are prefixed with the platform name. For example, (1, 0)
					// gives "Macintosh Roman", and (3, 20) gives "Microsoft " with an empty
					// encoding part.
					return PlatformName(platformId) + ' ' + EncodingName(platformId, specificId);
			}

			#endregion
		}

		/// <summary>
		/// Dumps flag of a simple glyph in human readable format.
		/// </summary>
		/// <param name="flag">the glyphs flag.</param>
		/// <returns>the flag data in somewhat human readable format.</returns>
		public static string DescribeGlyphFlags(byte flag)
		{
			#region Analyse the flag and dump in human readable format

			// Each set bit adds "name; ", so non-empty output ends in "; ". For example, 0x09
			// gives "On Curve; Repeat; ". Bits 0x40 and 0x80 are ignored.
			string result = "";
			if ((flag & 0x01) != 0)
				result += "On Curve; ";
			if ((flag & 0x02) != 0)
				result += "x-Short Vector; ";
			if ((flag & 0x04) != 0)
				result += "y-Short Vector; ";
			if ((flag & 0x08) != 0)
				result += "Repeat; ";
			if ((flag & 0x10) != 0)
				result += "This x is same; ";
			if ((flag & 0x20) != 0)
				result += "This y is same; ";

			return result;

			#endregion
		}

		/// <summary>
		/// Dumps array of type Array.
		/// </summary>
		/// <param name="array">Array to dump.</param>
		/// <returns>String containing dumped information.</returns>
		public static string FormatArray(Array array)
		{
			#region First Stage : Dump to string.

			// Unlike the array branch of ToString, null elements do not throw here. String
			// concatenation turns them into empty entries.
			var result = "[";

			foreach (var obj in array)
			{
				result += obj + " ";
			}

			// Removes the trailing space. An empty array gives "[]".
			if (array.Length > 0)
				result = result.Remove(result.Length - 1, 1);
			return result + "]";

			#endregion
		}
		#endregion
	}
}
