using System;
using System.Globalization;

namespace Dalronia.Fonts
{
    /// <summary>
    /// Unicode value of a PostScript glyph name: "uniXXXX" and "uXXXX" names, one-character
    /// names, and the names of the standard encoding in the ASCII range. Other names give 0.
    /// </summary>
    internal static class GlyphNameHashing
    {
        public static int GetUnicode(string name)
        {
            if (string.IsNullOrEmpty(name))
                return 0;
            int dot = name.IndexOf('.');
            if (dot > 0)
                name = name.Substring(0, dot);
            int code;
            if (name.Length == 7 && name.StartsWith("uni", StringComparison.Ordinal) && int.TryParse(name.Substring(3), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                return code;
            if (name.Length >= 5 && name.Length <= 7 && name[0] == 'u' && int.TryParse(name.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                return code;
            if (name.Length == 1)
                return name[0];
            string[] standard = StandardEncodings.Standard;
            for (int c = 32; c < 127; c++)
            {
                if (standard[c] == name)
                    return c == 39 ? 0x2019 : c == 96 ? 0x2018 : c;
            }
            return 0;
        }

        public static int GetChar(string name)
        {
            return GetUnicode(name);
        }
    }
}
