namespace Dalronia.Text
{
    /// <summary>
    /// How the glyphs of a run are set: upright (Normal) or otherwise.
    /// </summary>
    internal enum GlyphMode
    {
        Normal,
    }

    /// <summary>
    /// Glyph setting of one run of text, kept per run in TextData.Styles: the glyph mode and the
    /// rotation angle of the glyphs in degrees. Default is upright, unrotated text.
    /// </summary>
    internal sealed class TextContext
    {
        public static readonly TextContext Default = new TextContext(GlyphMode.Normal, 0);

        private readonly GlyphMode glyphMode;
        private readonly double angle;

        public TextContext(GlyphMode glyphMode, double angle)
        {
            this.glyphMode = glyphMode;
            this.angle = angle;
        }

        public GlyphMode GlyphMode
        {
            get { return glyphMode; }
        }

        public double Angle
        {
            get { return angle; }
        }
    }
}
