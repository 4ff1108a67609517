/*
 * Returns a Type1 font unchanged, cast with as, and throws for Type3, synthetic and any other
 * kind, so only Type1 input gives a result.
 */
using System;

namespace Dalronia.Fonts.Conversion
{
    internal static class FontTableConverter {
        public static Type1Font Convert(Font font) {
            switch (font.Kind) {
                case CidFontKind.Type1Font: {
                        return font as Type1Font;
                    }

                case CidFontKind.Type3Font: {
                        throw new Exception("Can not convert Type3 Fonts");
                    }

                case CidFontKind.SyntheticFont: {
                        throw new Exception("Can not convert Pseudo Fonts");
                    }
            }
            throw new Exception("Unknown font type");
        }
    }
}
