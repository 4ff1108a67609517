/*
 * Builds a fixed SVG element and attribute vocabulary on a caller-supplied TagTable, all within
 * one constructor pass. It registers namespace and name tags, then creates one SvgNodeFactory per
 * element and one parser per attribute, and stores each in a readonly field. It then gathers the
 * parsers into local group arrays and attaches them to elements with AddAttributes. It also
 * gathers the factories into groups and attaches them as permitted children with AddChildren.
 * Order matters: each group array reads fields at the moment it is created, so every field it
 * names must already be assigned, or the group holds null. RootElement and SvgNamespace expose the
 * svg factory and the SVG namespace tag afterwards.
 */
using System;
using Dalronia.Collections;

using Dalronia.Xml;
using Dalronia.Xml.Svg;
using Dalronia.Xml.Css;
using Dalronia.Xml.Css.Attributes2;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Svg.Attributes;

namespace Dalronia.Xml.Svg {
    /// <summary>
    /// Holds the schema that the constructor builds. Every field is readonly and is assigned only
    /// in the constructor, and all AddAttributes and AddChildren calls also happen there, so the
    /// wiring is complete once construction returns.
    /// </summary>
    internal class SvgSchema {
        /// <summary>
        /// This is the only namespace tag kept as a field. The xml and xlink namespace tags live
        /// only as constructor locals, because only attribute parsers use them. Every element
        /// factory except PcDataElement is bound to this tag.
        /// </summary>
        private readonly Tag svgNamespace;

        /// <summary>
        /// One parser per SVG attribute, each assigned exactly once in the constructor. Most use
        /// the plain CssValueParser type. Attributes with special value rules are built from
        /// subclasses and still stored in a field of this type. A parser is shared by reference
        /// among every element whose attribute list names it.
        /// </summary>
        internal readonly CssValueParser AccentHeight;
        internal readonly CssValueParser Accumulate;
        internal readonly CssValueParser Actuate;
        internal readonly CssValueParser Additive;
        internal readonly CssValueParser AlignmentBaseline;
        internal readonly CssValueParser Alphabetic;
        internal readonly CssValueParser Amplitude;
        internal readonly CssValueParser Animate;
        internal readonly CssValueParser ArabicForm;
        internal readonly CssValueParser Arcrole;
        internal readonly CssValueParser Ascent;
        internal readonly CssValueParser AttributeName;
        internal readonly CssValueParser AttributeType;
        internal readonly CssValueParser Azimuth;
        internal readonly CssValueParser Base;
        internal readonly CssValueParser BaseFrequency;
        internal readonly CssValueParser Baseline;
        internal readonly CssValueParser BaselineShift;
        internal readonly CssValueParser BaseProfile;
        internal readonly CssValueParser BBox;
        internal readonly CssValueParser Begin;
        internal readonly CssValueParser Bias;
        internal readonly CssValueParser By;
        internal readonly CssValueParser CalcMode;
        internal readonly CssValueParser CapHeight;
        internal readonly CssValueParser Class;
        internal readonly CssValueParser Clip;
        internal readonly CssValueParser ClipPath;
        internal readonly CssValueParser ClipPathUnits;
        internal readonly CssValueParser ClipRule;
        /// <summary>
        /// This field is lowercase, unlike its neighbours. Fill, Stroke, FloodColor, LightingColor
        /// and StopColor each receive it as a constructor argument, so it must be assigned before
        /// any of those five.
        /// </summary>
        internal readonly CssValueParser color;
        internal readonly CssValueParser ColorInterpolation;
        internal readonly CssValueParser ColorInterpolationFilters;
        internal readonly CssValueParser ColorProfile;
        internal readonly CssValueParser ColorRendering;
        internal readonly CssValueParser ContentScriptType;
        internal readonly CssValueParser ContentStyleType;
        internal readonly CssValueParser Cursor;
        internal readonly CssValueParser Cx;
        internal readonly CssValueParser Cy;
        /// <summary>
        /// Parser for the attribute registered under the name "d", built as a
        /// NumberSequenceAttribute. The path, glyph and missing-glyph elements list it.
        /// </summary>
        internal readonly CssValueParser PathData;
        internal readonly CssValueParser Descent;
        internal readonly CssValueParser DiffuseConstant;
        internal readonly CssValueParser Direction;
        internal readonly CssValueParser Display;
        internal readonly CssValueParser Divisor;
        internal readonly CssValueParser DominantBaseline;
        internal readonly CssValueParser Dur;
        internal readonly CssValueParser Dx;
        internal readonly CssValueParser Dy;
        internal readonly CssValueParser EdgeMode;
        internal readonly CssValueParser Elevation;
        internal readonly CssValueParser EnableBackground;
        internal readonly CssValueParser End;
        internal readonly CssValueParser Exponent;
        internal readonly CssValueParser ExternalResourcesRequired;
        internal readonly CssValueParser FeColorMatrix;
        internal readonly CssValueParser FeComposite;
        internal readonly CssValueParser FeGaussianBlur;
        internal readonly CssValueParser FeMorphology;
        internal readonly CssValueParser FeTile;
        /// <summary>
        /// Declared with its concrete PaintAttribute type rather than CssValueParser, yet it is
        /// placed in CssValueParser group arrays. That compiles only because the type is assignable
        /// to CssValueParser, so the field can be used either way.
        /// </summary>
        internal readonly Css.Attributes2.PaintAttribute Fill;
        internal readonly CssValueParser FillOpacity;
        internal readonly CssValueParser FillRule;
        internal readonly CssValueParser Filter;
        internal readonly CssValueParser FilterRes;
        internal readonly CssValueParser FilterUnits;
        internal readonly CssValueParser FloodColor;
        internal readonly CssValueParser FloodOpacity;
        internal readonly CssValueParser FontFamily;
        internal readonly CssValueParser FontSize;
        internal readonly CssValueParser FontSizeAdjust;
        internal readonly CssValueParser FontStretch;
        internal readonly CssValueParser FontStyle;
        internal readonly CssValueParser FontVariant;
        internal readonly CssValueParser FontWeight;
        internal readonly CssValueParser format;
        internal readonly CssValueParser From;
        internal readonly CssValueParser Fx;
        internal readonly CssValueParser Fy;
        internal readonly CssValueParser G1;
        internal readonly CssValueParser G2;
        internal readonly CssValueParser GlyphName;
        internal readonly CssValueParser GlyphOrientationHorizontal;
        internal readonly CssValueParser GlyphOrientationVertical;
        internal readonly CssValueParser GlyphRef;
        internal readonly CssValueParser GradientTransform;
        internal readonly CssValueParser GradientUnits;
        internal readonly CssValueParser Hanging;
        internal readonly CssValueParser Height;
        internal readonly CssValueParser HorizAdvX;
        internal readonly CssValueParser HorizOriginX;
        internal readonly CssValueParser HorizOriginY;
        internal readonly CssValueParser Href;
        internal readonly CssValueParser Id;
        internal readonly CssValueParser Ideographic;
        internal readonly CssValueParser ImageRendering;
        internal readonly CssValueParser In;
        internal readonly CssValueParser In2;
        internal readonly CssValueParser Intercept;
        internal readonly CssValueParser K;
        internal readonly CssValueParser K1;
        internal readonly CssValueParser K2;
        internal readonly CssValueParser K3;
        internal readonly CssValueParser K4;
        internal readonly CssValueParser KernelMatrix;
        internal readonly CssValueParser KernelUnitLength;
        internal readonly CssValueParser Kerning;
        internal readonly CssValueParser KeyPoints;
        internal readonly CssValueParser KeySplines;
        internal readonly CssValueParser KeyTimes;
        /// <summary>
        /// Lang and XmlLang share the name "lang" and the same tag number, and differ only in
        /// namespace. Lang has none and is listed only on glyph. XmlLang is bound to the xml
        /// namespace and reaches every element through the core group.
        /// </summary>
        internal readonly CssValueParser Lang;
        internal readonly CssValueParser XmlLang;
        internal readonly CssValueParser LengthAdjust;
        internal readonly CssValueParser LetterSpacing;
        internal readonly CssValueParser LightingColor;
        internal readonly CssValueParser LimitingConeAngle;
        internal readonly CssValueParser Local;
        internal readonly CssValueParser MarkerEnd;
        internal readonly CssValueParser MarkerHeight;
        internal readonly CssValueParser MarkerMid;
        internal readonly CssValueParser MarkerStart;
        internal readonly CssValueParser MarkerUnits;
        internal readonly CssValueParser MarkerWidth;
        internal readonly CssValueParser Mask;
        internal readonly CssValueParser MaskContentUnits;
        internal readonly CssValueParser MaskUnits;
        internal readonly CssValueParser Mathematical;
        internal readonly CssValueParser max;
        internal readonly CssValueParser Media;
        internal readonly CssValueParser Method;
        internal readonly CssValueParser min;
        internal readonly CssValueParser Mode;
        internal readonly CssValueParser name;
        internal readonly CssValueParser NumOctaves;
        internal readonly CssValueParser Offset;
        internal readonly CssValueParser OnAbort;
        internal readonly CssValueParser OnActivate;
        internal readonly CssValueParser OnBegin;
        internal readonly CssValueParser OnClick;
        internal readonly CssValueParser OnEnd;
        internal readonly CssValueParser OnError;
        internal readonly CssValueParser OnFocusIn;
        internal readonly CssValueParser OnFocusOut;
        internal readonly CssValueParser OnLoad;
        internal readonly CssValueParser OnMouseDown;
        internal readonly CssValueParser OnMouseMove;
        internal readonly CssValueParser OnMouseOut;
        internal readonly CssValueParser OnMouseOver;
        internal readonly CssValueParser OnMouseUp;
        internal readonly CssValueParser OnRepeat;
        internal readonly CssValueParser OnResize;
        internal readonly CssValueParser OnScroll;
        internal readonly CssValueParser OnUnload;
        internal readonly CssValueParser OnZoom;
        internal readonly CssValueParser Opacity;
        internal readonly CssValueParser Operator;
        internal readonly CssValueParser Order;
        internal readonly CssValueParser Orient;
        internal readonly CssValueParser Orientation;
        internal readonly CssValueParser Origin;
        internal readonly CssValueParser Overflow;
        internal readonly CssValueParser OverlinePosition;
        internal readonly CssValueParser OverlineThickness;
        internal readonly CssValueParser Panose1;
        internal readonly CssValueParser path;
        internal readonly CssValueParser PathLength;
        internal readonly CssValueParser PatternContentUnits;
        internal readonly CssValueParser PatternTransform;
        internal readonly CssValueParser PatternUnits;
        internal readonly CssValueParser PointerEvents;
        internal readonly CssValueParser Points;
        internal readonly CssValueParser PointsAtX;
        internal readonly CssValueParser PointsAtY;
        internal readonly CssValueParser PointsAtZ;
        internal readonly CssValueParser PreserveAlpha;
        internal readonly CssValueParser PreserveAspectRatio;
        internal readonly CssValueParser PrimitiveUnits;
        internal readonly CssValueParser R;
        internal readonly CssValueParser Radius;
        internal readonly CssValueParser RefX;
        internal readonly CssValueParser RefY;
        internal readonly CssValueParser RenderingIntent;
        internal readonly CssValueParser RepeatCount;
        internal readonly CssValueParser RepeatDur;
        internal readonly CssValueParser RequiredFeatures;
        internal readonly CssValueParser RequiredExtensions;
        internal readonly CssValueParser Restart;
        internal readonly CssValueParser Result;
        internal readonly CssValueParser Role;
        internal readonly CssValueParser Rotate;
        internal readonly CssValueParser Rx;
        internal readonly CssValueParser Ry;
        internal readonly CssValueParser Scale;
        internal readonly CssValueParser Seed;
        internal readonly CssValueParser ShapeRendering;
        internal readonly CssValueParser Show;
        internal readonly CssValueParser Slope;
        internal readonly CssValueParser Space;
        internal readonly CssValueParser Spacing;
        internal readonly CssValueParser SpecularConstant;
        internal readonly CssValueParser SpecularExponent;
        internal readonly CssValueParser SpreadMethod;
        internal readonly CssValueParser StartOffset;
        internal readonly CssValueParser StdDeviation;
        internal readonly CssValueParser StemH;
        internal readonly CssValueParser StemV;
        internal readonly CssValueParser StitchTiles;
        internal readonly CssValueParser StopColor;
        internal readonly CssValueParser StopOpacity;
        internal readonly CssValueParser StrikethroughPosition;
        internal readonly CssValueParser StrikethroughThickness;
        /// <summary>
        /// Parser for the attribute registered under the name "string". Only font-face-format lists
        /// it.
        /// </summary>
        internal readonly CssValueParser StringValue;
        /// <summary>
        /// Same concrete type as Fill, but built with a null default where Fill gets the named
        /// color black. Both take the color field as their last constructor argument.
        /// </summary>
        internal readonly Css.Attributes2.PaintAttribute Stroke;
        internal readonly CssValueParser StrokeDasharray;
        internal readonly CssValueParser StrokeDashoffset;
        internal readonly CssValueParser StrokeLinecap;
        internal readonly CssValueParser StrokeLinejoin;
        internal readonly CssValueParser StrokeMiterlimit;
        internal readonly CssValueParser StrokeOpacity;
        internal readonly CssValueParser StrokeWidth;
        internal readonly CssValueParser Style;
        internal readonly CssValueParser SurfaceScale;
        internal readonly CssValueParser SystemLanguage;
        internal readonly CssValueParser TableValues;
        internal readonly CssValueParser Target;
        internal readonly CssValueParser TargetX;
        internal readonly CssValueParser TargetY;
        internal readonly CssValueParser TextAnchor;
        internal readonly CssValueParser TextDecoration;
        internal readonly CssValueParser TextLength;
        internal readonly CssValueParser TextRendering;
        /// <summary>
        /// Title and TitleUnprefixed both carry no namespace and are both built from the name
        /// "title": the first registers it and the second looks it up. Title goes into
        /// xlinkAttributes and onto the style element; TitleUnprefixed goes into
        /// xlinkRefAttributes.
        /// </summary>
        internal readonly CssValueParser Title;
        internal readonly CssValueParser TitleUnprefixed;
        internal readonly CssValueParser To;
        internal readonly CssValueParser Transform;
        /// <summary>
        /// type has no namespace and sits in xlinkAttributes, which only the animation elements
        /// receive. XlinkType looks up the same name and binds it to the xlink namespace for
        /// xlinkRefAttributes.
        /// </summary>
        internal readonly CssValueParser type;
        internal readonly CssValueParser XlinkType;
        internal readonly CssValueParser U1;
        internal readonly CssValueParser U2;
        internal readonly CssValueParser UnderlinePosition;
        internal readonly CssValueParser UnderlineThickness;
        internal readonly CssValueParser Unicode;
        internal readonly CssValueParser UnicodeBidi;
        internal readonly CssValueParser UnicodeRange;
        internal readonly CssValueParser UnitsPerEm;
        internal readonly CssValueParser V;
        internal readonly CssValueParser VIdeographic;
        internal readonly CssValueParser VAlphabetic;
        internal readonly CssValueParser VMathematical;
        internal readonly CssValueParser VHanging;
        internal readonly CssValueParser Values;
        internal readonly CssValueParser Version;
        internal readonly CssValueParser VertAdvY;
        internal readonly CssValueParser VertOriginX;
        internal readonly CssValueParser VertOriginY;
        internal readonly CssValueParser ViewBox;
        internal readonly CssValueParser ViewTarget;
        internal readonly CssValueParser Visibility;
        internal readonly CssValueParser Width;
        internal readonly CssValueParser Widths;
        internal readonly CssValueParser WordSpacing;
        internal readonly CssValueParser WritingMode;
        /// <summary>
        /// X and XList share one tag registered at the top of the constructor. X is a single value
        /// that defaults to 0; XList is an optional value with no default. text, tspan and tref
        /// list XList, while every other element that takes an x attribute lists X.
        /// </summary>
        internal readonly CssValueParser X;
        internal readonly CssValueParser XList;
        internal readonly CssValueParser X1;
        internal readonly CssValueParser X2;
        internal readonly CssValueParser XChannelSelector;
        internal readonly CssValueParser XHeight;
        /// <summary>
        /// Y and YList mirror X and XList. They share the y tag, and Y defaults to 0 while YList
        /// has no default.
        /// </summary>
        internal readonly CssValueParser Y;
        internal readonly CssValueParser YList;
        internal readonly CssValueParser Y1;
        internal readonly CssValueParser Y2;
        internal readonly CssValueParser YChannelSelector;
        internal readonly CssValueParser Z;
        internal readonly CssValueParser ZoomAndPan;

