/*
 * Turns a font name into a sequence of integer word ids and uses that sequence as a dictionary
 * key. The constructor splits the name into words at separators and at case and digit changes.
 * GetId maps each word to an id from a process-wide table: style keywords have fixed negative ids,
 * the two family names have ids 1 and 2, and every other word gets the next free positive id.
 * KeyAttributes strips trailing style words into weight, style and stretch values, and Set or
 * ApplyAttributes installs the shortened list. Every constructor and Set compute the hash by the
 * same fold, and Equals compares the segments in order. As a result, keys built by different
 * routes find each other in FontCache's index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Collections.Concurrent;
using Dalronia.Text;

namespace Dalronia.Fonts.Layout
{
    internal class FamilyKey : IEnumerable<int>, IEquatable<FamilyKey>
    {
        #region Columns of TranslationTable
        /// <summary>
        /// Word ids: positive values are family names, and negative values are the style keywords
        /// KeyAttributes recognises. Words that are not registered get counter ids starting at the
        /// number of registered spellings, so they never collide with these.
        /// </summary>
        private const int Arial = 1;
        private const int Helvetica = 2;
        private const int Bold = -1;
        private const int Italic = -2;
        private const int Black = -3;
        private const int Regular = -4;
        private const int Light = -5;
        private const int DemiBold = -6;
        private const int Demi = -7;
        private const int Heavy = -8;
        private const int Medium = -9;
        private const int Condensed = -10;
        private const int Extra = -11;
        private const int Ultra = -12;
        private const int Expanded = -13;
        private const int Normal = -14;
        private const int UltraCondensed = -15;
        private const int ExtraCondensed = -16;
        private const int SemiCondensed = -17;
        private const int SemiExpanded = -18;
        private const int ExtraExpanded = -19;
        private const int UltraExpanded = -20;
        private const int Semi = -21;
        private const int Narrow = -22;
        private const int Thin = -23;
        private const int Book = -24;
        private const int Roman = -25;
        private const int Oblique = -26;
        #endregion

        #region Translation Table
        /// <summary>
        /// Shared by every key for the whole process and guarded by lock(idsByWord). lengthsById
        /// holds the character length of the word behind each id and is locked with the same
        /// object.
        /// </summary>
        static Dictionary<CaseInsensitiveSlice, int> idsByWord =
            new Dictionary<CaseInsensitiveSlice, int>();
        static Dictionary<int, int> lengthsById =
            new Dictionary<int, int>();
        #endregion

        /// <summary>
        /// Registers the keywords before any key is built, so a style word always resolves to its
        /// fixed id and never takes a counter id.
        /// </summary>
        static FamilyKey()
        {
            RegisterKeywords();
        }

        /// <summary>
        /// Reads style information off the end of a key's word list. It walks the segments from the
        /// last one back to index 1, never index 0, so the first word always stays as the family
        /// name. Each recognised word fills weight, Style or Stretch only if that slot is still
        /// empty. The walk stops at the first unknown word, or at a second word for a slot that is
        /// already filled. Segments stays the caller's list object when nothing is removed and
        /// becomes a new, shorter list otherwise; callers detect the difference with
        /// ReferenceEquals.
        /// </summary>
        public class KeyAttributes
        {
            /// <summary>
            /// Each stays null when the name carried no word for that property.
            /// </summary>
            public int? weight;
            public FontStyle? Style;
            public double? Stretch;

            public List<int> Segments;

            public KeyAttributes(FamilyKey key)
            {
                Segments = key.Segments;
                var markDelete = true;
                // i walks backwards; markDelete stays true as long as every word visited so far
                // has been consumed.
                var i = Segments.Count - 1;
                for (; i >= 1 && markDelete; i--)
                {
                    switch (Segments[i])
                    {
                        // Extra Light or Ultra Light gives 100, and a lone Light or Thin gives
                        // 200. A modifier in front of the head word is consumed as well, through
                        // the extra i--, but only when it is not the first word (i > 1).
                        case Thin:
                        case Light:
                            // This check repeats in every case below: when a later word already
                            // filled this slot, the walk stops and this word stays in the name, so
                            // [Foo, Bold, Bold] keeps [Foo, Bold].
                            if (weight != null)
                            {
                                markDelete = false;
                                break;
                            }
                            if (i > 1)
                            {
                                switch (Segments[i - 1])
                                {
                                    case Ultra:
                                    case Extra:
                                        weight = 100;
                                        i--;
                                        break;
                                    default:
                                        weight = 200;
                                        break;
                                }
                            }
                            else
                                weight = 200;
                            break;
                        case Demi:
                        case DemiBold:
                            if (weight != null)
                            {
                                markDelete = false;
                                break;
                            }
                            weight = 600;
                            break;
                        case Book:
                        case Normal:
                        case Regular:
                            if (weight != null)
                            {
                                markDelete = false;
                                break;
                            }
                            weight = 400;
                            break;
                        case Medium:
                            if (weight != null)
                            {
                                markDelete = false;
                                break;
                            }
                            weight = 500;
                            break;
                        // Semi Bold and Demi Bold give 600, Extra Bold and Ultra Bold give 900,
                        // and plain Bold gives 700. For example, [Foo, Extra, Bold] sets 900 and
                        // consumes both words, leaving [Foo].
                        case Bold:
                            if (weight != null)
                            {
                                markDelete = false;
                                break;
                            }
                            if (i > 1)
                            {
                                switch (Segments[i - 1])
                                {
                                    case Semi:
                                        weight = 600;
                                        i--;
                                        break;
                                    case Ultra:
                                    case Extra:
                                        weight = 900;
                                        i--;
                                        break;
                                    case Demi:
                                        weight = 600;
                                        i--;
                                        break;
                                    default:
                                        weight = 700;
                                        break;
                                }
                            }
                            else
                            {
                                weight = 700;
                            }
                            break;
                        case Heavy:
                            if (weight != null)
                            {
                                markDelete = false;
                                break;
                            }
                            weight = 800;
                            break;
                        // Black gives 900 with or without Ultra or Extra in front of it, but such
                        // a modifier is still consumed.
                        case Black:
                            if (weight != null)
                            {
                                markDelete = false;
                                break;
                            }
                            if (i > 1)
                            {
                                switch (Segments[i - 1])
                                {
                                    case Ultra:
                                    case Extra:
                                        weight = 900;
                                        i--;
                                        break;
                                    default:
                                        weight = 900;
                                        break;
                                }
                            }
                            else
                            {
                                weight = 900;
                            }
                            break;
                        // "cursive" and "kursiv" are registered under the Italic id, so they also
                        // land here.
                        case Italic:
                            if (Style != null)
                            {
                                markDelete = false;
                                break;
                            }
                            Style = FontStyle.Italic;
                            break;
                        case Oblique:
                            if (Style != null)
                            {
                                markDelete = false;
                                break;
                            }
                            Style = FontStyle.Oblique;
                            break;
                        // Stretch values are percentages of normal width, ranging from 50 for
                        // ultra-condensed to 200 for ultra-expanded. 100 is normal, the default
                        // that FontEntry starts from.
                        case UltraCondensed:
                            if (Stretch != null)
                            {
                                markDelete = false;
                                break;
                            }
                            Stretch = 50.0;
                            break;
                        case ExtraCondensed:
                            if (Stretch != null)
                            {
                                markDelete = false;
                                break;
                            }
                            Stretch = 62.5;
                            break;
                        case SemiCondensed:
                            if (Stretch != null)
                            {
                                markDelete = false;
                                break;
                            }
                            Stretch = 87.5;
                            break;
                        case UltraExpanded:
                            if (Stretch != null)
                            {
                                markDelete = false;
                                break;
                            }
                            Stretch = 200.0;
                            break;
                        case ExtraExpanded:
                            if (Stretch != null)
                            {
                                markDelete = false;
                                break;
                            }
                            Stretch = 150.0;
                            break;
                        case SemiExpanded:
                            if (Stretch != null)
                            {
                                markDelete = false;
                                break;
                            }
                            Stretch = 112.5;
                            break;
                        // Condensed (also spelled "cond") and Narrow give 75. When preceded by
                        // Ultra, Extra, or Semi/Demi, they give 50, 62.5 or 87.5 instead, and the
                        // modifier is consumed.
                        case Condensed:
                        case Narrow:
                            {
                                if (Stretch != null)
                                {
                                    markDelete = false;
                                    break;
                                }
                                if (i > 1)
                                {
                                    switch (Segments[i - 1])
                                    {
                                        case Ultra:
                                            Stretch = 50.0;
                                            i--;
                                            break;
                                        case Extra:
                                            Stretch = 62.5;
                                            i--;
                                            break;
                                        case Semi:
                                        case Demi:
                                            Stretch = 87.5;
                                            i--;
                                            break;
                                        default:
                                            Stretch = 75.0;
                                            break;
                                    }
                                }
                                else
                                {
                                    Stretch = 75.0;
                                }
                                break;
                            }
                        // Expanded gives 125, or 200, 150 or 112.5 when preceded by Ultra, Extra
                        // or Semi/Demi.
                        case Expanded:
                            if (Stretch != null)
                            {
                                markDelete = false;
                                break;
                            }
                            if (i > 1)
                            {
                                switch (Segments[i - 1])
                                {
                                    case Ultra:
                                        Stretch = 200.0;
                                        i--;
                                        break;
                                    case Extra:
                                        Stretch = 150.0;
                                        i--;
                                        break;
                                    case Semi:
                                    case Demi:
                                        Stretch = 112.5;
                                        i--;
                                        break;
                                    default:
                                        Stretch = 125.0;
                                        break;
                                }
                            }
                            else
                            {
                                Stretch = 125.0;
                            }
                            break;
                        // Roman is consumed without setting anything and never stops the walk, so
                        // "Times New Roman" is trimmed to [Times, New].
                        case Roman:
                            break;
                        // Any other word, including a family name, ends the walk and stays in the
                        // name.
                        default:
                            markDelete = false;
                            break;
                    }
                }

                // The loop's own i-- also ran after the stopping word, so i++ points back at that
                // word. Trace for [Foo, Bar, Bold]: Bold sets 700, i becomes 1; Bar stops the
                // walk, i becomes 0; i++ makes 1, and GetRange(0, 2) keeps [Foo, Bar].
                if (!markDelete)
                    i++;
                // With nothing consumed, i equals Count - 1 and the original list object is kept.
                // This also covers an empty list (i = -1) and a single word (i = 0).
                if (i != Segments.Count - 1)
                    Segments = Segments.GetRange(0, i + 1);
            }
        }

        /// <summary>
        /// Word ids in name order. The hash is derived from this list, so replacing it through Set
        /// keeps the two in step.
        /// </summary>
        internal List<int> Segments = new List<int>();

        public FamilyKey(string name)
            : this(name, false)
        {
        }

        /// <summary>
        /// Single-word key. hashCode = id is exactly what the fold 359 * 0 + id gives, so it equals
        /// a key parsed from that one word.
        /// </summary>
        public FamilyKey(int id)
        {
            Segments = new List<int>();
            Segments.Add(hashCode = id);
        }

        /// <summary>
        /// Adopts the given list object without copying it and recomputes the hash from zero as
        /// hash = hash * 359 + id for each word. For example, [1, -1] gives 1 * 359 - 1 = 358.
        /// </summary>
        public void Set(List<int> segments)
        {
            this.Segments = segments;
            hashCode = 0;
            foreach (var segment in Segments)
            {
                hashCode = hashCode * 359 + segment;
            }
        }

        /// <summary>
        /// Splits name into words and appends each word's id. A word ends at any character that is
        /// not a letter or digit, where a lowercase letter or letter-number is followed by an
        /// uppercase, titlecase or other letter or a digit, and where a digit is followed by a
        /// lowercase letter. So "ArialBold" gives [Arial, Bold], while "ABCDef" and "A55" stay
        /// single words. With positiveOnly set, words whose id is not positive (the style keywords)
        /// are left out.
        /// </summary>
        public FamilyKey(string name, bool positiveOnly)
        {
            // lastType is the category of the previous character, and lastStart is the index where
            // the current word began. PrivateUse is not among the word categories tested below, so
            // the first character never closes a word.
            var lastType = UnicodeCategory.PrivateUse;
            var nextType = UnicodeCategory.PrivateUse;
            var lastStart = 0;
            var nextNameId = 0;
            for (var i = 0; i < name.Length; i++)
            {
                var category = nextType = char.GetUnicodeCategory(name[i]);
                switch (category)
                {
                    // A lowercase letter ends the current word only when it follows a digit, so
                    // "55roman" gives "55" and "roman"; otherwise it extends the word.
                    case UnicodeCategory.LowercaseLetter:
                        switch (lastType)
                        {
                            case UnicodeCategory.DecimalDigitNumber:
                                if (lastStart < i)
                                {
                                    if ((nextNameId = GetId(name, lastStart, i - 1)) > 0 || !positiveOnly)
                                        Segments.Add(nextNameId);
                                }
                                lastStart = i;
                                lastType = nextType;
                                break;
                            default:
                                lastType = nextType;
                                continue;
                        }
                        break;
                    // A letter-number always extends the current word.
                    case UnicodeCategory.LetterNumber:
                        lastType = nextType;
                        continue;
                    // Uppercase, titlecase and other letters and digits continue a run within that
                    // group, start a new word after a lowercase letter or letter-number, and only
                    // mark a word start after a separator.
                    case UnicodeCategory.UppercaseLetter:
                    case UnicodeCategory.TitlecaseLetter:
                    case UnicodeCategory.OtherLetter:
                    case UnicodeCategory.DecimalDigitNumber:
                        switch (lastType)
                        {
                            case UnicodeCategory.UppercaseLetter:
                            case UnicodeCategory.TitlecaseLetter:
                            case UnicodeCategory.OtherLetter:
                            case UnicodeCategory.DecimalDigitNumber:
                                lastType = nextType;
                                continue;
                            case UnicodeCategory.LowercaseLetter:
                            case UnicodeCategory.LetterNumber:
                                if (lastStart < i)
                                {
                                    if ((nextNameId = GetId(name, lastStart, i - 1)) > 0 || !positiveOnly)
                                        Segments.Add(nextNameId);
                                }
                                lastStart = i;
                                lastType = nextType;
                                break;
                            default:
                                lastType = nextType;
                                lastStart = i;
                                break;
                        }
                        break;
                    // Every other character is a separator. It closes a word that ended just
                    // before it and moves lastStart past itself, so runs of separators produce no
                    // empty words.
                    default:
                        var tmp = lastType;
                        switch (tmp)
                        {
                            case UnicodeCategory.UppercaseLetter:
                            case UnicodeCategory.LowercaseLetter:
                            case UnicodeCategory.TitlecaseLetter:
                            case UnicodeCategory.DecimalDigitNumber:
                            case UnicodeCategory.LetterNumber:
                            case UnicodeCategory.OtherLetter:
                                //complete last word:
                                if (lastStart < i)
                                {
                                    if ((nextNameId = GetId(name, lastStart, i - 1)) > 0 || !positiveOnly)
                                        Segments.Add(nextNameId);
                                }
                                break;
                        }
                        lastType = nextType;
                        lastStart = i + 1;
                        break;
                }
            }

            // Adds the final word unless the name ended in a separator, in which case lastStart
            // already equals name.Length.
            if (lastStart < name.Length)
            {
                if ((nextNameId = GetId(name, lastStart, name.Length - 1)) > 0 || !positiveOnly)
                    Segments.Add(nextNameId);
            }

            // Uses the same fold, hash = 359 * hash + id, as Set and the other constructors.
            foreach (var segment in Segments)
            {
                this.hashCode = 359 * this.hashCode + segment;
            }
        }

        /// <summary>
        /// Builds the sub-key of the words whose bit is set in mask, with bit i selecting
        /// Segments[i] and order preserved. For example, [40, 41, 42] with mask 5 (binary 101)
        /// gives [40, 42], with the same hash as a key parsed from those two words.
        /// </summary>
        public FamilyKey(FamilyKey source, int mask)
        {
            Segments = new List<int>();
            var bit = 1;
            for (var i = 0; i < source.Segments.Count; i++)
            {
                if ((mask & bit) != 0)
                {
                    Segments.Add(source.Segments[i]);
                    hashCode = 359 * this.hashCode + source.Segments[i];
                }
                bit <<= 1;
            }
        }

        /// <summary>
        /// Returns the id of a known word, or else assigns the dictionary's entry count before
        /// insertion. Ids assigned here are therefore consecutive and never reused; with the 34
        /// keyword spellings already registered, the first new word gets 34. The stored length
        /// counts an inclusive end, so a slice from 6 to 8 has length 3.
        /// </summary>
        static int GetId(CaseInsensitiveSlice word)
        {
            int t;
            lock (idsByWord)
            {
                if (idsByWord.TryGetValue(word, out t))
                    return t;
                idsByWord[word] = idsByWord.Count;
                lengthsById[idsByWord.Count - 1] = word.EndIndex - word.StartIndex + 1;
                return idsByWord.Count - 1;
            }
        }

        /// <summary>
        /// Sets a fixed id for a keyword and overwrites any earlier id for the same word. Several
        /// spellings share one id, and lengthsById keeps the length of the spelling registered
        /// last: Condensed ends with 4 from "cond", and Extra with 3 from "ext".
        /// </summary>
        static void Register(string word, int id)
        {
            lock (idsByWord)
            {
                var str_k = new CaseInsensitiveSlice(word);
                int existing;
                if (!idsByWord.TryGetValue(str_k, out existing) || id != existing)
                {
                    idsByWord[str_k] = id;
                    lengthsById[id] = word.Length;
                }
            }
        }

        static void RegisterKeywords()
        {
            Register("arial", Arial);
            Register("helvetica", Helvetica);
            Register("bold", Bold);
            Register("italic", Italic);
            Register("cursive", Italic);
            Register("kursiv", Italic);
            Register("black", Black);
            Register("regular", Regular);
            Register("light", Light);
            Register("demibold", DemiBold);
            Register("demi", Demi);
            Register("heavy", Heavy);
            Register("medium", Medium);
            Register("condensed", Condensed);
            Register("cond", Condensed);
            Register("extra", Extra);
            Register("ext", Extra);
            Register("oblique", Oblique);
            Register("slanted", Oblique);
            Register("incline", Oblique);
            Register("ultra", Ultra);
            Register("expanded", Expanded);
            Register("normal", Normal);
            Register("ultracondensed", UltraCondensed);
            Register("extracondensed", ExtraCondensed);
            Register("semicondensed", SemiCondensed);
            Register("semiexpanded", SemiExpanded);
            Register("extraexpanded", ExtraExpanded);
            Register("ultraexpanded", UltraExpanded);
            Register("semi", Semi);
            Register("narrow", Narrow);
            Register("thin", Thin);
            Register("book", Book);
            Register("roman", Roman);
        }

        /// <summary>
        /// end is inclusive; the tokenizer passes the index of the word's last character.
        /// </summary>
        public static int GetId(string word, int start, int end)
        {
            return GetId(new CaseInsensitiveSlice(word, start, end));
        }

        public static int GetId(string word)
        {
            return GetId(new CaseInsensitiveSlice(word));
        }

        /// <summary>
        /// Length of the word recorded for id, which FontCache uses to weight index scores. An id
        /// that was never assigned throws KeyNotFoundException.
        /// </summary>
        public static int GetLength(int id)
        {
            lock (idsByWord)
            {
                return lengthsById[id];
            }
        }

        /// <summary>
        /// Changes the caller's values only when KeyAttributes removed words, and then only for the
        /// properties it found; the rest keep the values passed in. The key is shortened in place
        /// through Set, which changes its hash, so this must not run on a key that is currently
        /// stored in a dictionary.
        /// </summary>
        public static void ApplyAttributes(FamilyKey key, ref int weight, ref FontStyle style, ref double stretch)
        {
            var attributes = new KeyAttributes(key);
            if (!ReferenceEquals(attributes.Segments, key.Segments))
            {
                weight = attributes.weight ?? weight;
                style = attributes.Style ?? style;
                stretch = attributes.Stretch ?? stretch;
                key.Set(attributes.Segments);
            }
        }

        /// <summary>
        /// Updated only by the constructors and Set.
        /// </summary>
        int hashCode;

        public override int GetHashCode()
        {
            return hashCode;
        }

        /// <summary>
        /// Order-sensitive comparison of the ids. Dictionary's default comparer calls it through
        /// IEquatable&lt;FamilyKey&gt;, and it agrees with the hash because both depend only on the
        /// id sequence.
        /// </summary>
        public bool Equals(FamilyKey other)
        {
            if (other == null)
                return false;
            if (other.Segments.Count != Segments.Count)
                return false;
            for (int i = 0; i < Segments.Count; i++)
            {
                if (!Segments[i].Equals(other.Segments[i]))
                    return false;
            }

            return true;
        }

        public IEnumerator<int> GetEnumerator()
        {
            return Segments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public int Count
        {
            get { return Segments.Count; }
        }

        /// <summary>
        /// Keeps only words with a positive id, dropping the style keywords, by building a mask.
        /// For example, [40, -1, 41] sets bits 0 and 2, giving mask 5 and the key [40, 41].
        /// </summary>
        public FamilyKey WithPositiveSegments()
        {
            var bits = 0;
            var i = 0;
            foreach (var name in Segments)
            {
                if (name > 0)
                    bits += (1 << i);
                i++;
            }

            return new FamilyKey(this, bits);
        }
    }
}
