/*
 * Turns a value within a range into a colour by placing each channel between the two colours'
 * lower and higher component for that channel.
 */
using System;

namespace LorroTia.EvriVia.Utilities.Geometry
{
    public class GradientColorCalculator
    {
        private readonly Color firstColor;
        private readonly Color secondColor;

        public GradientColorCalculator(Color firstColor, Color secondColor)
        {
            this.firstColor = firstColor;
            this.secondColor = secondColor;
        }

        public Color GetColor(double value, double min, double max)
        {
            var maxR = Math.Max(firstColor.R, secondColor.R);
            var maxG = Math.Max(firstColor.G, secondColor.G);
            var maxB = Math.Max(firstColor.B, secondColor.B);

            var xR = Math.Abs(firstColor.R - secondColor.R);
            var xG = Math.Abs(firstColor.G - secondColor.G);
            var xB = Math.Abs(firstColor.B - secondColor.B);

            double x;

            try
            {
                x = (value - min) / (max - min);
            }
            catch (DivideByZeroException)
            {
                return firstColor;
            }


            // A NaN or infinite x, for example from min == max, gives firstColor.
            if (double.IsNaN(x) || double.IsInfinity(x))
            {
                return firstColor;
            }

            // Values outside the range clamp to 0 or 1, so each channel stays between the two
            // components.
            x = Math.Max(0.0, Math.Min(1.0, x));

            // x = 0 gives the lower component and x = 1 the higher one. Example: with R values of
            // 200 and 100 and a value of 5 in 0..10, x = 0.5 and r = 200 - 50 = 150.
            var r = maxR - Convert.ToByte(xR * (1.0 - x));
            var g = maxG - Convert.ToByte(xG * (1.0 - x));
            var b = maxB - Convert.ToByte(xB * (1.0 - x));

            return new Color(255, r, g, b);
        }
    }
}
