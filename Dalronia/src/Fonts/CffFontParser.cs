using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Dalronia.Fonts
{
	/// <summary>
	/// Class representing a Type42, TrueType font file as defined by ISO 32000-1 standard.
	/// </summary>
#pragma warning disable CS1574
	/// <seealso cref="TrueType" />
	/// <seealso cref="TrueTypeCollection" />
#pragma warning restore CS1574
	internal class CffFontParser : Font, IFontResource, IFontHolder
	{
		#region Private Members

		/// <summary>
		/// PostScript font program that holds the sfnts data
		/// </summary>
		private readonly Type1FontFile type1Font;

		/// <summary>
		/// TrueType font file read from the sfnts data
		/// </summary>
		private readonly FontFile fontReader;

		private readonly PostScriptEncoding encoding;

		private MemoryStream sfntsStream;

		private bool isSubset;
		#endregion

		#region Public Members

		/// <summary>
		/// Loads the PostScript wrapper, joins its sfnts strings into one TrueType stream, then
		/// fills the metrics. PostScript dictionary values come first, and TrueType values are used
		/// when those are missing or zero.
		/// </summary>
		public CffFontParser(Stream stream,URI location):base(location)
		{

			#region Load tables

			type1Font = new Type1FontFile(stream);

			sfntsStream = new MemoryStream();
			// The sfnts entry must be an array, or loading stops here.
			var sfnts = type1Font.GetTopDictEntry("sfnts") as PsArray;
			if(sfnts == null)
				throw new Exception("Incorrect Type42 Font File");
			
			// The strings are appended in array order because together they make up one continuous
			// TrueType file.
			for (var count = 0; count < sfnts.Count; count++)
			{
				var bytes = (sfnts[count] as PsString).GetBytes();
				sfntsStream.Write(bytes, 0, bytes.Length);
			}

			sfntsStream.Flush();
			// Rewind so that FontFile parses from the first byte rather than from the end of the
			// written data.
			sfntsStream.Seek(0, SeekOrigin.Begin);

			fontReader = new FontFile(sfntsStream);
			#endregion
			
			#region Read Font Information

			var box = (PsArray) type1Font.GetTopDictEntry("FontBBox");
			// FontBBox holds corners [llx lly urx ury] but Rectangle takes a width and height. For
			// example, [-50 -200 1000 900] gives width 1050 and height 1100.
			FontBoxRect = new Rectangle((int) ((INumericObject) box[0]).AsInt, (int) ((INumericObject) box[1]).AsInt,
				(int) ((INumericObject) box[2]).AsInt - (int) ((INumericObject) box[0]).AsInt,
				(int) ((INumericObject) box[3]).AsInt - (int) ((INumericObject) box[1]).AsInt);

			// A zero width means the PostScript box carries no usable extent, so the TrueType box
			// is used instead.
			if (FontBoxRect.Width == 0)
				FontBoxRect = fontReader.FontBBox;

			EmUnits = fontReader.UnitsPerEm;

			weight = fontReader.Weight;
			StretchValue = fontReader.Stretch;

			var font = type1Font.GetTopDictEntry("FontName");
			if (font != null)
				BaseName = ((PsName) font).Value;

			// FullName is tried only when FontName gave no name.
			if (BaseName == "")
				if ((font = type1Font.GetFontInfoEntry( "FullName")) != null)
					BaseName = ((PsString) font).Value;

			if ((font = type1Font.GetFontInfoEntry("FamilyName")) != null)
				FamilyName = ((PsString) font).Value;

			if (BaseName == "")
				BaseName = fontReader.FullName;

			if (FamilyName == "")
				FamilyName = fontReader.FontFamily;

			KindValue = CidFontKind.Type42Font;

			// This must be set before the encoding is built, which receives it. The TrueType count
			// is preferred, and the CharStrings count is used when that count is zero.
			if (fontReader.GlyphCount != 0)
				GlyphTotal = fontReader.GlyphCount;
			else
				GlyphTotal = type1Font.GlyphCount;

			encoding = new PostScriptEncoding(type1Font.GetTopDictEntry("Encoding"), type1Font.GetTopDictEntry("CharStrings") as PsDictionary, GlyphTotal);

			FlagBits = fontReader.Panose;
			// The type1Font FsType replaces the Panose flags only when both IsFixedPitch and
			// IsEmbeddable are set.
			if (FlagBits.AllowsEmbedding && FlagBits.AllowsSubsetting)
				FlagBits = type1Font.FsType;

			if ((font = type1Font.GetFontInfoEntry("ItalicAngle")) != null)
				SlantAngle = ((INumericObject) font).AsDouble;
			// A PostScript value of zero is treated as absent, so a font that is truly upright
			// still takes the TrueType value.
			if (SlantAngle == 0)
				SlantAngle = fontReader.ItalicAngle;

			if ((font = type1Font.GetFontInfoEntry("UnderlinePosition")) != null)
				UnderlineOffset = (int) ((INumericObject) font).AsInt;
			if (UnderlineOffset == 0)
				UnderlineOffset = fontReader.UnderlinePosition;

			if ((font = type1Font.GetFontInfoEntry("UnderlineThickness")) != null)
				UnderlineSize = (int) ((INumericObject) font).AsInt;
			if (UnderlineSize == 0)
				UnderlineSize = fontReader.UnderlineThickness;

			NoticeText = type1Font.Notice;
			if (NoticeText == null) 
				NoticeText = fontReader.StyleName;

			VersionText = type1Font.Version;
			if (VersionText == null)
				VersionText = fontReader.Version;

			MetricTable = fontReader.UnicodeRangeInfo;

			#endregion
		}

		/// <summary>
		/// Save font file with the specified stream and EmbedType.
		/// </summary>
		/// <param name="stream">Stream reference where the font data will be saved.</param>
		/// <param name="embedType">Embedding options of the font.</param>
		public override void Save(Stream stream, IFontInfo embedType)
		{
			#region Save with subset and embedType

			// The sfnts are rebuilt only after a subset. Clearing the flag means a later Save
			// writes without rebuilding again.
			if (isSubset)
			{
				sfntsStream = new MemoryStream();
				fontReader.Save(sfntsStream, embedType);
				type1Font.StoreSfnts(sfntsStream);
				isSubset = false;
			}
			type1Font.Save(stream, PostScriptName);

			#endregion
		}

		internal override void EmitCodes(List<int> glyphs, IFontInfo embedType)
		{
			#region Perform the subset

			// The TrueType data and the PostScript wrapper are subset with the same tag, so their
			// names agree.
			isSubset = true;
			var subsetTag = CreateSubsetTag(embedType);
			fontReader.Subset(glyphs, subsetTag, embedType);
			// After subsetting, the box, name and glyph count come from the reduced TrueType data.
			FontBoxRect = fontReader.FontBBox;
			BaseName = fontReader.FullName;
			GlyphTotal = fontReader.GlyphCount;

			type1Font.Subset(glyphs, encoding, subsetTag, embedType);

			#endregion
		}
		
		/// <summary>
		/// Gets the bounding rectangle of the specified character in text space.
		/// </summary>
		public override Rectangle BBox(int glyphId) { return fontReader.GetGlyphBounds(glyphId); }

		/// <summary>
		/// Gets the width of the specified character in text space.
		/// </summary>
		public override Int32 Width(int glyphId) { return fontReader.GetAdvanceWidth(glyphId); }

		/// <summary>
		/// Gets a reference to the Type2CharStrings object.
		/// </summary>
		public PsDictionary CharStrings { get { return type1Font.GetTopDictEntry("CharStrings") as PsDictionary; } }

		/// <summary>
		/// Gets a reference to the glyphs.
		/// </summary>
		/// <param name="glyphId">GlyphID of char code for which to get the glyph reference object.</param>
		/// <returns>A reference to the glyph.</returns>
		internal override GlyphOutline GetOutline(int glyphId) { return fontReader.GetGlyphInfo(glyphId); }

		public override object Hints
		{
			get { throw new NotSupportedException(); }
		}

		#endregion

		#region Properties

		/// <summary>
		///Gets the distance from the baseline of the highest ascender.
		/// </summary>
		[MetricAttribute(CharsetKind.FontInfo, 13)]
		public override Int32 Ascent { get { return fontReader.Ascent; } }

		/// <summary>
		///Gets the distance from the baseline of the lowest descender.
		/// </summary>
		[MetricAttribute(CharsetKind.FontInfo, 14)]
		public override Int32 Descent { get { return fontReader.Descent; } }

		/// <summary>
		/// Gets the PostScript name of the font.
		/// </summary>
		[MetricAttribute(CharsetKind.FontInfo, 21)]
		public override string PostScriptName { get { return fontReader.PostScriptName; } }

		/// <summary>
		/// Gets the TrueType font file read from the sfnts data.
		/// </summary>
		public FontFile Font2 { get { return fontReader; } }


		/// <summary>
		/// Gets a reference to the Encoding information.
		/// </summary>
		public override Encoding Encoding { get { return encoding; } }

		/// <summary>
		/// Gets the kerning data of the font.
		/// </summary>
		public override CodeMap Outlines { get { return fontReader.GetKerningData(); } }

		/// <summary>
		/// This font type never supplies a CharMap.
		/// </summary>
		public override MetricsBase CharMap { get { return null; } }

		#endregion

		#region Others

		/// <summary>
		/// Release all resources used by the font.
		/// </summary>
		public override void Close()
		{
			type1Font.Close();
		}

		#endregion
	}
}
