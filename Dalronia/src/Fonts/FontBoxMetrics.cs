namespace Dalronia.Fonts
{
    /// <summary>
    /// Metrics built from the font header. When an explicit value array is given it sets the line
    /// positions directly, in font units.
    /// </summary>
    internal class FontBoxMetrics : MetricsBase
    {
        private int[] Private;
        public FontBoxMetrics(Font font) : base(font)
        { }
        public FontBoxMetrics(int[] Private, Font font) : base(font)
        {
            this.Private = Private;
        }
        protected override void Load()
        {
            // The array needs at least five entries, in the order baseline, middle, subscript,
            // strikeout, superscript.
            if (this.Private != null)
            {
                anchorPositions[GlyphKind.BaseLine] = (double)Private[0] / scale;
                anchorPositions[GlyphKind.SubscriptLine] = (double)Private[2] / scale;
                anchorPositions[GlyphKind.StrikeoutLine] = (double)Private[3] / scale;
                anchorPositions[GlyphKind.SuperscriptLine] = (double)Private[4] / scale;
                anchorPositions[GlyphKind.MiddleLine] = (double)Private[1] / scale;
                anchorPositions[GlyphKind.DescendLine] = (double)descent / scale;
                anchorPositions[GlyphKind.AscendLine] = (double)ascent / scale;

                // The cap-height line is the baseline plus half the x height. The x height is
                // divided by the scale so it is in the same units as the baseline.
                anchorPositions[GlyphKind.CapHeightLine] = anchorPositions[GlyphKind.BaseLine] + (double)xHeight / scale / 2;
            }
            // Runs after the positions are filled, so the base keeps them and only computes the
            // offsets.
            base.Load();
        }

        public int[] FontBoxValues
        {
            get { return Private; }
        }
    }
}
