/*
 * Holds the fixed display texts for the font viewer: a help file name, bracketed type labels and
 * the tree node names that FontDumpSections maps section kinds to.
 */
namespace Dalronia.Fonts
{
	/// <summary>
	/// Provides strings for various elements like Property names, Tree node names, etc.
	/// </summary>
	internal sealed class DumpLabels
	{
		#region Private members
		/// <summary>
		/// The private constructor keeps the class from being instantiated, since every member is
		/// static.
		/// </summary>
		private DumpLabels() {}
		#endregion

		#region SubItems string constants
		public static readonly string HelpFileName = "DalroNiaFontViewerHelp.chm";
		/// <summary>
		/// Each type label begins with a space and is enclosed in square brackets.
		/// </summary>
		public static readonly string DictionaryLabel = " [ dictionary ]";
		public static readonly string ArrayLabel = " [ array ]";
		public static readonly string CharStringLabel = " [ charstring ]";
		public static readonly string ProcedureLabel = " [ procedure ]";
		public static readonly string PanoseLabel = " [ panose ]";
		public static readonly string UnknownLabel = " [ unknown ]";
		public static readonly string NotSupportedLabel = " [ not supported ]";
		public static readonly string CmapSubtableLabel = " [ cmap subtable ]";
		public static readonly string GaspRangeLabel = " [ gasp range ]";
		public static readonly string DeviceRecordLabel = " [ device record ]";
		public static readonly string SimpleGlyphLabel = " [ simple glyph ]";
		public static readonly string CompoundGlyphLabel = " [ compound glyph ]";
		public static readonly string VdmxRatioLabel = " [ vdmx ratio ]";
		public static readonly string VdmxRecordLabel = " [ vdmx record ]";
		public static readonly string KerningPairLabel = " [ kerning pair ]";
		public static readonly string ComponentLabel = " [ component ]";
		#endregion

		#region Tree Node strings
		/// <summary>
		/// These node names are the values of FontDumpSections.SectionNames, so changing one
		/// changes what GetDumpSections returns.
		/// </summary>
		public static readonly string FontInfoLabel = "Font Info";
		public static readonly string EncodingLabel = "Encoding";
		public static readonly string KerningLabel = "Kerning";
		public static readonly string GlyphsLabel = "Glyphs";
		public static readonly string DumpLabel = "Dump";
		#endregion
	}
}