        /// <summary>
        /// Pseudo-element for character data, registered under the name "zzz-pcdata". It is the
        /// only factory built with no namespace, and the only one that never receives an
        /// AddAttributes call.
        /// </summary>
        internal readonly SvgNodeFactory PcDataElement;
        /// <summary>
        /// One factory per SVG element. Each pairs svgNamespace, a registered name tag and an
        /// optional ElementHandler. The constructor later gives each one its attribute list and its
        /// permitted children.
        /// </summary>
        internal readonly SvgNodeFactory AnchorElement;
        internal readonly SvgNodeFactory AltGlyphElement;
        internal readonly SvgNodeFactory AltGlyphDefElement;
        internal readonly SvgNodeFactory AltGlyphItemElement;
        internal readonly SvgNodeFactory AnimateElement;
        internal readonly SvgNodeFactory AnimateColorElement;
        internal readonly SvgNodeFactory AnimateMotionElement;
        internal readonly SvgNodeFactory AnimateTransformElement;
        internal readonly SvgNodeFactory CircleElement;
        internal readonly SvgNodeFactory ClipPathElement;
        internal readonly SvgNodeFactory ColorProfileElement;
        internal readonly SvgNodeFactory CursorElement;
        internal readonly SvgNodeFactory DefinitionSrcElement;
        internal readonly SvgNodeFactory DefsElement;
        internal readonly SvgNodeFactory DescElement;
        internal readonly SvgNodeFactory EllipseElement;
        internal readonly SvgNodeFactory FeBlendElement;
        internal readonly SvgNodeFactory FeColorMatrixElement;
        internal readonly SvgNodeFactory FeComponentTransferElement;
        internal readonly SvgNodeFactory FeCompositeElement;
        internal readonly SvgNodeFactory FeConvolveMatrixElement;
        internal readonly SvgNodeFactory FeDiffuseLightingElement;
        internal readonly SvgNodeFactory FeDisplacementMapElement;
        internal readonly SvgNodeFactory FeDistantLightElement;
        internal readonly SvgNodeFactory FeFloodElement;
        internal readonly SvgNodeFactory FeFuncAElement;
        internal readonly SvgNodeFactory FeFuncBElement;
        internal readonly SvgNodeFactory FeFuncGElement;
        internal readonly SvgNodeFactory FeFuncRElement;
        internal readonly SvgNodeFactory FeGaussianBlurElement;
        internal readonly SvgNodeFactory FeImageElement;
        internal readonly SvgNodeFactory FeMergeElement;
        internal readonly SvgNodeFactory FeMergeNodeElement;
        internal readonly SvgNodeFactory FeMorphologyElement;
        internal readonly SvgNodeFactory FeOffsetElement;
        internal readonly SvgNodeFactory FePointLightElement;
        internal readonly SvgNodeFactory FeSpecularLightingElement;
        internal readonly SvgNodeFactory FeSpotLightElement;
        internal readonly SvgNodeFactory FeTileElement;
        internal readonly SvgNodeFactory FeTurbulenceElement;
        internal readonly SvgNodeFactory FilterElement;
        internal readonly SvgNodeFactory FontElement;
        internal readonly SvgNodeFactory FontFaceElement;
        internal readonly SvgNodeFactory FontFaceFormatElement;
        internal readonly SvgNodeFactory FontFaceNameElement;
        internal readonly SvgNodeFactory FontFaceSrcElement;
        internal readonly SvgNodeFactory FontFaceUriElement;
        internal readonly SvgNodeFactory ForeignObjectElement;
        internal readonly SvgNodeFactory GroupElement;
        internal readonly SvgNodeFactory GlyphElement;
        internal readonly SvgNodeFactory GlyphRefElement;
        internal readonly SvgNodeFactory HKernElement;
        internal readonly SvgNodeFactory ImageElement;
        internal readonly SvgNodeFactory LineElement;
        internal readonly SvgNodeFactory LinearGradientElement;
        internal readonly SvgNodeFactory MarkerElement;
        internal readonly SvgNodeFactory MaskElement;
        internal readonly SvgNodeFactory MetadataElement;
        internal readonly SvgNodeFactory MissingGlyphElement;
        internal readonly SvgNodeFactory MPathElement;
        internal readonly SvgNodeFactory PathElement;
        internal readonly SvgNodeFactory PatternElement;
        internal readonly SvgNodeFactory PolygonElement;
        internal readonly SvgNodeFactory PolylineElement;
        internal readonly SvgNodeFactory RadialGradientElement;
        internal readonly SvgNodeFactory RectElement;
        internal readonly SvgNodeFactory ScriptElement;
        internal readonly SvgNodeFactory SetElement;
        internal readonly SvgNodeFactory StopElement;
        internal readonly SvgNodeFactory StyleElement;
        internal readonly SvgNodeFactory SvgElement;
        internal readonly SvgNodeFactory SwitchElement;
        internal readonly SvgNodeFactory SymbolElement;
        internal readonly SvgNodeFactory TextElement;
        internal readonly SvgNodeFactory TextPathElement;
        internal readonly SvgNodeFactory TitleElement;
        internal readonly SvgNodeFactory TrefElement;
        internal readonly SvgNodeFactory TspanElement;
        internal readonly SvgNodeFactory UseElement;
        internal readonly SvgNodeFactory ViewElement;
        internal readonly SvgNodeFactory VKernElement;

