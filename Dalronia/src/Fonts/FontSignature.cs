using System;

namespace Dalronia.Fonts
{
    /// <summary>
    /// This class represents a Unique font instance.
    /// </summary>
    internal class FontSignature : IEquatable<FontSignature> {

        private string fontName;

        private string styleName;

        private int weight;

        private FontStyle style;

        private double stretch;

        public FontSignature(Font font) {
            this.fontName = font.FontName;
            // The style name is taken from the font's Notice.
            this.styleName = font.Notice;
            this.weight = font.Weight;
            this.style = font.Style;
            this.stretch = font.Stretch;
        }

        /// <summary>
        /// The FontName
        /// </summary>
        public string FontName {
            get {
                return fontName;
            }
        }
        /// <summary>
        /// The style name
        /// </summary>
        public string StyleName {
            get {
                return styleName;
            }
        }
        /// <summary>
        /// The weight of the font
        /// </summary>
        public int Weight {
            get {
                return weight;
            }
        }
        /// <summary>
        /// The style of the font
        /// </summary>
        public FontStyle Style {
            get {
                return style;
            }
        }
        /// <summary>
        /// The stretch of the font
        /// </summary>
        public double EmSize {
            get {
                return stretch;
            }
        }

        /// <summary>
        /// Checks that two FontSignature objects point to the same
        /// Font. Note! All the matching is not exact but slightly
        /// Loosely matched.
        /// </summary>
        public bool Equals(FontSignature other) {
            bool styleMatches = (this.style == other.style);
            // Italic and Oblique count as the same style; for example, weight 400 italic equals
            // weight 410 oblique.
            if ((this.style == FontStyle.Italic && other.style == FontStyle.Oblique) ||
                (this.style == FontStyle.Oblique && other.style == FontStyle.Italic)) {
                styleMatches = true;
            }
            // This loose match is not transitive: 400 equals 420 and 420 equals 440, but 400 does
            // not equal 440.
            if (this.fontName == other.FontName && this.styleName == other.styleName &&
                Math.Abs(this.weight - other.weight) <= 20 && Math.Abs(this.stretch - other.stretch) <= 5.0d &&
                styleMatches) {
                return true;
            }
            return false;
        }
    }
}
