/*
 * Builds the ALT schema: one InputElement per element name and one AttributeDefinition per
 * attribute name, each registered in the registry's tag table under a fixed numeric code. The
 * constructor links the elements into a tree with AddChildren and gives each its accepted
 * attributes with AddAttributes. AltDocumentReader uses DocumentElement as its root and reads
 * fields such as BBox and Label while walking pages. The field indentation mirrors the tree the
 * constructor builds.
 */
using System;
using Dalronia.Collections;
using Dalronia.Xml;
using Dalronia.Xml.Css.Attributes2;
using Dalronia.Publisher.Input.Booleans.Attributes;

namespace Dalronia.Publisher.Input.Elements
{
  /// <summary>
  /// Every definition is created once in the constructor and held in a readonly field.
  /// </summary>
  internal class SchemaNames
  {
    /// <summary>
    /// Settings exposes this registry so AltDocumentReader can pass its Streams to the resource
    /// parser.
    /// </summary>
    private InputFormatRegistry _Registry;

    // elements
    internal readonly InputElement TextContent;
    /// <summary>
    /// Root of the tree; its children are the pages and resources containers.
    /// </summary>
    internal readonly InputElement DocumentElement;
      internal readonly InputElement PagesElement;
        /// <summary>
        /// Pages hold layers, layers hold groups, and groups hold the drawable elements.
        /// </summary>
        internal readonly InputElement PageElement;
          internal readonly InputElement LayersElement;
            internal readonly InputElement LayerElement;
              internal readonly InputElement GroupElement;
                internal readonly InputElement PathElement;
                internal readonly InputElement TextElement;
                internal readonly InputElement BitmapElement;
                /// <summary>
                /// FormElement is a form placed in a group. FormResource is built from the same
                /// name and code but takes Id and BBox and holds layers, where FormElement takes
                /// BBox and FormLink.
                /// </summary>
                internal readonly InputElement FormElement;
      internal readonly InputElement ResourcesElement;
        internal readonly InputElement FontElement;
        internal readonly InputElement FormResource;
        internal readonly InputElement ImageElement;
        internal readonly InputElement CalGrayElement;
        internal readonly InputElement CalRgbElement;
        internal readonly InputElement LabElement;
        internal readonly InputElement PatternElement;
        internal readonly InputElement GradientElement;
    /// <summary>
    /// The constructor does not link this element under DocumentElement; it only gets its
    /// attributes.
    /// </summary>
    internal readonly InputElement ZIndexLayerAssignment;

    // attributes
    internal readonly AttributeDefinition BBox;
    /// <summary>
    /// BBox is shared by pages, bitmaps, placed forms, form resources and patterns, and
    /// AltDocumentReader reads BBox and Label from each page.
    /// </summary>
    internal readonly AttributeDefinition Label;
    internal readonly AttributeDefinition zIndex;
    internal readonly AttributeDefinition Ocg;
    /// <summary>
    /// Shared by groups, text, patterns and gradients.
    /// </summary>
    internal readonly AttributeDefinition Transform;
    internal readonly AttributeDefinition ClipRegion;
    internal readonly AttributeDefinition Mask;
    internal readonly AttributeDefinition PathData;
    internal readonly AttributeDefinition Fill;
    internal readonly AttributeDefinition FillOpacity;
    internal readonly AttributeDefinition Stroke;
    internal readonly AttributeDefinition StrokeOpacity;
    internal readonly AttributeDefinition StrokeCapStyle;
    internal readonly AttributeDefinition StrokeLineJoin;
    internal readonly AttributeDefinition StrokeMiterLimit;
    internal readonly AttributeDefinition StrokeLineWidth;
    internal readonly AttributeDefinition StrokeDashArray;
    internal readonly AttributeDefinition StrokeDashOffset;
    internal readonly AttributeDefinition WritingMode;
    internal readonly AttributeDefinition Unicodes;
    internal readonly AttributeDefinition Glyphs;
    /// <summary>
    /// Uses the same name and code as FontElement, but serves as an attribute of text.
    /// ImageAttribute pairs with ImageElement in the same way.
    /// </summary>
    internal readonly AttributeDefinition FontAttribute;
    internal readonly AttributeDefinition Em;
    internal readonly AttributeDefinition Rise;
    internal readonly AttributeDefinition Kerning;
    internal readonly AttributeDefinition WordSpacing;
    internal readonly AttributeDefinition CharSpacing;
    internal readonly AttributeDefinition BidiLevel;
    internal readonly AttributeDefinition HScaling;
    internal readonly AttributeDefinition GlyphMode;
    internal readonly AttributeDefinition ImageAttribute;
    internal readonly AttributeDefinition FormLink;
    internal readonly AttributeDefinition Id;
    internal readonly AttributeDefinition uri;
    internal readonly AttributeDefinition FontName;
    internal readonly AttributeDefinition type;
    internal readonly AttributeDefinition WhitePoint;
    internal readonly AttributeDefinition BlackPoint;
    internal readonly AttributeDefinition Gamma;
    internal readonly AttributeDefinition Matrix;
    internal readonly AttributeDefinition Range;
    internal readonly AttributeDefinition TileMode;
    internal readonly AttributeDefinition PatternCell;
    /// <summary>
    /// StartColor and EndColor are registered under the attribute names "a" and "b".
    /// </summary>
    internal readonly AttributeDefinition StartColor;
    internal readonly AttributeDefinition EndColor;
    internal readonly AttributeDefinition IsRadial;
    internal readonly AttributeDefinition SpreadMode;
    internal readonly AttributeDefinition Stops;
    /// <summary>
    /// ZIndexLevel and ShowState are the only attributes here built from the AutoValueProperty and
    /// BooleanAttribute subclasses rather than plain AttributeDefinition.
    /// </summary>
    internal readonly AttributeDefinition ZIndexLevel;
    internal readonly AttributeDefinition LevelName;
    internal readonly AttributeDefinition ShowState;

