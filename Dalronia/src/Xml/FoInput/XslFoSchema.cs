/*
 * Builds the whole table of attribute parsers and element definitions for formatting-object input,
 * then declares which elements may nest inside which. The constructor works in a fixed order. It
 * first makes sure two extra namespaces exist in the tag table. It then creates each attribute
 * parser and records it in the shared Attributes dictionary through Add. Once that dictionary is
 * complete, it creates every element definition over it and wires the parent-to-child graph. Many
 * background, border, padding, margin, space and alignment properties are not built here; they
 * come from the registry's XmlIndex table and are recorded alongside the local ones.
 */
using Dalronia.Collections;
using Dalronia.Xml.Css;
using Dalronia.Xml.Css.Attributes2;
using Dalronia.Xml.Formatting.Elements;

namespace Dalronia.Xml.FoInput {
    /// <summary>
    /// Exposes the schema as public readonly fields, so a caller reaches a given attribute parser
    /// or element definition directly rather than by lookup. Attributes is the one indexed view,
    /// and RootElement is the top of the child graph the constructor builds.
    /// </summary>
    internal class XslFoSchema {
        /// <summary>
        /// Set once in the constructor from the registry argument and never replaced; it is read
        /// only through Publisher.
        /// </summary>
        private readonly Dalronia.Publisher.InputFormatRegistry publisher;

        /// <summary>
        /// a set that defines all 'core' XML-FO attributes (the ones that
        /// all formatting objects may have) and provides a mechanism to
        /// retrieve them by index.
        /// </summary>
        internal readonly IntDictionary<AttributeDefinition> Attributes;

        /// <summary>
        /// Not readonly and never passed to Add, so neither appears in Attributes. They serve only
        /// as the sole entries of the metadata elements' private dictionaries, under keys 5866 and
        /// 3537. Those are the same numbers their tags are registered with, so the keys match what
        /// Add would compute for an attribute with no namespace.
        /// </summary>
        internal CssValueParser value, name;

        /// <summary>
        /// core XSL-FO attribute.
        /// </summary>
        internal readonly CssValueParser SourceDocument;

        /// <summary>
        /// Like every parser the constructor creates except Lang, it gets a null namespace, so its
        /// key in Attributes is just the code of its tag.
        /// </summary>
        internal readonly CssValueParser Role;

        /// <summary>
        /// The first four hold specialised parser subclasses chosen in the constructor; Top, Right,
        /// Bottom and Left share one type. The aural group from Azimuth to Volume is built as plain
        /// CssValueParser instances with no specialised subclass.
        /// </summary>
        internal readonly CssValueParser AbsolutePosition, RelativePosition, Top, Right, Bottom, Left, Azimuth, CueAfter, CueBefore, Elevation, PauseAfter, PauseBefore, Pitch, PitchRange, PlayDuring, Richness, Speak, SpeakHeader, SpeakNumeral, SpeakPunctuation, SpeechRate, Stress, VoiceFamily, Volume;
        /// <summary>
        /// Kept as a concrete type rather than CssValueParser because it is one of the five readers
        /// handed to the font shorthand near the end of the constructor; FontStyle, FontVariant,
        /// FontWeight and FontSize are the other four.
        /// </summary>
        internal readonly FontFamilyProperty FontFamily;

        internal readonly Dalronia.Xml.Css.Attributes.OverflowWrapAttribute FontSelectionStrategy;

        internal readonly FontSizeAttribute FontSize;

        internal readonly FontStretchAttribute FontStretch;

        internal readonly TextDecorationSkipAttribute FontSizeAdjust;

        internal readonly FontStyleProperty FontStyle;

        internal readonly FontVariantAttribute FontVariant;

        internal readonly FontWeightProperty FontWeight;

        /// <summary>
        /// Declared with the base parser type even though most are assigned a subclass, so code
        /// reading these fields sees only CssValueParser members; the concrete type is picked in
        /// the constructor. Names such as color, format and src are used as they stand. Character
        /// here is an attribute and is distinct from the CharacterElement element definition,
        /// although both are registered under the same tag name and number.
        /// </summary>
        internal readonly CssValueParser Country, Language, Script, Hyphenate, HyphenationCharacter, HyphenationPushCharacterCount, HyphenationRemainCharacterCount, DisplayAlign, RelativeAlign, AllowedHeightScale, AllowedWidthScale, BlockProgressionDimension, BlockProgressionDimensionMinimum, BlockProgressionDimensionOptimum, BlockProgressionDimensionMaximum, ContentHeight, ContentWidth, Height, InlineProgressionDimension, InlineProgressionDimensionMinimum, InlineProgressionDimensionOptimum, InlineProgressionDimensionMaximum, MaxHeight, MaxWidth, MinHeight, MinWidth, Scaling, ScalingMethod, Width, HyphenationKeep, HyphenationLadderCount, LastLineEndIndent, LineHeight, LineHeightMinimum, LineHeightOptimum, LineHeightMaximum, LineHeightConditionality, LineHeightPrecedence, LineHeightShiftAdjustment, LineStackingStrategy, LinefeedTreatment, WhiteSpaceTreatment, TextAlign, TextAlignLast, TextIndent, WhiteSpaceCollapse, WrapOption, Character, LetterSpacing, LetterSpacingMinimum, LetterSpacingOptimum, LetterSpacingMaximum, LetterSpacingConditionality, LetterSpacingPrecedence, SuppressAtLineBreak, TextDecoration, TextShadow, TextTransform, TreatAsWordSpace, WordSpacing, WordSpacingMinimum, WordSpacingOptimum, WordSpacingMaximum, WordSpacingConditionality, WordSpacingPrecedence, color, ColorProfileName, RenderingIntent, Clear, Float, IntrusionDisplace, BreakAfter, BreakBefore, KeepTogether, KeepTogetherWithinLine, KeepTogetherWithinColumn, KeepTogetherWithinPage, KeepWithNext, KeepWithNextWithinLine, KeepWithNextWithinColumn, KeepWithNextWithinPage, KeepWithPrevious, KeepWithPreviousWithinLine, KeepWithPreviousWithinColumn, KeepWithPreviousWithinPage, Orphans, Widows, Clip, Overflow, ReferenceOrientation, Span, LeaderAlignment, LeaderPattern, LeaderPatternWidth, LeaderLength, LeaderLengthMinimum, LeaderLengthOptimum, LeaderLengthMaximum, RuleStyle, RuleThickness, ActiveState, AutoRestore, CaseName, CaseTitle, DestinationPlacementOffset, ExternalDestination, IndicateDestination, InternalDestination, ShowDestination, StartingState, SwitchTo, TargetPresentationContext, TargetProcessingContext, TargetStylesheet, IndexClass, IndexKey, PageNumberTreatment, MergeRangesAcrossIndexKeyReferences, MergeSequentialPageNumbers, MergePagesAcrossIndexKeyReferences, RefIndexKey, MarkerClassName, RetrieveBoundaryWithinTable, RetrieveClassName, RetrievePosition, RetrieveBoundary, RetrievePositionWithinTable, format, GroupingSeparator, GroupingSize, LetterValue, BlankOrNotBlank, ColumnCount, ColumnGap, Extent, FlowName, ForcePageCount, InitialPageNumber, MasterName, MasterReference, MaximumRepeats, MediaUsage, OddOrEven, PageHeight, PagePosition, PageWidth, Precedence, RegionName, FlowMapName, FlowMapReference, FlowNameReference, RegionNameReference, BorderAfterPrecedence, BorderBeforePrecedence, BorderCollapse, BorderEndPrecedence, BorderSeparation, BorderSeparationBlockProgressionDirection, BorderSeparationInlineProgressionDirection, BorderStartPrecedence, CaptionSide, ColumnNumber, ColumnWidth, EmptyCells, EndsRow, NumberColumnsRepeated, NumberColumnsSpanned, NumberRowsSpanned, StartsRow, TableLayout, TableOmitFooterAtBreak, TableOmitHeaderAtBreak, Direction, GlyphOrientationHorizontal, GlyphOrientationVertical, TextAltitude, TextDepth, UnicodeBidi, WritingMode, ChangeBarClass, ChangeBarColor, ChangeBarOffset, ChangeBarPlacement, ChangeBarStyle, ChangeBarWidth, ContentType, Id, IntrinsicScaleValue, PageCitationStrategy, ProvisionalLabelSeparation, ProvisionalDistanceBetweenStarts, RefId, ScaleOption, ScoreSpaces, src, Visibility, ZIndex, Cue, Font, PageBreakAfter, PageBreakBefore, PageBreakInside, Pause, Position, Size, XmlSpace, WhiteSpace, Lang;
        /// <summary>
        /// Every definition except the extension metadata group and PcDataElement lives in the
        /// formatting namespace registered in the constructor. PcDataElement is the child entry
        /// added wherever character content is accepted, and it has no namespace of its own.
        /// </summary>
        internal readonly FormattingElementDefinition PcDataElement, Root, Declarations, ColorProfile, PageSequence, PageSequenceWrapper, LayoutMasterSet, PageSequenceMaster, SinglePageMasterReference, RepeatablePageMasterReference, RepeatablePageMasterAlternatives, ConditionalPageMasterReference, SimplePageMaster, RegionBody, RegionBefore, RegionAfter, RegionStart, RegionEnd, Flow, StaticContent, Title, FlowMap, FlowAssignment, FlowSourceList, FlowNameSpecifier, FlowTargetList, RegionNameSpecifier, Block, BlockContainer, BidiOverride, CharacterElement, InitialPropertySet, ExternalGraphic, InstreamForeignObject, Inline, InlineContainer, Leader, PageNumber, PageNumberCitation, PageNumberCitationLast, FolioPrefix, FolioSuffix, ScalingValueCitation, TableAndCaption, Table, TableColumn, TableCaption, TableHeader, TableFooter, TableBody, TableRow, TableCell, ListBlock, ListItem, ListItemBody, ListItemLabel, BasicLink, MultiSwitch, MultiCase, MultiToggle, MultiProperties, MultiPropertySet, IndexPageNumberPrefix, IndexPageNumberSuffix, IndexRangeBegin, IndexRangeEnd, IndexKeyReference, IndexPageCitationList, IndexPageCitationListSeparator, IndexPageCitationRangeSeparator, BookmarkTree, Bookmark, BookmarkTitle, FloatElement, Footnote, FootnoteBody, ChangeBarBegin, ChangeBarEnd, Wrapper, Marker, RetrieveMarker, RetrieveTableMarker, DocumentProperties, DocumentTitle, DocumentAuthor, DocumentSubject, DocumentKeywords, DocumentCustom;

        /// <summary>
        /// Returns the same registry instance the constructor received; nothing in the class
        /// reassigns it.
        /// </summary>
        public Dalronia.Publisher.InputFormatRegistry Publisher {
            get {
                return publisher;
            }
        }

