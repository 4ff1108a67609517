/*
 * Decides which dump sections the viewer lists for a font, and in what order. The static
 * constructor builds three tables: the base sections for each font kind, the display name for each
 * section kind, and the font kinds that may show kerning. GetDumpSections copies the base list for
 * the font's kind, then uses AppendSection to add Encoding for a CIDFontType2 font with a
 * non-empty encoding and Kerning when the font has kerning data. It always appends Dump last. For
 * example, a TrueTypeFont with kerning data yields Font Info, Encoding, Glyphs, Kerning, Dump.
 */
using System.Collections.Generic;

namespace Dalronia.Fonts
{
	/// <summary>
	/// Encapsulating all TreeNode structures for each individual font type.
	/// </summary>
	internal sealed class FontDumpSections
	{
		#region Private members
		/// <summary>
		/// Only the seven kinds set up in the static constructor are keys, so GetDumpSections
		/// throws KeyNotFoundException for any other kind.
		/// </summary>
		private static Dictionary<CidFontKind, List<CharsetKind>> sectionsByKind;
		private static List<CidFontKind> kindsWithKerning;
		/// <summary>
		/// This table is public and writable, but both methods expect an entry for every section
		/// they look up.
		/// </summary>
		public static Dictionary<CharsetKind, string> SectionNames;
		#endregion

		#region Static Ctor
		private FontDumpSections(){}

		static FontDumpSections()
		{
			#region Initialize data structures
			sectionsByKind = new Dictionary<CidFontKind, List<CharsetKind>>();
			kindsWithKerning = new List<CidFontKind>();
			SectionNames = new Dictionary<CharsetKind, string>();

			sectionsByKind[CidFontKind.Type1Font] = new List<CharsetKind>();
			sectionsByKind[CidFontKind.Type2Font] = new List<CharsetKind>();
			sectionsByKind[CidFontKind.Type3Font] = new List<CharsetKind>();
			sectionsByKind[CidFontKind.TrueTypeFont] = new List<CharsetKind>();
			sectionsByKind[CidFontKind.OpenTypeFont] = new List<CharsetKind>();
			sectionsByKind[CidFontKind.CIDFontType2] = new List<CharsetKind>();
			sectionsByKind[CidFontKind.Type42Font] = new List<CharsetKind>();

			sectionsByKind[CidFontKind.Type1Font].Add(CharsetKind.FontInfo);
			sectionsByKind[CidFontKind.Type1Font].Add(CharsetKind.Encoding);
			sectionsByKind[CidFontKind.Type1Font].Add(CharsetKind.Glyphs);

			sectionsByKind[CidFontKind.Type2Font].Add(CharsetKind.FontInfo);
			sectionsByKind[CidFontKind.Type2Font].Add(CharsetKind.Encoding);
			sectionsByKind[CidFontKind.Type2Font].Add(CharsetKind.Glyphs);

			sectionsByKind[CidFontKind.TrueTypeFont].Add(CharsetKind.FontInfo);
			sectionsByKind[CidFontKind.TrueTypeFont].Add(CharsetKind.Encoding);
			sectionsByKind[CidFontKind.TrueTypeFont].Add(CharsetKind.Glyphs);

			sectionsByKind[CidFontKind.OpenTypeFont].Add(CharsetKind.FontInfo);
			sectionsByKind[CidFontKind.OpenTypeFont].Add(CharsetKind.Encoding);
			sectionsByKind[CidFontKind.OpenTypeFont].Add(CharsetKind.Glyphs);

			sectionsByKind[CidFontKind.Type42Font].Add(CharsetKind.FontInfo);
			sectionsByKind[CidFontKind.Type42Font].Add(CharsetKind.Encoding);
			sectionsByKind[CidFontKind.Type42Font].Add(CharsetKind.Glyphs);

			// CIDFontType2 has no Encoding here; GetDumpSections appends it after Glyphs only when
			// the font's encoding is not empty.
			sectionsByKind[CidFontKind.CIDFontType2].Add(CharsetKind.FontInfo);
			sectionsByKind[CidFontKind.CIDFontType2].Add(CharsetKind.Glyphs);

			sectionsByKind[CidFontKind.Type3Font].Add(CharsetKind.FontInfo);
			sectionsByKind[CidFontKind.Type3Font].Add(CharsetKind.Encoding);
			sectionsByKind[CidFontKind.Type3Font].Add(CharsetKind.Glyphs);

			SectionNames[CharsetKind.FontInfo] = DumpLabels.FontInfoLabel;
			SectionNames[CharsetKind.Encoding] = DumpLabels.EncodingLabel;
			SectionNames[CharsetKind.Kerning] = DumpLabels.KerningLabel;
			SectionNames[CharsetKind.Glyphs] = DumpLabels.GlyphsLabel;
			SectionNames[CharsetKind.Dump] = DumpLabels.DumpLabel;

			// Only fonts of these kinds are checked for kerning data.
			kindsWithKerning.Add(CidFontKind.OpenTypeFont);
			kindsWithKerning.Add(CidFontKind.TrueTypeFont);
			kindsWithKerning.Add(CidFontKind.Type42Font);
			kindsWithKerning.Add(CidFontKind.CIDFontType2);
			#endregion
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Returns a new array one element longer that holds the display name of the section at the
		/// end; the input array is left unchanged.
		/// </summary>
		private static string[] AppendSection(string[] sections, CharsetKind section)
		{
			var tNode = new string[sections.Length + 1];

			for (int i = 0; i < sections.Length; i++)
			{
				tNode[i] = sections[i];
			}

			tNode[sections.Length] = SectionNames[section];

			return tNode;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// The TreeNodes are displayed according to the type of Font.
		/// Different types of fonts contain most of the TreeNodes.
		/// This functions returns the TreeNodes which will be displayed
		/// </summary>
		/// <param name="font">FontFile object representing the font file.</param>
		/// <returns>String array containing TreeNodes according to the font</returns>
		public static string[] GetDumpSections(Font font)
		{
			#region First Stage : Copy the Default Treenodes for a specific font

			// The array is sized exactly to the base list, so every later addition goes through
			// AppendSection.
			string[] tNode = new string[sectionsByKind[font.Kind].Count];
			int index = 0;
			foreach (var section in sectionsByKind[font.Kind])
			{
				tNode[index++] = SectionNames[section];
			}

			#endregion

			#region Second Stage : Add the required TreeNodes

			// The cast requires a CIDFontType2 font's Encoding to be a WrappedEncoding; any other
			// encoding type throws InvalidCastException.
			if ((font.Kind == CidFontKind.CIDFontType2) && (!((WrappedEncoding)font.Encoding).IsEmpty))
				tNode = AppendSection(tNode, CharsetKind.Encoding);

			// The && short-circuit means Outlines, which carries the kerning data, is read only
			// for the kinds listed in kindsWithKerning.
			if (kindsWithKerning.Contains(font.Kind) && !font.Outlines.IsEmpty)
				tNode = AppendSection(tNode, CharsetKind.Kerning);

			// Dump is added unconditionally, so it is always the final node.
			tNode = AppendSection(tNode, CharsetKind.Dump);

			#endregion

			#region Final Stage : Return the TreeNodes

			return tNode;

			#endregion
		}
		#endregion
	}
}
