/*
 * Derives marker, series and stock-bar colours from a numeric chart style and a dictionary of
 * theme colours. The constructor looks up the style's base fill and outline keys in two parallel
 * tables and then sets a colour mode from the style index. FillColor and OutlineColor tint those
 * base colours. GetMarkerColor and GetVariedColor each pick a base colour by mode, and
 * GetVariedColor also shades it by series position. ParseColor turns a colour element into a value
 * and resolves theme keys through the same dictionary.
 */
namespace Dalronia.Charting.Layout
{
    using System.Collections.Generic;
    using Dalronia.Diagrams.Import;
    using Dalronia.Drawing.Colors;
    using Dalronia.Documents.Theme;
    using Dalronia.Publishing;

    internal class MarkerStyle
    {
        /// <summary>
        /// Indexed directly by styleIndex. Each table has 49 entries, so only style indexes 0
        /// through 48 avoid an index exception in the constructor. Styles 33–40 and 42 take lt1 as
        /// their fill base.
        /// </summary>
        private static readonly string[] FillColorKeys = { "", "dk1", "dk1", "accent1", "accent2", "accent3", "accent4", "accent5", "accent6", "dk1", "dk1", "accent1", "accent2", "accent3", "accent4", "accent5", "accent6", "dk1", "dk1", "accent1", "accent2", "accent3", "accent4",
										   "accent5", "accent6", "dk1", "dk1", "accent1", "accent2", "accent3", "accent4", "accent5", "accent6", "lt1", "lt1", "lt1", "lt1", "lt1", "lt1", "lt1", "lt1", "dk1", "lt1",
										   "accent1", "accent2", "accent3", "accent4", "accent5", "accent6" };

        /// <summary>
        /// Same length and layout as the fill table. Where the fill table has lt1, this one has dk1
        /// or accent keys.
        /// </summary>
        private static readonly string[] OutlineColorKeys = { "", "dk1", "dk1", "accent1", "accent2", "accent3", "accent4", "accent5", "accent6", "dk1", "dk1", "accent1", "accent2", "accent3", "accent4", "accent5", "accent6", "dk1", "dk1", "accent1", "accent2", "accent3", "accent4",
										   "accent5", "accent6", "dk1", "dk1", "accent1", "accent2", "accent3", "accent4", "accent5", "accent6", "dk1", "dk1", "accent1", "accent2", "accent3", "accent4", "accent5", "accent6", "dk1", "dk1",
										   "accent1", "accent2", "accent3", "accent4", "accent5", "accent6" };

        /// <summary>
        /// Same order as the shape-name dictionary in SeriesMarkers, which relies on the positions
        /// matching.
        /// </summary>
        private static readonly string[] ShapeNames = { "diamond", "square", "triangle", "x", "star", "circle", "plus", "dot", "dash" };

        private int styleIndex;

        private Dictionary<string, ColorValue> themeColors;

        private ColorValue fillBaseColor, outlineBaseColor;

        /// <summary>
        /// Stays 0 unless InitColorMode sets it to 1, 2 or 4. It selects the branch taken in
        /// GetMarkerColor and GetVariedColor.
        /// </summary>
        private int colorMode;

        private ThemeColorScheme colorScheme;

        public MarkerStyle(int styleIndex, ThemeColorScheme colorScheme, Dictionary<string, ColorValue> colors)
        {
            this.styleIndex = styleIndex;
            this.themeColors = colors;
            this.colorScheme = colorScheme;
            // TryGetValue leaves the base colour null when the key is missing from the dictionary.
            this.themeColors.TryGetValue(FillColorKeys[styleIndex], out this.fillBaseColor);
            this.themeColors.TryGetValue(OutlineColorKeys[styleIndex], out this.outlineBaseColor);
            this.InitColorMode();
        }

        private void InitColorMode()
        {
            // The remainder mod 8 decides the mode: 1 or 2 become modes 1 or 2, and any other
            // remainder keeps 0. Style 41 has remainder 1 but is then forced to 4. For example,
            // style 10 gives 10 % 8 = 2, so mode 2.
            int index = styleIndex % 8;

            if (index == 1 || index == 2)
            {
                colorMode = index;
            }

            if (styleIndex == 41)
            {
                colorMode = 4;
            }
        }

        /// <summary>
        /// A non-negative tint is passed as is with flag 0. A negative tint is passed as its
        /// magnitude with flag 1, so -0.25 becomes 0.25 with flag 1.
        /// </summary>
        private ColorValue ApplyTint(ColorValue color, double tint)
        {
            if (tint >= 0)
                return ColorTransforms.ModulateColor(color, tint, 0);

            return ColorTransforms.ModulateColor(color, -tint, 1);
        }

        /// <summary>
        /// Cycles through the nine names, so index 9 gives diamond again and index 14 gives circle.
        /// </summary>
        public string GetShapeName(int index)
        {
            return ShapeNames[index % 9];
        }

        /// <summary>
        /// For example, style 34 gives 0, style 10 (remainder 2) gives 0.05, and style 3 gives
        /// 0.25.
        /// </summary>
        public double FillTint
        {
            get
            {
                if ((33 <= styleIndex && styleIndex <= 40) || styleIndex == 42)
                    return 0d;
                if (styleIndex % 8 == 2)
                    return 0.05;
                else
                    return 0.25;
            }
        }

