/*
 * Provides per-code-point character properties loaded from an embedded table, plus the byte
 * constants that the break-class fields are compared against. CharInfo's static constructor fills
 * Entries once, on first use of the class, from the first manifest resource whose name ends in
 * Unicode.dat. GetEntry and the Is helpers then read that array by code point. WriteTable goes the
 * other way: it builds a fresh table from resources and writes it as text grouped by identical
 * property keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Dalronia.Text
{
    /// <summary>
    /// Numbered byte constants in several groups. Each group restarts at 0, so the same byte
    /// appears in every group, and only the field it is compared with tells them apart;
    /// IsLineBreakable uses the Delta group.
    /// </summary>
    internal sealed class Category
    {
        public const byte ClassAlpha0 = 0x00;
        public const byte ClassAlpha1 = 0x01;
        public const byte ClassAlpha2 = 0x02;
        public const byte ClassAlpha3 = 0x03;
        public const byte ClassAlpha4 = 0x04;
        public const byte ClassAlpha5 = 0x05;
        public const byte ClassAlpha6 = 0x06;
        public const byte ClassAlpha7 = 0x07;
        public const byte ClassAlpha8 = 0x08;
        public const byte ClassAlpha9 = 0x09;
        public const byte ClassBeta0 = 0x00;
        public const byte ClassBeta1 = 0x01;
        public const byte ClassBeta2 = 0x02;
        public const byte ClassBeta3 = 0x03;
        public const byte ClassBeta4 = 0x04;
        public const byte ClassBeta5 = 0x05;
        public const byte ClassBeta6 = 0x06;
        public const byte ClassBeta7 = 0x07;
        public const byte ClassBeta8 = 0x08;
        public const byte ClassBeta9 = 0x09;
        public const byte ClassBeta10 = 0x0A;
        public const byte ClassBeta11 = 0x0B;
        public const byte ClassBeta12 = 0x0C;
        public const byte ClassGamma0 = 0x00;
        public const byte ClassGamma1 = 0x01;
        public const byte ClassGamma2 = 0x02;
        public const byte ClassGamma3 = 0x03;
        public const byte ClassGamma4 = 0x04;
        public const byte ClassGamma5 = 0x05;
        public const byte ClassGamma6 = 0x06;
        public const byte ClassGamma7 = 0x07;
        public const byte ClassGamma8 = 0x08;
        public const byte ClassGamma9 = 0x09;
        public const byte ClassGamma10 = 0x0A;
        public const byte ClassGamma11 = 0x0B;
        public const byte ClassGamma12 = 0x0C;
        public const byte ClassGamma13 = 0x0D;
        public const byte ClassGamma14 = 0x0E;
        public const byte ClassGamma15 = 0x0F;
        public const byte ClassGamma16 = 0x10;
        public const byte ClassGamma17 = 0x11;
        public const byte ClassGamma18 = 0x12;
        public const byte ClassGamma19 = 0x13;
        public const byte ClassGamma20 = 0x14;
        public const byte ClassGamma21 = 0x15;
        public const byte ClassGamma22 = 0x16;
        public const byte ClassGamma23 = 0x17;
        public const byte ClassGamma24 = 0x18;
        public const byte ClassGamma25 = 0x19;
        public const byte ClassGamma26 = 0x1A;
        public const byte ClassGamma27 = 0x1B;
        public const byte ClassGamma28 = 0x1C;
        public const byte ClassGamma29 = 0x1D;
        public const byte ClassGamma30 = 0x1E;
        public const byte ClassGamma31 = 0x1F;
        public const byte ClassGamma32 = 0x20;
        public const byte ClassGamma33 = 0x21;
        public const byte ClassGamma34 = 0x22;
        public const byte ClassGamma35 = 0x23;
        public const byte ClassGamma36 = 0x24;
        public const byte ClassGamma37 = 0x25;

        public const byte ClassDelta0 = 0x00;
        public const byte ClassDelta1 = 0x01;
        public const byte ClassDelta2 = 0x02;
        public const byte ClassDelta3 = 0x03;
        public const byte ClassDelta4 = 0x04;
        public const byte ClassDelta5 = 0x05;
        public const byte ClassDelta6 = 0x06;
        public const byte ClassDelta7 = 0x07;
        public const byte ClassDelta8 = 0x08;
        public const byte ClassDelta9 = 0x09;
        public const byte ClassDelta10 = 0x0A;
        public const byte ClassDelta11 = 0x0B;
        public const byte ClassDelta12 = 0x0C;
        public const byte ClassDelta13 = 0x0D;
        public const byte ClassDelta14 = 0x0E;
        public const byte ClassDelta15 = 0x0F;
        public const byte ClassDelta16 = 0x10;
        public const byte ClassDelta17 = 0x11;
        public const byte ClassDelta18 = 0x12;

        public const byte ClassEpsilon0 = 0x00;
        public const byte ClassEpsilon1 = 0x01;
        public const byte ClassEpsilon2 = 0x02;
        public const byte ClassEpsilon3 = 0x03;
        public const byte ClassEpsilon4 = 0x04;
        public const byte ClassEpsilon5 = 0x05;
    }

    internal class CharInfo
    {
        /// <summary>
        /// One slot for every Unicode code point, U+0000 through U+10FFFF.
        /// </summary>
        private const Int32 CodePointCount = 1114112;

        public byte GeneralGroup;
        public Int16 LowerCaseDelta;
        public Int16 UpperCaseDelta;
        public Int16 TitleCaseDelta;
        public Int16 NumericValue;
        public CharWidthTable Category;
        public byte LineBreakClass;
        public byte WordBreakClass;
        public byte SentenceBreakClass;
        public byte GraphemeBreakClass;
        public byte CharSet;

        /// <summary>
        /// Indexed directly by code point and filled by the static constructor.
        /// </summary>
        public static CharInfo[] Entries;

        static CharInfo()
        {
            // The slots start as null references and only LoadTable fills them, so if no resource
            // matches they stay null.
            Entries = new CharInfo[CodePointCount];

            Stream stream = null;
            // The first resource name ending in Unicode.dat is used; the suffix match ignores any
            // namespace prefix on the name.
            foreach (String str in Assembly.GetExecutingAssembly().GetManifestResourceNames())
                if (str.EndsWith("Unicode.dat"))
                {
                    stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(str);
                    break;
                }

            if (stream != null)
            {
                UnicodeDataReader load = new UnicodeDataReader();
                // Passed by ref, so the reader may fill the array or replace it.
                load.LoadTable(stream, ref Entries);
            }
        }

        public static void WriteTable(String path)
        {
            StreamWriter o = new StreamWriter(path);

            // Every slot gets its own default CharInfo before loading, so GetKey can run on every
            // code point.
            CharInfo[] temp = new CharInfo[CodePointCount];
            int i;
            for (i = 0; i < CodePointCount; i++)
                temp[i] = new CharInfo();

            UnicodeDataReader.LoadResources(temp);

            Dictionary<String, List<CharInfo.Range>> di = new Dictionary<String, List<CharInfo.Range>>();
            int from = 0;
            String str = temp[0].GetKey();
            String nextStr = "";
            // Groups consecutive code points by key. The loop runs one past the last code point so
            // the final run is written. For example, if code points 0 to 2 share key A and 3 has
            // key B, i = 1 and 2 continue, and i = 3 adds range 0-2 under A and starts a new run
            // at 3.
            for (i = 1; i <= CodePointCount; i++)
            {
                // When i equals CodePointCount, no entry is read, and control falls through to
                // flush the open run.
                if (i != CodePointCount)
                    if (((nextStr = temp[i].GetKey()).Equals(str) == true))
                        continue;

                // Equal keys that are not adjacent land in the same list, so one line can hold
                // many ranges.
                if (di.ContainsKey(str) == false)
                    di[str] = new List<CharInfo.Range>();

                di[str].Add(new CharInfo.Range(from, i - 1));
                str = nextStr;
                from = i;
            }

            // Each output line is the key, a colon, then its ranges, ended by a carriage return.
            foreach (String key in di.Keys)
            {
                o.Write(key + ':');
                foreach (CharInfo.Range rn in di[key])
                    o.Write(rn.ToString());

                o.Write("\r");
            }

            o.Close();
        }

        public class Range
        {
            public Int32 Start;
            public Int32 End;

            public Range(Int32 start, Int32 end)
            {
                Start = start;
                End = end;
            }

            public override String ToString()
            {
                // Uses at least four hex digits, more for code points above 0xFFFF. A single point
                // prints alone: Range(0x41, 0x5A) gives 0041-005A; while Range(0x20, 0x20) gives
                // 0020;.
                return Start.ToString("X4") + (Start != End ? '-' + End.ToString("X4") : "") + ';';
            }
        }

        public String GetKey()
        {
            // Concatenates every property field as fixed-order hex, so characters with identical
            // properties get identical keys. Each signed value is written as a sign digit, 0 for
            // non-negative and 1 for negative, then four hex digits of its magnitude: NumericValue
            // -1 gives 10001 and 5 gives 00005.
            String temp = ((Int16)Category).ToString("X3") + GeneralGroup.ToString("X2") + LineBreakClass.ToString("X2") + WordBreakClass.ToString("X2") + SentenceBreakClass.ToString("X2") + GraphemeBreakClass.ToString("X1") +
                (NumericValue >= 0 ? "0" + NumericValue.ToString("X4") : "1" + (-NumericValue).ToString("X4")) + (UpperCaseDelta >= 0 ? "0" + UpperCaseDelta.ToString("X4") : "1" + (-UpperCaseDelta).ToString("X4")) + (LowerCaseDelta >= 0 ? "0" + LowerCaseDelta.ToString("X4") : "1" + (-LowerCaseDelta).ToString("X4")) + (TitleCaseDelta >= 0 ? "0" + TitleCaseDelta.ToString("X4") : "1" + (-TitleCaseDelta).ToString("X4")) +
                CharSet.ToString("X2");

            return temp;
        }

        public static CharInfo GetEntry(Int32 codePoint)
        {
            // No range check: a code point below 0 or at or above 0x110000 throws
            // IndexOutOfRangeException, and an unfilled slot returns null.
            return Entries[codePoint];
        }

        public static Boolean IsWhiteSpace(Int32 codePoint)
        {
            // Only tab and space count; other Unicode spaces return false.
            return codePoint == 0x0009 || codePoint == 0x0020;
        }

        public static Boolean IsLineBreakable(Int32 codePoint)
        {
            // True for exactly four LineBreakClass values from the Delta group, and false for all
            // others.
            switch (GetEntry(codePoint).LineBreakClass)
            {
            case Dalronia.Text.Category.ClassDelta1:
            case Dalronia.Text.Category.ClassDelta2:
            case Dalronia.Text.Category.ClassDelta9:
            case Dalronia.Text.Category.ClassDelta16:
                return true;
            default:
                return false;
            }
        }
    }

    /// <summary>
    /// Marks a span from Start to End together with the hyphenation pattern it came from; Separator
    /// defaults to a hyphen-minus.
    /// </summary>
    internal class CharSpan
    {
        public HyphenationPattern Source;
        public Int32 Start;
        public Int32 End;
        public Char Separator = '-';

        public CharSpan(Int32 start, Int32 end, HyphenationPattern source)
        {
            this.Source = source;
            this.Start = start;
            this.End = end;
        }

        /// <summary>
        /// Another name for Source; StartIndex and EndIndex likewise return Start and End.
        /// </summary>
        public HyphenationPattern Kind
        {
            get { return Source; }
        }

        public Int32 StartIndex
        {
            get { return Start; }
        }

        public Int32 EndIndex
        {
            get { return End; }
        }
    }
}
