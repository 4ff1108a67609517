/*
 * Describes the standard base fonts, which have no font file: every metric, name and bounding box
 * comes from tables keyed by EncodingKind. The constructor fills per-face values and InitMetrics
 * then sets weight and family-wide values, overriding some face values for Helvetica and Courier.
 * Per-glyph widths, boxes and encodings come from lookup tables, and outlines and hints are not
 * available. CreateStandard wraps an instance in an already-loaded FontEntry.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;

using Dalronia.Fonts.Layout;

namespace Dalronia.Fonts
{
	internal partial class StandardFont : Font
	{
		private const string CourierFamily = "Courier";

		private const string HelveticaFamily = "Helvetica";

		private const string SymbolFamily = "Symbol";

		private const string TimesFamily = "Times";

		private const string ZapfDingbatsFamily = "ITC Zapf Dingbats";

		/// <summary>
		/// Selects the face and keys every width, box and encoding lookup.
		/// </summary>
		private EncodingKind standardId;

		private int ascent;

		private int descent;

		private int xHeight;

		private int capHeight;

		private FontBoxMetrics boxMetrics;

		private StandardFontEncoding encoding;

		private bool isOblique;

		private bool isBold;

		/// <summary>
		/// Sets values shared by every face, then face names, boxes and, for Times, Symbol and
		/// ZapfDingbats, heights, ascent and descent. Only the Times italic faces set a slant
		/// angle.
		/// </summary>
		internal StandardFont(EncodingKind id)
			: base((URI)null)
		{
			standardId = id;
			KindValue = CidFontKind.StandardFont;
			EmUnits = 1000;
			UnderlineOffset = -100;
			UnderlineSize = 50;
			weight = 400;
			SlantAngle = 0.0;
			StretchValue = 100.0;
			GlyphTotal = 315;
			FlagBits = new EmbeddingPermissions(false, false);
			// Preset so the base ObjectNumber getter returns 150 without looking for a file
			// holder.
			ObjectNumberCache = 150;
			// Created here so the base Generic getter never rebuilds it; face cases and
			// InitMetrics add flags to this one set.
			GenericCache = new FontFeatureSet();
			switch (id)
			{
			case EncodingKind.Courier:
				BaseName = CourierFamily;
				FontBoxRect = new Rectangle(-23, -250, 738, 1055);
				FamilyName = CourierFamily;
				break;
			case EncodingKind.CourierBold:
				BaseName = "Courier-Bold";
				isBold = true;
				FontBoxRect = new Rectangle(-113, -250, 862, 1051);
				FamilyName = CourierFamily;
				break;
			case EncodingKind.CourierBoldOblique:
				BaseName = "Courier-BoldOblique";
				isBold = true;
				isOblique = true;
				FontBoxRect = new Rectangle(-57, -250, 926, 1051);
				FamilyName = CourierFamily;
				GenericCache.Add(FontFlags.Italic, 50);
				GenericCache.Add(FontFlags.Cursive, 30);
				break;
			case EncodingKind.CourierOblique:
				BaseName = "Courier-Oblique";
				isOblique = true;
				FontBoxRect = new Rectangle(-27, -250, 876, 1051);
				FamilyName = CourierFamily;
				GenericCache.Add(FontFlags.Italic, 50);
				GenericCache.Add(FontFlags.Cursive, 30);
				break;
			case EncodingKind.Helvetica:
				BaseName = HelveticaFamily;
				FontBoxRect = new Rectangle(-166, -225, 1166, 1156);
				FamilyName = HelveticaFamily;
				GenericCache.Add(FontFlags.SansSerif);
				break;
			case EncodingKind.HelveticaBold:
				BaseName = "Helvetica-Bold";
				isBold = true;
				FontBoxRect = new Rectangle(-170, -228, 1173, 1190);
				FamilyName = HelveticaFamily;
				GenericCache.Add(FontFlags.SansSerif);
				break;
			case EncodingKind.HelveticaBoldOblique:
				BaseName = "Helvetica-BoldOblique";
				isBold = true;
				isOblique = true;
				FontBoxRect = new Rectangle(-174, -228, 1288, 1190);
				FamilyName = HelveticaFamily;
				GenericCache.Add(FontFlags.SansSerif);
				GenericCache.Add(FontFlags.Cursive, 50);
				GenericCache.Add(FontFlags.Italic, 50);
				break;
			case EncodingKind.HelveticaOblique:
				BaseName = "Helvetica-Oblique";
				isOblique = true;
				FontBoxRect = new Rectangle(-170, -225, 1286, 1156);
				FamilyName = HelveticaFamily;
				GenericCache.Add(FontFlags.SansSerif);
				GenericCache.Add(FontFlags.Cursive, 50);
				GenericCache.Add(FontFlags.Italic, 50);
				break;
			case EncodingKind.Symbol:
				BaseName = SymbolFamily;
				FontBoxRect = new Rectangle(-180, -293, 1270, 1303);
				xHeight = 500;
				capHeight = 700;
				ascent = 1010;
				descent = -293;
				FamilyName = SymbolFamily;
				GlyphTotal = 191;
				break;
			case EncodingKind.TimesBold:
				BaseName = "Times-Bold";
				isBold = true;
				FontBoxRect = new Rectangle(-168, -218, 1168, 1153);
				xHeight = 461;
				capHeight = 676;
				ascent = 683;
				descent = -217;
				FamilyName = TimesFamily;
				GenericCache.Add(FontFlags.Serif);
				break;
			case EncodingKind.TimesBoldItalic:
				BaseName = "Times-BoldItalic";
				isBold = true;
				isOblique = true;
				FontBoxRect = new Rectangle(-200, -218, 1196, 1139);
				xHeight = 462;
				capHeight = 669;
				ascent = 683;
				descent = -217;
				FamilyName = TimesFamily;
				SlantAngle = -12.0;
				GenericCache.Add(FontFlags.Serif);
				GenericCache.Add(FontFlags.Italic);
				GenericCache.Add(FontFlags.Cursive, 30);
				break;
			case EncodingKind.TimesItalic:
				BaseName = "Times-Italic";
				isOblique = true;
				FontBoxRect = new Rectangle(-169, -217, 1179, 1100);
				xHeight = 441;
				capHeight = 653;
				ascent = 683;
				descent = -217;
				FamilyName = TimesFamily;
				SlantAngle = -12.0;
				GenericCache.Add(FontFlags.Serif);
				GenericCache.Add(FontFlags.Italic);
				GenericCache.Add(FontFlags.Cursive, 30);
				break;
			case EncodingKind.TimesRoman:
				BaseName = "Times-Roman";
				FontBoxRect = new Rectangle(-168, -218, 1168, 1116);
				xHeight = 450;
				capHeight = 662;
				ascent = 683;
				descent = -217;
				FamilyName = TimesFamily;
				GenericCache.Add(FontFlags.Serif);
				break;
			case EncodingKind.ZapfDingbats:
				BaseName = "ZapfDingbats";
				FontBoxRect = new Rectangle(-1, -143, 982, 963);
				xHeight = 450;
				capHeight = 700;
				ascent = 820;
				descent = -143;
				FamilyName = ZapfDingbatsFamily;
				GlyphTotal = 203;
				break;
			}
			// Must run after the switch, since it reads FamilyName, isBold and isOblique set
			// there.
			InitMetrics();
		}

		internal EncodingKind StandardId => standardId;

		/// <summary>
		/// Weight is only 700 or 400, from isBold. Metric3 and Metric7 are set only for oblique
		/// faces; Metric1 and Metric5 are always 700, Metric2 and Metric6 always 650.
		/// </summary>
		private void InitMetrics()
		{
			weight = (isBold ? 700 : 400);
			switch (FamilyName)
			{
			case TimesFamily:
			case SymbolFamily:
			case ZapfDingbatsFamily:
				MetricTable.Metric4 = 143;
				MetricTable.Metric8 = 453;
				if (isOblique)
				{
					MetricTable.Metric3 = 22;
					MetricTable.Metric7 = 37;
				}
				break;
			case HelveticaFamily:
				// Helvetica's heights, ascent and descent are set here because the constructor's
				// Helvetica cases leave them at 0.
				xHeight = 523;
				capHeight = 718;
				ascent = 718;
				descent = -207;
				MetricTable.Metric4 = 138;
				MetricTable.Metric8 = 477;
				if (isOblique)
				{
					MetricTable.Metric3 = 15;
					MetricTable.Metric7 = 44;
				}
				break;
			case CourierFamily:
				// Courier gets the monospace flag, its own underline values and heights here; bold
				// Courier then gets a larger x-height.
				GenericCache.Add(FontFlags.Monospace);
				UnderlineOffset = -224;
				UnderlineSize = 52;
				xHeight = 426;
				capHeight = 562;
				ascent = 629;
				descent = -157;
				MetricTable.Metric4 = 139;
				MetricTable.Metric8 = 422;
				if (isBold)
				{
					xHeight = 439;
				}
				if (isOblique)
				{
					MetricTable.Metric3 = 15;
					MetricTable.Metric7 = 39;
				}
				break;
			}
			MetricTable.Metric1 = (MetricTable.Metric5 = 700);
			MetricTable.Metric2 = (MetricTable.Metric6 = 650);
		}

		/// <summary>
		/// Builds a FontEntry that is already loaded and carries the instance, so no file is read
		/// later. Its style, weight and stretch come from the base getters, which run ParseFalgs on
		/// the font name.
		/// </summary>
		internal static FontEntry CreateStandard(EncodingKind id, FontCache cache)
		{
			StandardFont standardFont = new StandardFont(id);
			return new FontEntry(cache)
			{
				name = standardFont.FontName,
				StyleValue = standardFont.Style,
				StretchValue = standardFont.Stretch,
				weight = standardFont.Weight,
				LocationUri = null,
				IsLoaded = true,
				LoadedFont = standardFont,
				MatchRankCache = 2,
				GenericSet = standardFont.Generic,
				EmbedAllowed = standardFont.IsFixedPitch,
				SubsetAllowed = standardFont.IsEmbeddable
			};
		}

		public override void Close()
		{
		}

		internal override void EmitCodes(List<int> charCodes, IFontInfo options)
		{
		}

		/// <summary>
		/// Created on first use and reused afterwards.
		/// </summary>
		public override Encoding Encoding
		{
			get
			{
				if (encoding == null)
				{
					encoding = new StandardFontEncoding(standardId);
				}
				return encoding;
			}
		}

		/// <summary>
		/// A base font has no font program: nothing is embedded, so saving writes nothing.
		/// </summary>
		public override void Save(System.IO.Stream stream, IFontInfo info)
		{
		}

		/// <summary>
		/// The outlines of a base font are the viewer's own; none are available here.
		/// </summary>
		internal override GlyphOutline GetOutline(int glyphId)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Reading hints throws, as GetOutline does.
		/// </summary>
		public override object Hints
		{
			get { throw new System.NotSupportedException(); }
		}

		public override CodeMap Outlines => RangeMaps.GetRangeMap(standardId);

		/// <summary>
		/// Created on first use from this font and reused afterwards.
		/// </summary>
		public override MetricsBase CharMap
		{
			get
			{
				if (boxMetrics == null)
				{
					boxMetrics = new FontBoxMetrics(this);
				}
				return boxMetrics;
			}
		}

		public override int Ascent => ascent;

		public override int Descent => descent;

		/// <summary>
		/// Width comes from a static table keyed by face and glyph, not from font data.
		/// </summary>
		public override int Width(int glyphId)
		{
			return StandardWidths.GetWidth(standardId, glyphId);
		}

		public override Rectangle BBox(int glyphId)
		{
			return GlyphBounds.GetBounds(standardId, glyphId);
		}

		/// <summary>
		/// Returns the stored value directly, skipping the base class's glyph measurement and
		/// fallbacks.
		/// </summary>
		public override int CapHeight => capHeight;

		public override int XHeight => xHeight;

		/// <summary>
		/// A new instance from the same face id; no file is opened.
		/// </summary>
		public override Font Clone()
		{
			return new StandardFont(standardId);
		}
	}
}
