/*
 * Holds the attributes of one font record and turns them into the parser's current text style. The
 * constructor stores the numeric fields and decodes the face name bytes. Apply later builds a
 * FontDescriptor from the face name, weight, italic flag and width, then sets
 * parser.CurrentTypeface with a size taken from the height.
 */
using System;
using System.Text;
using Dalronia.Drawing.Colors;

namespace Dalronia.Drawing.WMF.Options
{
    internal class FontRecord : WmfRecord {
        private int height;

        private int width;

        private int escapement;

        private int orientation;

        private int weight;

        private bool italic;

        private bool underline;

        private bool strikeOut;

        private int charSet;

        private int outPrecision;

        private int clipPrecision;

        private int quality;

        private int pitchAndFamily;

        private string faceName;

        private WmfParser parser;

        public FontRecord(int height, int width, int escapement, int orientation, int weight, bool italic, bool underline, bool strikeOut, int charSet, int outPrecision, int clipPrecision, int quality, int pitchAndFamily, byte[] faceName, WmfParser parser) {
            this.height = height;
            this.width = width;
            this.escapement = escapement;
            this.orientation = orientation;
            this.weight = weight;
            this.italic = italic;
            this.underline = underline;
            this.strikeOut = strikeOut;
            this.charSet = charSet;
            this.outPrecision = outPrecision;
            this.clipPrecision = clipPrecision;
            this.quality = quality;
            this.pitchAndFamily = pitchAndFamily;
            // Each byte becomes the char with the same code value, one char per byte, so 0x41
            // gives 'A' and 0xE9 gives U+00E9.
            char[] chars = Array.ConvertAll<byte, char>(faceName, ToChar);
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < chars.Length; i++) {
                // The name ends at the first zero byte and anything after it is ignored; a name
                // with no zero byte uses the whole array.
                if (chars[i] == 0) {
                    break;
                }
                builder.Append(chars[i]);
            }
            this.faceName = builder.ToString();
            this.parser = parser;
        }

        private char ToChar(byte value) {
            return Convert.ToChar(value);
        }

        public override void Apply() {
            Fonts.FontFamilyChain chain = new Dalronia.Fonts.FontFamilyChain(faceName);
            Fonts.FontDescriptor descriptor = new Dalronia.Fonts.FontDescriptor(new Dalronia.Fonts.FontFamilyChain(faceName), weight, italic ? Dalronia.Fonts.FontStyle.Italic : Dalronia.Fonts.FontStyle.Normal, parser.ToLength(width), Dalronia.Fonts.Hinting.Normal, Dalronia.Fonts.Smoothing.Normal, false);
            // Height is made positive first, so -12 and 12 give the same size after
            // parser.ToLength.
            parser.CurrentTypeface = new Dalronia.Text.TextStyle(descriptor, parser.ToLength(Math.Abs(height)));
        }
    }
}
