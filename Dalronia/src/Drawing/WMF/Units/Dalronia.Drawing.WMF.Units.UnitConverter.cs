namespace Dalronia.Drawing.WMF.Units
{
    internal class UnitConverter
    {
        /// <summary>
        /// WMF's default dpi.
        /// </summary>
        public static double dpi = 72;

        /// <summary>
        /// Converts a length from wmf coordinates to 1/72 of inches.
        /// </summary>
        /// <returns>The converted length</returns>
        public static double ToPoints(int length, int logicalInch) {
            // Scales by logical units per inch; for example, 1440 units at 720 per inch gives 2
            // inches, which is 144 points.
            double value = length;
            value /= logicalInch;
            value *= dpi;
            return value;
        }

        /// <summary>
        /// Converts a COLORREF value to an sRGB color.
        /// </summary>
        public static Dalronia.Drawing.Colors.ColorValue ToColor(int color) {
            // The colour is read low byte first as red, green, blue, each divided by 256, so 255
            // maps to about 0.996, not 1.0.
            Dalronia.Drawing.Colors.ColorValue value = new Dalronia.Drawing.Colors.ColorValue(Dalronia.Drawing.Colors.SRgbColorSpace.Instance, new double[]{(color%256)/256.0,((color>>8)%256)/256.0,((color>>16)%256)/256.0});
            return value;
        }

    }
}