        /// <summary>
        /// Dereferences all three arguments without null checks, so a null tags, registry or
        /// schemaNames ends in a NullReferenceException partway through. The constructor also
        /// mutates the caller's TagTable by registering every attribute and element name it uses.
        /// Construction order matters throughout: parent properties before their components, all
        /// Add calls before the element definitions that receive Attributes, and all definitions
        /// before the AddChildren wiring.
        /// </summary>
        public XslFoSchema(TagTable tags, Dalronia.Publisher.InputFormatRegistry registry, Dalronia.Publisher.Input.Elements.SchemaNames schemaNames) {
            // Registers the namespace only when it is absent, so an entry already in the table
            // keeps its existing tag and code. Either way the indexer lookup below finds it.
            if (!tags.ContainsKey("http://www.w3.org/XML/1998/namespace")) {
                tags.RegisterTag("http://www.w3.org/XML/1998/namespace", 16777216);
            }

            // Same guard for the extensions namespace. That tag is used only by DocumentProperties
            // and its metadata children, so the guard keeps any earlier registration intact for
            // other users of the same table.
            if (!tags.ContainsKey("http://alt-soft.com/xml2pdf/extensions")) {
                tags.RegisterTag("http://alt-soft.com/xml2pdf/extensions", 805306368);
            }

            // Fetched through the indexer rather than taken from RegisterTag's return value, so
            // both the already-present path and the just-registered path produce the tag the same
            // way.
            Tag xmlNamespace = tags["http://www.w3.org/XML/1998/namespace"];

            // Used only for the six definitions from DocumentProperties through DocumentCustom.
            Tag extensionsNamespace = tags["http://alt-soft.com/xml2pdf/extensions"];

            publisher = registry;

            // Parsers taken from this table are registered in Attributes below but are not created
            // here, so the same instances are shared with whatever else holds the registry's
            // XmlIndex.
            PropertyTable properties = registry.XmlIndex;

            // Both are created with a null namespace and stay outside Attributes. They are
            // attached only to the metadata elements built near the end of the constructor.
            name = new CssValueParser((Tag)null, tags.RegisterTag("name", 3537));
            value = new CssValueParser((Tag)null, tags.RegisterTag("value", 5866));
            // Must exist before the first Add call, because Add writes into this dictionary;
            // moving this line below any Add would throw a NullReferenceException.
            Attributes = new IntDictionary<AttributeDefinition>();

            // Each attribute follows the same two-step pattern: construct the parser with its tag,
            // then Add it. Skipping the Add leaves the field set, but the attribute becomes
            // unreachable through Attributes and through every element definition that shares it.
            SourceDocument = new Dalronia.Xml.Css.Attributes.ForeignAttributesAttribute(null, tags.RegisterTag("source-document", 4973));
            Add(SourceDocument);
            Role = new Dalronia.Xml.Css.Attributes.TextDecorationAttribute(null, tags.RegisterTag("role", 4467));
            Add(Role);
            // AbsolutePosition gets a different parser type from RelativePosition, and
            // RelativePosition shares its type with the Position parser registered later.
            AbsolutePosition = new Dalronia.Xml.Css.Attributes.PositionAttribute(null, tags.RegisterTag("absolute-position", 9));
            Add(AbsolutePosition);
            RelativePosition = new Dalronia.Xml.Css.Attributes.PositionAttribute2(null, tags.RegisterTag("relative-position", 4375));
            Add(RelativePosition);
            // The four box offsets share one parser type and differ only in their tag.
            Top = new Dalronia.Xml.Css.Attributes.ContentAttribute(null, tags.RegisterTag("top", 5613));
            Add(Top);
            Right = new Dalronia.Xml.Css.Attributes.ContentAttribute(null, tags.RegisterTag("right", 4455));
            Add(Right);
            Bottom = new Dalronia.Xml.Css.Attributes.ContentAttribute(null, tags.RegisterTag("bottom", 618));
            Add(Bottom);
            Left = new Dalronia.Xml.Css.Attributes.ContentAttribute(null, tags.RegisterTag("left", 2990));
            Add(Left);
            // The aural properties through Volume are created as base CssValueParser objects. Any
            // value checking they get is whatever the base class does, unlike the specialised
            // subclasses used elsewhere.
            Azimuth = new CssValueParser((Tag)null, tags.RegisterTag("azimuth", 360));
            Add(Azimuth);
            CueAfter = new CssValueParser((Tag)null, tags.RegisterTag("cue-after", 1201));
            Add(CueAfter);
            CueBefore = new CssValueParser((Tag)null, tags.RegisterTag("cue-before", 1202));
            Add(CueBefore);
            Elevation = new CssValueParser((Tag)null, tags.RegisterTag("elevation", 1772));
            Add(Elevation);
            PauseAfter = new CssValueParser((Tag)null, tags.RegisterTag("pause-after", 3989));
            Add(PauseAfter);
            PauseBefore = new CssValueParser((Tag)null, tags.RegisterTag("pause-before", 3990));
            Add(PauseBefore);
            Pitch = new CssValueParser((Tag)null, tags.RegisterTag("pitch", 4036));
            Add(Pitch);
            PitchRange = new CssValueParser((Tag)null, tags.RegisterTag("pitch-range", 4038));
            Add(PitchRange);
            PlayDuring = new CssValueParser((Tag)null, tags.RegisterTag("play-during", 4066));
            Add(PlayDuring);
            Richness = new CssValueParser((Tag)null, tags.RegisterTag("richness", 4451));
            Add(Richness);
            Speak = new CssValueParser((Tag)null, tags.RegisterTag("speak", 5031));
            Add(Speak);
            SpeakHeader = new CssValueParser((Tag)null, tags.RegisterTag("speak-header", 5032));
            Add(SpeakHeader);
            SpeakNumeral = new CssValueParser((Tag)null, tags.RegisterTag("speak-numeral", 5033));
            Add(SpeakNumeral);
            SpeakPunctuation = new CssValueParser((Tag)null, tags.RegisterTag("speak-punctuation", 5034));
            Add(SpeakPunctuation);
            SpeechRate = new CssValueParser((Tag)null, tags.RegisterTag("speech-rate", 5041));
            Add(SpeechRate);
            Stress = new CssValueParser((Tag)null, tags.RegisterTag("stress", 5156));
            Add(Stress);
            VoiceFamily = new CssValueParser((Tag)null, tags.RegisterTag("voice-family", 5954));
            Add(VoiceFamily);
            Volume = new CssValueParser((Tag)null, tags.RegisterTag("volume", 5959));
            Add(Volume);
            // From here to the Margin shorthand, every entry comes from the registry's property
            // table rather than being built locally, and the order of these Add calls only sets
            // the order of insertion. Lookups in Attributes go by key, not position.
            Add(properties.BackgroundAttachment);
            Add(properties.BackgroundColor);
            Add(properties.BackgroundImage);
            Add(properties.BackgroundRepeat);
            Add(properties.BackgroundPositionHorizontal);
            Add(properties.BackgroundPositionVertical);
            Add(properties.BackgroundBreak);
            Add(properties.BackgroundOrigin);
            Add(properties.BackgroundSize);
            Add(properties.BackgroundClip);
            // Each writing-mode-relative side is registered as its shorthand followed by color,
            // style, width and the width's length and conditionality components, six entries per
            // side for before, after, start and end.
            Add(properties.BorderBefore);
            Add(properties.BorderBeforeColor);
            Add(properties.BorderBeforeStyle);
            Add(properties.BorderBeforeWidth);
            Add(properties.BorderBeforeWidthLength);
            Add(properties.BorderBeforeWidthConditionality);
            Add(properties.BorderAfter);
            Add(properties.BorderAfterColor);
            Add(properties.BorderAfterStyle);
            Add(properties.BorderAfterWidth);
            Add(properties.BorderAfterWidthLength);
            Add(properties.BorderAfterWidthConditionality);
            Add(properties.BorderStart);
            Add(properties.BorderStartColor);
            Add(properties.BorderStartStyle);
            Add(properties.BorderStartWidth);
            Add(properties.BorderStartWidthLength);
            Add(properties.BorderStartWidthConditionality);
            Add(properties.BorderEnd);
            Add(properties.BorderEndColor);
            Add(properties.BorderEndStyle);
            Add(properties.BorderEndWidth);
            Add(properties.BorderEndWidthLength);
            Add(properties.BorderEndWidthConditionality);
            // The absolute sides get only four entries each (shorthand, color, style, width), with
            // no length or conditionality components.
            Add(properties.BorderTop);
            Add(properties.BorderTopColor);
            Add(properties.BorderTopStyle);
            Add(properties.BorderTopWidth);
            Add(properties.BorderBottom);
            Add(properties.BorderBottomColor);
            Add(properties.BorderBottomStyle);
            Add(properties.BorderBottomWidth);
            Add(properties.BorderLeft);
            Add(properties.BorderLeftColor);
            Add(properties.BorderLeftStyle);
            Add(properties.BorderLeftWidth);
            Add(properties.BorderRight);
            Add(properties.BorderRightColor);
            Add(properties.BorderRightStyle);
            Add(properties.BorderRightWidth);
            // Break, image, radius and the grouped width, color and style shorthands follow the
            // per-side entries, with Border and BorderSpacing last.
            Add(properties.BorderBreak);
            Add(properties.BorderImage);
            Add(properties.BorderRadius);
            Add(properties.BorderWidth);
            Add(properties.BorderColor);
            Add(properties.BorderStyle);
            Add(properties.Border);
            Add(properties.BorderSpacing);
            // Padding follows the same split as borders: relative sides carry length and
            // conditionality components, while top, bottom, left and right are single entries, and
            // the Padding shorthand comes last.
            Add(properties.PaddingBefore);
            Add(properties.PaddingBeforeLength);
            Add(properties.PaddingBeforeConditionality);
            Add(properties.PaddingAfter);
            Add(properties.PaddingAfterLength);
            Add(properties.PaddingAfterConditionality);
            Add(properties.PaddingStart);
            Add(properties.PaddingStartLength);
            Add(properties.PaddingStartConditionality);
            Add(properties.PaddingEnd);
            Add(properties.PaddingEndLength);
            Add(properties.PaddingEndConditionality);
            Add(properties.PaddingTop);
            Add(properties.PaddingBottom);
            Add(properties.PaddingLeft);
            Add(properties.PaddingRight);
            Add(properties.Padding);
            Add(properties.MarginTop);
            Add(properties.MarginBottom);
            Add(properties.MarginLeft);
            Add(properties.MarginRight);
            // Each space property is registered with five components (minimum, optimum, maximum,
            // conditionality, precedence) after its main entry. Before and after come first, then
            // the two indents, then end and start.
            Add(properties.SpaceBefore);
            Add(properties.SpaceBeforeMinimum);
            Add(properties.SpaceBeforeOptimum);
            Add(properties.SpaceBeforeMaximum);
            Add(properties.SpaceBeforeConditionality);
            Add(properties.SpaceBeforePrecedence);
            Add(properties.SpaceAfter);
            Add(properties.SpaceAfterMinimum);
            Add(properties.SpaceAfterOptimum);
            Add(properties.SpaceAfterMaximum);
            Add(properties.SpaceAfterConditionality);
            Add(properties.SpaceAfterPrecedence);
            Add(properties.StartIndent);
            Add(properties.EndIndent);
            Add(properties.SpaceEnd);
            Add(properties.SpaceEndMinimum);
            Add(properties.SpaceEndOptimum);
            Add(properties.SpaceEndMaximum);
            Add(properties.SpaceEndConditionality);
            Add(properties.SpaceEndPrecedence);
            Add(properties.SpaceStart);
            Add(properties.SpaceStartMinimum);
            Add(properties.SpaceStartOptimum);
            Add(properties.SpaceStartMaximum);
            Add(properties.SpaceStartConditionality);
            Add(properties.SpaceStartPrecedence);
            Add(properties.Margin);

            // The font parsers are built one by one and each is Added right away. They must all
            // exist before the font shorthand near the end, which takes five of them as its
            // component readers.
            FontFamily = new Dalronia.Xml.Css.Attributes2.FontFamilyProperty((Tag)null, tags.RegisterTag("font-family", 2181));
            Add(FontFamily);

            FontSelectionStrategy = new Dalronia.Xml.Css.Attributes.OverflowWrapAttribute(null, tags.RegisterTag("font-selection-strategy", 2201));
            Add(FontSelectionStrategy);

            // Worked key example: the tag is registered with 2203 and the namespace is null, so
            // Add stores this parser under 2203 + 0 = 2203.
            FontSize = new Dalronia.Xml.Css.Attributes2.FontSizeAttribute((Tag)null, tags.RegisterTag("font-size", 2203));
            Add(FontSize);

            FontStretch = new Dalronia.Xml.Css.Attributes2.FontStretchAttribute(null, tags.RegisterTag("font-stretch", 2211));
            Add(FontStretch);

            FontSizeAdjust = new Dalronia.Xml.Css.Attributes2.TextDecorationSkipAttribute(null, tags.RegisterTag("font-size-adjust", 2204));
            Add(FontSizeAdjust);

            FontStyle = new Dalronia.Xml.Css.Attributes2.FontStyleProperty((Tag)null, tags.RegisterTag("font-style", 2213));
            Add(FontStyle);

            FontVariant = new Dalronia.Xml.Css.Attributes2.FontVariantAttribute(null, tags.RegisterTag("font-variant", 2220));
            Add(FontVariant);

            FontWeight = new Dalronia.Xml.Css.Attributes2.FontWeightProperty((Tag)null, tags.RegisterTag("font-weight", 2222));
            Add(FontWeight);

            // Country, Language and Script are plain base parsers, like the aural group.
            Country = new CssValueParser((Tag)null, tags.RegisterTag("country", 1140));
            Add(Country);

            Language = new CssValueParser((Tag)null, tags.RegisterTag("language", 2910));
            Add(Language);

            Script = new CssValueParser((Tag)null, tags.RegisterTag("script", 4616));
            Add(Script);

            // The two Boolean constructor arguments vary between attributes built with this type
            // and its sibling types. Hyphenate passes false then true, while Precedence, built
            // with the same type, passes false then false.
            Hyphenate = new Dalronia.Xml.Css.Attributes.InheritableBooleanAttribute(null, tags.RegisterTag("hyphenate", 2594), false, true);
            Add(Hyphenate);

            HyphenationCharacter = new Dalronia.Xml.Css.Attributes.ContentAttribute(null, tags.RegisterTag("hyphenation-character", 2595));
            Add(HyphenationCharacter);

            // Both character counts share one parser type and differ only in tag.
            HyphenationPushCharacterCount = new Dalronia.Xml.Css.Attributes.CountAttribute(null, tags.RegisterTag("hyphenation-push-character-count", 2598));
            Add(HyphenationPushCharacterCount);

            HyphenationRemainCharacterCount = new Dalronia.Xml.Css.Attributes.CountAttribute(null, tags.RegisterTag("hyphenation-remain-character-count", 2600));
            Add(HyphenationRemainCharacterCount);
            // Three alignment properties come from the registry table and are interleaved with the
            // locally built DisplayAlign; DominantBaseline follows it.
            Add(properties.AlignmentAdjust);
            Add(properties.AlignmentBaseline);
            Add(properties.BaselineShift);
            DisplayAlign = new Dalronia.Xml.Css.Attributes.AlignmentAttribute(null, tags.RegisterTag("display-align", 1553));
            Add(DisplayAlign);
            Add(properties.DominantBaseline);

            RelativeAlign = new Dalronia.Xml.Css.Attributes.AlignmentBaselineAttribute(null, tags.RegisterTag("relative-align", 4370));
            Add(RelativeAlign);

            AllowedHeightScale = new Dalronia.Xml.Css.Attributes.ListAttribute(null, tags.RegisterTag("allowed-height-scale", 106));
            Add(AllowedHeightScale);

            AllowedWidthScale = new Dalronia.Xml.Css.Attributes.ListAttribute(null, tags.RegisterTag("allowed-width-scale", 107));
            Add(AllowedWidthScale);

            // Must be created before the three component parsers below, because each takes this
            // instance as its parent argument; reordering would pass null.
            BlockProgressionDimension = new Dalronia.Xml.Css.Attributes2.ClearAttribute(null, tags.RegisterTag("block-progression-dimension", 500));
            Add(BlockProgressionDimension);

            // Components receive the parent parser as a constructor argument, tying each of them
            // to BlockProgressionDimension. The tag numbers for minimum, optimum and maximum are
            // independent of one another and are not sequential in that order.
            BlockProgressionDimensionMinimum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("block-progression-dimension.minimum", 502), BlockProgressionDimension);
            Add(BlockProgressionDimensionMinimum);