        /// <summary>
        /// For example, style 9 (remainder 1) gives 0.85, style 42 gives 0, and style 5 gives
        /// -0.25, which ApplyTint turns into 0.25 with flag 1.
        /// </summary>
        public double OutlineTint
        {
            get
            {
                if (styleIndex == 42)
                    return 0d;
                switch (styleIndex % 8)
                {
                    case 1:
                        return 0.85;
                    case 2:
                        return 0.95;
                    default:
                        return -0.25;
                }
            }
        }

        public ColorValue FillColor
        {
            get
            {
                return ApplyTint(fillBaseColor, FillTint);
            }
        }

        public ColorValue OutlineColor
        {
            get
            {
                return ApplyTint(outlineBaseColor, OutlineTint);
            }
        }

        /// <summary>
        /// Fill of the up bars of a stock chart when the chart sets none: the theme's light colour
        /// (white without a theme).
        /// </summary>
        public ColorValue UpColor
        {
            get { return ThemeColor("lt1", 1d); }
        }

        /// <summary>
        /// Fill of the down bars when the chart sets none: the theme's dark colour (black without a
        /// theme).
        /// </summary>
        public ColorValue DownColor
        {
            get { return ThemeColor("dk1", 0d); }
        }

        /// <summary>
        /// Falls back to an sRGB grey with all three channels at the given level when there is no
        /// dictionary or no entry for the key.
        /// </summary>
        private ColorValue ThemeColor(string key, double grey)
        {
            ColorValue color;
            if (themeColors != null && themeColors.TryGetValue(key, out color))
                return color;
            return new ColorValue(SRgbColorSpace.Instance, new double[] { grey, grey, grey });
        }

		/// <summary>
		/// Mode 0 occurs only for remainders 0 and 3–7. These map to accent1–accent6, since
		/// remainder 0 counts as 8 and 2 is subtracted: style 5 gives accent3 and style 8 gives
		/// accent6. Mode 2 cycles accents by index, so index 7 gives accent2. The dictionary
		/// indexer throws if a key is missing.
		/// </summary>
		public ColorValue GetMarkerColor( int index )
		{
			int mode = colorMode;

            switch (mode)
			{
				case 0:
					return themeColors["accent" + (((styleIndex % 8 == 0 ? 8 : styleIndex % 8) - 2).ToString())];
				case 1:
				case 4:
					return themeColors["dk1"];
				case 2:
					return themeColors["accent" + (1 + index % 6).ToString()];
			}
			return null;
		}

		/// <summary>
		/// Picks its base colour the same way as GetMarkerColor. Mode 2 returns the cycled accent
		/// without shading, and any unknown mode returns null.
		/// </summary>
		public ColorValue GetVariedColor( int index, int seriesCount )
		{
			ColorValue color = null;
			double shift;


			int mode = colorMode;
			switch (mode)
			{
				case 0:
					color = themeColors["accent" + ( ( styleIndex % 8 == 0 ? 8 : styleIndex % 8 ) - 2 ).ToString()];
					break;
				case 1:
				case 4:
					color = themeColors["dk1"];
					break;
				case 2:
					return themeColors["accent" + ( 1 + index % 6 ).ToString()];
				default:
					return null;
			}

			// The shift runs from -0.5 at index 0 upward in steps of 1/seriesCount. A positive
			// shift modulates by 1 - shift with flag 0; zero or below modulates by 1 + shift with
			// flag 1. With 4 series: index 0 gives 0.5 with flag 1, index 2 gives 1 with flag 1,
			// and index 3 gives 0.75 with flag 0.
			shift = -0.5 + ( 1.0 * index ) / seriesCount; // количество серий
			if( shift > 0 )
			{
				color = ColorTransforms.ModulateColor( color, 1.0 - shift, 0 );
			}
			else
			{
				color = ColorTransforms.ModulateColor( color, 1.0 + shift, 1 );
			}

			return color;
        }

		/// <summary>
		/// Two child forms are tried in turn. The first parses its attribute with
		/// ColorValue.ParseHex. The second looks its attribute up as a theme key. Either result
		/// then passes through ApplyColorEffects with the child element. A null node, neither child
		/// being present, or an unknown theme key gives null.
		/// </summary>
		public ColorValue ParseColor(DocumentElement2 node)
		{
			if (node == null)
				return null;
			DocumentElement2 child = null;
			if ((child = node.FindChild(620762067)) != null)
			{
				ColorValue color = null;
				color = ColorValue.ParseHex(child.Attributes[5856].ToString());
				color = ColorTransforms.ApplyColorEffects(child, color);
				return color;
			}

			if ((child = node.FindChild(620761600)) != null
				&& themeColors.TryGetValue(child.Attributes[5856].ToString(), out var schemeColor))
			{
				return ColorTransforms.ApplyColorEffects(child, schemeColor);
			}

			return null;
		}

		/// <summary>
		/// Returns the scheme given to the constructor.
		/// </summary>
		public ThemeColorScheme Series 
		{ 
			get
			{
				return colorScheme;
			} 
		}
    }
}
