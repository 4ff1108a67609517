/*
 * Maps each EncodingKind to a CodeMap that is built on first request and then cached, so repeated
 * calls for a kind return the same instance. Courier and HelveticaBold share one map, and
 * CourierOblique and Helvetica share another. Any kind not listed gets a default map with no
 * ranges added. The other maps are filled from fixed three-column tables.
 */
namespace Dalronia.Fonts
{
    internal static partial class RangeMaps
    {
        public static CodeMap GetRangeMap(EncodingKind kind)
        {
            switch (kind)
            {
                case EncodingKind.Courier:
                case EncodingKind.HelveticaBold:
                    return GetOrCreate(ref firstMap, firstRanges);

                case EncodingKind.CourierOblique:
                case EncodingKind.Helvetica:
                    return GetOrCreate(ref secondMap, secondRanges);

                case EncodingKind.SansItalic:
                    return GetOrCreate(ref thirdMap, thirdRanges);

                case EncodingKind.TimesRoman:
                    return GetOrCreate(ref fourthMap, fourthRanges);

                case EncodingKind.SansBoldItalic:
                    return GetOrCreate(ref fifthMap, fifthRanges);

                case EncodingKind.SansBold:
                    return GetOrCreate(ref sixthMap, sixthRanges);
            }
            // Kinds not matched by the switch fall through to here and get a CodeMap created with
            // no Add calls.
            if (defaultMap == null)
            {
                defaultMap = new CodeMap();
            }
            return defaultMap;
        }


        /// <summary>
        /// The field is passed by ref so the new map is stored in the static field; later calls
        /// skip the loop and ignore ranges.
        /// </summary>
        private static CodeMap GetOrCreate(ref CodeMap map, int[,] ranges)
        {
            if (map == null)
            {
                map = new CodeMap();
                // GetLength(0) is the row count, so firstRanges with 3 rows gives three Add calls.
                for (int i = 0; i < ranges.GetLength(0); i++)
                {
                    // Columns 0, 1 and 2 of the row are passed in order, with a fixed 1 as the
                    // fourth argument.
                    map.Add(ranges[i, 0], ranges[i, 1], ranges[i, 2], 1);
                }
            }
            return map;
        }

        static CodeMap defaultMap = null;

        static CodeMap firstMap = null;

        static CodeMap secondMap = null;

        static CodeMap thirdMap = null;

        static CodeMap fourthMap = null;

        static CodeMap fifthMap = null;

        static CodeMap sixthMap = null;


        /// <summary>
        /// Each row feeds one Add call, and rows are added in table order.
        /// </summary>
        static int[,] firstRanges = new int[,] { { -12, 31, 93 }, { 10, 41, 52 }, { 31, 93, -83 } };

        static int[,] secondRanges = new int[,] { { -21, 31, -93 }, { 0, 41, 10 }, { 21, 52, 93 } };

        static int[,] thirdRanges = new int[,] { { -83, -41, 0 }, { -52, 0, 61 }, { 0, 41, 83 } };
        static int[,] fourthRanges = new int[,] { { -93, -52, -12 }, { -52, -1, 55 }, { -12, 52, 93 } };
        static int[,] fifthRanges = new int[,] { { -9, -1, 12 }, { -1, -1, 0 }, { 93, 52, 93 } };
        static int[,] sixthRanges = new int[,] { { -100, -100, -52 }, { -100, -83, 52 }, { -52, 52, 100 } };
    }
}
