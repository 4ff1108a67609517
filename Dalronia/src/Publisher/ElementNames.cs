/*
 * Collects the lowercase, hyphen-separated names of document elements and attributes as constants,
 * so code refers to each spelling through one symbol. Because each value is a const string, C#
 * copies it into every call site at compile time, and a changed value takes effect only where the
 * using code is rebuilt. The constants fall into groups: layering, document structure, clipping
 * and transforms, paint, shapes and images, colour spaces, patterns and gradients, and text.
 */
namespace Dalronia.Publisher
{
    internal class ElementNames
    {
        /// <summary>
        /// Names for assigning z-index values to layers and naming levels; the plain z-index name
        /// is ZIndex, further down.
        /// </summary>
        public const string ZIndexLayerAssignment = "z-index-to-layer-assignment";
        public const string ZIndexLevel = "z-index-level";
        public const string LevelName = "level-name";
        public const string ShowState = "show-state";
        /// <summary>
        /// Unlike its neighbours, this value does not follow its constant name, because it carries
        /// a zzz- prefix. Searches on the string must use that exact text.
        /// </summary>
        public const string PcData = "zzz-pcdata";
        /// <summary>
        /// Document structure, from the root through resources and pages down to one page, its
        /// label and its bounding box.
        /// </summary>
        public const string Document = "document";
        public const string Resources = "resources";
        public const string Pages = "pages";
        public const string Page = "page";
        public const string Label = "label";
        public const string BBox = "bbox";
        public const string Layer = "layer";
        public const string Layers = "layers";
        public const string ZIndex = "z-index";
        public const string ClipRegion = "clip-region";
        public const string Transform = "transform";
        /// <summary>
        /// The value is ocg, not a spelling of OptionalContent, so text searches must use ocg.
        /// </summary>
        public const string OptionalContent = "ocg";
        /// <summary>
        /// Paint names: fill and its opacity, then stroke and each stroke line setting as a
        /// separate name.
        /// </summary>
        public const string Fill = "fill";
        public const string FillOpacity = "fill-opacity";
        public const string Stroke = "stroke";
        public const string StrokeOpacity = "stroke-opacity";
        public const string StrokeLineWidth = "stroke-line-width";
        public const string StrokeLineJoin = "stroke-line-join";
        public const string StrokeDashArray = "stroke-dash-array";
        public const string StrokeDashOffset = "stroke-dash-offset";
        public const string StrokeCapStyle = "stroke-cap-style";
        public const string StrokeMiterLimit = "stroke-miter-limit";
        public const string Group = "group";
        public const string Path = "path";
        public const string PathData = "path-data";
        public const string Bitmap = "bitmap";
        public const string Image = "image";
        public const string Form = "form";
        public const string FormLink = "form-link";
        public const string Text = "text";
        public const string Mask = "mask";
        /// <summary>
        /// Colour-space names, followed by names such as white-point, black-point, gamma, matrix
        /// and range.
        /// </summary>
        public const string CalGray = "cal-gray";
        public const string CalRgb = "cal-rgb";
        public const string Lab = "lab";
        public const string Pattern = "pattern";
        public const string Gradient = "gradient";
        public const string Type = "type";
        public const string WhitePoint = "white-point";
        public const string BlackPoint = "black-point";
        public const string Gamma = "gamma";
        public const string Matrix = "matrix";
        public const string Range = "range";
        /// <summary>
        /// Pattern and gradient names; A and B stand for the one-letter strings a and b.
        /// </summary>
        public const string TileMode = "tile-mode";
        public const string PatternCell = "pattern-cell";
        public const string A = "a";
        public const string B = "b";
        public const string IsRadial = "is-radial";
        public const string SpreadMode = "spread-mode";
        public const string Stops = "stops";
        public const string Jpg = "jpg";
        public const string Uri = "uri";
        /// <summary>
        /// Text names: font and glyph data, plus spacing, rise, bidi level, horizontal scaling and
        /// glyph mode.
        /// </summary>
        public const string FontName = "font-name";
        public const string ID = "id";
        public const string WritingMode = "writing-mode";
        public const string Unicodes = "unicodes";
        public const string Glyphs = "glyphs";
        public const string Font = "font";
        public const string Em = "em";
        public const string Kerning = "kerning";
        public const string CharSpacing = "char-spacing";
        public const string WordSpacing = "word-spacing";
        public const string Rise = "rise";
        public const string BidiLevel = "bidi-level";
        public const string HScaling = "h-scaling";
        public const string GlyphMode = "glyph-mode";
    }
}
