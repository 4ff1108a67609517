/*
 * Collects the string tokens the output writers use for element names, attribute names and drawing
 * operators, so each spelling is defined once. Short tokens such as "q", "Q", "cm", "Tj", "W",
 * "W*", "f", "f*", "S" and "w" match PDF content-stream operators. Hyphenated and camel-case names
 * such as "font-size", "stroke-dashoffset", "viewBox" and "textLength" match SVG attribute names.
 * A few entries hold a % sign and serve as format patterns.
 */
namespace Dalronia.Publisher.Output
{
    internal class ContentNames
    {
        public const string Path = "n";
        public const string UseElement = "use";
        public const string Text = "%text";
        public const string TSpanElement = "tspan";
        
        public const string DefsElement = "defs";

        // Image
        public const string Image = "image";
        public const string FontFaceCode = "ff";
        public const string ScaleFactor = "scf";
        public const string ShowText = "Tj";
        public const string SetEvenOddFill = "sef";
        /// <summary>
        /// The asterisk marks the even-odd rule in both the clip pair here and the fill pair below.
        /// The plain forms use the nonzero winding rule.
        /// </summary>
        public const string ClipNonZero = "W";
        public const string ClipEvenOdd = "W*";

        public const string ClipPathElement = "clippath";

        // For style
        public const string IdAttribute = "id";
        public const string FontFamily = "font-family";
        public const string FontWeight = "font-weight";
       public const string FontStyle = "font-style";
       public const string FontStretch = "font-stretch";

       /// <summary>
       /// MatrixOp and Transform both hold "cm", so either constant produces the same token.
       /// </summary>
       public const string MatrixOp = "cm";
        public const string TextLengthAttribute = "textLength";
        public const string LengthAdjustAttribute = "lengthAdjust";
        public const string FontSize = "font-size";
        public const string WordSpacing = "word-spacing";
        public const string LetterSpacing = "letter-spacing";

        public const string ExecForm = "execform";
        /// <summary>
        /// The leading space keeps a formatted integer apart from whatever was written just before
        /// it.
        /// </summary>
        public const string IntegerFormat = " %d";
        public const string LineJoin = "j";
        public const string LineCap = "J";
        public const string MiterLimit = "M";
        public const string LineWidth = "w";
        public const string DashPattern = "sd";
        public const string DashOffset = "stroke-dashoffset";
        public const string FillNonZero = "f";
        public const string FillEvenOdd = "f*";
        public const string FillOpacity = "fill-opacity";
        public const string FillRuleFormat = "f %fill-rule";
        public const string Stroke = "S";
        public const string StrokeOpacity = "stroke-opacity";
        public const string Transform = "cm";

        public const string X = "x";
        public const string Y = "y";
        public const string ViewBox = "viewBox";
        public const string Width = "width";
        public const string Height = "height";
        /// <summary>
        /// SaveState and RestoreState have to be emitted in balanced pairs, because each restore
        /// pops the graphics state pushed by the matching save.
        /// </summary>
        public const string SaveState = "q";
        public const string RestoreState = "Q";
    }
}