            BlockProgressionDimensionOptimum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("block-progression-dimension.optimum", 503), BlockProgressionDimension);
            Add(BlockProgressionDimensionOptimum);

            BlockProgressionDimensionMaximum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("block-progression-dimension.maximum", 501), BlockProgressionDimension);
            Add(BlockProgressionDimensionMaximum);

            ContentHeight = new Dalronia.Xml.Css.Attributes.ScaleToFitAttribute(null, tags.RegisterTag("content-height", 1083));
            Add(ContentHeight);

            ContentWidth = new Dalronia.Xml.Css.Attributes.ScaleToFitAttribute(null, tags.RegisterTag("content-width", 1093));
            Add(ContentWidth);

            // Height, the four min and max bounds, and Width share the parser type used for the
            // two progression dimensions, but they have no component parsers of their own.
            Height = new Dalronia.Xml.Css.Attributes2.ClearAttribute(null, tags.RegisterTag("height", 2486));
            Add(Height);

            // Same three-component pattern as BlockProgressionDimension, with this instance as the
            // parent.
            InlineProgressionDimension = new Dalronia.Xml.Css.Attributes2.ClearAttribute(null, tags.RegisterTag("inline-progression-dimension", 2727));
            Add(InlineProgressionDimension);

            InlineProgressionDimensionMinimum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("inline-progression-dimension.minimum", 2729), InlineProgressionDimension);
            Add(InlineProgressionDimensionMinimum);

            InlineProgressionDimensionOptimum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("inline-progression-dimension.optimum", 2730), InlineProgressionDimension);
            Add(InlineProgressionDimensionOptimum);

            InlineProgressionDimensionMaximum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("inline-progression-dimension.maximum", 2728), InlineProgressionDimension);
            Add(InlineProgressionDimensionMaximum);

            MaxHeight = new Dalronia.Xml.Css.Attributes2.ClearAttribute(null, tags.RegisterTag("max-height", 3309));
            Add(MaxHeight);

            MaxWidth = new Dalronia.Xml.Css.Attributes2.ClearAttribute(null, tags.RegisterTag("max-width", 3327));
            Add(MaxWidth);

            MinHeight = new Dalronia.Xml.Css.Attributes2.ClearAttribute(null, tags.RegisterTag("min-height", 3399));
            Add(MinHeight);

            MinWidth = new Dalronia.Xml.Css.Attributes2.ClearAttribute(null, tags.RegisterTag("min-width", 3429));
            Add(MinWidth);

            Scaling = new Dalronia.Xml.Css.Attributes.ScaleUniformityAttribute(null, tags.RegisterTag("scaling", 4587));
            Add(Scaling);

            ScalingMethod = new Dalronia.Xml.Css.Attributes.ImageScalingAttribute(null, tags.RegisterTag("scaling-method", 4588));
            Add(ScalingMethod);

            Width = new Dalronia.Xml.Css.Attributes2.ClearAttribute(null, tags.RegisterTag("width", 5996));
            Add(Width);

            // The hyphenation keep and ladder count get unrelated parser types. The first shares
            // its type with the page-break-before and page-break-after parsers registered later.
            HyphenationKeep = new Dalronia.Xml.Css.Attributes.BreakBeforeAttribute(null, tags.RegisterTag("hyphenation-keep", 2596));
            Add(HyphenationKeep);

            HyphenationLadderCount = new Dalronia.Xml.Css.Attributes.LimitAttribute(null, tags.RegisterTag("hyphenation-ladder-count", 2597));
            Add(HyphenationLadderCount);

            LastLineEndIndent = new Dalronia.Xml.Css.Attributes2.ListStylePositionAttribute(null, tags.RegisterTag("last-line-end-indent", 2924));
            Add(LastLineEndIndent);

            // LineHeight is the parent of five components. The three range components use one
            // parser type, while conditionality and precedence use their own types, all taking
            // this instance as the parent.
            LineHeight = new Dalronia.Xml.Css.Attributes2.LineHeightProperty(null, tags.RegisterTag("line-height", 3054));
            Add(LineHeight);

            LineHeightMinimum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("line-height.minimum", 3057), LineHeight);
            Add(LineHeightMinimum);

            LineHeightOptimum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("line-height.optimum", 3058), LineHeight);
            Add(LineHeightOptimum);

            LineHeightMaximum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("line-height.maximum", 3056), LineHeight);
            Add(LineHeightMaximum);

            // The conditionality and precedence components here come from the Formatting
            // sub-namespace. The border precedence parsers registered later use a different
            // ForceAttribute type with no parent.
            LineHeightConditionality = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalityAttribute(null, tags.RegisterTag("line-height.conditionality", 3055), LineHeight);
            Add(LineHeightConditionality);

            LineHeightPrecedence = new Dalronia.Xml.Css.Attributes.Formatting.ForceAttribute(null, tags.RegisterTag("line-height.precedence", 3059), LineHeight);
            Add(LineHeightPrecedence);

            LineHeightShiftAdjustment = new Dalronia.Xml.Css.Attributes.ConsiderShiftsAttribute(null, tags.RegisterTag("line-height-shift-adjustment", 3061));
            Add(LineHeightShiftAdjustment);

            LineStackingStrategy = new Dalronia.Xml.Css.Attributes.LineStackingStrategyAttribute(null, tags.RegisterTag("line-stacking-strategy", 3073));
            Add(LineStackingStrategy);

            // The whitespace handling attributes (linefeed, whitespace treatment, collapse, wrap)
            // each get their own parser type, so they are parsed independently of the white-space
            // shorthand registered near the end.
            LinefeedTreatment = new Dalronia.Xml.Css.Attributes.LinefeedTreatmentAttribute(null, tags.RegisterTag("linefeed-treatment", 3053));
            Add(LinefeedTreatment);

            WhiteSpaceTreatment = new Dalronia.Xml.Css.Attributes.WhiteSpaceTreatmentAttribute(null, tags.RegisterTag("white-space-treatment", 5991));
            Add(WhiteSpaceTreatment);

            TextAlign = new Dalronia.Xml.Css.Attributes.TextAlignAttribute(null, tags.RegisterTag("text-align", 5455));
            Add(TextAlign);

            TextAlignLast = new Dalronia.Xml.Css.Attributes.TextAlignLastAttribute(null, tags.RegisterTag("text-align-last", 5456));
            Add(TextAlignLast);

            TextIndent = new Dalronia.Xml.Css.Attributes2.ListStylePositionAttribute(null, tags.RegisterTag("text-indent", 5487));
            Add(TextIndent);

            WhiteSpaceCollapse = new Dalronia.Xml.Css.Attributes.BooleanFlagAttribute(null, tags.RegisterTag("white-space-collapse", 5990));
            Add(WhiteSpaceCollapse);

            WrapOption = new Dalronia.Xml.Css.Attributes.WrapOptionAttribute2(null, tags.RegisterTag("wrap-option", 6037));
            Add(WrapOption);

            Character = new Dalronia.Xml.Css.Attributes.NumberAttribute(null, tags.RegisterTag("character", 810));
            Add(Character);

            // LetterSpacing and WordSpacing repeat the five-component pattern used for LineHeight,
            // each with its own instance as the parent of all five components.
            LetterSpacing = new Dalronia.Xml.Css.Attributes2.SpacingAttribute(null, tags.RegisterTag("letter-spacing", 3013));
            Add(LetterSpacing);

            LetterSpacingMinimum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("letter-spacing.minimum", 3016), LetterSpacing);
            Add(LetterSpacingMinimum);

            LetterSpacingOptimum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("letter-spacing.optimum", 3017), LetterSpacing);
            Add(LetterSpacingOptimum);

            LetterSpacingMaximum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("letter-spacing.maximum", 3015), LetterSpacing);
            Add(LetterSpacingMaximum);

            LetterSpacingConditionality = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalityAttribute(null, tags.RegisterTag("letter-spacing.conditionality", 3014), LetterSpacing);
            Add(LetterSpacingConditionality);

            LetterSpacingPrecedence = new Dalronia.Xml.Css.Attributes.Formatting.ForceAttribute(null, tags.RegisterTag("letter-spacing.precedence", 3018), LetterSpacing);
            Add(LetterSpacingPrecedence);

            // The text decoration parser type here is the same one used for Role near the start of
            // the constructor.
            SuppressAtLineBreak = new Dalronia.Xml.Css.Attributes.RetainSuppressAttribute(null, tags.RegisterTag("suppress-at-line-break", 5258));
            Add(SuppressAtLineBreak);

            TextDecoration = new Dalronia.Xml.Css.Attributes.TextDecorationAttribute(null, tags.RegisterTag("text-decoration", 5478));
            Add(TextDecoration);

            TextShadow = new Dalronia.Xml.Css.Attributes2.QuotesAttribute2(null, tags.RegisterTag("text-shadow", 5524));
            Add(TextShadow);

            TextTransform = new Dalronia.Xml.Css.Attributes2.TextTransformAttribute(null, tags.RegisterTag("text-transform", 5527));
            Add(TextTransform);

            TreatAsWordSpace = new Dalronia.Xml.Css.Attributes.AutoBooleanAttribute(null, tags.RegisterTag("treat-as-word-space", 5657));
            Add(TreatAsWordSpace);

            WordSpacing = new Dalronia.Xml.Css.Attributes2.SpacingAttribute(null, tags.RegisterTag("word-spacing", 6009));
            Add(WordSpacing);

            WordSpacingMinimum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("word-spacing.minimum", 6012), WordSpacing);
            Add(WordSpacingMinimum);

            WordSpacingOptimum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("word-spacing.optimum", 6013), WordSpacing);
            Add(WordSpacingOptimum);

            WordSpacingMaximum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("word-spacing.maximum", 6011), WordSpacing);
            Add(WordSpacingMaximum);

            WordSpacingConditionality = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalityAttribute(null, tags.RegisterTag("word-spacing.conditionality", 6010), WordSpacing);
            Add(WordSpacingConditionality);

            WordSpacingPrecedence = new Dalronia.Xml.Css.Attributes.Formatting.ForceAttribute(null, tags.RegisterTag("word-spacing.precedence", 6014), WordSpacing);
            Add(WordSpacingPrecedence);

            // The field is named color and used as it stands; its key is 940 + 0 = 940.
            color = new Dalronia.Xml.Css.Attributes2.NoneAttribute((Tag)null, tags.RegisterTag("color", 940));
            Add(color);

            ColorProfileName = new Dalronia.Xml.Css.Attributes.MeasureAttribute(null, tags.RegisterTag("color-profile-name", 954));
            Add(ColorProfileName);

            RenderingIntent = new Dalronia.Xml.Css.Attributes.RenderingIntentAttribute(null, tags.RegisterTag("rendering-intent", 4396));
            Add(RenderingIntent);

            // Clear, Float and IntrusionDisplace each get a distinct parser type.
            Clear = new Dalronia.Xml.Css.Attributes.DividerAttribute(null, tags.RegisterTag("clear", 860));
            Add(Clear);

            Float = new Dalronia.Xml.Css.Attributes.PageSideAttribute(null, tags.RegisterTag("float", 2120));
            Add(Float);

            IntrusionDisplace = new Dalronia.Xml.Css.Attributes.WrapOptionAttribute(null, tags.RegisterTag("intrusion-displace", 2775));
            Add(IntrusionDisplace);

            // BreakAfter and BreakBefore share one type, which differs from the type used for the
            // later page-break-* parsers.
            BreakAfter = new Dalronia.Xml.Css.Attributes.PageBreakAttribute(null, tags.RegisterTag("break-after", 628));
            Add(BreakAfter);

            BreakBefore = new Dalronia.Xml.Css.Attributes.PageBreakAttribute(null, tags.RegisterTag("break-before", 629));
            Add(BreakBefore);

            // Twelve keep parsers follow, all of this one type: the three bases and three
            // within-line, within-column and within-page variants of each. Unlike the dimension
            // and spacing components, none receives its base as a parent argument, so each is
            // parsed on its own.
            KeepTogether = new Dalronia.Xml.Css.Attributes.KeepTogetherAttribute(null, tags.RegisterTag("keep-together", 2856));
            Add(KeepTogether);

            KeepTogetherWithinLine = new Dalronia.Xml.Css.Attributes.KeepTogetherAttribute(null, tags.RegisterTag("keep-together.within-line", 2858));
            Add(KeepTogetherWithinLine);

            KeepTogetherWithinColumn = new Dalronia.Xml.Css.Attributes.KeepTogetherAttribute(null, tags.RegisterTag("keep-together.within-column", 2857));
            Add(KeepTogetherWithinColumn);

            KeepTogetherWithinPage = new Dalronia.Xml.Css.Attributes.KeepTogetherAttribute(null, tags.RegisterTag("keep-together.within-page", 2859));
            Add(KeepTogetherWithinPage);

            KeepWithNext = new Dalronia.Xml.Css.Attributes.KeepTogetherAttribute(null, tags.RegisterTag("keep-with-next", 2860));
            Add(KeepWithNext);

            KeepWithNextWithinLine = new Dalronia.Xml.Css.Attributes.KeepTogetherAttribute(null, tags.RegisterTag("keep-with-next.within-line", 2862));
            Add(KeepWithNextWithinLine);

            KeepWithNextWithinColumn = new Dalronia.Xml.Css.Attributes.KeepTogetherAttribute(null, tags.RegisterTag("keep-with-next.within-column", 2861));
            Add(KeepWithNextWithinColumn);

            KeepWithNextWithinPage = new Dalronia.Xml.Css.Attributes.KeepTogetherAttribute(null, tags.RegisterTag("keep-with-next.within-page", 2863));
            Add(KeepWithNextWithinPage);

            KeepWithPrevious = new Dalronia.Xml.Css.Attributes.KeepTogetherAttribute(null, tags.RegisterTag("keep-with-previous", 2864));
            Add(KeepWithPrevious);

            KeepWithPreviousWithinLine = new Dalronia.Xml.Css.Attributes.KeepTogetherAttribute(null, tags.RegisterTag("keep-with-previous.within-line", 2866));
            Add(KeepWithPreviousWithinLine);

            KeepWithPreviousWithinColumn = new Dalronia.Xml.Css.Attributes.KeepTogetherAttribute(null, tags.RegisterTag("keep-with-previous.within-column", 2865));
            Add(KeepWithPreviousWithinColumn);

            KeepWithPreviousWithinPage = new Dalronia.Xml.Css.Attributes.KeepTogetherAttribute(null, tags.RegisterTag("keep-with-previous.within-page", 2867));
            Add(KeepWithPreviousWithinPage);

            // Orphans and Widows share one parser type and differ only in tag.
            Orphans = new Dalronia.Xml.Css.Attributes2.OrphansProperty(null, tags.RegisterTag("orphans", 3838));
            Add(Orphans);

            Widows = new Dalronia.Xml.Css.Attributes2.OrphansProperty(null, tags.RegisterTag("widows", 5995));
            Add(Widows);

            Clip = new Dalronia.Xml.Css.Attributes2.ClipAttribute(null, tags.RegisterTag("clip", 871));
            Add(Clip);

            Overflow = new Dalronia.Xml.Css.Attributes.OverflowAttribute(null, tags.RegisterTag("overflow", 3861));
            Add(Overflow);

            ReferenceOrientation = new Dalronia.Xml.Css.Attributes.ReferenceOrientationAttribute(null, tags.RegisterTag("reference-orientation", 4317));
            Add(ReferenceOrientation);

            Span = new Dalronia.Xml.Css.Attributes.NoneOrAllAttribute(null, tags.RegisterTag("span", 5018));
            Add(Span);

            LeaderAlignment = new Dalronia.Xml.Css.Attributes.ReferenceAreaAttribute(null, tags.RegisterTag("leader-alignment", 2975));
            Add(LeaderAlignment);

            LeaderPattern = new Dalronia.Xml.Css.Attributes.LeaderPatternAttribute(null, tags.RegisterTag("leader-pattern", 2983));
            Add(LeaderPattern);

            LeaderPatternWidth = new Dalronia.Xml.Css.Attributes.AlignmentAttribute2(null, tags.RegisterTag("leader-pattern-width", 2984));
            Add(LeaderPatternWidth);

            // LeaderLength is the parent passed to its three range components, in the same way as
            // BlockProgressionDimension.
            LeaderLength = new Dalronia.Xml.Css.Attributes.DimensionAttribute(null, tags.RegisterTag("leader-length", 2978));
            Add(LeaderLength);

            LeaderLengthMinimum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("leader-length.minimum", 2980), LeaderLength);
            Add(LeaderLengthMinimum);

            LeaderLengthOptimum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("leader-length.optimum", 2981), LeaderLength);
            Add(LeaderLengthOptimum);

            LeaderLengthMaximum = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("leader-length.maximum", 2979), LeaderLength);
            Add(LeaderLengthMaximum);

            RuleStyle = new Dalronia.Xml.Css.Attributes.BorderStyleAttribute2(null, tags.RegisterTag("rule-style", 4550));
            Add(RuleStyle);

            RuleThickness = new Dalronia.Xml.Css.Attributes.ScaleAttribute2(null, tags.RegisterTag("rule-thickness", 4551));
            Add(RuleThickness);

            // The attributes for the multi-* elements come next. AutoRestore and
            // IndicateDestination use the Boolean parser with different second flags: true for the
            // first and false for the second.
            ActiveState = new Dalronia.Xml.Css.Attributes.PseudoClassAttribute(null, tags.RegisterTag("active-state", 49));
            Add(ActiveState);

            AutoRestore = new Dalronia.Xml.Css.Attributes.BooleanAttribute(null, tags.RegisterTag("auto-restore", 335), false, true);
            Add(AutoRestore);

            CaseName = new Dalronia.Xml.Css.Attributes.ZeroOrLengthAttribute(null, tags.RegisterTag("case-name", 733));
            Add(CaseName);

            CaseTitle = new Dalronia.Xml.Css.Attributes.FallbackAttribute(null, tags.RegisterTag("case-title", 737));
            Add(CaseTitle);

            DestinationPlacementOffset = new Dalronia.Xml.Css.Attributes.OffsetAttribute(null, tags.RegisterTag("destination-placement-offset", 1497));
            Add(DestinationPlacementOffset);

            ExternalDestination = new Dalronia.Xml.Css.Attributes.FallbackAttribute(null, tags.RegisterTag("external-destination", 1923));
            Add(ExternalDestination);

            IndicateDestination = new Dalronia.Xml.Css.Attributes.BooleanAttribute(null, tags.RegisterTag("indicate-destination", 2714), false, false);
            Add(IndicateDestination);

            InternalDestination = new Dalronia.Xml.Css.Attributes.FallbackAttribute(null, tags.RegisterTag("internal-destination", 2762));
            Add(InternalDestination);

            ShowDestination = new Dalronia.Xml.Css.Attributes.ReplaceModeAttribute(null, tags.RegisterTag("show-destination", 4795));
            Add(ShowDestination);

            StartingState = new Dalronia.Xml.Css.Attributes.VisibilityAttribute(null, tags.RegisterTag("starting-state", 5102));
            Add(StartingState);

            SwitchTo = new Dalronia.Xml.Css.Attributes.ForeignPrecedenceAttribute(null, tags.RegisterTag("switch-to", 5279));
            Add(SwitchTo);

            TargetPresentationContext = new Dalronia.Xml.Css.Attributes.UseTargetContextAttribute(null, tags.RegisterTag("target-presentation-context", 5396));
            Add(TargetPresentationContext);

            TargetProcessingContext = new Dalronia.Xml.Css.Attributes.DocumentRootAttribute(null, tags.RegisterTag("target-processing-context", 5397));
            Add(TargetProcessingContext);

            TargetStylesheet = new Dalronia.Xml.Css.Attributes.UseNormalStylesheetAttribute(null, tags.RegisterTag("target-stylesheet", 5402));
            Add(TargetStylesheet);

            // Several name and reference style attributes (index class and key, ref-index-key,
            // master names, ref-id) share one parser type, while marker, retrieve, flow and region
            // names share another.
            IndexClass = new Dalronia.Xml.Css.Attributes.FallbackAttribute(null, tags.RegisterTag("index-class", 2686));
            Add(IndexClass);

            IndexKey = new Dalronia.Xml.Css.Attributes.FallbackAttribute(null, tags.RegisterTag("index-key", 2699));
            Add(IndexKey);

            PageNumberTreatment = new Dalronia.Xml.Css.Attributes.LinkAttribute(null, tags.RegisterTag("page-number-treatment", 3915));
            Add(PageNumberTreatment);

            // The three merge attributes share one parser type; only the tag tells them apart in
            // Attributes.
            MergeRangesAcrossIndexKeyReferences = new Dalronia.Xml.Css.Attributes.BorderMergeAttribute(null, tags.RegisterTag("merge-ranges-across-index-key-references", 3372));
            Add(MergeRangesAcrossIndexKeyReferences);

            MergeSequentialPageNumbers = new Dalronia.Xml.Css.Attributes.BorderMergeAttribute(null, tags.RegisterTag("merge-sequential-page-numbers", 3373));
            Add(MergeSequentialPageNumbers);

            MergePagesAcrossIndexKeyReferences = new Dalronia.Xml.Css.Attributes.BorderMergeAttribute(null, tags.RegisterTag("merge-pages-across-index-key-references", 3371));
            Add(MergePagesAcrossIndexKeyReferences);

            RefIndexKey = new Dalronia.Xml.Css.Attributes.FallbackAttribute(null, tags.RegisterTag("ref-index-key", 4324));
            Add(RefIndexKey);

            MarkerClassName = new Dalronia.Xml.Css.Attributes.ZeroOrLengthAttribute(null, tags.RegisterTag("marker-class-name", 3253));
            Add(MarkerClassName);

            // The four retrieve attributes each get a different type, even the two boundary ones,
            // so each accepts its own value set.
            RetrieveBoundaryWithinTable = new Dalronia.Xml.Css.Attributes.TableBoundaryAttribute(null, tags.RegisterTag("retrieve-boundary-within-table", 4425));
            Add(RetrieveBoundaryWithinTable);

            RetrieveClassName = new Dalronia.Xml.Css.Attributes.ZeroOrLengthAttribute(null, tags.RegisterTag("retrieve-class-name", 4426));
            Add(RetrieveClassName);

            RetrievePosition = new Dalronia.Xml.Css.Attributes.RetrievePositionAttribute(null, tags.RegisterTag("retrieve-position", 4428));
            Add(RetrievePosition);

            RetrieveBoundary = new Dalronia.Xml.Css.Attributes.ScopeAttribute(null, tags.RegisterTag("retrieve-boundary", 4424));
            Add(RetrieveBoundary);

            RetrievePositionWithinTable = new Dalronia.Xml.Css.Attributes.RetrieveBoundaryAttribute(null, tags.RegisterTag("retrieve-position-within-table", 4429));
            Add(RetrievePositionWithinTable);

            // Named format and used as it stands; its parser type is chosen here like the rest.
            format = new Dalronia.Xml.Css.Attributes.OpacityAttribute(null, tags.RegisterTag("format", 2253));
            Add(format);

            GroupingSeparator = new Dalronia.Xml.Css.Attributes.NumberAttribute(null, tags.RegisterTag("grouping-separator", 2394));
            Add(GroupingSeparator);

            GroupingSize = new Dalronia.Xml.Css.Attributes.StretchAttribute(null, tags.RegisterTag("grouping-size", 2395));
            Add(GroupingSize);

            LetterValue = new Dalronia.Xml.Css.Attributes.LetterSchemeAttribute(null, tags.RegisterTag("letter-value", 3019));
            Add(LetterValue);

            // The page-master and page-sequence attributes run from here to RegionName.
            BlankOrNotBlank = new Dalronia.Xml.Css.Attributes.BlankOrNotBlankAttribute(null, tags.RegisterTag("blank-or-not-blank", 479));
            Add(BlankOrNotBlank);

            ColumnCount = new Dalronia.Xml.Css.Attributes.ScaleAttribute(null, tags.RegisterTag("column-count", 970));
            Add(ColumnCount);

            ColumnGap = new Dalronia.Xml.Css.Attributes.FontSizeAttribute(null, tags.RegisterTag("column-gap", 973));
            Add(ColumnGap);

            Extent = new Dalronia.Xml.Css.Attributes.MarginAttribute(null, tags.RegisterTag("extent", 1920));
            Add(Extent);

            FlowName = new Dalronia.Xml.Css.Attributes.ZeroOrLengthAttribute(null, tags.RegisterTag("flow-name", 2133));
            Add(FlowName);

            ForcePageCount = new Dalronia.Xml.Css.Attributes.ForcePageAttribute(null, tags.RegisterTag("force-page-count", 2246));
            Add(ForcePageCount);

            InitialPageNumber = new Dalronia.Xml.Css.Attributes.BreakParityAttribute(null, tags.RegisterTag("initial-page-number", 2718));
            Add(InitialPageNumber);

            MasterName = new Dalronia.Xml.Css.Attributes.FallbackAttribute(null, tags.RegisterTag("master-name", 3284));
            Add(MasterName);

            MasterReference = new Dalronia.Xml.Css.Attributes.FallbackAttribute(null, tags.RegisterTag("master-reference", 3287));
            Add(MasterReference);

            MaximumRepeats = new Dalronia.Xml.Css.Attributes.LimitLengthAttribute(null, tags.RegisterTag("maximum-repeats", 3313));
            Add(MaximumRepeats);

            MediaUsage = new Dalronia.Xml.Css.Attributes.ScaleModeAttribute(null, tags.RegisterTag("media-usage", 3352));
            Add(MediaUsage);

            OddOrEven = new Dalronia.Xml.Css.Attributes.PageParityAttribute(null, tags.RegisterTag("odd-or-even", 3730));
            Add(OddOrEven);

            // PageHeight and PageWidth share one parser type.
            PageHeight = new Dalronia.Xml.Css.Attributes.ContentLengthAttribute(null, tags.RegisterTag("page-height", 3906));
            Add(PageHeight);

            PagePosition = new Dalronia.Xml.Css.Attributes.PageSelectAttribute(null, tags.RegisterTag("page-position", 3918));
            Add(PagePosition);

            PageWidth = new Dalronia.Xml.Css.Attributes.ContentLengthAttribute(null, tags.RegisterTag("page-width", 3932));
            Add(PageWidth);

            Precedence = new Dalronia.Xml.Css.Attributes.InheritableBooleanAttribute(null, tags.RegisterTag("precedence", 4099), false, false);
            Add(Precedence);

            RegionName = new Dalronia.Xml.Css.Attributes.RegionNameAttribute(null, tags.RegisterTag("region-name", 4347));
            Add(RegionName);

            // The flow-map names and references reuse the name parser type used by flow-name and
            // marker-class-name.
            FlowMapName = new Dalronia.Xml.Css.Attributes.ZeroOrLengthAttribute(null, tags.RegisterTag("flow-map-name", 2131));
            Add(FlowMapName);

            FlowMapReference = new Dalronia.Xml.Css.Attributes.ZeroOrLengthAttribute(null, tags.RegisterTag("flow-map-reference", 2132));
            Add(FlowMapReference);

            FlowNameReference = new Dalronia.Xml.Css.Attributes.ZeroOrLengthAttribute(null, tags.RegisterTag("flow-name-reference", 2134));
            Add(FlowNameReference);

            RegionNameReference = new Dalronia.Xml.Css.Attributes.ZeroOrLengthAttribute(null, tags.RegisterTag("region-name-reference", 4348));
            Add(RegionNameReference);

            // Uses the ForceAttribute from the Css.Attributes namespace, which takes no parent. It
            // is a different type from the Formatting ForceAttribute used for line-height and
            // spacing precedence.
            BorderAfterPrecedence = new Dalronia.Xml.Css.Attributes.ForceAttribute(null, tags.RegisterTag("border-after-precedence", 543));
            Add(BorderAfterPrecedence);

            BorderBeforePrecedence = new Dalronia.Xml.Css.Attributes.ForceAttribute(null, tags.RegisterTag("border-before-precedence", 550));
            Add(BorderBeforePrecedence);

            BorderCollapse = new Dalronia.Xml.Css.Attributes.BorderCollapseAttribute(null, tags.RegisterTag("border-collapse", 564));
            Add(BorderCollapse);

            BorderEndPrecedence = new Dalronia.Xml.Css.Attributes.ForceAttribute(null, tags.RegisterTag("border-end-precedence", 568));
            Add(BorderEndPrecedence);

            // BorderSeparation is the parent passed to its two directional components, which reuse
            // the range component type.
            BorderSeparation = new Dalronia.Xml.Css.Attributes.LayoutFlagAttribute(null, tags.RegisterTag("border-separation", 599));
            Add(BorderSeparation);

            BorderSeparationBlockProgressionDirection = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("border-separation.block-progression-direction", 600), BorderSeparation);
            Add(BorderSeparationBlockProgressionDirection);

            BorderSeparationInlineProgressionDirection = new Dalronia.Xml.Css.Attributes.Formatting.ConditionalBreakAttribute(null, tags.RegisterTag("border-separation.inline-progression-direction", 601), BorderSeparation);
            Add(BorderSeparationInlineProgressionDirection);

            BorderStartPrecedence = new Dalronia.Xml.Css.Attributes.ForceAttribute(null, tags.RegisterTag("border-start-precedence", 605));
            Add(BorderStartPrecedence);

            CaptionSide = new Dalronia.Xml.Css.Attributes.SideAttribute(null, tags.RegisterTag("caption-side", 729));
            Add(CaptionSide);

            // The table attributes run from here to TableOmitHeaderAtBreak.
            ColumnNumber = new Dalronia.Xml.Css.Attributes.IndentAttribute(null, tags.RegisterTag("column-number", 977));
            Add(ColumnNumber);

            ColumnWidth = new Dalronia.Xml.Css.Attributes.LengthAttribute(null, tags.RegisterTag("column-width", 988));
            Add(ColumnWidth);

            EmptyCells = new Dalronia.Xml.Css.Attributes.VisibilityAttribute(null, tags.RegisterTag("empty-cells", 1793));
            Add(EmptyCells);

            // EndsRow, StartsRow and both table-omit flags all use the Boolean parser with false,
            // false.
            EndsRow = new Dalronia.Xml.Css.Attributes.BooleanAttribute(null, tags.RegisterTag("ends-row", 1840), false, false);
            Add(EndsRow);

            // The three repeat and span counts share one parser type.
            NumberColumnsRepeated = new Dalronia.Xml.Css.Attributes.MinimumLinesAttribute(null, tags.RegisterTag("number-columns-repeated", 3662));
            Add(NumberColumnsRepeated);

            NumberColumnsSpanned = new Dalronia.Xml.Css.Attributes.MinimumLinesAttribute(null, tags.RegisterTag("number-columns-spanned", 3663));
            Add(NumberColumnsSpanned);

            NumberRowsSpanned = new Dalronia.Xml.Css.Attributes.MinimumLinesAttribute(null, tags.RegisterTag("number-rows-spanned", 3673));
            Add(NumberRowsSpanned);

            StartsRow = new Dalronia.Xml.Css.Attributes.BooleanAttribute(null, tags.RegisterTag("starts-row", 5115), false, false);
            Add(StartsRow);

            TableLayout = new Dalronia.Xml.Css.Attributes2.FloatAttribute2(null, tags.RegisterTag("table-layout", 5341));
            Add(TableLayout);

            TableOmitFooterAtBreak = new Dalronia.Xml.Css.Attributes.BooleanAttribute(null, tags.RegisterTag("table-omit-footer-at-break", 5348), false, false);
            Add(TableOmitFooterAtBreak);

            TableOmitHeaderAtBreak = new Dalronia.Xml.Css.Attributes.BooleanAttribute(null, tags.RegisterTag("table-omit-header-at-break", 5349), false, false);
            Add(TableOmitHeaderAtBreak);

            // The writing-direction attributes run from here to WritingMode. TextAltitude and
            // TextDepth share one parser type.
            Direction = new Dalronia.Xml.Css.Attributes2.DirectionAttribute(null, tags.RegisterTag("direction", 1535));
            Add(Direction);

            GlyphOrientationHorizontal = new Dalronia.Xml.Css.Attributes2.FallbackProperty(null, tags.RegisterTag("glyph-orientation-horizontal", 2345));
            Add(GlyphOrientationHorizontal);

            GlyphOrientationVertical = new Dalronia.Xml.Css.Attributes2.AutoInheritedProperty(null, tags.RegisterTag("glyph-orientation-vertical", 2346));
            Add(GlyphOrientationVertical);

            TextAltitude = new Dalronia.Xml.Css.Attributes.FontMetricsAttribute(null, tags.RegisterTag("text-altitude", 5459));
            Add(TextAltitude);

            TextDepth = new Dalronia.Xml.Css.Attributes.FontMetricsAttribute(null, tags.RegisterTag("text-depth", 5479));
            Add(TextDepth);

            UnicodeBidi = new Dalronia.Xml.Css.Attributes2.UnicodeBidiAttribute(null, tags.RegisterTag("unicode-bidi", 5736));
            Add(UnicodeBidi);

            WritingMode = new Dalronia.Xml.Css.Attributes.WritingModeAttribute(null, tags.RegisterTag("writing-mode", 6050));
            Add(WritingMode);

            // Each change-bar attribute gets a distinct parser type. Only ChangeBarColor uses the
            // color parser; the plain color property uses a different type.
            ChangeBarClass = new Dalronia.Xml.Css.Attributes.ZeroOrLengthAttribute(null, tags.RegisterTag("change-bar-class", 787));
            Add(ChangeBarClass);

            ChangeBarColor = new Dalronia.Xml.Css.Attributes.ColorAttribute(null, tags.RegisterTag("change-bar-color", 788));
            Add(ChangeBarColor);

            ChangeBarOffset = new Dalronia.Xml.Css.Attributes.SizeAttribute(null, tags.RegisterTag("change-bar-offset", 790));
            Add(ChangeBarOffset);

            ChangeBarPlacement = new Dalronia.Xml.Css.Attributes.SidesAttribute(null, tags.RegisterTag("change-bar-placement", 791));
            Add(ChangeBarPlacement);

            ChangeBarStyle = new Dalronia.Xml.Css.Attributes.BorderStyleAttribute(null, tags.RegisterTag("change-bar-style", 792));
            Add(ChangeBarStyle);

            ChangeBarWidth = new Dalronia.Xml.Css.Attributes.BorderWidthAttribute(null, tags.RegisterTag("change-bar-width", 793));
            Add(ChangeBarWidth);

            ContentType = new Dalronia.Xml.Css.Attributes.AutoLengthAttribute(null, tags.RegisterTag("content-type", 1087));
            Add(ContentType);

            Id = new Dalronia.Xml.Css.Attributes.IdAttribute(null, tags.RegisterTag("id", 2615));
            Add(Id);

            IntrinsicScaleValue = new Dalronia.Xml.Css.Attributes.PercentageLengthAttribute(null, tags.RegisterTag("intrinsic-scale-value", 2774));
            Add(IntrinsicScaleValue);

            PageCitationStrategy = new Dalronia.Xml.Css.Attributes.BlankFilterAttribute(null, tags.RegisterTag("page-citation-strategy", 3901));
            Add(PageCitationStrategy);

            ProvisionalLabelSeparation = new Dalronia.Xml.Css.Attributes.TextIndentAttribute(null, tags.RegisterTag("provisional-label-separation", 4200));
            Add(ProvisionalLabelSeparation);

            ProvisionalDistanceBetweenStarts = new Dalronia.Xml.Css.Attributes.FontSizeAttribute2(null, tags.RegisterTag("provisional-distance-between-starts", 4199));
            Add(ProvisionalDistanceBetweenStarts);

            RefId = new Dalronia.Xml.Css.Attributes.FallbackAttribute(null, tags.RegisterTag("ref-id", 4323));
            Add(RefId);

            ScaleOption = new Dalronia.Xml.Css.Attributes.ScaleToFitDimensionAttribute(null, tags.RegisterTag("scale-option", 4581));
            Add(ScaleOption);

            // Of all the Boolean-style parsers built here, this is the only one whose first flag
            // is true.
            ScoreSpaces = new Dalronia.Xml.Css.Attributes.InheritableBooleanAttribute(null, tags.RegisterTag("score-spaces", 4612), true, true);
            Add(ScoreSpaces);

            src = new Dalronia.Xml.Css.Attributes.ContentHeightAttribute(null, tags.RegisterTag("src", 5071));
            Add(src);

            Visibility = new Dalronia.Xml.Css.Attributes2.VisibilityProperty(null, tags.RegisterTag("visibility", 5935));
            Add(Visibility);

            ZIndex = new Dalronia.Xml.Css.Attributes2.AutoValueProperty(null, tags.RegisterTag("z-index", 6113));
            Add(ZIndex);
            // The background position and background shorthands are registered here, well after
            // the individual background parsers taken from the same table.
            Add(properties.BackgroundPosition);
            Add(properties.Background);

            Cue = new CssValueParser((Tag)null, tags.RegisterTag("cue", 1200));
            Add(Cue);

            // Kept in a local because the shorthand constructor below needs the tag alongside its
            // component readers.
            Tag fontTag = tags.RegisterTag("font", 2164);

            // Depends on the five font parsers already being built; moving it above them would
            // pass nulls in this array. The readers are listed as style, variant, weight, size,
            // family, so any reordering changes what the shorthand receives.
            Font = new Dalronia.Xml.Css.Attributes2.SystemFontProperty(null, fontTag, new IAttributeReader[] {FontStyle, FontVariant, FontWeight, FontSize, FontFamily});
            Add(Font);

            // The two page-break aliases reuse the parser type of HyphenationKeep, and
            // page-break-inside gets its own type.
            PageBreakAfter = new Dalronia.Xml.Css.Attributes.BreakBeforeAttribute(null, tags.RegisterTag("page-break-after", 3896));
            Add(PageBreakAfter);

            PageBreakBefore = new Dalronia.Xml.Css.Attributes.BreakBeforeAttribute(null, tags.RegisterTag("page-break-before", 3897));
            Add(PageBreakBefore);

            PageBreakInside = new Dalronia.Xml.Css.Attributes2.BreakInsideAttribute2(null, tags.RegisterTag("page-break-inside", 3899));
            Add(PageBreakInside);

            Pause = new CssValueParser((Tag)null, tags.RegisterTag("pause", 3988));
            Add(Pause);

            // Shares its parser type with RelativePosition, not with AbsolutePosition.
            Position = new Dalronia.Xml.Css.Attributes.PositionAttribute2(null, tags.RegisterTag("position", 4086));
            Add(Position);

            // Size and WhiteSpace are the last locally built parsers without a namespace.
            Size = new Dalronia.Xml.Css.Attributes2.PageSizeAttribute(null, tags.RegisterTag("size", 4897));
            Add(Size);

            XmlSpace = properties.VerticalAlign;
            Add(XmlSpace);

            WhiteSpace = new Dalronia.Xml.Css.Attributes2.WhiteSpaceProperty(null, tags.RegisterTag("white-space", 5989));
            Add(WhiteSpace);

            // The only attribute here given a namespace. Add stores it under 2909 plus the code of
            // xmlNamespace, so a plain lang lookup with key 2909 does not reach it. Which code
            // that is depends on whether the namespace was already in the table or registered at
            // the top of the constructor.
            Lang = new CssValueParser(xmlNamespace, tags.RegisterTag("lang", 2909));
            Add(Lang);
            // Registered unconditionally, unlike the two namespaces at the top of the constructor.
            // Every formatting element except PcDataElement and the extension group is created in
            // it.
            Tag foNamespace = tags.RegisterTag("http://www.w3.org/1999/XSL/Format", 83886080);
            // Every definition from here to RetrieveTableMarker is created after the last Add, so
            // each receives the fully populated Attributes instance. PcDataElement has no
            // namespace and is used only as a child entry.
            PcDataElement = new FormattingElementDefinition(null, tags.RegisterTag("zzz-pcdata", 1), Attributes);
            // All these definitions share the same dictionary instance, so as far as this table
            // goes every formatting element accepts every core attribute.
            Root = new FormattingElementDefinition(foNamespace, tags.RegisterTag("root", 4468), Attributes);
            Declarations = new FormattingElementDefinition(foNamespace, tags.RegisterTag("declarations", 1412), Attributes);
            ColorProfile = new FormattingElementDefinition(foNamespace, tags.RegisterTag("color-profile", 953), Attributes);
            PageSequence = new FormattingElementDefinition(foNamespace, tags.RegisterTag("page-sequence", 3921), Attributes);
            PageSequenceWrapper = new FormattingElementDefinition(foNamespace, tags.RegisterTag("page-sequence-wrapper", 3923), Attributes);
            LayoutMasterSet = new FormattingElementDefinition(foNamespace, tags.RegisterTag("layout-master-set", 2962), Attributes);
            PageSequenceMaster = new FormattingElementDefinition(foNamespace, tags.RegisterTag("page-sequence-master", 3922), Attributes);
            SinglePageMasterReference = new FormattingElementDefinition(foNamespace, tags.RegisterTag("single-page-master-reference", 4892), Attributes);
            RepeatablePageMasterReference = new FormattingElementDefinition(foNamespace, tags.RegisterTag("repeatable-page-master-reference", 4400), Attributes);
            RepeatablePageMasterAlternatives = new FormattingElementDefinition(foNamespace, tags.RegisterTag("repeatable-page-master-alternatives", 4399), Attributes);
            ConditionalPageMasterReference = new FormattingElementDefinition(foNamespace, tags.RegisterTag("conditional-page-master-reference", 1035), Attributes);
            SimplePageMaster = new FormattingElementDefinition(foNamespace, tags.RegisterTag("simple-page-master", 4888), Attributes);
            RegionBody = new FormattingElementDefinition(foNamespace, tags.RegisterTag("region-body", 4343), Attributes);
            RegionBefore = new FormattingElementDefinition(foNamespace, tags.RegisterTag("region-before", 4342), Attributes);
            RegionAfter = new FormattingElementDefinition(foNamespace, tags.RegisterTag("region-after", 4341), Attributes);
            RegionStart = new FormattingElementDefinition(foNamespace, tags.RegisterTag("region-start", 4351), Attributes);
            RegionEnd = new FormattingElementDefinition(foNamespace, tags.RegisterTag("region-end", 4345), Attributes);
            Flow = new FormattingElementDefinition(foNamespace, tags.RegisterTag("flow", 2128), Attributes);
            StaticContent = new FormattingElementDefinition(foNamespace, tags.RegisterTag("static-content", 5121), Attributes);
            Title = new FormattingElementDefinition(foNamespace, tags.RegisterTag("title", 5592), Attributes);
            FlowMap = new FormattingElementDefinition(foNamespace, tags.RegisterTag("flow-map", 2130), Attributes);
            FlowAssignment = new FormattingElementDefinition(foNamespace, tags.RegisterTag("flow-assignment", 2129), Attributes);
            FlowSourceList = new FormattingElementDefinition(foNamespace, tags.RegisterTag("flow-source-list", 2136), Attributes);
            FlowNameSpecifier = new FormattingElementDefinition(foNamespace, tags.RegisterTag("flow-name-specifier", 2135), Attributes);
            FlowTargetList = new FormattingElementDefinition(foNamespace, tags.RegisterTag("flow-target-list", 2137), Attributes);
            RegionNameSpecifier = new FormattingElementDefinition(foNamespace, tags.RegisterTag("region-name-specifier", 4349), Attributes);
            Block = new FormattingElementDefinition(foNamespace, tags.RegisterTag("block", 497), Attributes);
            BlockContainer = new FormattingElementDefinition(foNamespace, tags.RegisterTag("block-container", 498), Attributes);
            BidiOverride = new FormattingElementDefinition(foNamespace, tags.RegisterTag("bidi-override", 462), Attributes);
            // Registers the name character again with the same number already used for the
            // Character attribute. The element definition and the attribute live in separate
            // fields and separate tables.
            CharacterElement = new FormattingElementDefinition(foNamespace, tags.RegisterTag("character", 810), Attributes);
            InitialPropertySet = new FormattingElementDefinition(foNamespace, tags.RegisterTag("initial-property-set", 2719), Attributes);
            ExternalGraphic = new FormattingElementDefinition(foNamespace, tags.RegisterTag("external-graphic", 1924), Attributes);
            InstreamForeignObject = new FormattingElementDefinition(foNamespace, tags.RegisterTag("instream-foreign-object", 2755), Attributes);

            // InstreamForeignObject is the only element definition here that is handed the
            // registry, and the call comes right after it is created.
            InstreamForeignObject.UseScope(registry);

            Inline = new FormattingElementDefinition(foNamespace, tags.RegisterTag("inline", 2725), Attributes);
            InlineContainer = new FormattingElementDefinition(foNamespace, tags.RegisterTag("inline-container", 2726), Attributes);
            Leader = new FormattingElementDefinition(foNamespace, tags.RegisterTag("leader", 2974), Attributes);
            PageNumber = new FormattingElementDefinition(foNamespace, tags.RegisterTag("page-number", 3912), Attributes);
            PageNumberCitation = new FormattingElementDefinition(foNamespace, tags.RegisterTag("page-number-citation", 3913), Attributes);
            PageNumberCitationLast = new FormattingElementDefinition(foNamespace, tags.RegisterTag("page-number-citation-last", 3914), Attributes);
            FolioPrefix = new FormattingElementDefinition(foNamespace, tags.RegisterTag("folio-prefix", 2160), Attributes);
            FolioSuffix = new FormattingElementDefinition(foNamespace, tags.RegisterTag("folio-suffix", 2161), Attributes);
            ScalingValueCitation = new FormattingElementDefinition(foNamespace, tags.RegisterTag("scaling-value-citation", 4589), Attributes);
            TableAndCaption = new FormattingElementDefinition(foNamespace, tags.RegisterTag("table-and-caption", 5311), Attributes);
            Table = new FormattingElementDefinition(foNamespace, tags.RegisterTag("table", 5310), Attributes);
            TableColumn = new FormattingElementDefinition(foNamespace, tags.RegisterTag("table-column", 5319), Attributes);
            TableCaption = new FormattingElementDefinition(foNamespace, tags.RegisterTag("table-caption", 5315), Attributes);
            TableHeader = new FormattingElementDefinition(foNamespace, tags.RegisterTag("table-header", 5334), Attributes);
            TableFooter = new FormattingElementDefinition(foNamespace, tags.RegisterTag("table-footer", 5332), Attributes);
            TableBody = new FormattingElementDefinition(foNamespace, tags.RegisterTag("table-body", 5313), Attributes);
            TableRow = new FormattingElementDefinition(foNamespace, tags.RegisterTag("table-row", 5356), Attributes);
            TableCell = new FormattingElementDefinition(foNamespace, tags.RegisterTag("table-cell", 5316), Attributes);
            ListBlock = new FormattingElementDefinition(foNamespace, tags.RegisterTag("list-block", 3091), Attributes);
            ListItem = new FormattingElementDefinition(foNamespace, tags.RegisterTag("list-item", 3099), Attributes);
            ListItemBody = new FormattingElementDefinition(foNamespace, tags.RegisterTag("list-item-body", 3102), Attributes);
            ListItemLabel = new FormattingElementDefinition(foNamespace, tags.RegisterTag("list-item-label", 3103), Attributes);
            BasicLink = new FormattingElementDefinition(foNamespace, tags.RegisterTag("basic-link", 416), Attributes);
            MultiSwitch = new FormattingElementDefinition(foNamespace, tags.RegisterTag("multi-switch", 3530), Attributes);
            MultiCase = new FormattingElementDefinition(foNamespace, tags.RegisterTag("multi-case", 3516), Attributes);
            MultiToggle = new FormattingElementDefinition(foNamespace, tags.RegisterTag("multi-toggle", 3531), Attributes);
            MultiProperties = new FormattingElementDefinition(foNamespace, tags.RegisterTag("multi-properties", 3527), Attributes);
            MultiPropertySet = new FormattingElementDefinition(foNamespace, tags.RegisterTag("multi-property-set", 3528), Attributes);
            IndexPageNumberPrefix = new FormattingElementDefinition(foNamespace, tags.RegisterTag("index-page-number-prefix", 2705), Attributes);
            IndexPageNumberSuffix = new FormattingElementDefinition(foNamespace, tags.RegisterTag("index-page-number-suffix", 2706), Attributes);
            IndexRangeBegin = new FormattingElementDefinition(foNamespace, tags.RegisterTag("index-range-begin", 2707), Attributes);
            IndexRangeEnd = new FormattingElementDefinition(foNamespace, tags.RegisterTag("index-range-end", 2708), Attributes);
            IndexKeyReference = new FormattingElementDefinition(foNamespace, tags.RegisterTag("index-key-reference", 2700), Attributes);
            IndexPageCitationList = new FormattingElementDefinition(foNamespace, tags.RegisterTag("index-page-citation-list", 2702), Attributes);
            IndexPageCitationListSeparator = new FormattingElementDefinition(foNamespace, tags.RegisterTag("index-page-citation-list-separator", 2703), Attributes);
            IndexPageCitationRangeSeparator = new FormattingElementDefinition(foNamespace, tags.RegisterTag("index-page-citation-range-separator", 2704), Attributes);
            BookmarkTree = new FormattingElementDefinition(foNamespace, tags.RegisterTag("bookmark-tree", 530), Attributes);
            Bookmark = new FormattingElementDefinition(foNamespace, tags.RegisterTag("bookmark", 522), Attributes);
            BookmarkTitle = new FormattingElementDefinition(foNamespace, tags.RegisterTag("bookmark-title", 529), Attributes);
            // Registers float again with the number used by the Float attribute; the element is
            // kept in FloatElement to avoid the name clash with that field.
            FloatElement = new FormattingElementDefinition(foNamespace, tags.RegisterTag("float", 2120), Attributes);
            Footnote = new FormattingElementDefinition(foNamespace, tags.RegisterTag("footnote", 2230), Attributes);
            FootnoteBody = new FormattingElementDefinition(foNamespace, tags.RegisterTag("footnote-body", 2231), Attributes);
            ChangeBarBegin = new FormattingElementDefinition(foNamespace, tags.RegisterTag("change-bar-begin", 786), Attributes);
            ChangeBarEnd = new FormattingElementDefinition(foNamespace, tags.RegisterTag("change-bar-end", 789), Attributes);
            Wrapper = new FormattingElementDefinition(foNamespace, tags.RegisterTag("wrapper", 6038), Attributes);
            Marker = new FormattingElementDefinition(foNamespace, tags.RegisterTag("marker", 3252), Attributes);
            RetrieveMarker = new FormattingElementDefinition(foNamespace, tags.RegisterTag("retrieve-marker", 4427), Attributes);
            RetrieveTableMarker = new FormattingElementDefinition(foNamespace, tags.RegisterTag("retrieve-table-marker", 4430), Attributes);
            // Created in the extensions namespace with a null attribute dictionary, unlike every
            // formatting element. Its only role in this constructor is as a container for the five
            // metadata elements.
            DocumentProperties = new FormattingElementDefinition(extensionsNamespace, tags.RegisterTag("document-properties", 1629), null);

            // title is registered again with the number used for the formatting Title element. The
            // metadata definition differs from that element by namespace, because it is created
            // with extensionsNamespace.
            Tag titleTag = tags.RegisterTag("title", 5592);
            IntDictionary<AttributeDefinition> titleAttributes = new IntDictionary<AttributeDefinition>();
            // Each metadata element gets its own dictionary, with value stored under 5866, the
            // number value's tag was registered with. A lookup by the tag code therefore finds it,
            // just as Add would have keyed it.
            titleAttributes.Add(5866, value);
            DocumentTitle = new FormattingElementDefinition(extensionsNamespace, titleTag, titleAttributes);

            Tag authorTag = tags.RegisterTag("author", 293);
            IntDictionary<AttributeDefinition> authorAttributes = new IntDictionary<AttributeDefinition>();
            authorAttributes.Add(5866, value);
            DocumentAuthor = new FormattingElementDefinition(extensionsNamespace, authorTag, authorAttributes);

            Tag subjectTag = tags.RegisterTag("subject", 5226);
            IntDictionary<AttributeDefinition> subjectAttributes = new IntDictionary<AttributeDefinition>();
            subjectAttributes.Add(5866, value);
            DocumentSubject = new FormattingElementDefinition(extensionsNamespace, subjectTag, subjectAttributes);

            Tag keywordsTag = tags.RegisterTag("keywords", 2885);
            IntDictionary<AttributeDefinition> keywordsAttributes = new IntDictionary<AttributeDefinition>();
            keywordsAttributes.Add(5866, value);
            DocumentKeywords = new FormattingElementDefinition(extensionsNamespace, keywordsTag, keywordsAttributes);

            Tag customTag = tags.RegisterTag("custom", 1227);
            IntDictionary<AttributeDefinition> customAttributes = new IntDictionary<AttributeDefinition>();
            customAttributes.Add(5866, value);
            // Custom is the only metadata element that also accepts name, under key 3537.
            customAttributes.Add(3537, name);
            DocumentCustom = new FormattingElementDefinition(extensionsNamespace, customTag, customAttributes);

            // Three reusable child groups follow: five block-level, fifteen inline-level and
            // twelve neutral elements. Most containers below are given some combination of these
            // groups instead of listing children one by one.
            ElementDefinition[] blockElements = new ElementDefinition[] {Block, BlockContainer, TableAndCaption, Table, ListBlock};

            // InlineContainer and BidiOverride are in this inline group but also accept block
            // children themselves.
            ElementDefinition[] inlineElements = new ElementDefinition[] {
                InitialPropertySet,
                BidiOverride,
                CharacterElement,
                ExternalGraphic,
                InstreamForeignObject,
                Inline,
                InlineContainer,
                Leader,
                PageNumber,
                PageNumberCitation,
                PageNumberCitationLast,
                ScalingValueCitation,
                BasicLink,
                MultiToggle,
                IndexPageCitationList};

            // Neutral elements are added both to block-only containers such as Flow and to text
            // containers such as Block, so they may appear wherever either kind is allowed.
            ElementDefinition[] neutralElements = new ElementDefinition[] {
                Marker,
                MultiSwitch,
                MultiProperties,
                IndexRangeBegin,
                IndexRangeEnd,
                Wrapper,
                RetrieveMarker,
                RetrieveTableMarker,
                FloatElement,
                Footnote,
                ChangeBarBegin,
                ChangeBarEnd};

            // Root is never passed as a child anywhere below, which makes it the top of the graph.
            // Definitions never given children here, such as RegionBody or TableColumn, have no
            // declared children.
            Root.AddChildren(new ElementDefinition[] {LayoutMasterSet, Declarations, BookmarkTree, PageSequence, PageSequenceWrapper});
            // The z-index layer definition comes from the schemaNames argument, so Declarations
            // mixes locally built definitions with one built elsewhere.
            Declarations.AddChildren(new ElementDefinition[] {ColorProfile, schemaNames.ZIndexLayerAssignment, DocumentProperties});
            DocumentProperties.AddChildren(new ElementDefinition[] {DocumentTitle, DocumentAuthor, DocumentSubject, DocumentKeywords, DocumentCustom});
            PageSequence.AddChildren(new ElementDefinition[] {Title, FolioPrefix, FolioSuffix, StaticContent, Flow});
            // PageSequenceWrapper lists itself as a child, so wrappers may nest to any depth
            // before reaching a PageSequence.
            PageSequenceWrapper.AddChildren(new ElementDefinition[] {PageSequence, PageSequenceWrapper});
            // LayoutMasterSet accepts page masters, page-sequence masters and the flow map, and
            // each of those is wired below.
            LayoutMasterSet.AddChildren(new ElementDefinition[] {SimplePageMaster, PageSequenceMaster, FlowMap});
            PageSequenceMaster.AddChildren(new ElementDefinition[] {SinglePageMasterReference, RepeatablePageMasterReference, RepeatablePageMasterAlternatives});
            RepeatablePageMasterAlternatives.AddChild(ConditionalPageMasterReference);
            SimplePageMaster.AddChildren(new ElementDefinition[] {RegionBody, RegionBefore, RegionAfter, RegionStart, RegionEnd});

            // Flow and StaticContent accept block and neutral elements but not PcDataElement or
            // the inline group, so bare text or an inline element directly inside them has no
            // matching child entry.
            Flow.AddChildren(blockElements);
            Flow.AddChildren(neutralElements);
            StaticContent.AddChildren(blockElements);
            StaticContent.AddChildren(neutralElements);

            // Title accepts text and inline elements only, without the neutral group that most
            // other text containers get.
            Title.AddChild(PcDataElement);
            Title.AddChildren(inlineElements);

            // Each flow-map level has exactly one or two child kinds, down to the name and region
            // specifiers, which have none.
            FlowMap.AddChild(FlowAssignment);
            FlowAssignment.AddChildren(new ElementDefinition[] {FlowSourceList, FlowTargetList});
            FlowSourceList.AddChild(FlowNameSpecifier);
            FlowTargetList.AddChild(RegionNameSpecifier);
            // Block, BlockContainer and BidiOverride each take all four kinds: text, inline, block
            // and neutral.
            Block.AddChild(PcDataElement);
            Block.AddChildren(inlineElements);
            Block.AddChildren(blockElements);
            Block.AddChildren(neutralElements);
            BlockContainer.AddChild(PcDataElement);
            BlockContainer.AddChildren(inlineElements);
            BlockContainer.AddChildren(blockElements);
            BlockContainer.AddChildren(neutralElements);
            BidiOverride.AddChild(PcDataElement);
            BidiOverride.AddChildren(inlineElements);
            BidiOverride.AddChildren(blockElements);
            BidiOverride.AddChildren(neutralElements);

            // Inline also accepts block elements, so a block nested inside an inline is allowed by
            // this graph.
            Inline.AddChild(PcDataElement);
            Inline.AddChildren(inlineElements);
            Inline.AddChildren(blockElements);
            Inline.AddChildren(neutralElements);

            // InlineContainer is an inline-group member that accepts no text and no inline
            // children, only block and neutral elements.
            InlineContainer.AddChildren(blockElements);
            InlineContainer.AddChildren(neutralElements);
            // Leader, FolioPrefix and FolioSuffix take text, inline and neutral children but no
            // block elements.
            Leader.AddChild(PcDataElement);
            Leader.AddChildren(inlineElements);
            Leader.AddChildren(neutralElements);
            FolioPrefix.AddChild(PcDataElement);
            FolioPrefix.AddChildren(inlineElements);
            FolioPrefix.AddChildren(neutralElements);
            FolioSuffix.AddChild(PcDataElement);
            FolioSuffix.AddChildren(inlineElements);
            FolioSuffix.AddChildren(neutralElements);
            // TableAndCaption holds a caption and a table, and Table holds columns, header, footer
            // and body; TableColumn gets no children.
            TableAndCaption.AddChildren(new ElementDefinition[] {TableCaption, Table});
            Table.AddChildren(new ElementDefinition[] {TableColumn, TableHeader, TableFooter, TableBody});
            TableCaption.AddChildren(blockElements);
            TableCaption.AddChildren(neutralElements);
            // Header, footer and body each accept either rows or cells directly, so cells need not
            // sit inside a TableRow.
            TableHeader.AddChildren(new ElementDefinition[] {TableRow, TableCell});
            TableFooter.AddChildren(new ElementDefinition[] {TableRow, TableCell});
            TableBody.AddChildren(new ElementDefinition[] {TableRow, TableCell});
            TableRow.AddChild(TableCell);
            // TableCell accepts all four kinds of child, so text and inline content may sit
            // directly in a cell as well as inside blocks.
            TableCell.AddChildren(blockElements);
            TableCell.AddChildren(neutralElements);
            TableCell.AddChildren(inlineElements);
            TableCell.AddChildren(new ElementDefinition[] {PcDataElement});
            // ListBlock holds only ListItem, and ListItem only the label and body, which in turn
            // take block and neutral elements with no direct text.
            ListBlock.AddChild(ListItem);
            ListItem.AddChildren(new ElementDefinition[] {ListItemLabel, ListItemBody});
            ListItemLabel.AddChildren(blockElements);
            ListItemLabel.AddChildren(neutralElements);
            ListItemBody.AddChildren(blockElements);
            ListItemBody.AddChildren(neutralElements);
            // BasicLink, MultiCase and MultiToggle each take all four kinds of child, the same set
            // as Block.
            BasicLink.AddChild(PcDataElement);
            BasicLink.AddChildren(inlineElements);
            BasicLink.AddChildren(blockElements);
            BasicLink.AddChildren(neutralElements);
            // MultiSwitch accepts only MultiCase.
            MultiSwitch.AddChild(MultiCase);
            MultiCase.AddChild(PcDataElement);
            MultiCase.AddChildren(inlineElements);
            MultiCase.AddChildren(blockElements);
            MultiCase.AddChildren(neutralElements);
            MultiToggle.AddChild(PcDataElement);
            MultiToggle.AddChildren(inlineElements);
            MultiToggle.AddChildren(blockElements);
            MultiToggle.AddChildren(neutralElements);

            // MultiProperties accepts MultiPropertySet and Wrapper; MultiPropertySet is given no
            // children.
            MultiProperties.AddChildren(new ElementDefinition[] {MultiPropertySet, Wrapper});

            // The index prefix, suffix and both separators follow the leader pattern: text, inline
            // and neutral children, no blocks.
            IndexPageNumberPrefix.AddChild(PcDataElement);
            IndexPageNumberPrefix.AddChildren(inlineElements);
            IndexPageNumberPrefix.AddChildren(neutralElements);
            IndexPageNumberSuffix.AddChild(PcDataElement);
            IndexPageNumberSuffix.AddChildren(inlineElements);
            IndexPageNumberSuffix.AddChildren(neutralElements);
            // IndexKeyReference holds only the prefix and suffix, and IndexPageCitationList holds
            // the two separators plus key references. That list is itself a member of the inline
            // group.
            IndexKeyReference.AddChildren(new ElementDefinition[] {IndexPageNumberPrefix, IndexPageNumberSuffix});
            IndexPageCitationList.AddChildren(new ElementDefinition[] {IndexPageCitationListSeparator, IndexPageCitationRangeSeparator, IndexKeyReference});
            IndexPageCitationListSeparator.AddChild(PcDataElement);
            IndexPageCitationListSeparator.AddChildren(inlineElements);
            IndexPageCitationListSeparator.AddChildren(neutralElements);
            IndexPageCitationRangeSeparator.AddChild(PcDataElement);
            IndexPageCitationRangeSeparator.AddChildren(inlineElements);
            IndexPageCitationRangeSeparator.AddChildren(neutralElements);
            // Bookmark lists itself as a child, allowing nested bookmarks to any depth under
            // BookmarkTree, and BookmarkTitle accepts only text.
            BookmarkTree.AddChild(Bookmark);
            Bookmark.AddChildren(new ElementDefinition[] {BookmarkTitle, Bookmark});
            BookmarkTitle.AddChild(PcDataElement);
            // FloatElement takes block and neutral elements, with no direct text.
            FloatElement.AddChildren(blockElements);
            FloatElement.AddChildren(neutralElements);
            // Footnote accepts only Inline and FootnoteBody, not the full inline group.
            // FootnoteBody then takes block and neutral elements.
            Footnote.AddChildren(new ElementDefinition[] {Inline, FootnoteBody});
            FootnoteBody.AddChildren(blockElements);
            FootnoteBody.AddChildren(neutralElements);
            // Wrapper and Marker close the wiring with the full four-kind set, the same as Block.
            Wrapper.AddChild(PcDataElement);
            Wrapper.AddChildren(inlineElements);
            Wrapper.AddChildren(blockElements);
            Wrapper.AddChildren(neutralElements);
            Marker.AddChild(PcDataElement);
            Marker.AddChildren(inlineElements);
            Marker.AddChildren(blockElements);
            Marker.AddChildren(neutralElements);
        }

        /// <summary>
        /// Computes the key as the local tag code plus the namespace code, with 0 when there is no
        /// namespace. For example, font-size registered as 2203 with no namespace gives 2203 + 0 =
        /// 2203, while lang gives 2909 plus the xml namespace's code. LocalName must be non-null or
        /// the call throws. Two attributes whose sums match would share one key.
        /// </summary>
        private void Add(AttributeDefinition attribute) {
            Attributes.Set(attribute.LocalName.Code + (attribute.Namespace == null ? 0 : attribute.Namespace.Code), attribute);
        }

        /// <summary>
        /// Returns the same definition as the Root field. No AddChildren call lists Root as a
        /// child, so it is the only entry point to the child graph built in the constructor.
        /// </summary>
        public FormattingElementDefinition RootElement {
            get {
                return Root;
            }
        }
    }
}
