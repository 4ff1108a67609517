/*
 * Chooses black or white as a contrast colour for a style's colour. GetContrastColor picks the
 * first colour set among foreground, shadow and tint. For scores that colour as its summed
 * per-channel distance from black plus a small HSL-based weight; a score above 0.8 gives Black,
 * otherwise White. Black and White are shared static instances.
 */
using System;
using Dalronia.Drawing.Colors;

namespace Dalronia.Documents.Theme
{
    internal class ContrastColor : ColorValue
    {
        private static readonly ContrastColor White;
        private static readonly ContrastColor Black;

        /// <summary>
        /// Defaults to black in the sRGB space.
        /// </summary>
        public ContrastColor() : base(SRgbColorSpace.Instance, new double[] { 0, 0, 0 })
        {
        
        }

        public ContrastColor(ColorModel colorSpace, params double[] components) : base(colorSpace, components)
        {
        }

        /// <summary>
        /// Uses no instance state; if none of the three colours is set, the result is Black.
        /// </summary>
        public ContrastColor GetContrastColor(Style style)
        {
            ColorValue color = (style.Get<ColorValue>(Keys.Foreground) ?? style.Get<ColorValue>(Keys.ShadowColor)) ?? style.Get<ColorValue>(Keys.Tint);

            if (color != null)
                return For(color);
            
            return ContrastColor.Black;
        }
               
        /// <summary>
        /// Max minus min per channel is the absolute difference, so this sums the absolute channel
        /// differences; with components from 0 to 1 the result ranges from 0 to 3. Each colour
        /// needs at least three components.
        /// </summary>
        private static double CalculateColorDistance(ColorValue target, ColorValue background)
        {
            double diffRed = Math.Max(target.Components[0], background.Components[0]) - Math.Min(target.Components[0], background.Components[0]);
            double diffGreen = Math.Max(target.Components[1], background.Components[1]) - Math.Min(target.Components[1], background.Components[1]);
            double diffBlue = Math.Max(target.Components[2], background.Components[2]) - Math.Min(target.Components[2], background.Components[2]);

            return diffRed + diffGreen + diffBlue;
        }

        /// <summary>
        /// Examples: red (1,0,0) scores 1 and gives Black. Grey (0.2,0.2,0.2) scores 0.6 plus 0.1
        /// for zero saturation, which is 0.7 and gives White. Grey (0.25,0.25,0.25) scores 0.85 and
        /// gives Black.
        /// </summary>
        private static ContrastColor For(ColorValue color)
        {
            //calculate the difference between the passed color and black
            double black = CalculateColorDistance(color, Black);

            //use white if the color is close to black
            if (black + GetColorWeight(color) > 0.8)
                return Black;
            else 
                return White;
        }

        /// <summary>
        /// Adds 0.1 for an unsaturated colour and 0.1 for a hue between 48 and 52 degrees. An
        /// unsaturated colour has hue 0, so both cannot apply and the weight is 0 or 0.1.
        /// </summary>
        private static double GetColorWeight(ColorValue color)
        {
            double result = 0;
            double hue;
            double saturation;
            double lightness;

            ToHsl(color, out hue, out saturation, out lightness);

            if (saturation == 0)
                result += 0.1;

            if (hue * 360 >= 48 && hue * 360 <= 52)
                result += 0.1;
            
            return result;
        }
      
        /// <summary>
        /// Converts RGB to HSL, with hue as a fraction of a full turn. Example: yellow (1,1,0)
        /// gives max 1, min 0, lightness 0.5, saturation 1, deltaB 0.667 and deltaG 0.5, so hue is
        /// 0.167, or 60 degrees.
        /// </summary>
        private static void ToHsl(ColorValue color, out double hue, out double saturation, out double lightness)
        {
            double red = color.Components[0];
            double green = color.Components[1];
            double blue = color.Components[2];

            double min = Math.Min(red, Math.Min(green, blue));
            double max = Math.Max(red, Math.Max(green, blue));
            double delta = max - min;

            lightness = (max + min) / 2;

            hue = 0;
            saturation = 0;

            // When all channels are equal, hue and saturation stay at 0.
            if (delta != 0)
            {
                saturation = lightness < 0.5 ? delta / (max + min) : delta / (2 - max - min);
                double deltaR = (((max - red) / 6) + (delta / 2)) / delta;
                double deltaG = (((max - green) / 6) + (delta / 2)) / delta;
                double deltaB = (((max - blue) / 6) + (delta / 2)) / delta;

                // Red is checked first, so a tie with red uses the red formula.
                if (red == max)
                    hue = deltaB - deltaG;
                else if (green == max)
                    hue = (1.0 / 3) + deltaR - deltaB;
                else if (blue == max)
                    hue = (2.0 / 3) + deltaG - deltaR;

                // Wraps hue back into 0 to 1; e.g. magenta (1,0,1) gets -0.167 from the red
                // branch, which becomes 0.833.
                if (hue < 0)
                    hue += 1;
                if (hue > 1)
                    hue -= 1;
            }
        }

        /// <summary>
        /// Runs before the class is first used, so Black and White exist before any static method
        /// reads them.
        /// </summary>
        static ContrastColor()
        {
            White = new ContrastColor(SRgbColorSpace.Instance, 1, 1, 1);
            Black = new ContrastColor(SRgbColorSpace.Instance, 0, 0, 0);
        }
    }
}