        /// <summary>
        /// Every RegisterTag call adds to or reads from the caller's table, so that table carries
        /// all these tags once construction ends. The two LookupTag calls further down depend on
        /// names this same constructor registered a few lines earlier.
        /// </summary>
        public SvgSchema(TagTable tags) {
            // Namespace URIs are registered through the same RegisterTag call as element and
            // attribute names, with a number as the second argument. Only the attribute parsers
            // below use the xml and xlink tags, so they stay as locals.
            Tag xmlNamespace = tags.RegisterTag("http://www.w3.org/XML/1998/namespace", 16777216);
            Tag xlinkNamespace = tags.RegisterTag("http://www.w3.org/1999/xlink", 50331648);
            // x and y are registered once here because each one backs two parsers, X/XList and
            // Y/YList. Both parsers are built near the end of the constructor from these same tag
            // objects.
            Tag xTag = tags.RegisterTag("x", 6057);
            Tag yTag = tags.RegisterTag("y", 6091);

            // Kept in the field so that callers can get it through SvgNamespace. Every factory
            // below except PcDataElement is bound to it.
            svgNamespace = tags.RegisterTag("http://www.w3.org/2000/svg", 67108864);

            // PcDataElement gets neither a namespace nor a handler. It is listed as a child by
            // desc, title, metadata, style, script, foreignObject, a, text, tspan, textPath and
            // altGlyph, the eleven elements that accept character data here.
            PcDataElement = new SvgNodeFactory(null, tags.RegisterTag("zzz-pcdata", 1), null);
            // The third constructor argument is an ElementHandler delegate that wraps a static
            // Create method from Elements. For a, that method is Elements.TextElement.Create.
            AnchorElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("a", 2), new ElementHandler(Elements.TextElement.Create));
            // Passing null as the third argument builds a factory with no ElementHandler. The
            // altGlyph family, the animation, filter-primitive and font elements, and the
            // descriptive, clip, mask and pattern elements are all built this way.
            AltGlyphElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("altGlyph", 147), null);
            AltGlyphDefElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("altGlyphDef", 148), null);
            AltGlyphItemElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("altGlyphItem", 149), null);
            AnimateElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("animate", 177), null);
            AnimateColorElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("animateColor", 178), null);
            AnimateMotionElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("animateMotion", 179), null);
            AnimateTransformElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("animateTransform", 180), null);
            // Each basic shape gets a handler from its own Elements type: circle from
            // CircleContent, ellipse from EllipseContent, line from LineContent, path from
            // PathDataElement and rect from RectangleElement.
            CircleElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("circle", 850), new ElementHandler(Elements.CircleContent.Create));
            ClipPathElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("clipPath", 874), null);
            // color-profile is registered twice with the same number, here as an element and later
            // as an attribute. Every name registered more than once in this constructor gets the
            // same number each time, so keeping that pairing means reusing the number already
            // given.
            ColorProfileElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("color-profile", 953), new ElementHandler(Elements.ColorProfileContent.Create));
            CursorElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("cursor", 1212), null);
            DefinitionSrcElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("definition-src", 1445), null);
            DefsElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("defs", 1452), null);
            DescElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("desc", 1487), null);
            EllipseElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("ellipse", 1773), new ElementHandler(Elements.EllipseContent.Create));
            FeBlendElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feBlend", 1974), null);
            FeColorMatrixElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feColorMatrix", 1975), null);
            FeComponentTransferElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feComponentTransfer", 1976), null);
            FeCompositeElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feComposite", 1977), null);
            FeConvolveMatrixElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feConvolveMatrix", 1978), null);
            FeDiffuseLightingElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feDiffuseLighting", 1979), null);
            FeDisplacementMapElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feDisplacementMap", 1980), null);
            FeDistantLightElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feDistantLight", 1981), null);
            FeFloodElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feFlood", 1982), null);
            FeFuncAElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feFuncA", 1983), null);
            FeFuncBElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feFuncB", 1984), null);
            FeFuncGElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feFuncG", 1985), null);
            FeFuncRElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feFuncR", 1986), null);
            FeGaussianBlurElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feGaussianBlur", 1987), null);
            FeImageElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feImage", 1988), null);
            FeMergeElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feMerge", 1989), null);
            FeMergeNodeElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feMergeNode", 1990), null);
            FeMorphologyElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feMorphology", 1991), null);
            FeOffsetElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feOffset", 1993), null);
            FePointLightElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("fePointLight", 1994), null);
            FeSpecularLightingElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feSpecularLighting", 1995), null);
            FeSpotLightElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feSpotLight", 1996), null);
            FeTileElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feTile", 1997), null);
            FeTurbulenceElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("feTurbulence", 1998), null);
            FilterElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("filter", 2057), null);
            FontElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("font", 2164), null);
            FontFaceElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("font-face", 2174), null);
            FontFaceFormatElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("font-face-format", 2176), null);
            FontFaceNameElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("font-face-name", 2177), null);
            FontFaceSrcElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("font-face-src", 2178), null);
            FontFaceUriElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("font-face-uri", 2179), null);
            ForeignObjectElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("foreignObject", 2250), null);
            // g and switch share the delegate Elements.GroupContent.Create. Changing that one
            // method therefore affects both elements.
            GroupElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("g", 2311), new ElementHandler(Elements.GroupContent.Create));
            GlyphElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("glyph", 2342), null);
            GlyphRefElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("glyphRef", 2347), null);
            HKernElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("hkern", 2526), null);
            ImageElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("image", 2647), new ElementHandler(Elements.ImageContent.Create));
            LineElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("line", 3046), new ElementHandler(Elements.LineContent.Create));
            // linearGradient and radialGradient share Elements.GraphicElement.Create. Their
            // attribute lists further down differ only in their geometry parsers.
            LinearGradientElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("linearGradient", 3048), new ElementHandler(Elements.GraphicElement.Create));
            MarkerElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("marker", 3252), new ElementHandler(Elements.MarkerElement.Create));
            MaskElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("mask", 3277), null);
            MetadataElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("metadata", 3377), null);
            MissingGlyphElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("missing-glyph", 3438), null);
            MPathElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("mpath", 3480), null);
            // path's handler comes from Elements.PathDataElement. The parser for its d attribute
            // is the PathData field.
            PathElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("path", 3972), new ElementHandler(Elements.PathDataElement.Create));
            PatternElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("pattern", 3980), null);
            PolygonElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("polygon", 4082), new ElementHandler(Elements.PolylineElement.Create));
            PolylineElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("polyline", 4083), new ElementHandler(Elements.PolygonElement.Create));
            RadialGradientElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("radialGradient", 4263), new ElementHandler(Elements.GraphicElement.Create));
            RectElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("rect", 4305), new ElementHandler(Elements.RectangleElement.Create));
            ScriptElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("script", 4616), null);
            SetElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("set", 4721), null);
            StopElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("stop", 5144), new ElementHandler(Elements.StopContent.Create));
            StyleElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("style", 5203), null);
            // svg uses Elements.RootElement.Create, and this is the factory that the RootElement
            // property returns.
            SvgElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("svg", 5274), new ElementHandler(Elements.RootElement.Create));
            // switch reuses the g handler. Its attribute list below is identical to the lists
            // given to g and defs.
            SwitchElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("switch", 5278), new ElementHandler(Elements.GroupContent.Create));
            // symbol's handler comes from Elements.ViewportElement. It is the only factory built
            // with that handler.
            SymbolElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("symbol", 5284), new ElementHandler(Elements.ViewportElement.Create));
            // text and tspan share Elements.TextContainerElement.Create, while tref and textPath
            // each get a handler from their own Elements type.
            TextElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("text", 5454), new ElementHandler(Elements.TextContainerElement.Create));
            TextPathElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("textPath", 5509), new ElementHandler(Elements.TextPathElement.Create));
            TitleElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("title", 5592), null);
            TrefElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("tref", 5659), new ElementHandler(Elements.TextReferenceElement.Create));
            TspanElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("tspan", 5672), new ElementHandler(Elements.TextContainerElement.Create));
            // use gets its handler from Elements.UseElement. Among the structure elements, it is
            // the only one that later takes xlinkRefAttributes.
            UseElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("use", 5776), new ElementHandler(Elements.UseElement.Create));
            ViewElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("view", 5927), null);
            VKernElement = new SvgNodeFactory(svgNamespace, tags.RegisterTag("vkern", 5945), null);

            // Attribute parsers follow. Each takes a namespace (null for most of them) and a tag.
            // Some subclasses take further arguments, such as a default value or the linked color
            // parser.
            AccentHeight = new CssValueParser(null, tags.RegisterTag("accent-height", 28));
            Accumulate = new CssValueParser(null, tags.RegisterTag("accumulate", 36));
            // The xlink-bound parsers are Actuate, Arcrole, Href, Role, Show and XlinkType. Apart
            // from them and the three xml-bound parsers, every parser here is built with no
            // namespace.
            Actuate = new CssValueParser(xlinkNamespace, tags.RegisterTag("actuate", 53));
            Additive = new CssValueParser(null, tags.RegisterTag("additive", 57));
            AlignmentBaseline = new CssValueParser(null, tags.RegisterTag("alignment-baseline", 94));
            Alphabetic = new CssValueParser(null, tags.RegisterTag("alphabetic", 124));
            Amplitude = new CssValueParser(null, tags.RegisterTag("amplitude", 159));
            Animate = new CssValueParser(null, tags.RegisterTag("animate", 177));
            // Like many of the lines below, this one builds a specialised subclass and stores it
            // in a CssValueParser field. Only the construction line shows which type actually
            // handles the attribute's value.
            ArabicForm = new ArabicFormAttribute(null, tags.RegisterTag("arabic-form", 238));
            Arcrole = new CssValueParser(xlinkNamespace, tags.RegisterTag("arcrole", 248));
            Ascent = new CssValueParser(null, tags.RegisterTag("ascent", 270));
            AttributeName = new CssValueParser(null, tags.RegisterTag("attributeName", 284));
            AttributeType = new CssValueParser(null, tags.RegisterTag("attributeType", 285));
            Azimuth = new CssValueParser(null, tags.RegisterTag("azimuth", 360));
            // Base, XmlLang and Space are the three xml-bound parsers. All three reach every
            // element through coreAttributes.
            Base = new CssValueParser(xmlNamespace, tags.RegisterTag("base", 401));
            BaseFrequency = new CssValueParser(null, tags.RegisterTag("baseFrequency", 408));
            Baseline = new CssValueParser(null, tags.RegisterTag("baseline", 411));
            // baseline-shift appears in textContentElementAttributes but not in
            // presentationAttributes. So containers that take only presentationAttributes do not
            // list it.
            BaselineShift = new BaselineShiftAttribute(null, tags.RegisterTag("baseline-shift", 412));
            BaseProfile = new CssValueParser(null, tags.RegisterTag("baseProfile", 413));
            Begin = new CssValueParser(null, tags.RegisterTag("begin", 430));
            BBox = new CssValueParser(null, tags.RegisterTag("bbox", 417));
            Bias = new CssValueParser(null, tags.RegisterTag("bias", 451));
            By = new CssValueParser(null, tags.RegisterTag("by", 674));
            CalcMode = new CssValueParser(null, tags.RegisterTag("calcMode", 691));
            CapHeight = new CssValueParser(null, tags.RegisterTag("cap-height", 712));
            Class = new CssValueParser(null, tags.RegisterTag("class", 856));
            // Clip is built from Css.Attributes2.ClipAttribute, while marker-start, marker-mid and
            // marker-end use Attributes.ClipAttribute. The namespace qualifiers are what pick
            // between these two types of the same name.
            Clip = new Css.Attributes2.ClipAttribute(null, tags.RegisterTag("clip", 871));
            // clip-path is built from InheritableNoneAttribute, the same type as the xlink-bound
            // Href parser.
            ClipPath = new InheritableNoneAttribute(null, tags.RegisterTag("clip-path", 873));
            // All the units parsers use ContentUnitsAttribute but differ in their last argument.
            // clipPathUnits, maskContentUnits and patternContentUnits receive an identifier for
            // userSpaceOnUse. filterUnits, gradientUnits, maskUnits, patternUnits and
            // primitiveUnits receive null.
            ClipPathUnits = new ContentUnitsAttribute(null, tags.RegisterTag("clipPathUnits", 875), new IdentifierAttribute(1, "userSpaceOnUse"));
            ClipRule = new FillRuleAttribute(null, tags.RegisterTag("clip-rule", 878));
            // Must stay ahead of Fill, FloodColor, LightingColor, StopColor and Stroke, because
            // those read this field when they are constructed. If this line moved below them, they
            // would receive null, the value a readonly field holds before assignment.
            color = new Attributes.PaintAttribute(null, tags.RegisterTag("color", 940));
            ColorInterpolation = new ColorInterpolationAttribute(null, tags.RegisterTag("color-interpolation", 945));
            // color-interpolation-filters is built from ColorRenderingAttribute, and
            // color-rendering from TextRenderingAttribute. The field name alone does not tell
            // which type parses each attribute.
            ColorInterpolationFilters = new ColorRenderingAttribute(null, tags.RegisterTag("color-interpolation-filters", 947));
            ColorProfile = new ColorProfileAttribute(null, tags.RegisterTag("color-profile", 953));
            ColorRendering = new TextRenderingAttribute(null, tags.RegisterTag("color-rendering", 955));
            ContentScriptType = new CssValueParser(null, tags.RegisterTag("contentScriptType", 1084));
            ContentStyleType = new CssValueParser(null, tags.RegisterTag("contentStyleType", 1086));
            Cursor = new CssValueParser(null, tags.RegisterTag("cursor", 1212));
            // Geometry parsers built as DefaultedAttribute with NumberAttribute(0d) give cx, cy,
            // r, x, y, width, height, widths, x1, y1, x2, y2, refX and refY a default of 0.
            Cx = new DefaultedAttribute(null, tags.RegisterTag("cx", 1278), new NumberAttribute(0d));
            Cy = new DefaultedAttribute(null, tags.RegisterTag("cy", 1284), new NumberAttribute(0d));
            // The field is named PathData, but the registered name is "d". Look it up by that
            // name, not by the field name.
            PathData = new NumberSequenceAttribute(null, tags.RegisterTag("d", 1285));
            Descent = new CssValueParser(null, tags.RegisterTag("descent", 1489));
            DiffuseConstant = new CssValueParser(null, tags.RegisterTag("diffuseConstant", 1527));
            // direction appears in both textContentElementAttributes and presentationAttributes,
            // so text-level elements and containers reach the same instance.
            Direction = new DirectionAttribute(null, tags.RegisterTag("direction", 1535));
            // display appears in graphicsAttributes and in presentationAttributes, so shapes get
            // it through the first group and containers through the second.
            Display = new DisplayProperty(null, tags.RegisterTag("display", 1552));
            Divisor = new CssValueParser(null, tags.RegisterTag("divisor", 1598));
            DominantBaseline = new BaselineResetAttribute(null, tags.RegisterTag("dominant-baseline", 1640));
            Dur = new CssValueParser(null, tags.RegisterTag("dur", 1724));
            // dx, dy, rotate and points are built as OptionalValueAttribute and pass null where
            // the defaulted parsers pass a NumberAttribute. dx and dy are shared by the text-level
            // elements, glyphRef and feOffset.
            Dx = new OptionalValueAttribute(null, tags.RegisterTag("dx", 1727), null);
            Dy = new OptionalValueAttribute(null, tags.RegisterTag("dy", 1732), null);
            EdgeMode = new CssValueParser(null, tags.RegisterTag("edgeMode", 1746));
            Elevation = new CssValueParser(null, tags.RegisterTag("elevation", 1772));
            EnableBackground = new CssValueParser(null, tags.RegisterTag("enable-background", 1795));
            End = new CssValueParser(null, tags.RegisterTag("end", 1805));
            Exponent = new CssValueParser(null, tags.RegisterTag("exponent", 1912));
            ExternalResourcesRequired = new CssValueParser(null, tags.RegisterTag("externalResourcesRequired", 1928));
            FeColorMatrix = new CssValueParser(null, tags.RegisterTag("feColorMatrix", 1975));
            FeComposite = new CssValueParser(null, tags.RegisterTag("feComposite", 1977));
            FeGaussianBlur = new CssValueParser(null, tags.RegisterTag("feGaussianBlur", 1987));
            FeMorphology = new CssValueParser(null, tags.RegisterTag("feMorphology", 1991));
            FeTile = new CssValueParser(null, tags.RegisterTag("feTile", 1997));
            // Fill defaults to black: it takes the entry stored under "black" in
            // SvgColorTable.NamedColors, together with the name itself. It also takes color, so
            // that field must already be set when this line runs.
            Fill = new Css.Attributes2.PaintAttribute(null, tags.RegisterTag("fill", 2029), new Dalronia.Xml.Attributes.ColorAttribute(SvgColorTable.NamedColors["black"], "black"), color);
            // opacity, fill-opacity and stroke-opacity use InheritedScalarAttribute, while
            // flood-opacity and stop-opacity use ScalarAttribute. The first three form
            // opacityAttributes.
            Opacity = new InheritedScalarAttribute(null, tags.RegisterTag("opacity", 3815));
            FillOpacity = new InheritedScalarAttribute(null, tags.RegisterTag("fill-opacity", 2048));
            FillRule = new FillRuleProperty(null, tags.RegisterTag("fill-rule", 2052));
            Filter = new CssValueParser(null, tags.RegisterTag("filter", 2057));
            FilterRes = new CssValueParser(null, tags.RegisterTag("filterRes", 2066));
            // filterUnits gets a null second argument, unlike the three content-units parsers that
            // get userSpaceOnUse.
            FilterUnits = new ContentUnitsAttribute(null, tags.RegisterTag("filterUnits", 2071), null);
            // flood-color, lighting-color and stop-color are Css.Attributes.ColorAttribute
            // instances, each linked to the color parser through its last argument.
            FloodColor = new Css.Attributes.ColorAttribute(null, tags.RegisterTag("flood-color", 2125), color);
            FloodOpacity = new ScalarAttribute(null, tags.RegisterTag("flood-opacity", 2126));
            // The font parsers built from here down form fontAttributes, and they also appear
            // inside presentationAttributes.
            FontFamily = new FontFamilyProperty(null, tags.RegisterTag("font-family", 2181));
            FontSize = new FontSizeAttribute(null, tags.RegisterTag("font-size", 2203));
            FontSizeAdjust = new TextDecorationSkipAttribute(null, tags.RegisterTag("font-size-adjust", 2204));
            FontStretch = new FontStretchAttribute(null, tags.RegisterTag("font-stretch", 2211));
            FontStyle = new FontStyleProperty(null, tags.RegisterTag("font-style", 2213));
            FontVariant = new FontVariantAttribute(null, tags.RegisterTag("font-variant", 2220));
            FontWeight = new FontWeightProperty(null, tags.RegisterTag("font-weight", 2222));
            format = new CssValueParser(null, tags.RegisterTag("format", 2253));
            From = new CssValueParser(null, tags.RegisterTag("from", 2294));
            // fx and fy are DefaultedAttribute with a null default, whereas cx and cy default to
            // 0. radialGradient lists all four.
            Fx = new DefaultedAttribute(null, tags.RegisterTag("fx", 2309), null);
            Fy = new DefaultedAttribute(null, tags.RegisterTag("fy", 2310), null);
            G1 = new CssValueParser(null, tags.RegisterTag("g1", 2312));
            G2 = new CssValueParser(null, tags.RegisterTag("g2", 2313));
            GlyphName = new CssValueParser(null, tags.RegisterTag("glyph-name", 2344));
            // The two glyph-orientation parsers use different types: FallbackProperty for
            // horizontal and AutoInheritedProperty for vertical.
            GlyphOrientationHorizontal = new FallbackProperty(null, tags.RegisterTag("glyph-orientation-horizontal", 2345));
            GlyphOrientationVertical = new AutoInheritedProperty(null, tags.RegisterTag("glyph-orientation-vertical", 2346));
            GlyphRef = new CssValueParser(null, tags.RegisterTag("glyphRef", 2347));
            // gradientTransform, patternTransform and transform all use TransformAttribute, each
            // under its own registered name.
            GradientTransform = new TransformAttribute(null, tags.RegisterTag("gradientTransform", 2356));
            GradientUnits = new ContentUnitsAttribute(null, tags.RegisterTag("gradientUnits", 2357), null);
            Hanging = new CssValueParser(null, tags.RegisterTag("hanging", 2449));
            Height = new DefaultedAttribute(null, tags.RegisterTag("height", 2486), new NumberAttribute(0d));
            HorizAdvX = new CssValueParser(null, tags.RegisterTag("horiz-adv-x", 2538));
            HorizOriginX = new CssValueParser(null, tags.RegisterTag("horiz-origin-x", 2546));
            HorizOriginY = new CssValueParser(null, tags.RegisterTag("horiz-origin-y", 2547));
            // Href is bound to the xlink namespace. It appears only inside xlinkAttributes and
            // xlinkRefAttributes.
            Href = new InheritableNoneAttribute(xlinkNamespace, tags.RegisterTag("href", 2563));
            // id uses its own IdAttribute type. Through coreAttributes it is listed on every
            // element except PcDataElement.
            Id = new IdAttribute(null, tags.RegisterTag("id", 2615));
            Ideographic = new CssValueParser(null, tags.RegisterTag("ideographic", 2623));
            // image-rendering uses ShapeRenderingAttribute, while shape-rendering uses
            // ShapeRenderingAttribute2. Both sit in graphicsAttributes.
            ImageRendering = new ShapeRenderingAttribute(null, tags.RegisterTag("image-rendering", 2659));
            In = new CssValueParser(null, tags.RegisterTag("in", 2673));
            In2 = new CssValueParser(null, tags.RegisterTag("in2", 2674));
            Intercept = new CssValueParser(null, tags.RegisterTag("intercept", 2760));
            K = new CssValueParser(null, tags.RegisterTag("k", 2846));
            K1 = new CssValueParser(null, tags.RegisterTag("k1", 2847));
            K2 = new CssValueParser(null, tags.RegisterTag("k2", 2848));
            K3 = new CssValueParser(null, tags.RegisterTag("k3", 2849));
            K4 = new CssValueParser(null, tags.RegisterTag("k4", 2850));
            KernelMatrix = new CssValueParser(null, tags.RegisterTag("kernelMatrix", 2869));
            KernelUnitLength = new CssValueParser(null, tags.RegisterTag("kernelUnitLength", 2870));
            // kerning is built from InheritAutoAttribute. It appears in both
            // textContentElementAttributes and presentationAttributes.
            Kerning = new InheritAutoAttribute(null, tags.RegisterTag("kerning", 2871));
            KeyPoints = new CssValueParser(null, tags.RegisterTag("keyPoints", 2880));
            KeySplines = new CssValueParser(null, tags.RegisterTag("keySplines", 2882));
            KeyTimes = new CssValueParser(null, tags.RegisterTag("keyTimes", 2883));
            Lang = new CssValueParser(null, tags.RegisterTag("lang", 2909));
            // Same name and number as Lang on the line above, but bound to xmlNamespace. This is
            // the version that goes into coreAttributes.
            XmlLang = new CssValueParser(xmlNamespace, tags.RegisterTag("lang", 2909));
            LengthAdjust = new LengthAdjustAttribute(null, tags.RegisterTag("lengthAdjust", 3009));
            LetterSpacing = new SpacingAttribute(null, tags.RegisterTag("letter-spacing", 3013));
            // lighting-color follows the same pattern as flood-color. It is listed on
            // feDiffuseLighting and feSpecularLighting and inside presentationAttributes.
            LightingColor = new Css.Attributes.ColorAttribute(null, tags.RegisterTag("lighting-color", 3028), color);
            LimitingConeAngle = new CssValueParser(null, tags.RegisterTag("limitingConeAngle", 3037));
            Local = new CssValueParser(null, tags.RegisterTag("local", 3146));
            MarkerEnd = new Attributes.ClipAttribute(null, tags.RegisterTag("marker-end", 3254));
            // markerWidth and markerHeight default to 3, unlike the other geometry parsers, which
            // default to 0.
            MarkerHeight = new DefaultedAttribute(null, tags.RegisterTag("markerHeight", 3257), new NumberAttribute(3d));
            MarkerMid = new Attributes.ClipAttribute(null, tags.RegisterTag("marker-mid", 3258));
            MarkerStart = new Attributes.ClipAttribute(null, tags.RegisterTag("marker-start", 3259));
            // markerUnits is built from VectorEffectAttribute and is listed only on the marker
            // element.
            MarkerUnits = new VectorEffectAttribute(null, tags.RegisterTag("markerUnits", 3262));
            MarkerWidth = new DefaultedAttribute(null, tags.RegisterTag("markerWidth", 3263), new NumberAttribute(3d));
            Mask = new MaskAttribute(null, tags.RegisterTag("mask", 3277));
            MaskContentUnits = new ContentUnitsAttribute(null, tags.RegisterTag("maskContentUnits", 3278), new IdentifierAttribute(1, "userSpaceOnUse"));
            MaskUnits = new ContentUnitsAttribute(null, tags.RegisterTag("maskUnits", 3279), null);
            Mathematical = new CssValueParser(null, tags.RegisterTag("mathematical", 3295));
            max = new CssValueParser(null, tags.RegisterTag("max", 3303));
            Media = new CssValueParser(null, tags.RegisterTag("media", 3348));
            Method = new StretchAttribute(null, tags.RegisterTag("method", 3384));
            min = new CssValueParser(null, tags.RegisterTag("min", 3392));
            Mode = new CssValueParser(null, tags.RegisterTag("mode", 3448));
            name = new CssValueParser(null, tags.RegisterTag("name", 3537));
            NumOctaves = new CssValueParser(null, tags.RegisterTag("numOctaves", 3688));
            // offset defaults to 1. stop and the four feFunc elements share this one instance, so
            // the default applies to all five.
            Offset = new DefaultedAttribute(null, tags.RegisterTag("offset", 3736), new NumberAttribute(1d));
            OnAbort = new CssValueParser(null, tags.RegisterTag("onabort", 3778));
            OnActivate = new CssValueParser(null, tags.RegisterTag("onactivate", 3779));
            OnBegin = new CssValueParser(null, tags.RegisterTag("onbegin", 3780));
            OnClick = new CssValueParser(null, tags.RegisterTag("onclick", 3783));
            OnEnd = new CssValueParser(null, tags.RegisterTag("onend", 3788));
            OnError = new CssValueParser(null, tags.RegisterTag("onerror", 3789));
            OnFocusIn = new CssValueParser(null, tags.RegisterTag("onfocusin", 3791));
            OnFocusOut = new CssValueParser(null, tags.RegisterTag("onfocusout", 3792));
            OnLoad = new CssValueParser(null, tags.RegisterTag("onload", 3796));
            OnMouseDown = new CssValueParser(null, tags.RegisterTag("onmousedown", 3799));
            OnMouseMove = new CssValueParser(null, tags.RegisterTag("onmousemove", 3800));
            OnMouseOut = new CssValueParser(null, tags.RegisterTag("onmouseout", 3801));
            OnMouseOver = new CssValueParser(null, tags.RegisterTag("onmouseover", 3802));
            OnMouseUp = new CssValueParser(null, tags.RegisterTag("onmouseup", 3803));
            OnRepeat = new CssValueParser(null, tags.RegisterTag("onrepeat", 3804));
            OnResize = new CssValueParser(null, tags.RegisterTag("onresize", 3806));
            OnScroll = new CssValueParser(null, tags.RegisterTag("onscroll", 3807));
            OnUnload = new CssValueParser(null, tags.RegisterTag("onunload", 3810));
            OnZoom = new CssValueParser(null, tags.RegisterTag("onzoom", 3813));
            Operator = new CssValueParser(null, tags.RegisterTag("operator", 3821));
            Order = new CssValueParser(null, tags.RegisterTag("order", 3828));
            // orient is built from Svg.Attributes.AutoOrNumberAttribute. The namespace qualifier
            // is part of the type name used here.
            Orient = new Svg.Attributes.AutoOrNumberAttribute(null, tags.RegisterTag("orient", 3833));
            Orientation = new OrientationAttribute(null, tags.RegisterTag("orientation", 3834));
            Origin = new CssValueParser(null, tags.RegisterTag("origin", 3836));
            Overflow = new OverflowAttribute(null, tags.RegisterTag("overflow", 3861));
            OverlinePosition = new CssValueParser(null, tags.RegisterTag("overline-position", 3869));
            OverlineThickness = new CssValueParser(null, tags.RegisterTag("overline-thickness", 3870));
            Panose1 = new CssValueParser(null, tags.RegisterTag("panose-1", 3937));
            path = new CssValueParser(null, tags.RegisterTag("path", 3972));
            PathLength = new CssValueParser(null, tags.RegisterTag("pathLength", 3976));
            PatternContentUnits = new ContentUnitsAttribute(null, tags.RegisterTag("patternContentUnits", 3982), new IdentifierAttribute(1, "userSpaceOnUse"));
            PatternTransform = new TransformAttribute(null, tags.RegisterTag("patternTransform", 3984));
            PatternUnits = new ContentUnitsAttribute(null, tags.RegisterTag("patternUnits", 3986), null);
            PointerEvents = new CssValueParser(null, tags.RegisterTag("pointer-events", 4076));
            // points is listed on polyline and polygon and, like dx and dy, carries no default.
            Points = new OptionalValueAttribute(null, tags.RegisterTag("points", 4077), null);
            PointsAtX = new CssValueParser(null, tags.RegisterTag("pointsAtX", 4078));
            PointsAtY = new CssValueParser(null, tags.RegisterTag("pointsAtY", 4079));
            PointsAtZ = new CssValueParser(null, tags.RegisterTag("pointsAtZ", 4080));
            PreserveAlpha = new CssValueParser(null, tags.RegisterTag("preserveAlpha", 4116));
            PreserveAspectRatio = new PreserveAspectRatioAttribute(null, tags.RegisterTag("preserveAspectRatio", 4117));
            PrimitiveUnits = new ContentUnitsAttribute(null, tags.RegisterTag("primitiveUnits", 4146), null);
            // r defaults to 0 and is shared by circle and radialGradient.
            R = new DefaultedAttribute(null, tags.RegisterTag("r", 4254), new NumberAttribute(0d));
            Radius = new CssValueParser(null, tags.RegisterTag("radius", 4265));
            RefX = new DefaultedAttribute(null, tags.RegisterTag("refX", 4339), new NumberAttribute(0d));
            RefY = new DefaultedAttribute(null, tags.RegisterTag("refY", 4340), new NumberAttribute(0d));
            RenderingIntent = new RenderingIntentAttribute(null, tags.RegisterTag("rendering-intent", 4396));
            RepeatCount = new CssValueParser(null, tags.RegisterTag("repeatCount", 4402));
            RepeatDur = new CssValueParser(null, tags.RegisterTag("repeatDur", 4403));
            RequiredExtensions = new CssValueParser(null, tags.RegisterTag("requiredExtensions", 4409));
            RequiredFeatures = new CssValueParser(null, tags.RegisterTag("requiredFeatures", 4410));
            Restart = new CssValueParser(null, tags.RegisterTag("restart", 4417));
            Result = new CssValueParser(null, tags.RegisterTag("result", 4423));
            Role = new CssValueParser(xlinkNamespace, tags.RegisterTag("role", 4467));
            Rotate = new OptionalValueAttribute(null, tags.RegisterTag("rotate", 4471), null);
            // rx and ry pass a DefaultAttribute delegate, taken from
            // Elements.RectangleElement.GetOppositeAttribute, alongside the 0 fallback. The same
            // two parsers, and so the same delegate, are listed on both rect and ellipse.
            Rx = new ComputedDefaultAttribute(null, tags.RegisterTag("rx", 4554), new NumberAttribute(0d), new DefaultAttribute(Elements.RectangleElement.GetOppositeAttribute));
            Ry = new ComputedDefaultAttribute(null, tags.RegisterTag("ry", 4555), new NumberAttribute(0d), new DefaultAttribute(Elements.RectangleElement.GetOppositeAttribute));
            Scale = new CssValueParser(null, tags.RegisterTag("scale", 4578));
            Seed = new CssValueParser(null, tags.RegisterTag("seed", 4657));
            ShapeRendering = new ShapeRenderingAttribute2(null, tags.RegisterTag("shape-rendering", 4746));
            Show = new CssValueParser(xlinkNamespace, tags.RegisterTag("show", 4773));
            Slope = new CssValueParser(null, tags.RegisterTag("slope", 4922));
            // xml:space uses SpaceAttribute bound to xmlNamespace and reaches every element
            // through coreAttributes.
            Space = new SpaceAttribute(xmlNamespace, tags.RegisterTag("space", 4990));
            // spacing uses LengthAdjustAttribute2, while lengthAdjust uses LengthAdjustAttribute.
            // Only textPath lists spacing.
            Spacing = new LengthAdjustAttribute2(null, tags.RegisterTag("spacing", 5016));
            SpecularConstant = new CssValueParser(null, tags.RegisterTag("specularConstant", 5037));
            SpecularExponent = new CssValueParser(null, tags.RegisterTag("specularExponent", 5038));
            SpreadMethod = new SpreadMethodAttribute(null, tags.RegisterTag("spreadMethod", 5061));
            // startOffset defaults to 0 with AttributeKind.Percent2 passed as well, rather than
            // the plain NumberAttribute(0d) the other defaulted parsers use. Only textPath lists
            // it.
            StartOffset = new DefaultedAttribute(null, tags.RegisterTag("startOffset", 5108), new NumberAttribute(0d, AttributeKind.Percent2));
            StdDeviation = new CssValueParser(null, tags.RegisterTag("stdDeviation", 5130));
            StemH = new CssValueParser(null, tags.RegisterTag("stemh", 5133));
            StemV = new CssValueParser(null, tags.RegisterTag("stemv", 5134));
            StitchTiles = new CssValueParser(null, tags.RegisterTag("stitchTiles", 5139));
            StopColor = new Css.Attributes.ColorAttribute(null, tags.RegisterTag("stop-color", 5145), color);
            StopOpacity = new ScalarAttribute(null, tags.RegisterTag("stop-opacity", 5147));
            StrikethroughPosition = new CssValueParser(null, tags.RegisterTag("strikethrough-position", 5163));
            StrikethroughThickness = new CssValueParser(null, tags.RegisterTag("strikethrough-thickness", 5164));
            StringValue = new CssValueParser(null, tags.RegisterTag("string", 5167));
            // Stroke passes null where Fill passes black. So unlike fill, stroke gets no default
            // color from this schema.
            Stroke = new Css.Attributes2.PaintAttribute(null, tags.RegisterTag("stroke", 5176), null, color);
            StrokeDasharray = new DashArrayProperty(null, tags.RegisterTag("stroke-dasharray", 5182));
            StrokeDashoffset = new DashOffsetProperty(null, tags.RegisterTag("stroke-dashoffset", 5185));
            StrokeLinecap = new LineCapProperty(null, tags.RegisterTag("stroke-linecap", 5187));
            StrokeLinejoin = new LineJoinProperty(null, tags.RegisterTag("stroke-linejoin", 5188));
            StrokeMiterlimit = new MiterLimitProperty(null, tags.RegisterTag("stroke-miterlimit", 5191));
            StrokeOpacity = new InheritedScalarAttribute(null, tags.RegisterTag("stroke-opacity", 5194));
            StrokeWidth = new StrokeWidthAttribute(null, tags.RegisterTag("stroke-width", 5196));
            // The style attribute uses InlineStyleAttribute. It is registered with the same number
            // as the style element and is grouped with Class in styleAttributes.
            Style = new InlineStyleAttribute(null, tags.RegisterTag("style", 5203));
            SurfaceScale = new CssValueParser(null, tags.RegisterTag("surfaceScale", 5273));
            SystemLanguage = new CssValueParser(null, tags.RegisterTag("systemLanguage", 5298));
            TableValues = new CssValueParser(null, tags.RegisterTag("tableValues", 5373));
            Target = new CssValueParser(null, tags.RegisterTag("target", 5389));
            TargetX = new CssValueParser(null, tags.RegisterTag("targetX", 5403));
            TargetY = new CssValueParser(null, tags.RegisterTag("targetY", 5404));
            TextAnchor = new TextAnchorAttribute(null, tags.RegisterTag("text-anchor", 5460));
            TextDecoration = new Dalronia.Xml.Css.Attributes.TextDecorationAttribute(null, tags.RegisterTag("text-decoration", 5478));
            // textLength is a DefaultedAttribute with a null default. text, tspan, tref and
            // textPath all list it.
            TextLength = new DefaultedAttribute(null, tags.RegisterTag("textLength", 5491), null);
            TextRendering = new CssValueParser(null, tags.RegisterTag("text-rendering", 5518));
            Title = new CssValueParser(null, tags.RegisterTag("title", 5592));
            // LookupTag resolves the name "title" through the table. This line depends on the
            // RegisterTag call just above having run first, so the two lines must stay in this
            // order.
            TitleUnprefixed = new CssValueParser(null, tags.LookupTag("title"));
            To = new CssValueParser(null, tags.RegisterTag("to", 5607));
            Transform = new TransformAttribute(null, tags.RegisterTag("transform", 5639));
            type = new CssValueParser(null, tags.RegisterTag("type", 5695));
            // Depends on the type parser's RegisterTag call on the line above, in the same way
            // TitleUnprefixed depends on Title. The tag is then bound to the xlink namespace.
            XlinkType = new CssValueParser(xlinkNamespace, tags.LookupTag("type"));
            U1 = new CssValueParser(null, tags.RegisterTag("u1", 5702));
            U2 = new CssValueParser(null, tags.RegisterTag("u2", 5703));
            UnderlinePosition = new CssValueParser(null, tags.RegisterTag("underline-position", 5728));
            UnderlineThickness = new CssValueParser(null, tags.RegisterTag("underline-thickness", 5730));
            Unicode = new CssValueParser(null, tags.RegisterTag("unicode", 5735));
            UnicodeBidi = new UnicodeBidiAttribute(null, tags.RegisterTag("unicode-bidi", 5736));
            UnicodeRange = new CssValueParser(null, tags.RegisterTag("unicode-range", 5737));
            UnitsPerEm = new CssValueParser(null, tags.RegisterTag("units-per-em", 5748));
            V = new CssValueParser(null, tags.RegisterTag("v", 5854));
            VIdeographic = new CssValueParser(null, tags.RegisterTag("v-ideographic", 5926));
            VAlphabetic = new CssValueParser(null, tags.RegisterTag("v-alphabetic", 5865));
            VMathematical = new CssValueParser(null, tags.RegisterTag("v-mathematical", 5948));
            VHanging = new CssValueParser(null, tags.RegisterTag("v-hanging", 5923));
            Values = new CssValueParser(null, tags.RegisterTag("values", 5870));
            Version = new CssValueParser(null, tags.RegisterTag("version", 5896));
            VertAdvY = new CssValueParser(null, tags.RegisterTag("vert-adv-y", 5900));
            VertOriginX = new CssValueParser(null, tags.RegisterTag("vert-origin-x", 5916));
            VertOriginY = new CssValueParser(null, tags.RegisterTag("vert-origin-y", 5917));
            ViewBox = new ViewBoxAttribute(null, tags.RegisterTag("viewBox", 5929));
            ViewTarget = new CssValueParser(null, tags.RegisterTag("viewTarget", 5934));
            Visibility = new VisibilityProperty(null, tags.RegisterTag("visibility", 5935));
            Width = new DefaultedAttribute(null, tags.RegisterTag("width", 5996), new NumberAttribute(0d));
            Widths = new DefaultedAttribute(null, tags.RegisterTag("widths", 5999), new NumberAttribute(0d));
            WordSpacing = new SpacingAttribute(null, tags.RegisterTag("word-spacing", 6009));
            WritingMode = new WritingModeAttribute(null, tags.RegisterTag("writing-mode", 6050));
            // X and XList both use the xTag from the top of the constructor, so the same attribute
            // name is parsed under two different rules. Which one applies depends on which parser
            // an element's list names.
            X = new DefaultedAttribute(null, xTag, new NumberAttribute(0d));
            XList = new OptionalValueAttribute(null, xTag, null);
            X1 = new DefaultedAttribute(null, tags.RegisterTag("x1", 6058), new NumberAttribute(0d));
            X2 = new DefaultedAttribute(null, tags.RegisterTag("x2", 6059), new NumberAttribute(0d));
            XChannelSelector = new CssValueParser(null, tags.RegisterTag("xChannelSelector", 6062));
            XHeight = new CssValueParser(null, tags.RegisterTag("x-height", 6070));
            // Y and YList reuse yTag in the same way X and XList reuse xTag.
            Y = new DefaultedAttribute(null, yTag, new NumberAttribute(0d));
            YList = new OptionalValueAttribute(null, yTag, null);
            Y1 = new DefaultedAttribute(null, tags.RegisterTag("y1", 6092), new NumberAttribute(0d));
            Y2 = new DefaultedAttribute(null, tags.RegisterTag("y2", 6093), new NumberAttribute(0d));
            YChannelSelector = new CssValueParser(null, tags.RegisterTag("yChannelSelector", 6096));
            Z = new CssValueParser(null, tags.RegisterTag("z", 6107));
            ZoomAndPan = new CssValueParser(null, tags.RegisterTag("zoomAndPan", 6117));

            // Group arrays follow. Each is built from fields already assigned above, so it must
            // stay below every parser it names. xlinkAttributes holds the unnamespaced type and
            // Title and goes only to the five animation elements.
            CssValueParser[] xlinkAttributes = new CssValueParser[] {
                type,
                Href,
                Role,
                Arcrole,
                Title,
                Show,
                Actuate
            };
            // Given to animate, animateColor, animateTransform and animateMotion, but not to set.
            CssValueParser[] animationAdditionAttributes = new CssValueParser[] {
                Additive,
                Accumulate
            };
            // Given to every animation element except animateMotion, whose list has no
            // attributeName or attributeType.
            CssValueParser[] animationAttributeTargetAttributes = new CssValueParser[] {
                AttributeName,
                AttributeType
            };
            // OnLoad appears here and again in graphicalEventAttributes. No element's list
            // includes both groups.
            CssValueParser[] animationEventAttributes = new CssValueParser[] {
                OnBegin,
                OnEnd,
                OnRepeat,
                OnLoad
            };
            // Includes Fill, the same instance as the paint fill. Any change to how Fill parses
            // therefore affects both animation timing and shape painting.
            CssValueParser[] animationTimingAttributes = new CssValueParser[] {
                Begin,
                Dur,
                End,
                min,
                max,
                Restart,
                RepeatCount,
                RepeatDur,
                Fill
            };
            // animateMotion receives these seven parsers one by one instead of this array, and
            // adds path, keyPoints, rotate and origin. set receives only To from among them.
            CssValueParser[] animationValueAttributes = new CssValueParser[] {
                CalcMode,
                Values,
                KeyTimes,
                KeySplines,
                From,
                To,
                By
            };
            CssValueParser[] clipAttributes = new CssValueParser[] {
                ClipPath,
                ClipRule
            };
            CssValueParser[] colorAttributes = new CssValueParser[] {
                color,
                ColorInterpolation,
                ColorRendering
            };
            CssValueParser[] colorProfileAttributes = new CssValueParser[] {
                ColorProfile
            };
            // Listed on svg, g, defs, use, switch, the shapes, the text-level elements, clipPath,
            // mask, pattern, cursor, a, foreignObject and the animation elements.
            CssValueParser[] conditionalAttributes = new CssValueParser[] {
                RequiredFeatures,
                RequiredExtensions,
                SystemLanguage
            };
            // Reaches every element factory except PcDataElement. metadata, altGlyphDef,
            // altGlyphItem and font-face-src receive this array alone, through the
            // CssValueParser[] overload of AddAttributes.
            CssValueParser[] coreAttributes = new CssValueParser[] {
                Id,
                Base,
                XmlLang,
                Space
            };
            CssValueParser[] cursorAttributes = new CssValueParser[] {
                Cursor
            };
            CssValueParser[] documentEventAttributes = new CssValueParser[] {
                OnUnload,
                OnAbort,
                OnError,
                OnResize,
                OnScroll,
                OnZoom
            };
            CssValueParser[] externalResourcesAttributes = new CssValueParser[] {
                ExternalResourcesRequired
            };
            CssValueParser[] filterAttributes = new CssValueParser[] {
                Filter
            };
            CssValueParser[] filterColorAttributes = new CssValueParser[] {
                ColorInterpolationFilters
            };
            // filterPrimitiveAttributes and filterPrimitiveWithInAttributes differ only by In.
            // feImage, feMerge and feTurbulence take the first; the other thirteen filter
            // primitives take the second.
            CssValueParser[] filterPrimitiveAttributes = new CssValueParser[] {
                X,
                Y,
                Width,
                Height,
                Result
            };
            CssValueParser[] filterPrimitiveWithInAttributes = new CssValueParser[] {
                X,
                Y,
                Width,
                Height,
                Result,
                In
            };
            // Text-level elements, glyphRef and clipPath take this array in place of
            // presentationAttributes, so a font parser must be in both arrays to reach containers
            // and text alike.
            CssValueParser[] fontAttributes = new CssValueParser[] {
                FontFamily,
                FontSize,
                FontSizeAdjust,
                FontStretch,
                FontStyle,
                FontVariant,
                FontWeight
            };
            // Despite the group name, this holds stop-color and stop-opacity. It goes to
            // linearGradient, radialGradient and stop.
            CssValueParser[] gradientAttributes = new CssValueParser[] {
                StopColor,
                StopOpacity
            };
            // Goes to svg, the containers, use, image, the shapes, the text-level elements and a.
            // It does not go to animation elements, which take animationEventAttributes instead.
            CssValueParser[] graphicalEventAttributes = new CssValueParser[] {
                OnFocusIn,
                OnFocusOut,
                OnActivate,
                OnClick,
                OnMouseDown,
                OnMouseUp,
                OnMouseOver,
                OnMouseMove,
                OnMouseOut,
                OnLoad
            };
            // Shapes, image and text elements take this group. Its six members are also copied
            // into presentationAttributes for containers.
            CssValueParser[] graphicsAttributes = new CssValueParser[] {
                Display,
                ImageRendering,
                PointerEvents,
                ShapeRendering,
                TextRendering,
                Visibility
            };
            CssValueParser[] markerAttributes = new CssValueParser[] {
                MarkerStart,
                MarkerMid,
                MarkerEnd
            };
            CssValueParser[] maskAttributes = new CssValueParser[] {
                Mask
            };
            CssValueParser[] opacityAttributes = new CssValueParser[] {
                Opacity,
                FillOpacity,
                StrokeOpacity
            };
            // The same nine parsers appear in presentationAttributes. An element that received
            // both groups would be given each of these parsers twice.
            CssValueParser[] paintAttributes = new CssValueParser[] {
                Fill,
                FillRule,
                Stroke,
                StrokeDasharray,
                StrokeDashoffset,
                StrokeLinecap,
                StrokeLinejoin,
                StrokeMiterlimit,
                StrokeWidth
            };
            // Repeats the members of the font, paint, color, opacity, graphics, marker, clip, mask
            // and filter groups, plus the layout and lighting parsers. Containers take this whole
            // array, while shapes and text take the smaller groups, so a parser added only here
            // does not reach shapes or text.
            CssValueParser[] presentationAttributes = new CssValueParser[] {
                EnableBackground,
                Clip,
                Overflow,
                WritingMode,
                AlignmentBaseline,
                Baseline,
                Direction,
                DominantBaseline,
                GlyphOrientationHorizontal,
                GlyphOrientationVertical,
                Kerning,
                LetterSpacing,
                WordSpacing,
                TextAnchor,
                FontFamily,
                FontSize,
                FontSizeAdjust,
                FontStretch,
                FontStyle,
                FontVariant,
                FontWeight,
                Fill,
                FillRule,
                Stroke,
                StrokeDasharray,
                StrokeDashoffset,
                StrokeLinecap,
                StrokeLinejoin,
                StrokeMiterlimit,
                StrokeWidth,
                color,
                ColorInterpolation,
                ColorRendering,
                Opacity,
                FillOpacity,
                StrokeOpacity,
                Display,
                ImageRendering,
                PointerEvents,
                ShapeRendering,
                TextRendering,
                Visibility,
                MarkerStart,
                MarkerMid,
                MarkerEnd,
                ColorProfile,
                StopColor,
                StopOpacity,
                ClipPath,
                ClipRule,
                Mask,
                Filter,
                ColorInterpolationFilters,
                Cursor,
                FloodColor,
                FloodOpacity,
                LightingColor
            };
            // style and class travel together, and most elements that can be styled take this
            // pair.
            CssValueParser[] styleAttributes = new CssValueParser[] {
                Style,
                Class
            };
            // Holds only writing-mode and is given to text and clipPath. tspan, tref and textPath
            // do not take it.
            CssValueParser[] textAttributes = new CssValueParser[] {
                WritingMode
            };
            // baseline-shift, text-decoration and unicode-bidi reach elements only through this
            // group, because presentationAttributes does not contain them.
            CssValueParser[] textContentElementAttributes = new CssValueParser[] {
                AlignmentBaseline,
                BaselineShift,
                Direction,
                DominantBaseline,
                GlyphOrientationHorizontal,
                GlyphOrientationVertical,
                Kerning,
                LetterSpacing,
                TextAnchor,
                TextDecoration,
                UnicodeBidi,
                WordSpacing
            };
            // clip and overflow as a pair. Only image takes this group; svg, symbol and marker get
            // these two through presentationAttributes.
            CssValueParser[] viewportAttributes = new CssValueParser[] {
                Clip,
                Overflow
            };
            // The namespaced counterpart of xlinkAttributes, built from XlinkType and
            // TitleUnprefixed. It goes to every element that references another resource, but not
            // to the animation elements.
            CssValueParser[] xlinkRefAttributes = new CssValueParser[] {
                XlinkType,
                Href,
                Role,
                Arcrole,
                TitleUnprefixed,
                Show,
                Actuate
            };

            // The root element combines the full attribute groups with document events and the
            // viewport parsers: x, y, width, height, viewBox, preserveAspectRatio, zoomAndPan,
            // version, baseProfile and the content types.
            SvgElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, presentationAttributes,
                documentEventAttributes, graphicalEventAttributes, externalResourcesAttributes, X, Y, Width, Height, ViewBox,
                PreserveAspectRatio, ZoomAndPan, Version, BaseProfile, ContentScriptType, ContentStyleType });
            // g, defs and switch receive identical lists ending in Transform. An edit meant for
            // all three has to be repeated in each call.
            GroupElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, presentationAttributes,
                graphicalEventAttributes, externalResourcesAttributes, Transform });
            DefsElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, presentationAttributes,
                graphicalEventAttributes, externalResourcesAttributes, Transform });
            // desc and title accept only core and style attributes.
            DescElement.AddAttributes(new object[] { coreAttributes, styleAttributes });
            TitleElement.AddAttributes(new object[] { coreAttributes, styleAttributes });
            // metadata receives only coreAttributes and passes that array directly rather than
            // wrapped in object[].
            MetadataElement.AddAttributes(coreAttributes);
            // symbol takes viewBox and preserveAspectRatio but, unlike g, takes neither Transform
            // nor conditionalAttributes.
            SymbolElement.AddAttributes(new object[] { coreAttributes, styleAttributes, presentationAttributes, graphicalEventAttributes,
                externalResourcesAttributes, ViewBox, PreserveAspectRatio });
            // use adds xlinkRefAttributes and its own placement parsers, x, y, width and height,
            // to the container groups.
            UseElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, presentationAttributes,
                graphicalEventAttributes, xlinkRefAttributes, externalResourcesAttributes, X, Y, Width, Height, Transform });
            SwitchElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, presentationAttributes,
                graphicalEventAttributes, externalResourcesAttributes, Transform });
            // image takes the smaller groups rather than presentationAttributes, adds
            // viewportAttributes for clip and overflow, and takes xlinkRefAttributes for its href.
            ImageElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, viewportAttributes,
                colorAttributes, opacityAttributes, graphicsAttributes, colorProfileAttributes, clipAttributes, maskAttributes,
                filterAttributes, graphicalEventAttributes, cursorAttributes, xlinkRefAttributes, externalResourcesAttributes,
                X, Y, Width, Height, PreserveAspectRatio, Transform });
            // The style element takes media and the unnamespaced Title, the same Title instance
            // that xlinkAttributes holds.
            StyleElement.AddAttributes(new object[] { coreAttributes, Media, Title });
            // path, line, polyline and polygon list markerAttributes, while rect, circle and
            // ellipse do not.
            PathElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, paintAttributes,
                colorAttributes, opacityAttributes, graphicsAttributes, markerAttributes, clipAttributes, maskAttributes,
                filterAttributes, graphicalEventAttributes, cursorAttributes, externalResourcesAttributes, PathData, PathLength, Transform });
            // rect combines the shared shape groups with x, y, width, height, rx, ry and
            // transform.
            RectElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, paintAttributes,
                colorAttributes, opacityAttributes, graphicsAttributes, clipAttributes, maskAttributes, filterAttributes,
                graphicalEventAttributes, cursorAttributes, externalResourcesAttributes, X, Y, Width, Height, Rx, Ry, Transform });
            // circle uses cx, cy and r, each defaulting to 0.
            CircleElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, paintAttributes,
                colorAttributes, opacityAttributes, graphicsAttributes, clipAttributes, maskAttributes, filterAttributes,
                graphicalEventAttributes, cursorAttributes, externalResourcesAttributes, Cx, Cy, R, Transform });
            LineElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, paintAttributes,
                colorAttributes, opacityAttributes, graphicsAttributes, markerAttributes, clipAttributes, maskAttributes,
                filterAttributes, graphicalEventAttributes, cursorAttributes, externalResourcesAttributes, X1, Y1, X2, Y2, Transform });
            // ellipse shares the Rx and Ry instances with rect, including their delegate from
            // Elements.RectangleElement.
            EllipseElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, paintAttributes,
                colorAttributes, opacityAttributes, graphicsAttributes, clipAttributes, maskAttributes, filterAttributes,
                graphicalEventAttributes, cursorAttributes, externalResourcesAttributes, Cx, Cy, Rx, Ry, Transform });
            PolylineElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, paintAttributes,
                colorAttributes, opacityAttributes, graphicsAttributes, markerAttributes, clipAttributes, maskAttributes,
                filterAttributes, graphicalEventAttributes, cursorAttributes, externalResourcesAttributes, Points, Transform });
            PolygonElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, paintAttributes,
                colorAttributes, opacityAttributes, graphicsAttributes, markerAttributes, clipAttributes, maskAttributes,
                filterAttributes, graphicalEventAttributes, cursorAttributes, externalResourcesAttributes, Points, Transform });
            // text is one of only two elements, with clipPath, that take both textAttributes and
            // textContentElementAttributes. It uses XList and YList rather than X and Y, and it
            // takes Transform.
            TextElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, textAttributes,
                textContentElementAttributes, fontAttributes, paintAttributes, colorAttributes, opacityAttributes, graphicsAttributes,
                clipAttributes, maskAttributes, filterAttributes, graphicalEventAttributes, cursorAttributes, externalResourcesAttributes,
                XList, YList, Dx, Dy, Rotate, TextLength, LengthAdjust, Transform });
            // Same as text minus textAttributes and Transform.
            TspanElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes,
                textContentElementAttributes, fontAttributes, paintAttributes, colorAttributes, opacityAttributes, graphicsAttributes,
                clipAttributes, maskAttributes, filterAttributes, graphicalEventAttributes, cursorAttributes, externalResourcesAttributes,
                XList, YList, Dx, Dy, Rotate, TextLength, LengthAdjust });
            // tref is like tspan but adds xlinkRefAttributes for its reference.
            TrefElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes,
                textContentElementAttributes, fontAttributes, paintAttributes, colorAttributes, opacityAttributes, graphicsAttributes,
                clipAttributes, maskAttributes, filterAttributes, graphicalEventAttributes, cursorAttributes, xlinkRefAttributes,
                externalResourcesAttributes, XList, YList, Dx, Dy, Rotate, TextLength, LengthAdjust });
            // textPath drops the x and y lists and adds StartOffset, Method and Spacing for
            // placing text along a path.
            TextPathElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes,
                textContentElementAttributes, fontAttributes, paintAttributes, colorAttributes, opacityAttributes, graphicsAttributes,
                clipAttributes, maskAttributes, filterAttributes, graphicalEventAttributes, cursorAttributes, xlinkRefAttributes,
                externalResourcesAttributes, StartOffset, TextLength, LengthAdjust, Method, Spacing });
            // altGlyph uses the single-value X and Y, not the lists, and adds glyphRef and format.
            AltGlyphElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes,
                textContentElementAttributes, fontAttributes, paintAttributes, colorAttributes, opacityAttributes, graphicsAttributes,
                clipAttributes, maskAttributes, filterAttributes, graphicalEventAttributes, cursorAttributes, xlinkRefAttributes,
                externalResourcesAttributes, X, Y, Dx, Dy, GlyphRef, format, Rotate });
            AltGlyphDefElement.AddAttributes(coreAttributes);
            AltGlyphItemElement.AddAttributes(coreAttributes);
            // glyphRef takes fontAttributes and xlinkRefAttributes but no paint or graphics
            // groups.
            GlyphRefElement.AddAttributes(new object[] { coreAttributes, styleAttributes, fontAttributes, xlinkRefAttributes,
                X, Y, Dx, Dy, GlyphRef, format });
            // marker takes presentationAttributes together with its own placement and sizing
            // parsers, including orient and the markerWidth and markerHeight that default to 3.
            MarkerElement.AddAttributes(new object[] { coreAttributes, styleAttributes, presentationAttributes, externalResourcesAttributes,
                RefX, RefY, MarkerUnits, MarkerWidth, MarkerHeight, Orient, ViewBox, PreserveAspectRatio });
            // color-profile receives no styleAttributes. Its rendering-intent parser is listed
            // only here.
            ColorProfileElement.AddAttributes(new object[] { coreAttributes, xlinkRefAttributes, Local, name, RenderingIntent });
            // Both gradients share the units, transform and spread parsers; they differ only in
            // geometry, x1..y2 against cx, cy, r, fx, fy.
            LinearGradientElement.AddAttributes(new object[] { coreAttributes, styleAttributes, colorAttributes, gradientAttributes,
                xlinkRefAttributes, externalResourcesAttributes, X1, Y1, X2, Y2, GradientUnits, GradientTransform, SpreadMethod });
            RadialGradientElement.AddAttributes(new object[] { coreAttributes, styleAttributes, colorAttributes, gradientAttributes,
                xlinkRefAttributes, externalResourcesAttributes, Cx, Cy, R, Fx, Fy, GradientUnits, GradientTransform, SpreadMethod });
            // stop takes offset, whose default of 1 it shares with the feFunc elements.
            StopElement.AddAttributes(new object[] { coreAttributes, styleAttributes, colorAttributes, gradientAttributes, Offset });
            // pattern takes presentationAttributes and both units parsers, patternUnits with a
            // null default and patternContentUnits with userSpaceOnUse.
            PatternElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, presentationAttributes,
                xlinkRefAttributes, externalResourcesAttributes, X, Y, Width, Height, PatternUnits, PatternContentUnits,
                PatternTransform, ViewBox, PreserveAspectRatio });
            // clipPath takes the text and paint groups rather than presentationAttributes, and
            // adds ClipPathUnits with its userSpaceOnUse default.
            ClipPathElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, textAttributes,
                textContentElementAttributes, fontAttributes, paintAttributes, colorAttributes, opacityAttributes, graphicsAttributes,
                clipAttributes, maskAttributes, filterAttributes, cursorAttributes, externalResourcesAttributes, Transform, ClipPathUnits });
            // mask pairs maskUnits (null default) with maskContentUnits (userSpaceOnUse).
            MaskElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, presentationAttributes,
                externalResourcesAttributes, X, Y, Width, Height, MaskUnits, MaskContentUnits });
            // filter takes xlinkRefAttributes along with filterRes, filterUnits and
            // primitiveUnits.
            FilterElement.AddAttributes(new object[] { coreAttributes, styleAttributes, presentationAttributes, xlinkRefAttributes,
                externalResourcesAttributes, X, Y, Width, Height, FilterRes, FilterUnits, PrimitiveUnits });
            // Each filter primitive takes coreAttributes, filterColorAttributes and the With-In
            // geometry group, then its own operands; feBlend adds in2 and mode.
            FeBlendElement.AddAttributes(new object[] { coreAttributes, filterColorAttributes, filterPrimitiveWithInAttributes, In2, Mode });
            FeColorMatrixElement.AddAttributes(new object[] { coreAttributes, filterColorAttributes, filterPrimitiveWithInAttributes, Values });
            FeComponentTransferElement.AddAttributes(new object[] { coreAttributes, filterColorAttributes, filterPrimitiveWithInAttributes });
            // feComposite shares the Operator instance with feMorphology.
            FeCompositeElement.AddAttributes(new object[] { coreAttributes, filterColorAttributes, filterPrimitiveWithInAttributes,
                In2, Operator, K1, K2, K3, K4 });
            // kernelUnitLength is shared by feConvolveMatrix, feDiffuseLighting and
            // feSpecularLighting.
            FeConvolveMatrixElement.AddAttributes(new object[] { coreAttributes, filterColorAttributes, filterPrimitiveWithInAttributes,
                Order, KernelMatrix, Divisor, Bias, TargetX, TargetY, EdgeMode, KernelUnitLength, PreserveAlpha });
            // The lighting primitives and feFlood are the only filter primitives that take
            // styleAttributes and colorAttributes.
            FeDiffuseLightingElement.AddAttributes(new object[] { coreAttributes, styleAttributes, colorAttributes, filterColorAttributes,
                filterPrimitiveWithInAttributes, LightingColor, SurfaceScale, DiffuseConstant, KernelUnitLength });
            FeDisplacementMapElement.AddAttributes(new object[] { coreAttributes, filterColorAttributes, filterPrimitiveWithInAttributes,
                In2, Scale, XChannelSelector, YChannelSelector });
            FeFloodElement.AddAttributes(new object[] { coreAttributes, styleAttributes, colorAttributes, filterColorAttributes,
                filterPrimitiveWithInAttributes, FloodColor, FloodOpacity });
            FeGaussianBlurElement.AddAttributes(new object[] { coreAttributes, filterColorAttributes, filterPrimitiveWithInAttributes, StdDeviation });
            // feImage is the only filter primitive given presentationAttributes and
            // xlinkRefAttributes, and it takes the geometry group without In.
            FeImageElement.AddAttributes(new object[] { coreAttributes, styleAttributes, presentationAttributes, filterPrimitiveAttributes,
                xlinkRefAttributes, externalResourcesAttributes, PreserveAspectRatio });
            // feMerge takes no In of its own; its inputs come from feMergeNode children.
            FeMergeElement.AddAttributes(new object[] { coreAttributes, filterColorAttributes, filterPrimitiveAttributes });
            // feMergeNode takes only core attributes and In.
            FeMergeNodeElement.AddAttributes(new object[] { coreAttributes, In });
            FeMorphologyElement.AddAttributes(new object[] { coreAttributes, filterColorAttributes, filterPrimitiveWithInAttributes, Operator, Radius });
            FeOffsetElement.AddAttributes(new object[] { coreAttributes, filterColorAttributes, filterPrimitiveWithInAttributes, Dx, Dy });
            FeSpecularLightingElement.AddAttributes(new object[] { coreAttributes, styleAttributes, colorAttributes, filterColorAttributes,
                filterPrimitiveWithInAttributes, LightingColor, SurfaceScale, SpecularConstant, SpecularExponent, KernelUnitLength });
            FeTileElement.AddAttributes(new object[] { coreAttributes, filterColorAttributes, filterPrimitiveWithInAttributes });
            FeTurbulenceElement.AddAttributes(new object[] { coreAttributes, filterColorAttributes, filterPrimitiveAttributes,
                BaseFrequency, NumOctaves, Seed, StitchTiles });
            // The light sources take no filter-primitive geometry. feSpotLight shares
            // SpecularExponent with feSpecularLighting.
            FeDistantLightElement.AddAttributes(new object[] { coreAttributes, Azimuth, Elevation });
            FePointLightElement.AddAttributes(new object[] { coreAttributes, X, Y, Z });
            FeSpotLightElement.AddAttributes(new object[] { coreAttributes, X, Y, Z, PointsAtX, PointsAtY, PointsAtZ,
                SpecularExponent, LimitingConeAngle });
            // The four feFunc elements receive identical lists. Slope is also shared with
            // font-face, and Offset with stop.
            FeFuncRElement.AddAttributes(new object[] { coreAttributes, TableValues, Slope, Intercept, Amplitude, Exponent, Offset });
            FeFuncGElement.AddAttributes(new object[] { coreAttributes, TableValues, Slope, Intercept, Amplitude, Exponent, Offset });
            FeFuncBElement.AddAttributes(new object[] { coreAttributes, TableValues, Slope, Intercept, Amplitude, Exponent, Offset });
            FeFuncAElement.AddAttributes(new object[] { coreAttributes, TableValues, Slope, Intercept, Amplitude, Exponent, Offset });
            // cursor takes x and y, the parsers that default to 0, plus xlinkRefAttributes.
            CursorElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, xlinkRefAttributes,
                externalResourcesAttributes, X, Y });
            // a is the only element given Target. Otherwise its list matches use, without the
            // placement parsers.
            AnchorElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, presentationAttributes,
                graphicalEventAttributes, xlinkRefAttributes, externalResourcesAttributes, Transform, Target });
            // view shares viewBox, preserveAspectRatio and zoomAndPan with svg and adds
            // viewTarget.
            ViewElement.AddAttributes(new object[] { coreAttributes, externalResourcesAttributes, ViewBox, PreserveAspectRatio,
                ZoomAndPan, ViewTarget });
            ScriptElement.AddAttributes(new object[] { coreAttributes, xlinkRefAttributes, externalResourcesAttributes });
            // animate, animateColor and animateTransform receive identical lists.
            AnimateElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, animationEventAttributes,
                externalResourcesAttributes, xlinkAttributes, animationAttributeTargetAttributes, animationTimingAttributes,
                animationValueAttributes, animationAdditionAttributes });
            // set takes the target and timing groups but only To from the value parsers.
            SetElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, animationEventAttributes,
                externalResourcesAttributes, xlinkAttributes, animationAttributeTargetAttributes, animationTimingAttributes, To });
            // animateMotion receives no animationAttributeTargetAttributes. It reuses Rotate, the
            // same OptionalValueAttribute the text elements list.
            AnimateMotionElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, animationEventAttributes,
                externalResourcesAttributes, xlinkAttributes, animationTimingAttributes, animationAdditionAttributes,
                CalcMode, Values, KeyTimes, KeySplines, From, To, By, path, KeyPoints, Rotate, Origin });
            AnimateColorElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, animationEventAttributes,
                externalResourcesAttributes, xlinkAttributes, animationAttributeTargetAttributes, animationTimingAttributes,
                animationValueAttributes, animationAdditionAttributes });
            AnimateTransformElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, animationEventAttributes,
                externalResourcesAttributes, xlinkAttributes, animationAttributeTargetAttributes, animationTimingAttributes,
                animationValueAttributes, animationAdditionAttributes });
            MPathElement.AddAttributes(new object[] { coreAttributes, xlinkRefAttributes, externalResourcesAttributes });
            // font lists the horizontal and vertical origin and advance parsers. glyph and
            // missing-glyph list a subset of them.
            FontElement.AddAttributes(new object[] { coreAttributes, styleAttributes, presentationAttributes, externalResourcesAttributes,
                HorizOriginX, HorizOriginY, HorizAdvX, VertOriginX, VertOriginY, VertAdvY });
            // font-face takes a long flat list of font metric parsers rather than a group array,
            // and it includes the same FontFamily through FontStretch instances used for styling.
            FontFaceElement.AddAttributes(new object[] { coreAttributes, FontFamily, FontStyle, FontVariant, FontWeight, FontStretch,
                FontSize, UnicodeRange, UnitsPerEm, Panose1, StemV, StemH, Slope, CapHeight, XHeight, AccentHeight, Ascent,
                Descent, Widths, BBox, Ideographic, Alphabetic, Mathematical, Hanging, VIdeographic, VAlphabetic, VMathematical,
                VHanging, UnderlinePosition, UnderlineThickness, StrikethroughPosition, StrikethroughThickness,
                OverlinePosition, OverlineThickness });
            // glyph uses the unnamespaced Lang, not the xml-bound one from coreAttributes, and
            // reuses PathData for its outline.
            GlyphElement.AddAttributes(new object[] { coreAttributes, styleAttributes, presentationAttributes, Unicode, GlyphName,
                PathData, Orientation, ArabicForm, Lang, HorizAdvX, VertOriginX, VertOriginY, VertAdvY });
            MissingGlyphElement.AddAttributes(new object[] { coreAttributes, styleAttributes, presentationAttributes, PathData,
                HorizAdvX, VertOriginX, VertOriginY, VertAdvY });
            // hkern and vkern receive the same five parsers.
            HKernElement.AddAttributes(new object[] { coreAttributes, U1, G1, U2, G2, K });
            VKernElement.AddAttributes(new object[] { coreAttributes, U1, G1, U2, G2, K });
            FontFaceSrcElement.AddAttributes(coreAttributes);
            FontFaceUriElement.AddAttributes(new object[] { coreAttributes, xlinkRefAttributes });
            FontFaceFormatElement.AddAttributes(new object[] { coreAttributes, StringValue });
            FontFaceNameElement.AddAttributes(new object[] { coreAttributes, name });
            DefinitionSrcElement.AddAttributes(new object[] { coreAttributes, xlinkRefAttributes });
            // foreignObject takes the same container groups as g plus x, y, width and height.
            ForeignObjectElement.AddAttributes(new object[] { coreAttributes, conditionalAttributes, styleAttributes, presentationAttributes,
                graphicalEventAttributes, externalResourcesAttributes, X, Y, Width, Height, Transform });

            // Element groups follow. They are built after every factory exists, and each is passed
            // to many AddChildren calls, so editing one group changes the permitted children of
            // every element that lists it.
            SvgNodeFactory[] animationElements = new SvgNodeFactory[] {
                AnimateElement,
                SetElement,
                AnimateMotionElement,
                AnimateColorElement,
                AnimateTransformElement
            };
            SvgNodeFactory[] clipElements = new SvgNodeFactory[] {
                ClipPathElement
            };
            SvgNodeFactory[] colorProfileElements = new SvgNodeFactory[] {
                ColorProfileElement
            };
            SvgNodeFactory[] conditionalElements = new SvgNodeFactory[] {
                SwitchElement
            };
            SvgNodeFactory[] cursorElements = new SvgNodeFactory[] {
                CursorElement
            };
            // The descriptive trio; nearly every AddChildren call lists this group.
            SvgNodeFactory[] descriptiveElements = new SvgNodeFactory[] {
                DescElement,
                TitleElement,
                MetadataElement
            };
            SvgNodeFactory[] extensibilityElements = new SvgNodeFactory[] {
                ForeignObjectElement
            };
            SvgNodeFactory[] filterElements = new SvgNodeFactory[] {
                FilterElement
            };
            // Sixteen filter primitives. The light sources, feFunc elements and feMergeNode are
            // left out and appear only as children of specific primitives.
            SvgNodeFactory[] filterPrimitiveElements = new SvgNodeFactory[] {
                FeBlendElement,
                FeColorMatrixElement,
                FeComponentTransferElement,
                FeCompositeElement,
                FeConvolveMatrixElement,
                FeDiffuseLightingElement,
                FeDisplacementMapElement,
                FeFloodElement,
                FeGaussianBlurElement,
                FeImageElement,
                FeMergeElement,
                FeMorphologyElement,
                FeOffsetElement,
                FeSpecularLightingElement,
                FeTileElement,
                FeTurbulenceElement
            };
            SvgNodeFactory[] fontElements = new SvgNodeFactory[] {
                FontElement,
                FontFaceElement
            };
            SvgNodeFactory[] gradientElements = new SvgNodeFactory[] {
                LinearGradientElement,
                RadialGradientElement
            };
            SvgNodeFactory[] hyperlinkElements = new SvgNodeFactory[] {
                AnchorElement
            };
            SvgNodeFactory[] imageElements = new SvgNodeFactory[] {
                ImageElement
            };
            SvgNodeFactory[] markerElements = new SvgNodeFactory[] {
                MarkerElement
            };
            SvgNodeFactory[] maskElements = new SvgNodeFactory[] {
                MaskElement
            };
            SvgNodeFactory[] patternElements = new SvgNodeFactory[] {
                PatternElement
            };
            SvgNodeFactory[] scriptElements = new SvgNodeFactory[] {
                ScriptElement
            };
            // The seven basic shapes; every full container and switch list them as children.
            SvgNodeFactory[] shapeElements = new SvgNodeFactory[] {
                PathElement,
                RectElement,
                CircleElement,
                LineElement,
                EllipseElement,
                PolylineElement,
                PolygonElement
            };
            // Contains svg and use as well as the containers, so any element listing this group
            // permits a nested svg.
            SvgNodeFactory[] structureElements = new SvgNodeFactory[] {
                SvgElement,
                GroupElement,
                DefsElement,
                SymbolElement,
                UseElement
            };
            SvgNodeFactory[] styleElements = new SvgNodeFactory[] {
                StyleElement
            };
            // Holds text and altGlyphDef, so containers accept altGlyphDef wherever they accept
            // text.
            SvgNodeFactory[] textElements = new SvgNodeFactory[] {
                TextElement,
                AltGlyphDefElement
            };
            // The children text accepts besides character data. tspan and textPath list the same
            // factories individually rather than through this array.
            SvgNodeFactory[] textContentChildElements = new SvgNodeFactory[] {
                TspanElement,
                TrefElement,
                TextPathElement,
                AltGlyphElement
            };
            SvgNodeFactory[] useElements = new SvgNodeFactory[] {
                UseElement
            };
            SvgNodeFactory[] viewElements = new SvgNodeFactory[] {
                ViewElement
            };

            // Child lists follow. An element that never calls AddChildren receives no children
            // from this schema. The object[] overload mixes groups and single factories, while the
            // ElementDefinition[] overload takes factories only.
            AnchorElement.AddChildren(new object[] { PcDataElement, descriptiveElements, animationElements, structureElements,
                conditionalElements, imageElements, styleElements, shapeElements, textElements, markerElements, colorProfileElements,
                gradientElements, patternElements, clipElements, maskElements, filterElements, cursorElements, hyperlinkElements,
                viewElements, scriptElements, fontElements });
            // altGlyph accepts only character data.
            AltGlyphElement.AddChildren(new ElementDefinition[] { PcDataElement });
            // altGlyphDef is the only parent of altGlyphItem, and altGlyphItem in turn accepts
            // only glyphRef.
            AltGlyphDefElement.AddChildren(new ElementDefinition[] { GlyphRefElement, AltGlyphItemElement });
            AltGlyphItemElement.AddChildren(new ElementDefinition[] { GlyphRefElement });
            // Passing the SvgNodeFactory[] group directly means animate, animateColor,
            // animateTransform, set, color-profile, cursor, mpath and view accept only descriptive
            // children.
            AnimateElement.AddChildren(descriptiveElements);
            AnimateColorElement.AddChildren(descriptiveElements);
            // animateMotion is the only element that accepts mpath as a child.
            AnimateMotionElement.AddChildren(new object[] { descriptiveElements, MPathElement });
            AnimateTransformElement.AddChildren(descriptiveElements);
            // circle, ellipse, line, path, rect, polygon, polyline, image and use accept
            // descriptive and animation children only.
            CircleElement.AddChildren(new object[] { descriptiveElements, animationElements });
            // clipPath lists text and g as single factories beside the use and shape groups, so it
            // does not accept the other container groups.
            ClipPathElement.AddChildren(new object[] { descriptiveElements, animationElements, useElements, shapeElements,
                TextElement, GroupElement });
            ColorProfileElement.AddChildren(descriptiveElements);
            CursorElement.AddChildren(descriptiveElements);
            // defs receives the full container list. g, glyph, marker, mask, missing-glyph,
            // pattern, svg and symbol receive the same twenty groups, and a receives them plus
            // character data.
            DefsElement.AddChildren(new object[] { descriptiveElements, animationElements, structureElements, conditionalElements,
                imageElements, styleElements, shapeElements, textElements, markerElements, colorProfileElements, gradientElements,
                patternElements, clipElements, maskElements, filterElements, cursorElements, hyperlinkElements, viewElements,
                scriptElements, fontElements });
            DescElement.AddChildren(new ElementDefinition[] { PcDataElement });
            EllipseElement.AddChildren(new object[] { descriptiveElements, animationElements });
            // Most filter primitives accept only animate and set as children.
            FeBlendElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            FeColorMatrixElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            // feComponentTransfer is the only parent of the four feFunc elements.
            FeComponentTransferElement.AddChildren(new ElementDefinition[] { FeFuncRElement, FeFuncGElement, FeFuncBElement, FeFuncAElement });
            FeCompositeElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            FeConvolveMatrixElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            // The two lighting primitives are the only parents of the three light sources, and
            // they also accept animateColor.
            FeDiffuseLightingElement.AddChildren(new ElementDefinition[] { FeDistantLightElement, FePointLightElement, FeSpotLightElement,
                AnimateElement, SetElement, AnimateColorElement });
            FeDisplacementMapElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            FeDistantLightElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            // feFlood accepts animateColor too, like the lighting primitives and stop.
            FeFloodElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement, AnimateColorElement });
            FeFuncAElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            FeFuncBElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            FeFuncGElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            FeFuncRElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            FeGaussianBlurElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            // feImage is the only filter primitive that accepts animateTransform.
            FeImageElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement, AnimateTransformElement });
            // feMerge accepts only feMergeNode, and feMergeNode is listed under no other parent.
            FeMergeElement.AddChildren(new ElementDefinition[] { FeMergeNodeElement });
            FeMergeNodeElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            FeMorphologyElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            FeOffsetElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            FePointLightElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            FeSpecularLightingElement.AddChildren(new ElementDefinition[] { FeDistantLightElement, FePointLightElement, FeSpotLightElement,
                AnimateElement, SetElement, AnimateColorElement });
            FeSpotLightElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            FeTileElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            FeTurbulenceElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement });
            // filter lists its primitives through filterPrimitiveElements and adds animate and set
            // singly.
            FilterElement.AddChildren(new object[] { descriptiveElements, AnimateElement, SetElement, filterPrimitiveElements });
            // font is the only parent of missing-glyph, glyph, hkern and vkern.
            FontElement.AddChildren(new object[] { descriptiveElements, FontFaceElement, MissingGlyphElement, GlyphElement,
                HKernElement, VKernElement });
            // font-face accepts font-face-src and definition-src.
            FontFaceElement.AddChildren(new object[] { descriptiveElements, FontFaceSrcElement, DefinitionSrcElement });
            // font-face-src accepts font-face-uri and font-face-name; font-face-format hangs below
            // font-face-uri.
            FontFaceSrcElement.AddChildren(new ElementDefinition[] { FontFaceUriElement, FontFaceNameElement });
            FontFaceUriElement.AddChildren(new ElementDefinition[] { FontFaceFormatElement });
            // foreignObject accepts character data only, and it can itself appear only under
            // switch, through extensibilityElements.
            ForeignObjectElement.AddChildren(new ElementDefinition[] { PcDataElement });
            // g lists structureElements, so g, svg and use can nest inside g.
            GroupElement.AddChildren(new object[] { descriptiveElements, animationElements, structureElements, conditionalElements,
                imageElements, styleElements, shapeElements, textElements, markerElements, colorProfileElements, gradientElements,
                patternElements, clipElements, maskElements, filterElements, cursorElements, hyperlinkElements, viewElements,
                scriptElements, fontElements });
            GlyphElement.AddChildren(new object[] { descriptiveElements, animationElements, structureElements, conditionalElements,
                imageElements, styleElements, shapeElements, textElements, markerElements, colorProfileElements, gradientElements,
                patternElements, clipElements, maskElements, filterElements, cursorElements, hyperlinkElements, viewElements,
                scriptElements, fontElements });
            ImageElement.AddChildren(new object[] { descriptiveElements, animationElements });
            LineElement.AddChildren(new object[] { descriptiveElements, animationElements });
            // The gradients accept stop, animate, set and animateTransform, but not animateColor
            // or animateMotion.
            LinearGradientElement.AddChildren(new object[] { descriptiveElements, StopElement, AnimateElement, SetElement,
                AnimateTransformElement });
            MarkerElement.AddChildren(new object[] { descriptiveElements, animationElements, structureElements, conditionalElements,
                imageElements, styleElements, shapeElements, textElements, markerElements, colorProfileElements, gradientElements,
                patternElements, clipElements, maskElements, filterElements, cursorElements, hyperlinkElements, viewElements,
                scriptElements, fontElements });
            MaskElement.AddChildren(new object[] { descriptiveElements, animationElements, structureElements, conditionalElements,
                imageElements, styleElements, shapeElements, textElements, markerElements, colorProfileElements, gradientElements,
                patternElements, clipElements, maskElements, filterElements, cursorElements, hyperlinkElements, viewElements,
                scriptElements, fontElements });
            // metadata accepts only character data.
            MetadataElement.AddChildren(new ElementDefinition[] { PcDataElement });
            MissingGlyphElement.AddChildren(new object[] { descriptiveElements, animationElements, structureElements, conditionalElements,
                imageElements, styleElements, shapeElements, textElements, markerElements, colorProfileElements, gradientElements,
                patternElements, clipElements, maskElements, filterElements, cursorElements, hyperlinkElements, viewElements,
                scriptElements, fontElements });
            MPathElement.AddChildren(descriptiveElements);
            PathElement.AddChildren(new object[] { descriptiveElements, animationElements });
            PatternElement.AddChildren(new object[] { descriptiveElements, animationElements, structureElements, conditionalElements,
                imageElements, styleElements, shapeElements, textElements, markerElements, colorProfileElements, gradientElements,
                patternElements, clipElements, maskElements, filterElements, cursorElements, hyperlinkElements, viewElements,
                scriptElements, fontElements });
            PolygonElement.AddChildren(new object[] { descriptiveElements, animationElements });
            PolylineElement.AddChildren(new object[] { descriptiveElements, animationElements });
            RadialGradientElement.AddChildren(new object[] { descriptiveElements, StopElement, AnimateElement, SetElement,
                AnimateTransformElement });
            RectElement.AddChildren(new object[] { descriptiveElements, animationElements });
            ScriptElement.AddChildren(new ElementDefinition[] { PcDataElement });
            SetElement.AddChildren(descriptiveElements);
            // stop accepts animate, set and animateColor.
            StopElement.AddChildren(new ElementDefinition[] { AnimateElement, SetElement, AnimateColorElement });
            StyleElement.AddChildren(new ElementDefinition[] { PcDataElement });
            // The root element accepts the same full container list as g and defs.
            SvgElement.AddChildren(new object[] { descriptiveElements, animationElements, structureElements, conditionalElements,
                imageElements, styleElements, shapeElements, textElements, markerElements, colorProfileElements, gradientElements,
                patternElements, clipElements, maskElements, filterElements, cursorElements, hyperlinkElements, viewElements,
                scriptElements, fontElements });
            // switch uses a narrower list than g: it lists svg, g, use and text singly, omits
            // defs, symbol and the resource groups, and is the only parent of foreignObject.
            SwitchElement.AddChildren(new object[] { descriptiveElements, SvgElement, GroupElement, UseElement, TextElement,
                animationElements, conditionalElements, imageElements, shapeElements, hyperlinkElements, extensibilityElements });
            SymbolElement.AddChildren(new object[] { descriptiveElements, animationElements, structureElements, conditionalElements,
                imageElements, styleElements, shapeElements, textElements, markerElements, colorProfileElements, gradientElements,
                patternElements, clipElements, maskElements, filterElements, cursorElements, hyperlinkElements, viewElements,
                scriptElements, fontElements });
            // text accepts character data, descriptive and animation elements, the four text
            // children and a.
            TextElement.AddChildren(new object[] { PcDataElement, descriptiveElements, animationElements, textContentChildElements,
                hyperlinkElements });
            // textPath accepts only animate, set and animateColor from the animation elements, not
            // the whole group.
            TextPathElement.AddChildren(new object[] { PcDataElement, TspanElement, TrefElement, AltGlyphElement, AnimateElement,
                SetElement, AnimateColorElement, descriptiveElements, hyperlinkElements });
            TitleElement.AddChildren(new ElementDefinition[] { PcDataElement });
            // tref accepts no character data and no nested text children, only animation and
            // descriptive elements.
            TrefElement.AddChildren(new object[] { AnimateElement, SetElement, AnimateColorElement, descriptiveElements });
            // tspan lists itself, so tspan elements can nest to any depth; this works because
            // every factory exists before the first AddChildren call.
            TspanElement.AddChildren(new object[] { PcDataElement, TspanElement, TrefElement, AltGlyphElement, AnimateElement,
                SetElement, AnimateColorElement, descriptiveElements, hyperlinkElements });
            // use accepts descriptive and animation children only.
            UseElement.AddChildren(new object[] { descriptiveElements, animationElements });
            ViewElement.AddChildren(descriptiveElements);
        }

        /// <summary>
        /// Returns the svg factory as an ElementDefinition; its attributes and children are
        /// complete once the constructor has returned.
        /// </summary>
        public ElementDefinition RootElement {
            get { return SvgElement; }
        }
        /// <summary>
        /// Returns the SVG namespace tag registered in the constructor, the same tag bound to every
        /// element factory except PcDataElement.
        /// </summary>
        public Tag SvgNamespace {
            get { return svgNamespace; }
        }
    }
}
