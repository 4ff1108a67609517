/*
 * Holds SVG element and attribute names as string constants, one per name, for code that builds
 * SVG markup.
 */
namespace Dalronia.Publisher.Output.SVG
{
    internal class SvgNames
    {
        public const string SvgElement = "svg";
        public const string GroupElement = "g";
        public const string Path = "path";
        public const string UseElement = "use";
        public const string Text = "text";
        public const string TspanElement = "tspan";
        public const string DefsElement = "defs";
        public const string Image = "image";
        /// <summary>
        /// clip-path is the attribute that references a clip region, while clipPath is the element
        /// that defines it. XML names are case-sensitive, so the two differ only in case but are
        /// not interchangeable.
        /// </summary>
        public const string ClipPathAttribute = "clip-path";
        public const string ClipPathElement = "clipPath";
        public const string IdAttribute = "id";
        public const string FontFamily = "font-family";
        public const string FontWeight = "font-weight";
        public const string FontStyle = "font-style";
        public const string FontStretch = "font-stretch";
        public const string TextLengthAttribute = "textLength";
        public const string LengthAdjustAttribute = "lengthAdjust";
        public const string FontSizeAttribute = "font-size";
        public const string WordSpacingAttribute = "word-spacing";
        public const string LetterSpacingAttribute = "letter-spacing";
        /// <summary>
        /// The xlink prefix resolves only when the xlink namespace is declared in scope;
        /// SvgDocumentWriter.WritePageAttributes adds that declaration to the page element.
        /// </summary>
        public const string XlinkHrefAttribute = "xlink:href";
        /// <summary>
        /// Path geometry goes in the attribute named d.
        /// </summary>
        public const string PathDataAttribute = "d";
        public const string StrokeLineCapAttribute = "stroke-linecap";
        public const string StrokeLineJoinAttribute = "stroke-linejoin";
        public const string StrokeMiterLimitAttribute = "stroke-miterlimit";
        public const string StrokeWidthAttribute = "stroke-width";
        public const string StrokeDashArrayAttribute = "stroke-dasharray";
        public const string StrokeDashOffsetAttribute = "stroke-dashoffset";
        public const string FillAttribute = "fill";
        public const string FillOpacityAttribute = "fill-opacity";
        public const string FillRuleAttribute = "fill-rule";
        public const string StrokeAttribute = "stroke";
        public const string StrokeOpacityAttribute = "stroke-opacity";
        public const string Transform = "transform";
        public const string X = "x";
        public const string Y = "y";
        /// <summary>
        /// viewBox takes four numbers, min-x min-y width height. They set the user coordinate
        /// system that width and height then scale to the viewport.
        /// </summary>
        public const string ViewBoxAttribute = "viewBox";
        public const string Width = "width";
        public const string Height = "height";
    }
}
