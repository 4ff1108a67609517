/*
 * Holds the element, attribute and value names used to write XAML: canvas, path, brush, gradient
 * and glyph names. It also holds the names of a package format whose parts carry XML or binary
 * data.
 */
namespace Dalronia.Publisher.Output.XAML
{
    using System.IO;
    using System.Runtime.CompilerServices;

    internal class XamlNames
    {
        /// <summary>
        /// Canvas is the container element; Canvas.Resources holds shared definitions that other
        /// elements refer to by x:Key.
        /// </summary>
        public const string CanvasElement = "Canvas";
        public const string Clip = "Clip";
        public const string RenderTransformProperty = "RenderTransform";
        public const string Path = "Path";
        public const string Data = "Data";
        public const string FillProperty = "Fill";
        /// <summary>
        /// Names with a dot, such as Path.Fill, are XAML property-element names. The value goes in
        /// a child element instead of an attribute, which is needed when the value is itself an
        /// element such as a brush.
        /// </summary>
        public const string PathFillProperty = "Path.Fill";
        public const string ImageBrushElement = "ImageBrush";
        public const string ImageSourceProperty = "ImageSource";
        public const string TileModeProperty = "TileMode";
        public const string Tile = "Tile";
        /// <summary>
        /// FlipX, FlipY, FlipXY and Tile are values for the property named by TileModeProperty, not
        /// property names themselves.
        /// </summary>
        public const string FlipXTileMode = "FlipX";
        public const string FlipYTileMode = "FlipY";
        public const string FlipXYTileMode = "FlipXY";
        public const string ViewboxProperty = "Viewbox";
        public const string ViewportProperty = "Viewport";
        /// <summary>
        /// ViewportUnits and ViewboxUnits take AbsoluteUnit, which makes Viewport and Viewbox
        /// absolute coordinates rather than fractions of the bounding box.
        /// </summary>
        public const string ViewportUnitsProperty = "ViewportUnits";
        public const string ViewboxUnitsProperty = "ViewboxUnits";
        public const string Width = "Width";
        public const string Height = "Height";
        public const string TextBlockElement = "TextBlock";
        /// <summary>
        /// Glyphs places text at OriginX and OriginY, in the font given by FontUri at the size
        /// FontRenderingEmSize. Indices and UnicodeString give its glyphs and characters.
        /// </summary>
        public const string GlyphsElement = "Glyphs";
        public const string OriginXProperty = "OriginX";
        public const string OriginYProperty = "OriginY";
        public const string FontUriProperty = "FontUri";
        public const string FontRenderingEmSizeProperty = "FontRenderingEmSize";
        public const string StyleSimulationsProperty = "StyleSimulations";
        public const string UnicodeStringProperty = "UnicodeString";
        public const string IndicesProperty = "Indices";
        public const string StrokeProperty = "Stroke";
        public const string StrokeStartLineCapProperty = "StrokeStartLineCap";
        public const string StrokeEndLineCapProperty = "StrokeEndLineCap";
        public const string StrokeLineJoinProperty = "StrokeLineJoin";
        public const string StrokeMiterLimitProperty = "StrokeMiterLimit";
        public const string StrokeThicknessProperty = "StrokeThickness";
        public const string StrokeDashArrayProperty = "StrokeDashArray";
        public const string StrokeDashOffsetProperty = "StrokeDashOffset";
        public const string StrokeDashCapProperty = "StrokeDashCap";
        public const string CanvasResourcesProperty = "Canvas.Resources";
        public const string ResourceDictionaryElement = "ResourceDictionary";
        public const string FontFamily = "FontFamily";
        public const string FontStyle = "FontStyle";
        public const string FontWeight = "FontWeight";
        public const string FontStretch = "FontStretch";
        public const string FontSizeProperty = "FontSize";
        public const string RenderTransformOriginProperty = "RenderTransformOrigin";
        /// <summary>
        /// The x prefix must be bound to the XAML namespace in the written document for x:Key to
        /// resolve.
        /// </summary>
        public const string XKeyAttribute = "x:Key";
        public const string VisualBrushElement = "VisualBrush";
        public const string VisualBrushVisualProperty = "VisualBrush.Visual";
        public const string None = "None";
        public const string AbsoluteUnit = "Absolute";
        public const string Transform = "Transform";
        public const string RadialGradientBrushElement = "RadialGradientBrush";
        public const string GradientOriginProperty = "GradientOrigin";
        public const string CenterProperty = "Center";
        public const string RadiusXProperty = "RadiusX";
        public const string RadiusYProperty = "RadiusY";
        public const string LinearGradientBrush = "LinearGradientBrush";
        public const string StartPointProperty = "StartPoint";
        public const string EndPointProperty = "EndPoint";
        /// <summary>
        /// MappingMode also takes AbsoluteUnit, and SpreadMethod takes Reflect or Repeat.
        /// </summary>
        public const string MappingModeProperty = "MappingMode";
        public const string SpreadMethodProperty = "SpreadMethod";
        public const string ReflectSpreadMethod = "Reflect";
        public const string RepeatSpreadMethod = "Repeat";
        /// <summary>
        /// Gradient stops go under the property element of their brush type, radial or linear, as
        /// GradientStop elements that carry Color and Offset.
        /// </summary>
        public const string RadialGradientStopsProperty = "RadialGradientBrush.GradientStops";
        public const string LinearGradientStopsProperty = "LinearGradientBrush.GradientStops";
        public const string GradientStopElement = "GradientStop";
        public const string Color = "Color";
        public const string OffsetProperty = "Offset";
        /// <summary>
        /// From here on the names describe a package made of part elements identified by name, with
        /// content in xmlData or binaryData.
        /// </summary>
        public const string PackageElement = "package";
        public const string PartElement = "part";
        public const string Name = "name";
        public const string ContentTypeAttribute = "сontentType";
        public const string XmlDataElement = "xmlData";
        public const string Compression = "compression";
        public const string BinaryDataElement = "binaryData";
    }
}
