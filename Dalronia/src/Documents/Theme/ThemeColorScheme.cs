/*
 * Holds what ThemeReader pulls out of a theme: the major and minor font runs, a map from scheme
 * color names to colors, and four three-slot arrays of style elements. GetColor turns a numeric
 * index into one of the fixed scheme names, and ApplyOverrides points names at the colors stored
 * under other names.
 */
using System.Collections.Generic;

using Dalronia.Drawing.Colors;
using Dalronia.Publishing;

namespace Dalronia.Documents.Theme
{
    internal class ThemeColorScheme
    {
        public TextRun MajorFont;
        public TextRun MinorFont;

        /// <summary>
        /// Keyed by the element local name ThemeReader found, such as "accent1"; GetColor expects
        /// the twelve keys it lists.
        /// </summary>
        public Dictionary<string, ColorValue> Colors = new Dictionary<string, ColorValue>();

        /// <summary>
        /// Each array starts with three null slots, which ThemeReader fills only where the theme
        /// supplies an element.
        /// </summary>
        public ThemeColorScheme()
        {
            FillStyles = new DocumentElement2[3];
            LineStyles = new DocumentElement2[3];
            EffectStyles = new DocumentElement2[3];
            BackgroundFillStyles = new DocumentElement2[3];
        }

        public DocumentElement2[] FillStyles
        {
            get;
            set;
        }

        public DocumentElement2[] LineStyles
        {
            get;
            set;
        }

        public DocumentElement2[] EffectStyles
        {
            get;
            set;
        }

        public DocumentElement2[] BackgroundFillStyles
        {
            get;
            set;
        }

        /// <summary>
        /// Indexes 0 to 11 map to fixed keys, light before dark (0 is lt1, 1 is dk1), and any other
        /// index returns null. A listed key the theme never supplied makes the dictionary indexer
        /// throw KeyNotFoundException.
        /// </summary>
        public ColorValue GetColor(int index)
        {
            switch (index)
            {
                case 0:
                    return Colors["lt1"];

                case 1:
                    return Colors["dk1"];

                case 2:
                    return Colors["lt2"];

                case 3:
                    return Colors["dk2"];

                case 4:
                    return Colors["accent1"];

                case 5:
                    return Colors["accent2"];

                case 6:
                    return Colors["accent3"];

                case 7:
                    return Colors["accent4"];

                case 8:
                    return Colors["accent5"];

                case 9:
                    return Colors["accent6"];

                case 10:
                    return Colors["hlink"];

                case 11:
                    return Colors["folHlink"];

                default:
                    return null;
            }
        }

        /// <summary>
        /// Each pair copies the color found under the value's name to the key's name, so {"bg1":
        /// "lt1"} sets Colors["bg1"] to the color stored under lt1. A missing or null source leaves
        /// the target unchanged.
        /// </summary>
        public void ApplyOverrides(Dictionary<string, string> overrides)
        {
            ColorValue color;
            foreach (var pair in overrides)
            {
                color = null;
                if (Colors.TryGetValue(pair.Value, out color))
                {
                    if (color != null)
                    {
                        Colors[pair.Key] = color;
                    }
                }
            }
        }
    }
}
