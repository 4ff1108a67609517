/*
 * Maps switch names to handlers that rewrite a field value passed by reference. The static
 * constructor fills the table once, and the default comparer makes lookups case-sensitive, so
 * "ALPHABETIC" and "Alphabetic", or "Roman" and "roman", pick different handlers. TryApply returns
 * the handler's result, and false for an unknown name.
 */
using System;

namespace Dalronia.Publishing.Formatting.Fields
{
    class FormatSwitches
    {

        protected delegate bool SwitchHandler(ref string data);
        protected static System.Collections.Generic.Dictionary<string, SwitchHandler> SwitchTable;

        static FormatSwitches()
        {
            SwitchTable = new System.Collections.Generic.Dictionary<string, SwitchHandler>();
            SwitchTable.Add("ALPHABETIC", ToUpperAlpha);
            SwitchTable.Add("Alphabetic", ToLowerAlpha);
            SwitchTable.Add("ArabicDash", WrapInDashes);
            SwitchTable.Add("Caps", ToTitleCase);
            FormatSwitches.SwitchTable.Add("CardText", CardTextNoOp);
            FormatSwitches.SwitchTable.Add("CHARFORMAT", CharFormatNoOp);
            FormatSwitches.SwitchTable.Add("FirstCap", ToFirstCapital);
            FormatSwitches.SwitchTable.Add("Hex", ToHex);
            FormatSwitches.SwitchTable.Add("Lower", ToLower);
            FormatSwitches.SwitchTable.Add("MERGEFORMAT", MergeFormatNoOp);
            FormatSwitches.SwitchTable.Add("Ordinal", Ordinal);

            FormatSwitches.SwitchTable.Add("roman", TryToLowerRoman);
            FormatSwitches.SwitchTable.Add("Roman", TryToRoman);

        }




        public static bool TryApply(ref string data, string format)
        {
            // && short-circuits, so an unknown name returns false without calling any handler.
            return SwitchTable.ContainsKey(format) && SwitchTable[format](ref data);

        }

        /// <summary>
        /// Greedy conversion: the largest value that still fits is subtracted repeatedly, with
        /// pairs such as CM and IV covering the subtractive forms. 1994 takes M, CM, XC, IV to give
        /// "MCMXCIV". Zero returns "N" and a negative value throws ArgumentException.
        /// </summary>
        protected static string ToRoman(int positiveValue)
        {
            if (positiveValue < 0)
            {
                throw new ArgumentException("Value must be greater 0.");
            }
            if (positiveValue == 0) return "N";
            int[] romanValues = new int[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] romanStrings = new string[] { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < 13; i++)
            {
                while (positiveValue >= romanValues[i])
                {
                    positiveValue -= romanValues[i];
                    sb.Append(romanStrings[i]);
                }

            }
            return sb.ToString();

        }


        /// <summary>
        /// The letter is chosen by (n - 1) mod 26 and repeated (n - 1) / 26 + 1 times: 3 gives "C"
        /// and 28 gives "BB". Text that is not an integer leaves data unchanged and returns false.
        /// </summary>
        protected static bool ToUpperAlpha(ref string data)
        {
            int int32;
            if (int.TryParse(data, out int32))
            {
                char firstLetter = System.Convert.ToChar(65 + ((int32) - 1) % 26);
                System.Text.StringBuilder result = new System.Text.StringBuilder();
                result.Append(firstLetter, (int32 - 1) / 26 + 1);
                data = result.ToString();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same scheme with lower-case letters: 28 gives "bb".
        /// </summary>
        protected static bool ToLowerAlpha(ref string data)
        {
            int int32;
            if (int.TryParse(data, out int32))
            {
                char firstLetter = System.Convert.ToChar(97 + ((int32) - 1) % 26);
                System.Text.StringBuilder result = new System.Text.StringBuilder();
                result.Append(firstLetter, (int32 - 1) / 26 + 1);
                data = result.ToString();
                return true;
            }

            return false;
        }
        /// <summary>
        /// The dashes reach the caller through ref even though the handler returns false.
        /// </summary>
        protected static bool WrapInDashes(ref string data)
        {
            data = "- " + data + " -";
            return false;
        }
        /// <summary>
        /// Upper-cases each letter that starts the string or follows a non-letter, and copies
        /// everything else. "hello world-foo" becomes "Hello World-Foo"; digits also reset, so
        /// "3rd" becomes "3Rd".
        /// </summary>
        protected static bool ToTitleCase(ref string data)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder(data.Length);
            bool first = true;
            for (int i = 0; i < data.Length; i++)
            {

                if (first && char.IsLetter(data[i]))
                {
                    result.Append(char.ToUpper(data[i]));
                    first = false;
                }
                else
                {
                    result.Append(data[i]);
                }
                if (!char.IsLetter(data[i]))
                {
                    first = true;
                }

            }
            data = result.ToString();
            return true;
        }
        /// <summary>
        /// Recognised switches that leave data unchanged and return false, the same result TryApply
        /// gives for an unknown name.
        /// </summary>
        protected static bool CardTextNoOp(ref string data)
        {
            return false;
        }
        protected static bool CharFormatNoOp(ref string data)
        {
            return false;
        }
        /// <summary>
        /// Only the first letter of the whole string is upper-cased, after any leading non-letters:
        /// "hello. world" becomes "Hello. world".
        /// </summary>
        protected static bool ToFirstCapital(ref string data)
        {
            //      Output should come out as text with first letter of sentence capital.
            System.Text.StringBuilder result = new System.Text.StringBuilder(data.Length);
            bool first = true;
            for (int i = 0; i < data.Length; i++)
            {

                if (first && char.IsLetter(data[i]))
                {
                    result.Append(char.ToUpper(data[i]));
                    first = false;
                }
                else
                {
                    result.Append(data[i]);
                }
            }
            data = result.ToString();
            return true;
        }

        /// <summary>
        /// Lower-case hexadecimal without a prefix: 255 gives "ff", and a negative number gives its
        /// two's-complement form, so -1 gives "ffffffff".
        /// </summary>
        protected static bool ToHex(ref string data)
        {
            int valueNumber;

            if (int.TryParse(data, out valueNumber))
            {
                data = string.Format("{0:x}", valueNumber);
                return true;
            }

            return false;
        }
        protected static bool ToLower(ref string data)
        {
            data = data.ToLower();
            return true;
        }
        protected static bool MergeFormatNoOp(ref string data)
        {
            return false;
        }
        protected static bool Ordinal(ref string data)
        {
            return false;
        }
        /// <summary>
        /// Non-integers return false; negative values make ToRoman throw, which is caught, so they
        /// also return false with data unchanged. Zero gives "N".
        /// </summary>
        protected static bool TryToRoman(ref string data)
        {
            int valueNumber;

            if (int.TryParse(data, out valueNumber))
            {
                try
                {
                    string result = ToRoman(valueNumber);
                    data = result;
                    return true;
                }
                catch (ArgumentException)
                {
                }
            }
            return false;
        }
        /// <summary>
        /// Lower-cases the result only after a successful conversion: 14 gives "xiv".
        /// </summary>
        protected static bool TryToLowerRoman(ref string data)
        {
            if (TryToRoman(ref data))
            {
                data = data.ToLower();
                return true;
            }
            return false;
        }

    }
}
