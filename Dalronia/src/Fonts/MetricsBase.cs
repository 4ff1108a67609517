using System.Collections.Generic;

namespace Dalronia.Fonts
{
    /// <summary>
    /// Holds font vertical metrics in font units and derives line positions as fractions of the em.
    /// With 1000 units per em, an ascent of 800 gives 0.8.
    /// </summary>
    internal abstract class MetricsBase
    {
        protected int ascent;
        protected int descent;
        protected int xHeight;
        protected int capHeight;
        protected double scale;
        protected bool loaded;

		protected Dictionary<GlyphKind, double> anchorPositions = new Dictionary<GlyphKind, double>();
        protected Dictionary<GlyphKind, double> anchorOffsets = new Dictionary<GlyphKind, double>();

        protected MetricsBase() { }

        protected MetricsBase(Font font)
        {
            // The scale is the units-per-em value, and every derived line is divided by it. A zero
            // here would make all lines infinite or NaN.
            scale = font.UnitsPerEm;
            ascent = font.Ascent;
            descent = font.Descent;
            capHeight = font.CapHeight;
            xHeight = font.XHeight;
        }

        protected virtual void Load()
        {
            // Computes once per instance. Changing the fields after the first read has no effect.
            if (loaded) return;

            double ascent = this.ascent / scale;
            double descent = this.descent / scale;
            double xHeight = this.xHeight / scale;

            // Subclasses may fill positions before this runs. Only when the baseline is absent are
            // the defaults written, so their values are kept.
            if (!anchorPositions.ContainsKey(GlyphKind.BaseLine))
            {
                anchorPositions[GlyphKind.BaseLine] = 0;
                anchorPositions[GlyphKind.AscendLine] = ascent;
                anchorPositions[GlyphKind.DescendLine] = descent;
                anchorPositions[GlyphKind.MiddleLine] = (ascent + descent) / 2;
                // The strikeout sits 63.5% of the way from descent to ascent. For ascent 0.8 and
                // descent -0.2 this gives 0.435.
                anchorPositions[GlyphKind.StrikeoutLine] = (ascent * 635 + descent * 365) / 1000;
                anchorPositions[GlyphKind.SubscriptLine] = 5 * descent / 6;
                anchorPositions[GlyphKind.SuperscriptLine] = xHeight / 2;
                anchorPositions[GlyphKind.CapHeightLine] = xHeight / 2;
            }
            // Offsets are always rewritten, even when a subclass supplied the positions.
            anchorOffsets[GlyphKind.BaseLine] = -(ascent + descent) / 2;
            anchorOffsets[GlyphKind.AscendLine] = (ascent - descent) / 2;
            anchorOffsets[GlyphKind.DescendLine] = (descent - ascent) / 2;
            anchorOffsets[GlyphKind.MiddleLine] = 0;
            anchorOffsets[GlyphKind.StrikeoutLine] = (ascent - descent) * 0.300;
            anchorOffsets[GlyphKind.SubscriptLine] = descent / 3 - ascent / 2;
            anchorOffsets[GlyphKind.SuperscriptLine] = xHeight / 2 - (ascent + descent) / 2;
            anchorOffsets[GlyphKind.CapHeightLine] = xHeight / 2 - (ascent + descent) / 2;

            loaded = true;
        }
		/// <summary>
		/// Возвращает высоту линии в ф-ии от ее типа
		/// </summary>
		public double this[GlyphKind LineType, bool isUnderline]
		{
			get
			{
				Load();

				Dictionary<GlyphKind, double> LI = anchorPositions;
				if (!isUnderline)
					LI = anchorOffsets;

				double Result;
				if (LI.TryGetValue(LineType, out Result))
					return Result;

				return double.NaN;
			}
		}

        /// <summary>
        /// The dominant baseline of text in the given script, as the glyph kind whose line the
        /// inline boxes align on: vertical text aligns on its central line, Han, kana, Hangul,
        /// Bopomofo and Yi on the ideographic (descend) line, the Indic scripts that hang from a
        /// head stroke on the hanging (ascend) line, and every other script on the alphabetic
        /// baseline. The flag is the callers' WritingOrientation.IsVertical, true where lines run
        /// from left or right (the metrics along the vertical axis), so text is vertical without it.
        /// </summary>
        public GlyphKind GetAlignment(Dalronia.Text.CharWidthTable script, bool vertical)
        {
            if (!vertical)
                return GlyphKind.CapHeightLine;
            switch (script)
            {
                case Dalronia.Text.CharWidthTable.Hani:
                case Dalronia.Text.CharWidthTable.Hira:
                case Dalronia.Text.CharWidthTable.Kana:
                case Dalronia.Text.CharWidthTable.Hrkt:
                case Dalronia.Text.CharWidthTable.Jpan:
                case Dalronia.Text.CharWidthTable.Hang:
                case Dalronia.Text.CharWidthTable.Kore:
                case Dalronia.Text.CharWidthTable.Bopo:
                case Dalronia.Text.CharWidthTable.Yiii:
                    return GlyphKind.DescendLine;
                case Dalronia.Text.CharWidthTable.Deva:
                case Dalronia.Text.CharWidthTable.Beng:
                case Dalronia.Text.CharWidthTable.Guru:
                case Dalronia.Text.CharWidthTable.Tibt:
                    return GlyphKind.AscendLine;
                default:
                    return GlyphKind.BaseLine;
            }
        }

        public int Ascent
        {
            get { return ascent; }
        }

        public int Descent
        {
            get { return descent; }
        }

        public int XHeight
        {
            get { return xHeight; }
        }

        public int CapHeight
        {
            get { return capHeight; }
        }
    }
}