    /// <summary>
    /// Elements are created first, then linked, then attributes created and assigned. A readonly
    /// field read before it is assigned is null, so linking any earlier would pass nulls to
    /// AddChildren or AddAttributes.
    /// </summary>
    public SchemaNames(InputFormatRegistry Registry) {
      _Registry = Registry;

      TagTable tags = Registry.ItemTable;
      // This namespace tag is given to every element below. TextContent and all the attributes get
      // null instead.
      Tag altNamespace = tags.RegisterTag("http://www.alt-soft.com/schemas/alt", 788529152);
      // TextContent stands for character data: it has no namespace, uses code 1, and only
      // ImageElement and FontElement accept it as a child.
      TextContent = new InputElement(null, tags.RegisterTag("zzz-pcdata", 1));
      DocumentElement = new InputElement(altNamespace, tags.RegisterTag("document", 1626));
        // Other code finds these tags by number; AltDocumentReader switches directly on 3919 here
        // and 4416 for resources.
        PagesElement = new InputElement(altNamespace, tags.RegisterTag("pages", 3919));
          PageElement = new InputElement(altNamespace, tags.RegisterTag("page", 3893));
            LayersElement = new InputElement(altNamespace, tags.RegisterTag("layers", 2943));
              LayerElement = new InputElement(altNamespace, tags.RegisterTag("layer", 2942));
                GroupElement = new InputElement(altNamespace, tags.RegisterTag("group", 2384));
                  PathElement = new InputElement(altNamespace, tags.RegisterTag("path", 3972));
                  TextElement = new InputElement(altNamespace, tags.RegisterTag("text", 5454));
                  BitmapElement = new InputElement(altNamespace, tags.RegisterTag("bitmap", 473));
                  FormElement = new InputElement(altNamespace, tags.RegisterTag("form", 2252));
        ResourcesElement = new InputElement(altNamespace, tags.RegisterTag("resources", 4416));
          FontElement = new InputElement(altNamespace, tags.RegisterTag("font", 2164));
          // Registers "form" with code 2252 a second time, giving FormResource its own
          // InputElement with its own children and attributes.
          FormResource = new InputElement(altNamespace, tags.RegisterTag("form", 2252));
          ImageElement = new InputElement(altNamespace, tags.RegisterTag("image", 2647));
          CalGrayElement = new InputElement(altNamespace, tags.RegisterTag("cal-gray", 704));
          CalRgbElement = new InputElement(altNamespace, tags.RegisterTag("cal-rgb", 706));
          LabElement = new InputElement(altNamespace, tags.RegisterTag("lab", 2896));
          PatternElement = new InputElement(altNamespace, tags.RegisterTag("pattern", 3980));
          GradientElement = new InputElement(altNamespace, tags.RegisterTag("gradient", 2352));
      ZIndexLayerAssignment = new InputElement(altNamespace, tags.RegisterTag("z-index-to-layer-assignment", 6115));
      // element structure
      DocumentElement.AddChildren(new ElementDefinition[] { PagesElement, ResourcesElement });
      PagesElement.AddChildren(new ElementDefinition[] { PageElement });
      PageElement.AddChildren(new ElementDefinition[] { LayersElement });
      LayersElement.AddChildren(new ElementDefinition[] { LayerElement });
      LayerElement.AddChildren(new ElementDefinition[] { GroupElement });
      // GroupElement lists itself among its children, so groups can nest to any depth.
      GroupElement.AddChildren(new ElementDefinition[] { PathElement, TextElement, BitmapElement, FormElement, GroupElement });
      // Resources accept eight kinds, each given its attribute set further down.
      ResourcesElement.AddChildren(new ElementDefinition[] { FontElement, FormResource, ImageElement, CalGrayElement, CalRgbElement, LabElement, PatternElement, GradientElement });
      ImageElement.AddChildren(new ElementDefinition[] { TextContent });
      FontElement.AddChildren(new ElementDefinition[] { TextContent });
      // A form resource holds layers, so its content follows the same layer, group and drawable
      // structure as a page.
      FormResource.AddChildren(new ElementDefinition[] { LayerElement });
      // attributes
      BBox = new AttributeDefinition((Tag) null, tags.RegisterTag("bbox", 417));
      Label = new AttributeDefinition((Tag) null, tags.RegisterTag("label", 2897));
      zIndex = new AttributeDefinition((Tag) null, tags.RegisterTag("z-index", 6113));
      Ocg = new AttributeDefinition((Tag) null, tags.RegisterTag("ocg", 3723));
      Transform = new AttributeDefinition((Tag) null, tags.RegisterTag("transform", 5639));
      ClipRegion = new AttributeDefinition((Tag) null, tags.RegisterTag("clip-region", 877));
      Mask = new AttributeDefinition((Tag) null, tags.RegisterTag("mask", 3277));
      PathData = new AttributeDefinition((Tag) null, tags.RegisterTag("path-data", 3973));
      Fill = new AttributeDefinition((Tag) null, tags.RegisterTag("fill", 2029));
      FillOpacity = new AttributeDefinition((Tag) null, tags.RegisterTag("fill-opacity", 2048));
      Stroke = new AttributeDefinition((Tag) null, tags.RegisterTag("stroke", 5176));
      StrokeOpacity = new AttributeDefinition((Tag) null, tags.RegisterTag("stroke-opacity", 5194));
      StrokeCapStyle = new AttributeDefinition((Tag) null, tags.RegisterTag("stroke-cap-style", 5177));
      StrokeLineJoin = new AttributeDefinition((Tag) null, tags.RegisterTag("stroke-line-join", 5189));
      StrokeMiterLimit = new AttributeDefinition((Tag) null, tags.RegisterTag("stroke-miter-limit", 5192));
      StrokeLineWidth = new AttributeDefinition((Tag) null, tags.RegisterTag("stroke-line-width", 5190));
      StrokeDashArray = new AttributeDefinition((Tag) null, tags.RegisterTag("stroke-dash-array", 5183));
      StrokeDashOffset = new AttributeDefinition((Tag) null, tags.RegisterTag("stroke-dash-offset", 5186));
      WritingMode = new AttributeDefinition((Tag) null, tags.RegisterTag("writing-mode", 6050));
      Unicodes = new AttributeDefinition((Tag) null, tags.RegisterTag("unicodes", 5738));
      Glyphs = new AttributeDefinition((Tag) null, tags.RegisterTag("glyphs", 2348));
      FontAttribute = new AttributeDefinition((Tag) null, tags.RegisterTag("font", 2164));
      Em = new AttributeDefinition((Tag) null, tags.RegisterTag("em", 1775));
      Rise = new AttributeDefinition((Tag) null, tags.RegisterTag("rise", 4464));
      Kerning = new AttributeDefinition((Tag) null, tags.RegisterTag("kerning", 2871));
      WordSpacing = new AttributeDefinition((Tag) null, tags.RegisterTag("word-spacing", 6009));
      CharSpacing = new AttributeDefinition((Tag) null, tags.RegisterTag("char-spacing", 822));
      BidiLevel = new AttributeDefinition((Tag) null, tags.RegisterTag("bidi-level", 461));
      HScaling = new AttributeDefinition((Tag) null, tags.RegisterTag("h-scaling", 2573));
      GlyphMode = new AttributeDefinition((Tag) null, tags.RegisterTag("glyph-mode", 2343));
      ImageAttribute = new AttributeDefinition((Tag) null, tags.RegisterTag("image", 2647));
      FormLink = new AttributeDefinition((Tag) null, tags.RegisterTag("form-link", 2264));
      Id = new AttributeDefinition((Tag) null, tags.RegisterTag("id", 2615));
      uri = new AttributeDefinition((Tag) null, tags.RegisterTag("uri", 5764));
      FontName = new AttributeDefinition((Tag) null, tags.RegisterTag("font-name", 2190));
      type = new AttributeDefinition((Tag) null, tags.RegisterTag("type", 5695));
      WhitePoint = new AttributeDefinition((Tag) null, tags.RegisterTag("white-point", 5988));
      BlackPoint = new AttributeDefinition((Tag) null, tags.RegisterTag("black-point", 477));
      Gamma = new AttributeDefinition((Tag) null, tags.RegisterTag("gamma", 2316));
      Matrix = new AttributeDefinition((Tag) null, tags.RegisterTag("matrix", 3300));
      Range = new AttributeDefinition((Tag) null, tags.RegisterTag("range", 4273));
      TileMode = new AttributeDefinition((Tag) null, tags.RegisterTag("tile-mode", 5580));
      PatternCell = new AttributeDefinition((Tag) null, tags.RegisterTag("pattern-cell", 3981));
      StartColor = new AttributeDefinition((Tag) null, tags.RegisterTag("a", 2));
      EndColor = new AttributeDefinition((Tag) null, tags.RegisterTag("b", 361));
      IsRadial = new AttributeDefinition((Tag) null, tags.RegisterTag("is-radial", 2810));
      SpreadMode = new AttributeDefinition((Tag) null, tags.RegisterTag("spread-mode", 5062));
      Stops = new AttributeDefinition((Tag) null, tags.RegisterTag("stops", 5148));
      ZIndexLevel = new AutoValueProperty(null, tags.RegisterTag("z-index-level", 6114));
      LevelName = new AttributeDefinition((Tag) null, tags.RegisterTag("level-name", 3021));
      ShowState = new BooleanAttribute(null, tags.RegisterTag("show-state", 4861));
      // stroke attributes
      AttributeDefinition[] graphicAttributes = new AttributeDefinition[] { 
        Stroke, 
        StrokeOpacity,
        StrokeCapStyle,
        StrokeLineJoin,
        StrokeMiterLimit,
        StrokeLineWidth,
        StrokeDashArray,
        StrokeDashOffset
      };
      // element attributes
      PageElement.AddAttributes(new AttributeDefinition[] { BBox, Label });
      // Layers take only zIndex, and groups take the four attributes that place, clip or mask
      // their content.
      LayerElement.AddAttributes(new AttributeDefinition[] { zIndex });
      GroupElement.AddAttributes(new AttributeDefinition[] { Ocg, Transform, ClipRegion, Mask });
      // Paths and text take the eight stroke attributes as one nested array inside an object[],
      // mixed with single definitions, instead of listing them again.
      PathElement.AddAttributes(new object[] { PathData, Fill, FillOpacity, graphicAttributes });
      // Text has the longest list: placement and writing mode, fill, the stroke group, then glyph,
      // font and spacing attributes.
      TextElement.AddAttributes(new object[] { Transform, WritingMode, Fill, FillOpacity, graphicAttributes, Unicodes, Glyphs, FontAttribute, Em, Rise, Kerning, WordSpacing, CharSpacing, BidiLevel, HScaling, GlyphMode });
      // Bitmaps and placed forms share BBox and add one attribute each, ImageAttribute or
      // FormLink.
      BitmapElement.AddAttributes(new AttributeDefinition[] { BBox, ImageAttribute });
      FormElement.AddAttributes(new AttributeDefinition[] { BBox, FormLink });
      // Every resource kind takes Id as its first attribute.
      FontElement.AddAttributes(new AttributeDefinition[] { Id, uri, FontName });
      FormResource.AddAttributes(new AttributeDefinition[] { Id, BBox });
      ImageElement.AddAttributes(new AttributeDefinition[] { Id, type, uri });
      // CalGray, CalRgb and Lab share WhitePoint and BlackPoint. CalRgb adds Matrix to the CalGray
      // set, and Lab has Range in place of Gamma.
      CalGrayElement.AddAttributes(new AttributeDefinition[] { Id, WhitePoint, BlackPoint, Gamma });
      CalRgbElement.AddAttributes(new AttributeDefinition[] { Id, WhitePoint, BlackPoint, Gamma, Matrix });
      LabElement.AddAttributes(new AttributeDefinition[] { Id, WhitePoint, BlackPoint, Range });
      PatternElement.AddAttributes(new AttributeDefinition[] { Id, Transform, TileMode, BBox, PatternCell });
      GradientElement.AddAttributes(new AttributeDefinition[] { Id, Transform, StartColor, EndColor, IsRadial, SpreadMode, Stops });
      // The z-index assignment has its own three attributes, separate from LayerElement's zIndex.
      ZIndexLayerAssignment.AddAttributes(new AttributeDefinition[] { ZIndexLevel, LevelName, ShowState });
    }

    /// <summary>
    /// Returns the registry given to the constructor.
    /// </summary>
    public InputFormatRegistry Settings
    {
      get { return _Registry; }
    }
  }
}
