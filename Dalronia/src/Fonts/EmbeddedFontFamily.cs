namespace Dalronia.Fonts
{
    /// <summary>
    /// A font family whose font is loaded on demand from a source URI.
    /// </summary>
    internal abstract class EmbeddedFontFamily : FontFamily {
        private Font font;
        
        public EmbeddedFontFamily(string familyName)
            : base(familyName) {
        }

        /// <summary>
        /// Does the job of getting the URI object that points to font instructions.
        /// </summary>
        /// <returns>Teh URI to the font file</returns>
        public abstract URI GetSourceUri();

        /// <summary>
        /// The Font instance represented by this family
        /// </summary>
        public Font Font {
            // Creates the font from the source URI on first access and reuses it after that; this
            // is not guarded for threads.
            get {
                if (font == null)
                {
                    font = Dalronia.Fonts.Font.Create(GetSourceUri());
                }
                return font;
            }
        }

        public override bool IsEmbedded {
            get { return true; }
        }
    }
}
