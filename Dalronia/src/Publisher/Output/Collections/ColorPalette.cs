using System.Collections.Generic;
using Dalronia.Drawing.Colors;

namespace Dalronia.Publisher.Output.Collections
{
    /// <summary>
    /// The named colours of an output document, as sRGB values; each is made once and then
    /// shared by every graphics state that paints with it.
    /// </summary>
    internal class ColorPalette
    {
        private readonly Dictionary<Colors, ColorValue> colors = new Dictionary<Colors, ColorValue>();
        private readonly ColorValue black = new ColorValue(SRgbColorSpace.Instance, 0d, 0d, 0d);

        public ColorValue Black
        {
            get { return black; }
        }

        /// <summary>
        /// The colour of that name in the standard named-colour table (the names are those of
        /// System.Drawing's known colours); an unknown name gives black.
        /// </summary>
        public ColorValue this[Colors name]
        {
            get
            {
                ColorValue value;
                if (!colors.TryGetValue(name, out value))
                {
                    System.Drawing.Color known = System.Drawing.Color.FromName(name.ToString());
                    value = known.IsKnownColor
                        ? new ColorValue(SRgbColorSpace.Instance, known.R / 255d, known.G / 255d, known.B / 255d)
                        : black;
                    colors[name] = value;
                }
                return value;
            }
        }
    }
}
