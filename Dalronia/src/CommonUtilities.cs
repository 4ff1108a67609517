/*
 * Collects static helpers shared across the library. It keeps two-way lookup tables between
 * color-space kinds and their names, and a map from four-letter script codes to width tables;
 * these are built once and only read afterwards. It has null-tolerant collection, cloning and
 * reference-count helpers, UTF-16 surrogate reading and writing, hex and byte-per-char conversion,
 * and number formatting and parsing through NumberReader. Geometry helpers turn ellipses, rounded
 * rectangles and SVG-style arcs into cubic Bézier calls on an IGeometryWriter; the arc methods all
 * end in AddArcSegments. The rest copies streams and maps line caps, joins, tile modes and spread
 * methods to and from strings.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml;
using Dalronia.Collections;
using Dalronia.Drawing;
using Dalronia.Text;
using Dalronia.Cryptography;
using Dalronia.Drawing.Colors;

namespace Dalronia
{
    internal static class CommonUtilities
    {
        /// <summary>
        /// The range from UTF32_BASE_MIN up to UTF32_LOWER_HALF_BASE_MAX is what ReadCodePoint
        /// treats as a lead unit that needs a second char.
        /// </summary>
        const char UTF32_BASE_MIN = '\ud800';
        /// <summary>
        /// ReadCodePoint rejects a lead at or above UTF32_LOWER_HALF_BASE_MIN;
        /// UTF32_LOWER_HALF_BASE_MAX is the upper end of the lead range.
        /// </summary>
        const char UTF32_LOWER_HALF_BASE_MIN = '\udb80', UTF32_LOWER_HALF_BASE_MAX = '\udbff';

        /// <summary>
        /// Folds surrogate decoding into one subtraction: (0xD800 &lt;&lt; 10) + 0xDC00 - 0x10000 =
        /// 0x35FDC00. For the pair 0xD83D, 0xDE00, ReadCodePoint computes 0x360F400 + 0xDE00 -
        /// 0x35FDC00 = 0x1F600.
        /// </summary>
        const int UTF32_CODING_CONST = ((int) UTF32_BASE_MIN << 10) + UTF32_LOWER_HALF_BASE - 0x10000;

        /// <summary>
        /// Equals 0xD800 - (0x10000 &gt;&gt; 10), so that adding (ch &gt;&gt; 10) gives the lead
        /// unit directly: for 0x1F600, 0xD7C0 + 0x7D = 0xD83D.
        /// </summary>
        const int UTF32_SURROGATE_BASE = 0xD7C0;

        /// <summary>
        /// Base of the trail unit; AppendCodePoint adds the low ten bits, e.g. 0xDC00 + (0x1F600
        /// &amp; 0x3FF) = 0xDE00.
        /// </summary>
        const int UTF32_LOWER_HALF_BASE = 0xDC00;

        /// <summary>
        /// Approximates the cubic Bézier circle constant 4(√2−1)/3 ≈ 0.5523. AddEllipse puts each
        /// control point this fraction of the radius away from its curve endpoint, e.g. 5.52 for a
        /// radius of 10.
        /// </summary>
        public const double BezierKappa = 0.552;

        /// <summary>
        /// Kind-to-name half of the color-space map, read by GetColorSpaceName; the static
        /// constructor is its only writer.
        /// </summary>
        private static readonly Dictionary<ColorSpaceKind, string> _ColorSpaceTypes = new Dictionary<ColorSpaceKind, string>();

        /// <summary>
        /// Name-to-kind half, read by TryGetColorSpace; it uses the default string comparer, so
        /// lookups are exact and case-sensitive.
        /// </summary>
        private static readonly Dictionary<string, ColorSpaceKind> _ColorTypes = new Dictionary<string, ColorSpaceKind>();

        /// <summary>
        /// Four-letter script codes mapped to CharWidthTable values, read by TryGetScriptCode.
        /// Adding a script needs an entry here and a matching CharWidthTable member.
        /// </summary>
        private static readonly StringSegmentTable<CharWidthTable> _ScriptCodes = new StringSegmentTable<CharWidthTable>(false, new NamedValue<CharWidthTable>[]
        {
            new NamedValue<CharWidthTable>("arab", CharWidthTable.Arab),
            new NamedValue<CharWidthTable>("armi", CharWidthTable.Armi),
            new NamedValue<CharWidthTable>("armn", CharWidthTable.Armn),
            new NamedValue<CharWidthTable>("avst", CharWidthTable.Avst),
            new NamedValue<CharWidthTable>("bali", CharWidthTable.Bali),
            new NamedValue<CharWidthTable>("batk", CharWidthTable.Batk),
            new NamedValue<CharWidthTable>("beng", CharWidthTable.Beng),
            new NamedValue<CharWidthTable>("blis", CharWidthTable.Blis),
            new NamedValue<CharWidthTable>("bopo", CharWidthTable.Bopo),
            new NamedValue<CharWidthTable>("brah", CharWidthTable.Brah),
            new NamedValue<CharWidthTable>("brai", CharWidthTable.Brai),
            new NamedValue<CharWidthTable>("bugi", CharWidthTable.Bugi),
            new NamedValue<CharWidthTable>("buhd", CharWidthTable.Buhd),
            new NamedValue<CharWidthTable>("cakm", CharWidthTable.Cakm),
            new NamedValue<CharWidthTable>("cans", CharWidthTable.Cans),
            new NamedValue<CharWidthTable>("cari", CharWidthTable.Cari),
            new NamedValue<CharWidthTable>("cham", CharWidthTable.Cham),
            new NamedValue<CharWidthTable>("cher", CharWidthTable.Cher),
            new NamedValue<CharWidthTable>("cirt", CharWidthTable.Cirt),
            new NamedValue<CharWidthTable>("copt", CharWidthTable.Copt),
            new NamedValue<CharWidthTable>("cprt", CharWidthTable.Cprt),
            new NamedValue<CharWidthTable>("cyrl", CharWidthTable.Cyrl),
            new NamedValue<CharWidthTable>("cyrs", CharWidthTable.Cyrs),
            new NamedValue<CharWidthTable>("deva", CharWidthTable.Deva),
            new NamedValue<CharWidthTable>("dsrt", CharWidthTable.Dsrt),
            new NamedValue<CharWidthTable>("egyd", CharWidthTable.Egyd),
            new NamedValue<CharWidthTable>("egyh", CharWidthTable.Egyh),
            new NamedValue<CharWidthTable>("egyp", CharWidthTable.Egyp),
            new NamedValue<CharWidthTable>("ethi", CharWidthTable.Ethi),
            new NamedValue<CharWidthTable>("geok", CharWidthTable.Geok),
            new NamedValue<CharWidthTable>("geor", CharWidthTable.Geor),
            new NamedValue<CharWidthTable>("glag", CharWidthTable.Glag),
            new NamedValue<CharWidthTable>("goth", CharWidthTable.Goth),
            new NamedValue<CharWidthTable>("grek", CharWidthTable.Grek),
            new NamedValue<CharWidthTable>("gujr", CharWidthTable.Gujr),
            new NamedValue<CharWidthTable>("guru", CharWidthTable.Guru),
            new NamedValue<CharWidthTable>("hang", CharWidthTable.Hang),
            new NamedValue<CharWidthTable>("hani", CharWidthTable.Hani),
            new NamedValue<CharWidthTable>("hano", CharWidthTable.Hano),
            new NamedValue<CharWidthTable>("hans", CharWidthTable.Hans),
            new NamedValue<CharWidthTable>("hant", CharWidthTable.Hant),
            new NamedValue<CharWidthTable>("hebr", CharWidthTable.Hebr),
            new NamedValue<CharWidthTable>("hira", CharWidthTable.Hira),
            new NamedValue<CharWidthTable>("hmng", CharWidthTable.Hmng),
            new NamedValue<CharWidthTable>("hrkt", CharWidthTable.Hrkt),
            new NamedValue<CharWidthTable>("hung", CharWidthTable.Hung),
            new NamedValue<CharWidthTable>("inds", CharWidthTable.Inds),
            new NamedValue<CharWidthTable>("ital", CharWidthTable.Ital),
            new NamedValue<CharWidthTable>("java", CharWidthTable.Java),
            new NamedValue<CharWidthTable>("jpan", CharWidthTable.Jpan),
            new NamedValue<CharWidthTable>("kali", CharWidthTable.Kali),
            new NamedValue<CharWidthTable>("kana", CharWidthTable.Kana),
            new NamedValue<CharWidthTable>("khar", CharWidthTable.Khar),
            new NamedValue<CharWidthTable>("khmr", CharWidthTable.Khmr),
            new NamedValue<CharWidthTable>("knda", CharWidthTable.Knda),
            new NamedValue<CharWidthTable>("kore", CharWidthTable.Kore),
            new NamedValue<CharWidthTable>("kthi", CharWidthTable.Kthi),
            new NamedValue<CharWidthTable>("lana", CharWidthTable.Lana),
            new NamedValue<CharWidthTable>("laoo", CharWidthTable.Laoo),
            new NamedValue<CharWidthTable>("latf", CharWidthTable.Latf),
            new NamedValue<CharWidthTable>("latg", CharWidthTable.Latg),
            new NamedValue<CharWidthTable>("latn", CharWidthTable.Latn),
            new NamedValue<CharWidthTable>("lepc", CharWidthTable.Lepc),
            new NamedValue<CharWidthTable>("limb", CharWidthTable.Limb),
            new NamedValue<CharWidthTable>("lina", CharWidthTable.Lina),
            new NamedValue<CharWidthTable>("linb", CharWidthTable.Linb),
            new NamedValue<CharWidthTable>("lyci", CharWidthTable.Lyci),
            new NamedValue<CharWidthTable>("lydi", CharWidthTable.Lydi),
            new NamedValue<CharWidthTable>("mand", CharWidthTable.Mand),
            new NamedValue<CharWidthTable>("mani", CharWidthTable.Mani),
            new NamedValue<CharWidthTable>("maya", CharWidthTable.Maya),
            new NamedValue<CharWidthTable>("mero", CharWidthTable.Mero),
            new NamedValue<CharWidthTable>("mlym", CharWidthTable.Mlym),
            new NamedValue<CharWidthTable>("mong", CharWidthTable.Mong),
            new NamedValue<CharWidthTable>("moon", CharWidthTable.Moon),
            new NamedValue<CharWidthTable>("mtei", CharWidthTable.Mtei),
            new NamedValue<CharWidthTable>("mymr", CharWidthTable.Mymr),
            new NamedValue<CharWidthTable>("nkoo", CharWidthTable.Nkoo),
            new NamedValue<CharWidthTable>("ogam", CharWidthTable.Ogam),
            new NamedValue<CharWidthTable>("olck", CharWidthTable.Olck),
            new NamedValue<CharWidthTable>("orkh", CharWidthTable.Orkh),
            new NamedValue<CharWidthTable>("orya", CharWidthTable.Orya),
            new NamedValue<CharWidthTable>("osma", CharWidthTable.Osma),
            new NamedValue<CharWidthTable>("perm", CharWidthTable.Perm),
            new NamedValue<CharWidthTable>("phag", CharWidthTable.Phag),
            new NamedValue<CharWidthTable>("phli", CharWidthTable.Phli),
            new NamedValue<CharWidthTable>("phlp", CharWidthTable.Phlp),
            new NamedValue<CharWidthTable>("phlv", CharWidthTable.Phlv),
            new NamedValue<CharWidthTable>("phnx", CharWidthTable.Phnx),
            new NamedValue<CharWidthTable>("plrd", CharWidthTable.Plrd),
            new NamedValue<CharWidthTable>("prti", CharWidthTable.Prti),
            new NamedValue<CharWidthTable>("qaai", CharWidthTable.Qaai),
            new NamedValue<CharWidthTable>("rjng", CharWidthTable.Rjng),
            new NamedValue<CharWidthTable>("roro", CharWidthTable.Roro),
            new NamedValue<CharWidthTable>("runr", CharWidthTable.Runr),
            new NamedValue<CharWidthTable>("samr", CharWidthTable.Samr),
            new NamedValue<CharWidthTable>("sara", CharWidthTable.Sara),
            new NamedValue<CharWidthTable>("saur", CharWidthTable.Saur),
            new NamedValue<CharWidthTable>("sgnw", CharWidthTable.Sgnw),
            new NamedValue<CharWidthTable>("shaw", CharWidthTable.Shaw),
            new NamedValue<CharWidthTable>("sinh", CharWidthTable.Sinh),
            new NamedValue<CharWidthTable>("sund", CharWidthTable.Sund),
            new NamedValue<CharWidthTable>("sylo", CharWidthTable.Sylo),
            new NamedValue<CharWidthTable>("syrc", CharWidthTable.Syrc),
            new NamedValue<CharWidthTable>("syre", CharWidthTable.Syre),
            new NamedValue<CharWidthTable>("syrj", CharWidthTable.Syrj),
            new NamedValue<CharWidthTable>("syrn", CharWidthTable.Syrn),
            new NamedValue<CharWidthTable>("tagb", CharWidthTable.Tagb),
            new NamedValue<CharWidthTable>("tale", CharWidthTable.Tale),
            new NamedValue<CharWidthTable>("talu", CharWidthTable.Talu),
            new NamedValue<CharWidthTable>("taml", CharWidthTable.Taml),
            new NamedValue<CharWidthTable>("tavt", CharWidthTable.Tavt),
            new NamedValue<CharWidthTable>("telu", CharWidthTable.Telu),
            new NamedValue<CharWidthTable>("teng", CharWidthTable.Teng),
            new NamedValue<CharWidthTable>("tfng", CharWidthTable.Tfng),
            new NamedValue<CharWidthTable>("tglg", CharWidthTable.Tglg),
            new NamedValue<CharWidthTable>("thaa", CharWidthTable.Thaa),
            new NamedValue<CharWidthTable>("thai", CharWidthTable.Thai),
            new NamedValue<CharWidthTable>("tibt", CharWidthTable.Tibt),
            new NamedValue<CharWidthTable>("ugar", CharWidthTable.Ugar),
            new NamedValue<CharWidthTable>("vaii", CharWidthTable.Vaii),
            new NamedValue<CharWidthTable>("visp", CharWidthTable.Visp),
            new NamedValue<CharWidthTable>("xpeo", CharWidthTable.Xpeo),
            new NamedValue<CharWidthTable>("xsux", CharWidthTable.Xsux),
            new NamedValue<CharWidthTable>("yiii", CharWidthTable.Yiii),
            new NamedValue<CharWidthTable>("zmth", CharWidthTable.Zmth),
            new NamedValue<CharWidthTable>("zsym", CharWidthTable.Zsym),
            new NamedValue<CharWidthTable>("zxxx", CharWidthTable.Zxxx),
            new NamedValue<CharWidthTable>("zyyy", CharWidthTable.Zyyy),
            new NamedValue<CharWidthTable>("zzzz", CharWidthTable.Zzzz)
        });

        /// <summary>
        /// Matches an optional scheme (a letter, then letters, digits, '+', '\', '-' or '.', then
        /// ':'), up to two slashes, a run of URI characters that may include spaces, and an
        /// optional '#' fragment. Both parts are optional, so the empty string also matches.
        /// </summary>
        private static readonly Regex _Regex0 = new Regex("^(([a-zA-Z][0-9a-zA-Z+\\\\\\-\\.]*:)?/{0,2}[0-9a-zA-Z;/?:@&=+$#\\.\\\\\\-_!~*'()% ]+)?(#[0-9a-zA-Z;/?:@&=+$\\\\\\.\\-_!~*'()%]+)?$");

        /// <summary>
        /// Matches a path with an optional root, either a drive letter, colon and separator or two
        /// separators, then segments split by '/' or '\'. No segment may contain / : * ? &lt; &gt;
        /// " or |.
        /// </summary>
        private static readonly Regex _Regex1 = new Regex("^((([a-zA-Z]\\:)|([\\\\/]))[\\\\/])?([^/:*?<>\"|]+[\\\\/])*[^/:*?<>\"|]+$");

        /// <summary>
        /// Runs before any member of the class is used, so both color-space maps are full before
        /// the first lookup.
        /// </summary>
        static CommonUtilities()
        {
            // Each call writes both directions. A kind or name that appears twice keeps only its
            // last pairing in that direction, and the pairings listed here are the only source
            // either lookup has.
            AddColorSpaceTypes(ColorSpaceKind.CalGray, "CalGray");
            AddColorSpaceTypes(ColorSpaceKind.CalRGB, "CalRGB");
            AddColorSpaceTypes(ColorSpaceKind.Lab2, "CMYK");
            AddColorSpaceTypes(ColorSpaceKind.DeviceCMYK, "DeviceCMYK");
            AddColorSpaceTypes(ColorSpaceKind.DeviceGray, "DeviceGray");
            AddColorSpaceTypes(ColorSpaceKind.Indexed, "DeviceN");
            AddColorSpaceTypes(ColorSpaceKind.DeviceRGB, "DeviceRGB");
            AddColorSpaceTypes(ColorSpaceKind.Hsl, "HSL");
            AddColorSpaceTypes(ColorSpaceKind.ICCBased, "ICCBased");
            AddColorSpaceTypes(ColorSpaceKind.CalGray2, "Indexed");
            AddColorSpaceTypes(ColorSpaceKind.Lab, "Lab");
            AddColorSpaceTypes(ColorSpaceKind.Pattern, "Pattern");
            AddColorSpaceTypes(ColorSpaceKind.CalRgb, "scRGB");
            AddColorSpaceTypes(ColorSpaceKind.Separation, "Separation");
            AddColorSpaceTypes(ColorSpaceKind.IccBased, "sRGB");
        }

        /// <summary>
        /// Uses the indexer rather than Add, so a repeated key overwrites the old entry instead of
        /// throwing.
        /// </summary>
        private static void AddColorSpaceTypes(ColorSpaceKind cstValue, string cstString)
        {
            _ColorSpaceTypes[cstValue] = cstString;
            _ColorTypes[cstString] = cstValue;
        }

        /// <summary>
        /// Counts occurrences in a ChainedDictionary used as a multiset. If an equal key is already
        /// stored, its count goes up by one and the stored key is returned, which may be a
        /// different instance from the argument. Otherwise the value is inserted with count 1 and
        /// returned. A null set changes nothing and returns the argument.
        /// </summary>
        public static T IncrementOrAdd<T>(ChainedDictionary<T, int> set, T value)
        {
            if (set == null)
                return value;
            // The hash is computed once and used by both FindEntry and Insert, so a miss does not
            // hash the value again.
            int hc = set.GetHashCode(value), index = set.FindEntry(value, hc);
            if (index != -1)
            {
                // Entries is changed in place by index, so the increment goes straight into the
                // table with no second lookup.
                set.Entries[index].value++;
                return set.Entries[index].Key;
            }
            set.Insert(hc, value, 1);
            return value;
        }

        /// <summary>
        /// Treats a null collection as empty, which Get relies on.
        /// </summary>
        public static int Count<T>(ICollection<T> seq)
        {
            if (object.ReferenceEquals(seq, null))
                return 0;
            return seq.Count;
        }

        /// <summary>
        /// Returns defaultValue only when index equals the count, including index 0 on a null list.
        /// For a three-item list, index 3 gives the default, while index 4 or a negative index goes
        /// to the list's indexer unchecked.
        /// </summary>
        public static T Get<T>(int index, IList<T> seq, T defaultValue)
        {
            if (index == CommonUtilities.Count<T>(seq))
                return defaultValue;
            else
                return seq[index];
        }

        /// <summary>
        /// A null items sequence adds nothing; seq itself must not be null.
        /// </summary>
        public static void AddRange<T>(List<T> seq, IEnumerable<T> items)
        {
            if (!object.ReferenceEquals(items, null))
                seq.AddRange(items);
        }

        /// <summary>
        /// Finds the last element not greater than key in a list sorted ascending. It returns -1
        /// when the list is empty or the key lies outside the first and last elements. With [10,
        /// 20, 30] and key 25 it returns 1; with [10, 20, 20, 30] and key 20 it returns 2, the last
        /// of the equal run.
        /// </summary>
        public static int BinarySearchIndex<V, K>(IList<V> values, K key) where V : IComparable<K>
        {
            if (values.Count == 0)
                return -1;
            int first = 0, last = values.Count - 1;
            // The range checks guarantee values[first] <= key < values[last] before the loop,
            // unless the last element is an exact match, which is returned at once.
            if (values[last].CompareTo(key) < 0 ||
                values[first].CompareTo(key) > 0)
                return -1;
            else if (values[last].CompareTo(key) == 0)
                return last;
            // Invariant: values[first] <= key and everything after last is greater; the loop
            // narrows until first and last meet.
            while (first != last)
            {
                // Rounds the midpoint up so that first = middle always moves forward. Trace for
                // key 25 in [10, 20, 30]: middle 1 keeps first = 1, then middle 2 is too big and
                // sets last = 1.
                int middle = (first + last + 1) / 2;
                if (values[middle].CompareTo(key) > 0)
                    last = middle - 1;
                else
                    first = middle;
            }
            return first;
        }

        /// <summary>
        /// Null-safe shallow entry point; how deep the copy goes is up to the type's own Clone.
        /// </summary>
        public static T Clone<T>(T obj) where T : class, ICloneable<T>
        {
            if (object.ReferenceEquals(obj, null))
                return null;
            return obj.Clone();
        }

        /// <summary>
        /// Copies the dictionary with each value cloned through ICloneable and cast back to V,
        /// while keys are shared with the source. Capacity is preset to the source count, and
        /// Insert is called directly because source keys are already unique.
        /// </summary>
        [Dalronia.Annotations.Children]
        public static ChainedDictionary<K, V> Clone<K, V>([Dalronia.Annotations.Children] ChainedDictionary<K, V> src) where V : ICloneable
        {
            if (src == null)
                return null;
            ChainedDictionary<K, V> dst = new ChainedDictionary<K, V>(src.Count);
            foreach (KeyValuePair<K, V> t in src)
                dst.Insert(dst.GetHashCode(t.Key), t.Key, (V)t.Value.Clone());
            return dst;
        }

        /// <summary>
        /// Makes a new set with the same elements; the elements themselves are shared, not cloned.
        /// </summary>
        [Dalronia.Annotations.Children]
        public static Dalronia.Collections.Set<T> Clone<T>([Dalronia.Annotations.Children] Dalronia.Collections.Set<T> src)
        {
            if (src == null)
                return null;
            Dalronia.Collections.Set<T> dst = new Dalronia.Collections.Set<T>(src.Count);
            foreach (T t in src)
                dst.Add(t);
            return dst;
        }

        /// <summary>
        /// Disposes the object only if it implements IDisposable, but always clears the caller's
        /// variable when it was non-null, so a field passed by ref cannot be used again afterwards.
        /// </summary>
        public static void Dispose<T>(ref T desc) where T : class
        {
            if (!object.ReferenceEquals(desc, null))
            {
                System.IDisposable disp = desc as System.IDisposable;
                if (!object.ReferenceEquals(disp, null))
                    disp.Dispose();
                desc = null;
            }
        }

        /// <summary>
        /// Does nothing for null or for objects that do not implement IReferenceCounted, so callers
        /// can pass any value.
        /// </summary>
        public static void AddReference<T>(T obj)
        {
            IReferenceCounted rcd = obj as IReferenceCounted;
            if (!object.ReferenceEquals(rcd, null))
                rcd.AddReference();
        }

        /// <summary>
        /// Drops one reference and disposes the object once Depth reaches 0. The caller's variable
        /// is cleared in every non-null case, including objects that are not reference counted.
        /// </summary>
        public static void ReleaseReference<T>(ref T obj) where T : class
        {
            if (!object.ReferenceEquals(obj, null))
            {
                IReferenceCounted rcd = obj as IReferenceCounted;
                if (!object.ReferenceEquals(rcd, null))
                {
                    rcd.ReleaseReference();
                    if (rcd.Depth == 0)
                        rcd.Dispose();
                }
                obj = null;
            }
        }

        /// <summary>
        /// A null a equals only a null b; otherwise T's own Equals decides, and it receives b even
        /// when b is null.
        /// </summary>
        public static bool Equals<T>(T a, T b) where T : System.IEquatable<T>
        {
            if (object.ReferenceEquals(a, null))
                return object.ReferenceEquals(b, null);
            else
                return a.Equals(b);
        }

        /// <summary>
        /// Replaces the shared value held in loc_dst, copy-on-write style. Nothing happens when src
        /// already equals loc_dst. Otherwise dst is first replaced by its clone, then the old
        /// value's reference is released, src gains a reference, and src is stored. A null dst
        /// throws ArgumentNullException, and a dst whose Depth is -1 throws
        /// ObjectDisposedException.
        /// </summary>
        public static void AssignShared<R, T>(ref R dst, ref T loc_dst, T src)
            where R : class, IReferenceCounted, ICloneable<R>
            where T : class, System.IEquatable<T>
        {
            if (object.ReferenceEquals(dst, null))
                throw new ArgumentNullException("res");
            if (!Equals(src, loc_dst))
            {
                // Only Depth -1 stops the assignment; 0 and every other depth go on to the clone.
                switch (dst.Depth)
                {
                    case -1:
                        throw new ObjectDisposedException("res");

                    case 0: break;
                }
                // The caller's dst now points at a fresh clone, so any other holder of the
                // previous dst keeps its own copy unchanged.
                dst = dst.Clone();
                ReleaseReference(ref loc_dst);
                AddReference(src);
                loc_dst = src;
            }
        }

        /// <summary>
        /// Disposes only when no references remain; it does not decrement the count, unlike
        /// ReleaseReference.
        /// </summary>
        public static void ReleaseIfUnshared<T>(T res) where T : class, IReferenceCounted
        {
            if (!object.ReferenceEquals(res, null) && res.Depth == 0)
                res.Dispose();
        }

        /// <summary>
        /// Reads one code point at pos and moves pos past it, by one char or by two for a surrogate
        /// pair. Chars outside the lead range, including units at 0xDC00 and above, come back
        /// unchanged as their own value.
        /// </summary>
        public static int ReadCodePoint(string text, ref int pos)
        {
            char ch = text[pos++];
            if (ch >= UTF32_BASE_MIN && ch <= UTF32_LOWER_HALF_BASE_MAX)
            {
                // A lead at or above UTF32_LOWER_HALF_BASE_MIN, or a lead that is the last char of
                // the text, throws ArgumentException before the second char is read.
                if (ch >= UTF32_LOWER_HALF_BASE_MIN || pos == text.Length)
                    throw new ArgumentException("Invalid surrogate", text);
                char ch2;
                // pos moves forward before the check, so on the exception path pos already points
                // past the rejected second char.
                if ((ch2 = text[pos++]) >= UTF32_LOWER_HALF_BASE_MIN && ch <= UTF32_LOWER_HALF_BASE_MAX)
                    return (ch << 10) + ch2 - UTF32_CODING_CONST;

                throw new Exception("Invalid surrogate");
            }
            else
                return ch;
        }

        /// <summary>
        /// Writes a code point as one char, or as a surrogate pair when it is above 0xFFFF. For
        /// 0x1F600 it writes 0xD83D then 0xDE00, the pair ReadCodePoint turns back into 0x1F600.
        /// </summary>
        public static void AppendCodePoint(StringBuilder data, int ch)
        {
            if (ch > 0xffff)
            {
                data.Append((char) (UTF32_SURROGATE_BASE + (ch >> 10)));
                data.Append((char) (UTF32_LOWER_HALF_BASE + (ch & 0x3ff)));
            }
            else
                data.Append((char) ch);
        }

        /// <summary>
        /// Null or empty names return false with Zzzz in category; any other name is looked up in
        /// _ScriptCodes as given.
        /// </summary>
        public static bool TryGetScriptCode(string name, out CharWidthTable category)
        {
            category = CharWidthTable.Zzzz;
            if (string.IsNullOrEmpty(name))
                return false;
            if (_ScriptCodes.TryGetValue(name, out category))
                return true;
            return false;
        }

        /// <summary>
        /// Null hashes to 0, so GetHashCode on arrays can pass null elements through.
        /// </summary>
        public static int GetHashCode(object obj)
        {
            if (object.ReferenceEquals(obj, null))
                return 0;
            return obj.GetHashCode();
        }

        /// <summary>
        /// Each row gets its own array, but for reference types every cell holds the same value
        /// instance.
        /// </summary>
        public static T[][] CreateFilledJagged<T>(int rows, int columns, T value)
        {
            T[][] result = new T[rows][];
            for (int i = 0; i < rows; ++i)
            {
                result[i] = new T[columns];
                for (int j = 0; j < columns; ++j)
                    result[i][j] = value;
            }
            return result;
        }

        /// <summary>
        /// Returns a new array of count copies of value; count 0 gives an empty array.
        /// </summary>
        public static T[] CreateFilled<T>(int count, T value)
        {
            T[] array = new T[count];
            for (int i = 0; i < count; ++i)
                array[i] = value;
            return array;
        }

        public static void Fill<T>(T[] array, T value)
        {
            for (int i = 0; i < array.Length; ++i)
                array[i] = value;
        }

        /// <summary>
        /// Fills the half-open range from start up to end; an empty range (start &gt;= end) writes
        /// nothing, and indices outside the array fail in the array indexer.
        /// </summary>
        public static void Fill<T>(T[] array, int start, int end, T value)
        {
            for (int i = start; i < end; ++i)
                array[i] = value;
        }

        /// <summary>
        /// Equal only when both are null, or both have the same count and every pair at the same
        /// index is equal under the null-safe Equals; order matters.
        /// </summary>
        public static bool Equals<T>(List<T> a, List<T> b) where T : System.IEquatable<T>
        {
            if (object.ReferenceEquals(a, null))
                return object.ReferenceEquals(b, null);
            if ((b == null) || a.Count != b.Count)
                return false;
            for (int i = 0; i < a.Count; ++i)
                if (!Equals(a[i], b[i]))
                    return false;
            return true;
        }

        /// <summary>
        /// Same rules as the list overload, applied to arrays by Length.
        /// </summary>
        public static bool Equals<T>(T[] a, T[] b) where T : System.IEquatable<T>
        {
            if (object.ReferenceEquals(a, null))
                return object.ReferenceEquals(b, null);
            if ((b == null) || a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; ++i)
                if (!Equals(a[i], b[i]))
                    return false;
            return true;
        }

        /// <summary>
        /// XORs the element hashes into a seed of 1, so element order does not change the result
        /// and equal pairs cancel: [a, a] and an empty array both hash to 1, while a null array
        /// hashes to 0.
        /// </summary>
        public static int GetHashCode<T>(T[] array)
        {
            if (object.ReferenceEquals(array, null))
                return 0;
            int hash = 1;
            for (int i = 0; i < array.Length; ++i)
                hash ^= GetHashCode((object) array[i]);
            return hash;
        }

        /// <summary>
        /// Accepts text that matches either the URI pattern or the path pattern, so plain file
        /// paths also pass.
        /// </summary>
        public static bool IsValidUri(string uri)
        {
            return _Regex0.IsMatch(uri) || _Regex1.IsMatch(uri);
        }

        /// <summary>
        /// Checks only the path pattern from _Regex1; scheme-prefixed URIs fail unless they also
        /// fit it.
        /// </summary>
        public static bool IsValidPath(string path)
        {
            return _Regex1.IsMatch(path);
        }

        /// <summary>
        /// Returns true if the path names an existing local file, or if an HTTP request to it gets
        /// a 200 OK. Any exception along the way gives false, including a non-HTTP address where
        /// the cast yields null, network failures, and error statuses that GetResponse throws as
        /// WebException. The request is synchronous and blocks the caller.
        /// </summary>
        public static bool UrlOrFileExists(string path)
        {
            if (path == null)
                return false;
            if (path.StartsWith("file:///"))
                path = path.Substring(8);
            if (File.Exists(path))
                return true;
            try
            {
                HttpWebRequest req = WebRequest.Create(path) as HttpWebRequest;
                using (HttpWebResponse re = req.GetResponse() as HttpWebResponse)
                {
                    if (re.StatusCode == HttpStatusCode.OK)
                        return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Accepts six groups of seven uppercase letters or digits joined by hyphens, 47 characters
        /// in total; lowercase letters fail.
        /// </summary>
        public static bool IsValidSerialKey(string serialKey)
        {
            return Regex.IsMatch(serialKey, "^([A-Z0-9]{7}-){5}[A-Z0-9]{7}$");
        }

        /// <summary>
        /// Readers that track line information are returned as they are; others get a new
        /// LineCounter in their place.
        /// </summary>
        public static IXmlLineInfo GetLineInfo(System.Xml.XmlReader reader)
        {
            if (reader is IXmlLineInfo)
                return reader as IXmlLineInfo;
            return new LineCounter();
        }

        /// <summary>
        /// Splits on 'A' first: at or above 'A' only A–F or a–f pass, so '[' (0x5B) fails; below
        /// 'A' only 0–9 pass.
        /// </summary>
        public static bool IsHexDigit(int ch)
        {
            if (ch >= 'A')
                if (ch < 'a')
                    return ch <= 'F';
                else
                    return ch <= 'f';
            else
                return ch >= '0' && ch <= '9';
        }

        /// <summary>
        /// Returns 0–15 for a hex digit of either case and -1 for anything else; 'c' gives 12 and
        /// 'G' gives -1.
        /// </summary>
        public static int HexDigitValue(int ch)
        {
            if (ch >= 'A')
            {
                if (ch < 'a')
                {
                    if (ch >= 'A' && ch <= 'F')
                        return ch - 'A' + 10;
                }
                else if (ch <= 'f')
                    return ch - 'a' + 10;
            }
            else if (ch >= '0' && ch <= '9')
                return ch - '0';
            return -1;
        }

        /// <summary>
        /// c0 is the high nibble: ('4', '1') gives 0x41 = 65. If either char is not hex the result
        /// is -1, which lies outside the 0–255 range of valid results.
        /// </summary>
        public static int HexPairValue(int c0, int c1)
        {
            int h0 = HexDigitValue(c0), h1 = HexDigitValue(c1);
            if (h0 == -1 || h1 == -1)
                return -1;
            return (byte) (h0 * 16 + h1);
        }

        /// <summary>
        /// Maps each byte to the char with the same code (0–255) with no text decoding, so
        /// StringToBytes turns the result back into the same bytes.
        /// </summary>
        public static string BytesToString(byte[] text)
        {
            StringBuilder str_builder = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; ++i)
                str_builder.Append((char) text[i]);
            return str_builder.ToString();
        }

        /// <summary>
        /// Returns a new builder with the chars in reverse order; the input is not changed.
        /// </summary>
        public static StringBuilder Invert(StringBuilder text)
        {
            StringBuilder res = new StringBuilder();
            for (int i = text.Length - 1; i >= 0; --i)
                res.Append(text[i]);
            return res;
        }

        /// <summary>
        /// Converts count bytes from pos onward the same way; a range past the array's end fails in
        /// the array indexer.
        /// </summary>
        public static string BytesToString(byte[] text, int pos, int count)
        {
            char[] array = new char[count];
            for (int i = 0; i < count; ++i)
                array[i] = (char) text[i + pos];
            return new string(array, 0, count);
        }

        /// <summary>
        /// Keeps only the low eight bits of each char, so chars up to 0xFF come back exactly and
        /// higher ones lose their upper bits.
        /// </summary>
        public static byte[] StringToBytes(string text)
        {
            byte[] buf = new byte[text.Length];
            for (int i = 0; i < text.Length; ++i)
                buf[i] = (byte) text[i];
            return buf;
        }

        /// <summary>
        /// Gives defaultValue for null or empty text, for a first char that is not a digit (so "-5"
        /// and " 5" fail), and for anything int.Parse rejects, such as "12x" or an overflowing
        /// number.
        /// </summary>
        public static int ParseIntOrDefault(string data, int defaultValue)
        {
            if (string.IsNullOrEmpty(data) || !char.IsDigit(data[0]))
                return defaultValue;
            try
            {
                return int.Parse(data);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Writes value without culture formatting, using at most decimals + 1 fraction digits and
        /// removing trailing zeros. Tracing 1.5 with decimals 2: the rounded value is 1.5, the
        /// integer part gives "1", the fraction 0.500001 gives the digits 5, 0 and 0, and trimming
        /// leaves "1.5". Negative values get a leading '-'.
        /// </summary>
        public static void AppendDouble(double value, StringBuilder sb, int decimals)
        {
            // Rounding one place beyond decimals first keeps the digit loop below working on an
            // already-rounded value.
            value = Math.Round(value, decimals + 1);
            if (value < 0)
            {
                sb.Append('-');
                value = -value;
            }

            int count = 0;
            int integerPart = (int) value;
            // The 0.000001 nudge lifts fractions stored just below a decimal boundary, and it also
            // makes the fraction always positive, so the fraction block runs whenever decimals >
            // 0.
            value = value - integerPart + 0.000001;
            while (integerPart > 0)
            {
                sb.Append((char) ('0' + integerPart % 10));
                integerPart = integerPart / 10;
                ++count;
            }
            if (count > 0)
            {
                // Integer digits were appended least significant first, so this swaps them in
                // place within the last count characters of the builder; "321" written for 123
                // becomes "123".
                for (int i = sb.Length - count, j = sb.Length - 1; i < j; ++i, --j)
                {
                    char t = sb[i];
                    sb[i] = sb[j];
                    sb[j] = t;
                }
            }
            else
                sb.Append('0');

            // For zero, the nudged fraction makes digits like "0.000" that the trimming below
            // reduces to "0".
            if (value > 0 && decimals > 0)
            {
                sb.Append('.');
                // value is not reduced to its fraction on each step; it keeps growing (0.5, 5,
                // 50), and % 10 picks out the newest digit.
                for (int digit = 0; digit < decimals; ++digit)
                {
                    value = value * 10;
                    integerPart = (int) value;
                    sb.Append((char) ('0' + integerPart % 10));
                }
                // The final digit is rounded rather than truncated, which absorbs the nudge added
                // earlier.
                value = value * 10;
                integerPart = (int) Math.Round(value);
                sb.Append((char) ('0' + integerPart % 10));

                // Walks back from the end: zeros are skipped, a '.' cuts the dot and everything
                // after it, and any other digit cuts only what follows it. Setting i to -1 ends
                // the loop.
                for (int i = sb.Length - 1; i >= 0; --i)
                    switch (sb[i])
                    {
                        case '0':
                            continue;
                        case '.':
                            sb.Remove(i, sb.Length - i);
                            i = -1;
                            break;
                        default:
                            i = i + 1;
                            sb.Remove(i, sb.Length - i);
                            i = -1;
                            break;
                    }
            }
        }

        /// <summary>
        /// Returns the AppendDouble text for value as a new string.
        /// </summary>
        public static string FormatDouble(double value, int decimals)
        {
            StringBuilder str_builder = new StringBuilder();
            AppendDouble(value, str_builder, decimals);
            return str_builder.ToString();
        }

        /// <summary>
        /// Parses one number starting at position 0 using NumberReader's grammar; any text after
        /// the number is not examined here. Failure throws a plain Exception.
        /// </summary>
        public static double ReadDouble(string data)
        {
            int pos = 0;
            double result;
            if (((NumberReader) data).TryParseDouble(ref pos, out result))
                return result;
            throw new System.Exception("Incorrect number format");
        }

        /// <summary>
        /// Same approach as ReadDouble for integers, with the same unchecked trailing text.
        /// </summary>
        public static int ParseInt(string data)
        {
            int pos = 0, result;
            if (((NumberReader) data).TryParseInt(ref pos, out result))
                return result;
            throw new Exception("incorrect number format");
        }

        /// <summary>
        /// Parses a comma-separated list of numbers, with at least one required. Each number must
        /// parse or the whole call throws ArgumentException, and the loop goes on only while
        /// TryExpectChar finds another comma.
        /// </summary>
        public static double[] ParseDoubles(string data)
        {
            List<double> list = new List<double>();
            int pos = 0;
            NumberReader grammar = (NumberReader) data;
            do
            {
                double value;
                if (!grammar.TryParseDouble(ref pos, out value))
                    throw new ArgumentException("Incorrect number format.");
                list.Add(value);
            }
            while (grammar.TryExpectChar(',', ref pos));
            return list.ToArray();
        }

        /// <summary>
        /// Writes the separator only between values, never after the last; a null array writes
        /// nothing.
        /// </summary>
        public static void AppendDoubles(double[] values, StringBuilder sb, string separator, int decimals)
        {
            if (values == null)
                return;
            for (int i = 0; i < values.Length; ++i)
            {
                AppendDouble(values[i], sb, decimals);
                if (i != values.Length - 1)
                    sb.Append(separator);
            }
        }

        /// <summary>
        /// Returns the AppendDoubles text as a new string; a null array gives "".
        /// </summary>
        public static string FormatDoubles(double[] values, string separator, int decimals)
        {
            StringBuilder str_builder = new StringBuilder();
            AppendDoubles(values, str_builder, separator, decimals);
            return str_builder.ToString();
        }

        /// <summary>
        /// Returns null for a kind that the static constructor did not register.
        /// </summary>
        public static string GetColorSpaceName(ColorSpaceKind type)
        {
            string result;
            if (_ColorSpaceTypes.TryGetValue(type, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Exact, case-sensitive lookup of the name; a null name makes the Dictionary throw
        /// ArgumentNullException.
        /// </summary>
        public static bool TryGetColorSpace(string data, out ColorSpaceKind result)
        {
            return _ColorTypes.TryGetValue(data, out result);
        }

        /// <summary>
        /// Only the lowercase "true" and "false" are accepted; "True" throws ArgumentException and
        /// null throws ArgumentNullException.
        /// </summary>
        public static bool ParseBool(string data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            switch (data)
            {
                case "true":
                    return true;

                case "false":
                    return false;
            }
            throw new ArgumentException("Invalid string");
        }

        /// <summary>
        /// Null, empty and unrecognized strings all give defaultValue.
        /// </summary>
        public static bool ParseBoolOrDefault(string data, bool defaultValue)
        {
            if (string.IsNullOrEmpty(data))
                return defaultValue;
            try
            {
                return ParseBool(data);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Writes the lowercase forms that ParseBool accepts, so the pair round-trips.
        /// </summary>
        public static string ToString(bool value)
        {
            return !value ? "false" : "true";
        }

        /// <summary>
        /// Euclidean distance computed in double from the integer coordinate differences.
        /// </summary>
        public static double PointDistance(System.Drawing.Point pt, System.Drawing.Point other)
        {
            return Math.Sqrt(Math.Pow(Math.Abs(pt.X - other.X), 2) + Math.Pow(Math.Abs(pt.Y - other.Y), 2));
        }

        /// <summary>
        /// Converts an SVG-style endpoint arc into center form and emits it as Bézier segments;
        /// angle is in radians. When the endpoints almost coincide or a radius is zero, it writes a
        /// straight line instead. Radii too small to span both endpoints are scaled up first.
        /// Example: endpoints (0,0) and (10,0) with radius 2 give coef 6.25, so both radii become 5
        /// and the center is (5,0).
        /// </summary>
        public static void AddSvgArc(Dalronia.Drawing.IGeometryWriter<double> dst, double x1, double y1, double x2, double y2, double rx, double ry, double angle, bool largeArc, bool sweepFlag)
        {
            // A squared distance below 0.00001 between the endpoints forces the zero-radius path,
            // writing a line instead of an arc.
            if ((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) < 0.00001)
                rx = 0;
            rx = Math.Abs(rx);
            ry = Math.Abs(ry);
            if (rx == 0 || ry == 0)
            {
                dst.MoveTo(x1, y1);
                dst.SetPosition(x2, y2);
                return;
            }
            // Negating both flags leaves their XOR unchanged, so the center choice below is
            // unaffected; only the sweep direction tests use the negated sweepFlag.
            sweepFlag = !sweepFlag;
            largeArc = !largeArc;
            // res_1 is half the start-minus-end vector rotated by -angle into the ellipse's own
            // axes; the midpoint is added back after the center is found.
            double res_1_x = Math.Cos(angle) * (x1 - x2) / 2 + Math.Sin(angle) * (y1 - y2) / 2;
            double res_1_y = -Math.Sin(angle) * (x1 - x2) / 2 + Math.Cos(angle) * (y1 - y2) / 2;

            // coef > 1 means the ellipse is too small to reach both points. Scaling each radius by
            // sqrt(coef) makes coef exactly 1, which puts the center at the chord midpoint.
            double coef = (res_1_x * res_1_x) / (rx * rx) + (res_1_y * res_1_y) / (ry * ry);
            if (coef > 1)
            {
                rx *= Math.Sqrt(coef);
                ry *= Math.Sqrt(coef);
            }
            // Math.Abs keeps rounding from producing a slightly negative value under the square
            // root when the radii were just scaled to fit.
            double center_0_x = Math.Sqrt(Math.Abs((rx * rx * ry * ry - rx * rx * res_1_y * res_1_y -
                       ry * ry * res_1_x * res_1_x) / (rx * rx * res_1_y * res_1_y +
                                                       ry * ry * res_1_x * res_1_x))) * rx * res_1_y / ry;
            double center_0_y = -Math.Sqrt(Math.Abs((rx * rx * ry * ry - rx * rx * res_1_y * res_1_y -
                       ry * ry * res_1_x * res_1_x) / (rx * rx * res_1_y * res_1_y +
                                                       ry * ry * res_1_x * res_1_x))) * ry * res_1_x / rx;
            // Of the two possible centers, this picks the mirrored one when exactly one of the two
            // flags is set.
            if (largeArc ^ sweepFlag)
            { 
                center_0_x = -center_0_x;
                center_0_y = -center_0_y;
            }
            // Rotates the center back by angle and moves it by the chord midpoint to get writer
            // coordinates.
            double center_x = Math.Cos(angle) * center_0_x - Math.Sin(angle) * center_0_y + (x1 + x2) / 2;
            double center_y = Math.Sin(angle) * center_0_x + Math.Cos(angle) * center_0_y + (y1 + y2) / 2;

            // Both angles are measured on the unit circle after dividing by the radii: the start
            // angle from the x-axis, and the sweep from the start point to the end point.
            double startAngle = AngleBetween(1, 0, (res_1_x - center_0_x) / rx, (res_1_y - center_0_y) / ry);
            double sweepAngle = AngleBetween((res_1_x - center_0_x) / rx, (res_1_y - center_0_y) / ry, (-res_1_x - center_0_x) / rx, (-res_1_y - center_0_y) / ry);

            // Forces the sweep sign to match the direction flag by adding or removing a full turn,
            // so the arc can take the long way round.
            if (sweepFlag && sweepAngle < 0)
                sweepAngle += 2 * Math.PI;
            if (!sweepFlag && sweepAngle > 0)
                sweepAngle -= 2 * Math.PI;

            // The real end point is passed so the last segment lands exactly on (x2, y2), and the
            // rotation is given as -angle.
            AddArcSegments(dst, center_x, center_y, rx, ry, startAngle, sweepAngle, x2, y2, -angle);
        }

        /// <summary>
        /// Moves to one corner, then sets positions at the other three corners in turn, then calls
        /// BeginPath and resets the writer's Top, Left, Bottom and Right to NaN, the same finish
        /// used by AddEllipse and AddRoundedRect.
        /// </summary>
        public static void Rect(Dalronia.Drawing.IGeometryWriter<double> dst, double x0, double y0, double x1, double y1)
        {
            dst.MoveTo(x0, y0);
            dst.SetPosition(x1, y0);
            dst.SetPosition(x1, y1);
            dst.SetPosition(x0, y1);
            dst.BeginPath();
            dst.Top = dst.Left = dst.Bottom = dst.Right = double.NaN;
        }

        public static void AddCircle(Dalronia.Drawing.IGeometryWriter<double> dst, double cx, double cy, double r)
        {
            AddEllipse(dst, cx, cy, r, r);
        }

        /// <summary>
        /// Returns the signed angle in radians from u to v, between -π and π; a zero-length u gives
        /// 0. From (1,0) to (0,1) it returns +π/2, and to (0,-1) it returns -π/2.
        /// </summary>
        public static double AngleBetween(double u_x, double u_y, double v_x, double v_y)
        {
            if (u_x * u_x + u_y * u_y == 0)
                return 0;
            double coef = (u_x * v_x + u_y * v_y) / (Math.Sqrt(u_x * u_x + u_y * u_y) *
                            Math.Sqrt(v_x * v_x + v_y * v_y));
            // Clamping the cosine to [-1, 1] stops rounding from sending Acos to NaN. A cross
            // product of exactly zero takes the negative sign, so from (1,0) to (-1,0) the result
            // is -π.
            return (u_x * v_y - u_y * v_x > 0 ? 1 : -1) * Math.Acos(Math.Min(1, Math.Max(-1, coef)));
        }

        /// <summary>
        /// Draws a rounded rectangle from any two opposite corners, in any order, as four straight
        /// edges joined by four quarter-ellipse curves. The radii are capped at half the width and
        /// half the height. If either radius is 0.00001 or less, the writer's own Rect draws a
        /// plain rectangle with the original corners.
        /// </summary>
        public static void AddRoundedRect(Dalronia.Drawing.IGeometryWriter<double> dst, double x0, double y0, double x1, double y1, double rx, double ry)
        {
            // Control points sit rx * offset from the corner, which is BezierKappa * rx from the
            // curve's tangent point; for rx 10 that is 4.48 from the corner.
            const double offset = 1 - BezierKappa;
            double x = Math.Min(x0, x1);
            double y = Math.Min(y0, y1);
            double width = Math.Abs(x1 - x0);
            double height = Math.Abs(y1 - y0);
            // Capping at half the size keeps the two curves on one side from overlapping; a width
            // of 8 with rx 6 gives rx 4, so the curves meet at the edge's midpoint.
            if (rx >= width / 2)
                rx = width / 2;
            if (ry >= height / 2)
                ry = height / 2;
            if (rx > 0.00001 && ry > 0.00001)
            {
                // The path starts just past the corner at the minimum x and y and goes edge,
                // curve, edge, curve in turn until it returns to this point.
                dst.MoveTo(x + rx, y);
                dst.SetPosition(x + width - rx, y);
                dst.SetEndPoint(x + width - rx * offset, y, x + width, y + ry * offset, x + width, y + ry);
                dst.SetPosition(x + width, y + height - ry);
                dst.SetEndPoint(x + width, y + height - ry * offset, x + width - rx * offset, y + height, x + width - rx, y + height);
                dst.SetPosition(x + rx, y + height);
                dst.SetEndPoint(x + rx * offset, y + height, x, y + height - ry * offset, x, y + height - ry);
                dst.SetPosition(x, y + ry);
                dst.SetEndPoint(x, y + ry * offset, x + rx * offset, y, x + rx, y);
                dst.BeginPath();
                dst.Top = dst.Left = dst.Bottom = dst.Right = double.NaN;
            }
            else
                dst.Rect(x0, y0, x1, y1);
        }

        /// <summary>
        /// Draws an arc of a unit circle, mapped onto the ellipse, as cubic Bézier curves. Each
        /// curve covers about a quarter turn at most. No MoveTo is written, so callers must place
        /// the writer at the arc's start first. A sweep of 0.01 radians or less in magnitude gives
        /// zero segments and writes nothing.
        /// </summary>
        private static void AddArcSegments(Dalronia.Drawing.IGeometryWriter<double> dst, double cx, double cy, double rx, double ry, double startAngle, double sweep, double endX, double endY, double rotation)
        {
            double nextX, nextY;
            // Built from the radii, the rotation and the center; each unit-circle point below goes
            // through it to reach writer coordinates.
            AffineMatrix matrix = new AffineMatrix(rx * Math.Cos(rotation), -rx * Math.Sin(rotation), ry * Math.Sin(rotation), ry * Math.Cos(rotation), cx, cy);
            // The 0.01 slack stops exact quarter turns from needing an extra piece: a sweep of π/2
            // gives ceil(0.994) = 1 segment and π gives 2.
            int segments = (int) Math.Ceiling((2.0 * (Math.Abs(sweep) - 0.01)) / Math.PI);
            sweep /= segments;
            for (int i = 1; i <= segments; i++)
            {
                // (cos(a + s/4), sin(a + s/4)) / cos(s/4) is where the tangents at a and a + s/2
                // cross, which equals P0 + tan(s/4)·T. Taking 4/3 of it minus P0/3 gives P0 +
                // (4/3)tan(s/4)·T, the standard control point. x2,y2 is the control point next to
                // the segment's start and x1,y1 the one next to its end.
                double x2 = -1.0 / 3.0 * Math.Cos(startAngle) + 4.0 / 3.0 * Math.Cos(startAngle + sweep / 4) / Math.Cos(sweep / 4);
                double y2 = -1.0 / 3.0 * Math.Sin(startAngle) + 4.0 / 3.0 * Math.Sin(startAngle + sweep / 4) / Math.Cos(sweep / 4);
                double x1 = -1.0 / 3.0 * Math.Cos(startAngle + sweep) + 4.0 / 3.0 * Math.Cos(startAngle + 3 * sweep / 4) / Math.Cos(sweep / 4);
                double y1 = -1.0 / 3.0 * Math.Sin(startAngle + sweep) + 4.0 / 3.0 * Math.Sin(startAngle + 3 * sweep / 4) / Math.Cos(sweep / 4);
                nextX = Math.Cos(startAngle + sweep);
                nextY = Math.Sin(startAngle + sweep);
                startAngle += sweep;
                matrix.Transform(ref x2, ref y2);
                matrix.Transform(ref x1, ref y1);
                matrix.Transform(ref nextX, ref nextY);

                // The last segment ends on the caller's exact end point when one is given (not
                // NaN), so the arc meets it with no rounding gap.
                if (i < segments || double.IsNaN(endX) || double.IsNaN(endY))
                    dst.SetEndPoint(x2, y2, x1, y1, nextX, nextY);
                else
                    dst.SetEndPoint(x2, y2, x1, y1, endX, endY);
            }
        }

        /// <summary>
        /// Draws a closed ellipse as four cubic curves. It starts at (cx, cy + ry) and passes
        /// through (cx − rx, cy), (cx, cy − ry) and (cx + rx, cy) before returning to the start.
        /// </summary>
        public static void AddEllipse(Dalronia.Drawing.IGeometryWriter<double> dst, double cx, double cy, double rx, double ry)
        {
            // Distance of each control point from its curve endpoint along the tangent; rx 10
            // gives 5.52.
            double magic_w = rx * BezierKappa;
            double magic_h = ry * BezierKappa;
            dst.MoveTo(cx, cy + ry);
            dst.SetEndPoint(cx - magic_w, cy + ry, cx - rx, cy + magic_h, cx - rx, cy);
            dst.SetEndPoint(cx - rx, cy - magic_h, cx - magic_w, cy - ry, cx, cy - ry);
            dst.SetEndPoint(cx + magic_w, cy - ry, cx + rx, cy - magic_h, cx + rx, cy);
            dst.SetEndPoint(cx + rx, cy + magic_h, cx + magic_w, cy + ry, cx, cy + ry);
            dst.BeginPath();
            dst.Top = dst.Left = dst.Bottom = dst.Right = double.NaN;
        }

        /// <summary>
        /// Raises a quadratic curve to a cubic. The start point is taken from the writer's Left as
        /// x and Right as y. The cubic's controls are start + 2/3(control − start) and end +
        /// 2/3(control − end). With start (0,0), control (3,3) and end (6,0), they are (2,2) and
        /// (4,2).
        /// </summary>
        public static void AddQuadraticBezier(Dalronia.Drawing.IGeometryWriter<double> dst, double controlX, double controlY, double x, double y)
        {
            double lastX = dst.Left;
            double lastY = dst.Right;

            dst.SetEndPoint(lastX + 2 * (controlX - lastX) / 3, lastY + 2 * (controlY - lastY) / 3,
                     controlX + (x - controlX) / 3, controlY + (y - controlY) / 3,
                     x, y);
        }

        /// <summary>
        /// Normalizes the sweep with C#'s sign-keeping %: forward gives a sweep in [0, 2π) and
        /// reverse a sweep in (−2π, 0]. From 0 to π/2, forward sweeps π/2 and reverse sweeps −3π/2.
        /// Equal start and end give a sweep of 0, so nothing is drawn; NaN end points let every
        /// point be computed.
        /// </summary>
        public static void AddArc(Dalronia.Drawing.IGeometryWriter<double> dst, double cx, double cy, double r, double start, double end, bool reverse)
        {
            AddArcSegments(dst, cx, cy, r, r, start, !reverse ? (end - start + (2 * Math.PI)) % (2 * Math.PI) : ((end - start - (2 * Math.PI)) % (2 * Math.PI)), double.NaN, double.NaN, 0);
        }


        /// <summary>
        /// Same sweep rules as AddArc with separate radii; the ellipse's axes are not rotated.
        /// </summary>
        public static void AddEllipticArc(Dalronia.Drawing.IGeometryWriter<double> dst, double cx, double cy, double rx, double ry, double start, double end, bool reverse)
        {
            AddArcSegments(dst, cx, cy, rx, ry, start, !reverse ? (end - start + (2 * Math.PI)) % (2 * Math.PI) : ((end - start - (2 * Math.PI)) % (2 * Math.PI)), double.NaN, double.NaN, 0);
        }

        /// <summary>
        /// Copies src into dst; dst is neither flushed nor closed.
        /// </summary>
        public static void WriteTo(System.IO.Stream src, System.IO.Stream dst)
        {
            // MemoryStream.WriteTo writes the whole buffer whatever the current Position is.
            if (src is System.IO.MemoryStream)
            {
                (src as System.IO.MemoryStream).WriteTo(dst);
                return;
            }
            byte[] buf = new byte[1024];
            // Seekable streams are rewound so the copy starts from the beginning; non-seekable
            // streams are copied from where they are, in 1 KB chunks until Read returns 0.
            if (src.CanSeek)
                src.Position = 0;
            int len;
            while ((len = src.Read(buf, 0, buf.Length)) != 0)
                dst.Write(buf, 0, len);
        }

        /// <summary>
        /// File.Create makes a new file or truncates an existing one, and the using block closes it
        /// after the copy.
        /// </summary>
        public static void WriteTo(System.IO.Stream src, string path)
        {
            using (System.IO.Stream file = System.IO.File.Create(path))
                WriteTo(src, file);
        }

        /// <summary>
        /// Case-insensitive through ToLower; anything besides "round" and "square" gives Butt, and
        /// a null text throws when ToLower is called.
        /// </summary>
        public static Dalronia.Drawing.LineCap2 ParseLineCap(string text)
        {
            switch (text.ToLower())
            {
                case "round":
                    return Dalronia.Drawing.LineCap2.Round;

                case "square":
                    return Dalronia.Drawing.LineCap2.Square; //projtct caps

                default:
                    return Dalronia.Drawing.LineCap2.Butt; //butt caps
            }
        }

        /// <summary>
        /// Butt and any other value give null rather than a name, so callers must read null as the
        /// default cap.
        /// </summary>
        public static string LineCapToString(Dalronia.Drawing.LineCap2 data)
        {
            switch (data)
            {
                case Dalronia.Drawing.LineCap2.Round:
                    return "Round";

                case Dalronia.Drawing.LineCap2.Square: //projtct caps
                    return "Square";

                default: //butt caps
                    return null;
            }
        }

        /// <summary>
        /// Lowercases the name on request; a null result stays null.
        /// </summary>
        public static string LineCapToString(Dalronia.Drawing.LineCap2 data, bool lowerCase)
        {
            string result = LineCapToString(data);
            if (!lowerCase)
                return result;
            if (result != null)
                return result.ToLower();
            return result;
        }

        /// <summary>
        /// Case-insensitive; anything besides "bevel" and "round" gives Miter, the default join.
        /// </summary>
        public static Dalronia.Drawing.LineJoin2 ParseLineJoin(string text)
        {
            switch (text.ToLower())
            {
                case "bevel":
                    return Dalronia.Drawing.LineJoin2.Bevel;

                case "round":
                    return Dalronia.Drawing.LineJoin2.Round;

                default:
                    return Dalronia.Drawing.LineJoin2.Miter;
            }
        }

        /// <summary>
        /// Miter and any other value give null, matching the default taken by ParseLineJoin.
        /// </summary>
        public static string LineJoinToString(Dalronia.Drawing.LineJoin2 data)
        {
            switch (data)
            {
                case Dalronia.Drawing.LineJoin2.Bevel:
                    return "Bevel";

                case Dalronia.Drawing.LineJoin2.Round:
                    return "Round";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Lowercases the name on request; a null result stays null.
        /// </summary>
        public static string LineJoinToString(Dalronia.Drawing.LineJoin2 data, bool lowerCase)
        {
            string result = LineJoinToString(data);
            if (!lowerCase)
                return result;
            if (result != null)
                return result.ToLower();
            return result;
        }

        /// <summary>
        /// Every value besides Normal, Italic and Oblique is written as "Backslant".
        /// </summary>
        public static string FontSlantToString(Dalronia.Fonts.FontStyle data)
        {
            switch (data)
            {
                case Dalronia.Fonts.FontStyle.Normal:
                    return "Normal";

                case Dalronia.Fonts.FontStyle.Italic:
                    return "Italic";

                case Dalronia.Fonts.FontStyle.Oblique:
                    return "Oblique";

                default:
                    return "Backslant";
            }
        }

        /// <summary>
        /// Any mode besides TileX, TileXY and TileY is written as "Tile".
        /// </summary>
        public static string TileModeToString(PatternColorSpace.PatternPaintType mode)
        {
            switch (mode)
            {
                case PatternColorSpace.PatternPaintType.TileX:
                    return "TileX";

                case PatternColorSpace.PatternPaintType.TileXY:
                    return "TileXY";

                case PatternColorSpace.PatternPaintType.TileY:
                    return "TileY";

                default:
                    return "Tile";
            }
        }

        /// <summary>
        /// Case-sensitive inverse of TileModeToString; unknown or null text gives Tile, so the four
        /// names round-trip.
        /// </summary>
        public static PatternColorSpace.PatternPaintType ParseTileMode(string mode)
        {
            switch (mode)
            {
                case "TileX":
                    return PatternColorSpace.PatternPaintType.TileX;

                case "TileY":
                    return PatternColorSpace.PatternPaintType.TileY;

                case "TileXY":
                    return PatternColorSpace.PatternPaintType.TileXY;

                default:
                    return PatternColorSpace.PatternPaintType.Tile;
            }
        }

        /// <summary>
        /// Wrap is written as "Repeat"; any mode besides Wrap and Reflect is written as "Pad".
        /// </summary>
        public static string SpreadMethodToString(GradientColor.SpreadMode method)
        {
            switch (method)
            {
                case GradientColor.SpreadMode.Wrap:
                    return "Repeat";

                case GradientColor.SpreadMode.Reflect:
                    return "Reflect";

                default:
                    return "Pad";
            }
        }

        /// <summary>
        /// Case-sensitive inverse of SpreadMethodToString; "Repeat" maps back to Wrap, and unknown
        /// or null text gives Pad.
        /// </summary>
        public static GradientColor.SpreadMode ParseSpreadMethod(string method)
        {
            switch (method)
            {
                case "Repeat":
                    return GradientColor.SpreadMode.Wrap;

                case "Reflect":
                    return GradientColor.SpreadMode.Reflect;

                default:
                    return GradientColor.SpreadMode.Pad;
            }
        }
    }
}
