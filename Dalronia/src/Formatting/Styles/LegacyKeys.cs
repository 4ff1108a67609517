/*
 * Holds shared static Key instances for style properties. Each is passed an initial argument of
 * its value type, except ListMarkerKey and Columns, which use the parameterless constructor.
 */
using Dalronia.Drawing.Colors;
using Dalronia.Drawing;
using Dalronia.Documents.Theme;

namespace Dalronia.Formatting.Styles
{
    class LegacyKeys
    {
        public static Key<double> BaseOffset = new Key<double>(0);
        public static Key<double> FontSizeScale = new Key<double>(1);
        public static Key<string> ListMarkerKey = new Key<string>();
        public static Key<ColorValue> ColorKey = new Key<ColorValue>(null);
        public static Key<bool> InheritColorFlag = new Key<bool>(false);
        public static Key<string> FontNameKey = new Key<string>("");
        public static Key<bool> InheritFontFlag = new Key<bool>(false);
        public static Key<bool> WrappedFlag = new Key<bool>(false);
        /// <summary>
        /// NaN compares unequal to every double, itself included, so any test against this value
        /// needs double.IsNaN.
        /// </summary>
        public static Key<double> MarginWidthKey = new Key<double>(double.NaN);
        public static Key<double> MarginFallbackKey = new Key<double>(double.NaN);
        public static Key<bool> InheritFlag = new Key<bool>(false);
        public static Key<ColumnInfo> Columns = new Key<ColumnInfo>();
        public static Key<bool> Hidden = new Key<bool>(false);
        public static Key<bool> IsBullet = new Key<bool>(false);
    }
}
