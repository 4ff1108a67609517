/*
 * Holds a color as an array of channel values tied to a color model, plus an alpha that defaults
 * to 1.0. Static helpers parse a hex RGB string into sRGB, shift HSL lightness through a new
 * SRgbColorSpace, or scale channels in place on the value passed in. Equality combines alpha, the
 * model's own Equals and the component arrays. The hash XORs the same parts, so it reads every
 * component.
 */
using System;
using System.Globalization;

namespace Dalronia.Drawing.Colors {
    internal class ColorValue : IEquatable<ColorValue>, ICloneable<ColorValue>, System.ICloneable {

        private readonly ColorModel colorSpace;
        /// <summary>
        /// Held by reference: the constructors store the caller's array and Components hands the
        /// same array back, so changes made through either side show in this value.
        /// </summary>
        private readonly double[] components;
        private double alpha = 1.0;

        public ColorValue(ColorModel colorSpace, params double[] components) {
            this.colorSpace = colorSpace;
            this.components = components;
        }

        public ColorValue(double alpha, ColorModel colorSpace, params double[] components) {
            this.colorSpace = colorSpace;
            this.alpha = alpha;
            this.components = components;
        }
        object System.ICloneable.Clone() {
            return Clone();
        }
        /// <summary>
        /// Copies the component array, so LightenComponents or DarkenComponents can change the
        /// clone without touching this value.
        /// </summary>
        public virtual ColorValue Clone() {
            return new ColorValue(alpha, colorSpace, (double[])components.Clone());
        }
        public double Alpha {
            get {
                return alpha;
            }
            set {
                alpha = value;
            }
        }

        public ColorValue Lighter {
            get {
                return colorSpace.FromRgb(this);
            }
        }
        public ColorValue Darker {
            get {
                return colorSpace.ToRgb(this);
            }
        }
        /// <summary>
        /// Unlike Clone, the new value shares this value's component array, so in-place edits to
        /// one show in the other.
        /// </summary>
        public ColorValue WithAlpha(double alpha) {
            return new ColorValue(alpha, colorSpace, components);
        }
        public ColorModel ColorSpace {
            get {
                return colorSpace;
            }
        }
        public double[] Components {
            get {
                return components;
            }
        }
        /// <summary>
        /// Alpha is ignored. A null array counts as not zero, while an empty array counts as zero
        /// because the loop never runs.
        /// </summary>
        public virtual bool IsZero {
            get {
                if (components == null) {
                    return false;
                }
                foreach (double component in components) {
                    if (component != 0.0) {
                        return false;
                    }
                }
                return true;
            }
        }
        public static bool IsNullOrZero(ColorValue color) {
            return color == null || color.IsZero;
        }
        /// <summary>
        /// Reads bits 16–23, 8–15 and 0–7 as the three sRGB channels and divides each by 256.0, so
        /// "FF8000" gives 255/256, 128/256 = 0.5 and 0. Parsing uses the current culture, and text
        /// that is not hex returns null.
        /// </summary>
        public static ColorValue ParseHex(string hex) {
            int value;
            if (Int32.TryParse(hex, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out value)) {
                return new ColorValue(SRgbColorSpace.Instance, (((value >> 16) % 0x100) / 256.0), (((value >> 8) % 0x100) / 256.0), ((value % 0x100) / 256.0));
            }
            return null;
        }
        /// <summary>
        /// Moves HSL lightness toward 1 by the given fraction and keeps hue, saturation and alpha:
        /// a lightness of 0.4 with amount 0.5 becomes 0.4 × 0.5 + 0.5 = 0.7. A negative amount goes
        /// to Darken with its sign flipped. The result is a new value built by the SRgbColorSpace.
        /// </summary>
        public static ColorValue Lighten(ColorValue color, double amount) {
            if (amount < 0) {
                return Darken(color, -amount);
            }
            double hue, saturation, lightness;
            var alpha = color.Alpha;
            var cs = new SRgbColorSpace();
            cs.ToHsl(color, out hue, out saturation, out lightness);
            lightness = lightness * (1 - amount) + amount;

            color = cs.FromHsl(hue, saturation, lightness, alpha);
            return color;
        }
        /// <summary>
        /// Scales HSL lightness toward 0 by 1 − amount, so 0.4 with amount 0.5 becomes 0.2. The
        /// result is a new value.
        /// </summary>
        public static ColorValue Darken(ColorValue color, double amount) {
            double hue, saturation, lightness;
            var alpha = color.Alpha;
            var cs = new SRgbColorSpace();
            cs.ToHsl(color, out hue, out saturation, out lightness);
            lightness *= 1 - amount;

            color = cs.FromHsl(hue, saturation, lightness, alpha);
            return color;
        }
        /// <summary>
        /// Changes the passed value in place and returns that same instance. Each of the model's
        /// ChannelCount channels moves toward 1, so 0.2 with amount 0.5 becomes 0.2 + 0.8 × 0.5 =
        /// 0.6. Clone first to keep the original.
        /// </summary>
        public static ColorValue LightenComponents(ColorValue color, double amount) {
            if (amount < 0) {
                return DarkenComponents(color, -amount);
            }
            for (var i = 0; i < color.colorSpace.ChannelCount; ++i) {
                color.Components[i] += ((1 - color.Components[i]) * amount);
            }
            return color;
        }
        /// <summary>
        /// In-place counterpart that scales each channel by 1 − amount, so 0.6 with amount 0.5
        /// becomes 0.3.
        /// </summary>
        public static ColorValue DarkenComponents(ColorValue color, double amount) {
            for (var i = 0; i < color.colorSpace.ChannelCount; ++i) {
                color.Components[i] *= (1 - amount);
            }
            return color;
        }
        public bool Equals(ColorValue color) {
            if (ReferenceEquals(color, null)) {
                return false;
            }
            if (ReferenceEquals(color, this)) {
                return true;
            }

            return alpha == color.alpha && colorSpace.Equals(color.colorSpace) && CommonUtilities.Equals(components, color.components);
        }
        public override bool Equals(object obj) {
            return Equals(obj as ColorValue);
        }
        /// <summary>
        /// Starts from 1 and XORs the hash of every component, then the model and alpha hashes.
        /// </summary>
        public override int GetHashCode() {
            int result = 1;
            for (int i = 0; i < components.Length; i++) {
                result ^= components[i].GetHashCode();
            }
            return result ^ colorSpace.GetHashCode() ^ alpha.GetHashCode();
        }

    }
}
