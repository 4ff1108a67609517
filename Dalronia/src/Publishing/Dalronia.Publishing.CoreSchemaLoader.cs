/*
 * Builds the schema model the publishing code works against. Load fills integer-keyed tables:
 * element factories, 395 attribute-definition factories and three name-converter callbacks. It
 * passes these, with two text resources embedded in this assembly, to
 * SchemaTableReader.ReadSchema, which returns element definitions keyed by integer plus an array
 * of extra elements. Load then uses the supplied TagTable to build named attribute and element
 * definitions in internal fields, and copies fixed lists of the reader's elements into arrays that
 * read-only properties expose. The constructor sets nothing, so every field, and each property
 * that reads one, stays null until Load has run.
 */
using System;
using Dalronia.Collections;
using Dalronia.Xml;
using Dalronia.Layout.TextPaths;
using Dalronia.Documents.Formatting.Attributes;
using Dalronia.Elements.Names;
using Dalronia.Attributes;
using Dalronia.Diagrams.Import.Attributes;
using Dalronia.Xml.Html;
using Dalronia.Schema.Loading;
using Dalronia.Shapes.Presets;
using Dalronia.Visuals.Rounded;

namespace Dalronia.Publishing
{
    /// <summary>
    /// Use it in two steps: construct it, then call Load once before reading any member. A second
    /// Load call rebuilds and overwrites every field Load assigns, including all the arrays, so
    /// readers who kept an earlier array keep the old one.
    /// </summary>
    internal class CoreSchemaLoader
    {
        #region Fields
        /// <summary>
        /// Passed to GetManifestResourceStream exactly as written, so it must match the manifest
        /// name of the embedded resource character for character; any mismatch makes Load throw
        /// before any schema data is read.
        /// </summary>
        private const String CoreResourceName = "MsCore.txt";
        /// <summary>
        /// The second resource ReadSchema reads, in the argument position after the first. Both
        /// resources must exist; Load checks the two streams together and throws if either is
        /// missing.
        /// </summary>
        private const String Core2003ResourceName = "MsCore2003.txt";

        /// <summary>
        /// Set from Load's resolver argument as Load's second statement, before the resource check,
        /// so it keeps the passed value even when Load then throws; only the Resolver property
        /// reads it.
        /// </summary>
        private Resolver schemaResolver;
        /// <summary>
        /// The extra elements ReadSchema returns, in the reader's order, followed by one more
        /// element looked up by a fixed key; its length is always one more than the extra-element
        /// count.
        /// </summary>
        private ElementDefinition[] allTypes;
        /// <summary>
        /// Four definitions, all of which also appear in coreTypes, at positions 12 to 15 of that
        /// array and in the same order.
        /// </summary>
        private ElementDefinition[] listItemTypes;
        /// <summary>
        /// Twenty-five definitions picked by the coreTags list; the first is the same element that
        /// Load appends as the last entry of allTypes.
        /// </summary>
        private ElementDefinition[] coreTypes;
        /// <summary>
        /// Nine definitions, picked in the order of the choiceTags list.
        /// </summary>
        private ElementDefinition[] choiceTypes;
        /// <summary>
        /// An array that holds exactly one definition, kept as an array so that callers can treat
        /// it like the other groups.
        /// </summary>
        private ElementDefinition[] sequenceTypes;
        /// <summary>
        /// Twenty-two definitions. The first thirteen and the last two are the same elements as in
        /// extendedTypesSet; only the seven in between differ.
        /// </summary>
        private ElementDefinition[] inlineTypes;
        /// <summary>
        /// Twenty-two definitions, built from a tag list that matches inlineTags except for the
        /// seven middle entries.
        /// </summary>
        private ElementDefinition[] extendedTypesSet;
        /// <summary>
        /// Three definitions, picked in the order of the referenceTags list.
        /// </summary>
        private ElementDefinition[] referenceTypes;
        /// <summary>
        /// A one-element array. It is not the same group as extendedTypesSet, which has twenty-two
        /// entries drawn from another tag list.
        /// </summary>
        private ElementDefinition[] extendedTypes;

        internal ElementDefinition rootElement;
        /// <summary>
        /// Load builds this as a NestedElementAttribute with no namespace tag, not as a plain
        /// AttributeDefinition.
        /// </summary>
        internal AttributeDefinition anyAttribute;
        /// <summary>
        /// Built with a null namespace, so only its local tag identifies it.
        /// </summary>
        internal AttributeDefinition documentElement;
        /// <summary>
        /// Also built without a namespace tag, from a single local tag.
        /// </summary>
        internal AttributeDefinition nullTagElement;
        /// <summary>
        /// This and the attribute definitions after it, down to maxOccursElement, share the primary
        /// namespace tag that Load looks up first.
        /// </summary>
        internal AttributeDefinition nameElement;
        internal AttributeDefinition idElement;
        internal AttributeDefinition valueElement;
        internal AttributeDefinition lengthElement;
        internal AttributeDefinition formElement;
        internal AttributeDefinition typeElement;
        internal AttributeDefinition useElement;
        internal AttributeDefinition defaultElement;
        internal AttributeDefinition fixedElement;
        internal AttributeDefinition minOccursElement;
        internal AttributeDefinition maxOccursElement;
        /// <summary>
        /// The only plain AttributeDefinition that Load places in the secondary namespace.
        /// </summary>
        internal AttributeDefinition targetElement;
        internal AttributeDefinition baseElement;
        internal AttributeDefinition itemTypeElement;
        internal AttributeDefinition memberTypesElement;
        internal AttributeDefinition schemaLocationElement;
        /// <summary>
        /// Like schemaLocationElement just above and processContentsElement just below, it is built
        /// with a null namespace.
        /// </summary>
        internal AttributeDefinition namespaceElement;
        /// <summary>
        /// The GeneratedMark property returns this object, so that mark is an attribute with no
        /// namespace.
        /// </summary>
        internal AttributeDefinition processContentsElement;
        /// <summary>
        /// This field and the four after it hold subclasses of AttributeDefinition, built through
        /// their own two-argument constructors instead of the generic CreateAttribute helper.
        /// </summary>
        internal AttributeDefinition elementAttribute;
        internal AttributeDefinition complexTypeAttribute;
        internal AttributeDefinition attributeAttribute;
        internal AttributeDefinition simpleTypeAttribute;
        internal AttributeDefinition groupAttribute;
        /// <summary>
        /// The TextElementName property returns this same object, so the two names always refer to
        /// one instance.
        /// </summary>
        internal ElementDefinition annotationType;
        /// <summary>
        /// RunElementName returns this same object.
        /// </summary>
        internal ElementDefinition appinfoType;
        /// <summary>
        /// ParagraphElementName returns this same object.
        /// </summary>
        internal ElementDefinition documentationType;
        /// <summary>
        /// Built with a null namespace; CharacterDataName returns this same object.
        /// </summary>
        internal ElementDefinition anyType;
        internal ElementDefinition elementType;
        internal ElementDefinition attributeType;
        internal ElementDefinition simpleTypeType;
        internal ElementDefinition complexTypeType;
        internal ElementDefinition sequenceType;
        internal ElementDefinition choiceType;
        internal ElementDefinition allType;
        internal ElementDefinition groupType;
        internal ElementDefinition anyGroupType;
        internal ElementDefinition restrictionType;
        internal ElementDefinition extensionType;
        internal ElementDefinition listType;
        internal ElementDefinition includeType;
        internal ElementDefinition redefineType;
        internal ElementDefinition notationType;
        internal ElementDefinition keyType;
        internal ElementDefinition uniqueType;
        internal ElementDefinition keyrefType;
        /// <summary>
        /// The only definition Load builds in the tertiary namespace.
        /// </summary>
        internal ElementDefinition selectorType;
        internal ElementDefinition schemaRootType;
        internal ElementDefinition fieldType;
        internal ElementDefinition attributeGroupType;
        internal ElementDefinition wildcardType;
        internal ElementDefinition facetType;
        internal ElementDefinition enumerationType;
        internal ElementDefinition patternType;
        internal ElementDefinition minLengthType;
        internal ElementDefinition maxLengthType;
        internal ElementDefinition lengthType;
        internal ElementDefinition whiteSpaceType;
        internal ElementDefinition unionType;
        internal ElementDefinition importType;
        /// <summary>
        /// The public field below is assigned in Load, after the element definitions whose fields
        /// are declared above it.
        /// </summary>
        internal ElementDefinition schemaType;
        /// <summary>
        /// The block group the content formatter wraps a framed paragraph in, and closes a
        /// rows-only worksheet group with; its code is the one the formatter gives a block group.
        /// </summary>
        internal ElementDefinition BlockGroupElement;
        /// <summary>The text element (tag 5302) and the character data in it (tag 1), as the content formatter names them.</summary>
        internal ElementDefinition TextElementName { get { return annotationType; } }
        /// <summary>
        /// Like the other alias properties here, it returns whatever field Load filled, so it reads
        /// null until Load has run and changes if Load runs again.
        /// </summary>
        internal ElementDefinition CharacterDataName { get { return anyType; } }
        /// <summary>The paragraph (tag 3874) and the run (tag 4254) under the names the HTML-to-Word builder uses.</summary>
        internal ElementDefinition ParagraphElementName { get { return documentationType; } }
        /// <summary>
        /// No separate object exists for either name: a caller that compares by reference sees the
        /// paragraph and documentationType, or the run and appinfoType, as the same element.
        /// </summary>
        internal ElementDefinition RunElementName { get { return appinfoType; } }
        /// <summary>The mark a generated node carries (as StyleReader sets it on the nodes it adds).</summary>
        internal AttributeDefinition GeneratedMark { get { return processContentsElement; } }
        /// <summary>A hidden string of the original whose text is not in the project; it is not decoded and reads empty.</summary>
        internal string getname_7C224160_84B8ED4F32 { get { return string.Empty; } }
        /// <summary>The break element (tag 627) a page marker is built as, like a Word page break.</summary>
        internal ElementDefinition PageNumber;
        /// <summary>A worksheet cell ("c" in the spreadsheet namespace), for cells the table layout adds.</summary>
        internal ElementDefinition CellElementName;
        /// <summary>A cell's unqualified style index attribute ("s", the code the workbook formatter reads).</summary>
        internal AttributeDefinition StyleAttributeName;

        /// <summary>
        /// Empty on purpose: all set-up happens in Load, which needs a TagTable and a Resolver that
        /// the constructor does not receive.
        /// </summary>
        public CoreSchemaLoader()
        {

        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Work happens in three phases. First it fills the factory tables and reads both embedded
        /// resources through ReadSchema. Next it uses tagTable to build the named definitions. Last
        /// it picks element groups out of the dictionary the reader returned. Every lookup after
        /// ReadSchema uses the same tagTable that was passed to the reader.
        /// </summary>
        public void Load(
            TagTable tagTable,
            Resolver resolver)
        {
            // A fresh reader on each call; Load keeps nothing from it once the call returns.
            SchemaTableReader reader = new SchemaTableReader();
            // Stored before the resources are checked, so this assignment survives a failed Load.
            schemaResolver = resolver;

            // Keys 0 to 11 with no gaps. The 12 passed to the constructor equals the number of
            // entries added below.
            IntDictionary<NodeFactory> elementFactories = new IntDictionary<NodeFactory>(12);
            // The same DocumentElement2.Create method is also the only entry in rootFactories,
            // under key 0.
            elementFactories.Add(0, new NodeFactory(DocumentElement2.Create));
            // Keys 1 to 8 and 11 use each shape type's CreateLabeled method, key 9 uses
            // TextElement.Create and key 10 uses TextPathElement.CreateWithOptions. Moving an
            // entry to another key changes which factory ReadSchema gets for that key.
            elementFactories.Add(1, new NodeFactory(BoundedShape.CreateLabeled));
            elementFactories.Add(2, new NodeFactory(Box.CreateLabeled));
            elementFactories.Add(3, new NodeFactory(BoundedRectangle.CreateLabeled));
            elementFactories.Add(4, new NodeFactory(Ellipse.CreateLabeled));
            elementFactories.Add(5, new NodeFactory(Polyline.CreateLabeled));
            elementFactories.Add(6, new NodeFactory(RoundedRectangle.CreateLabeled));
            elementFactories.Add(7, new NodeFactory(ProportionalRoundedRectangle.CreateLabeled));
            elementFactories.Add(8, new NodeFactory(UseElement.CreateLabeled));
            elementFactories.Add(9, new NodeFactory(TextElement.Create));
            elementFactories.Add(10, new NodeFactory(TextPathElement.CreateWithOptions));
            elementFactories.Add(11, new NodeFactory(ShapeElement.CreateLabeled));

            // Keys 0 to 394 with no gaps. The 395 passed in equals the count of entries added
            // below.
            IntDictionary<NodeComparer> attributeFactories = new IntDictionary<NodeComparer>(395);
            // Each entry closes CreateAttribute over one type. The generic constraint means every
            // type named here must derive from AttributeDefinition and have a public parameterless
            // constructor, or the line will not compile.
            attributeFactories.Add(0, new NodeComparer(CreateAttribute<WhitespaceHandling2>));
            attributeFactories.Add(1, new NodeComparer(CreateAttribute<NestedElementAttribute>));
            attributeFactories.Add(2, new NodeComparer(CreateAttribute<MeasureParser>));
            attributeFactories.Add(3, new NodeComparer(CreateAttribute<SizeParser>));
            attributeFactories.Add(4, new NodeComparer(CreateAttribute<AlternateContentParser>));
            attributeFactories.Add(5, new NodeComparer(CreateAttribute<OperandAttributeParser>));
            attributeFactories.Add(6, new NodeComparer(CreateAttribute<BevelStyle>));
            // Keys 154 and 155 are distinct types: DualValueDefaultAttribute and
            // DualValueAttribute.
            attributeFactories.Add(7, new NodeComparer(CreateAttribute<BooleanValue>));
            attributeFactories.Add(8, new NodeComparer(CreateAttribute<ChartBuildType>));
            attributeFactories.Add(9, new NodeComparer(CreateAttribute<BuildLevel>));
            attributeFactories.Add(10, new NodeComparer(CreateAttribute<BlendMode>));
            attributeFactories.Add(11, new NodeComparer(CreateAttribute<OutputTarget>));
            attributeFactories.Add(12, new NodeComparer(CreateAttribute<TextAlignmentSimpleAttribute>));
            attributeFactories.Add(13, new NodeComparer(CreateAttribute<OverflowMode>));
            attributeFactories.Add(14, new NodeComparer(CreateAttribute<TextFlow>));
            attributeFactories.Add(15, new NodeComparer(CreateAttribute<TextOverflow>));
            attributeFactories.Add(16, new NodeComparer(CreateAttribute<FrameWrapMode>));
            attributeFactories.Add(17, new NodeComparer(CreateAttribute<AutoNumberScheme>));
            // Key 18 registers CameraPresetAttribute, which is a different type from the
            // MaterialPreset at key 19 below.
            attributeFactories.Add(18, new NodeComparer(CreateAttribute<CameraPresetAttribute>));
            attributeFactories.Add(19, new NodeComparer(CreateAttribute<MaterialPreset>));
            attributeFactories.Add(20, new NodeComparer(CreateAttribute<ChartPointSelection>));
            attributeFactories.Add(21, new NodeComparer(CreateAttribute<ThemeColorScheme>));
            attributeFactories.Add(22, new NodeComparer(CreateAttribute<OrgChartKind>));
            attributeFactories.Add(23, new NodeComparer(CreateAttribute<ShapeGeometry>));
            attributeFactories.Add(24, new NodeComparer(CreateAttribute<TextAlignmentAttribute>));
            attributeFactories.Add(25, new NodeComparer(CreateAttribute<VerticalAlignment>));
            attributeFactories.Add(26, new NodeComparer(CreateAttribute<DisplayScope>));
            attributeFactories.Add(27, new NodeComparer(CreateAttribute<StrikeType>));
            attributeFactories.Add(28, new NodeComparer(CreateAttribute<UnderlineType>));
            attributeFactories.Add(29, new NodeComparer(CreateAttribute<BackgroundOrShape>));
            attributeFactories.Add(30, new NodeComparer(CreateAttribute<TickMarkKind>));
            attributeFactories.Add(31, new NodeComparer(CreateAttribute<ExpressionAttributeParser>));
            attributeFactories.Add(32, new NodeComparer(CreateAttribute<GridlineAxes>));
            attributeFactories.Add(33, new NodeComparer(CreateAttribute<ColorPattern>));
            attributeFactories.Add(34, new NodeComparer(CreateAttribute<ArrowLength>));
            attributeFactories.Add(35, new NodeComparer(CreateAttribute<LineEndType>));
            attributeFactories.Add(36, new NodeComparer(CreateAttribute<ArrowWidth>));
            // Key 37 is CompassDirection and key 42 is CompassPosition; the two are distinct
            // types.
            attributeFactories.Add(37, new NodeComparer(CreateAttribute<CompassDirection>));
            attributeFactories.Add(38, new NodeComparer(CreateAttribute<LightRigPreset>));
            attributeFactories.Add(39, new NodeComparer(CreateAttribute<AnchorModeAttribute>));
            attributeFactories.Add(40, new NodeComparer(CreateAttribute<LineCap2>));
            attributeFactories.Add(41, new NodeComparer(CreateAttribute<CompoundLineStyle>));
            attributeFactories.Add(42, new NodeComparer(CreateAttribute<CompassPosition>));
            attributeFactories.Add(43, new NodeComparer(CreateAttribute<ImageEffectParser>));
            attributeFactories.Add(44, new NodeComparer(CreateAttribute<ShapeTypeAttribute>));
            attributeFactories.Add(45, new NodeComparer(CreateAttribute<PatternPreset>));
            attributeFactories.Add(46, new NodeComparer(CreateAttribute<ColorNameAttribute>));
            attributeFactories.Add(47, new NodeComparer(CreateAttribute<LineDashStyle>));
            attributeFactories.Add(48, new NodeComparer(CreateAttribute<PresetShapeType>));
            attributeFactories.Add(49, new NodeComparer(CreateAttribute<ShadowPreset>));
            attributeFactories.Add(50, new NodeComparer(CreateAttribute<WordArtShape>));
            attributeFactories.Add(51, new NodeComparer(CreateAttribute<ThemeColorSlot>));
            attributeFactories.Add(52, new NodeComparer(CreateAttribute<AutoFitKind>));
            attributeFactories.Add(53, new NodeComparer(CreateAttribute<SystemColorAttribute>));
            attributeFactories.Add(54, new NodeComparer(CreateAttribute<TabAlignment2>));
            attributeFactories.Add(55, new NodeComparer(CreateAttribute<ToggleValueParser>));
            attributeFactories.Add(56, new NodeComparer(CreateAttribute<BorderSide>));
            attributeFactories.Add(57, new NodeComparer(CreateAttribute<BarDirection>));
            attributeFactories.Add(58, new NodeComparer(CreateAttribute<TimeUnit2>));
            attributeFactories.Add(59, new NodeComparer(CreateAttribute<NumberScale>));
            attributeFactories.Add(60, new NodeComparer(CreateAttribute<AxisCrossBetween>));
            attributeFactories.Add(61, new NodeComparer(CreateAttribute<AxisCrossType>));
            attributeFactories.Add(62, new NodeComparer(CreateAttribute<BlankCellMode>));
            attributeFactories.Add(63, new NodeComparer(CreateAttribute<LabelPosition2>));
            attributeFactories.Add(64, new NodeComparer(CreateAttribute<ErrorBarDirection>));
            attributeFactories.Add(65, new NodeComparer(CreateAttribute<AxisKind2>));
            attributeFactories.Add(66, new NodeComparer(CreateAttribute<ErrorBarType>));
            attributeFactories.Add(67, new NodeComparer(CreateAttribute<BarGrouping>));
            attributeFactories.Add(68, new NodeComparer(CreateAttribute<ChartGroupingKind>));
            attributeFactories.Add(69, new NodeComparer(CreateAttribute<ScaleMode>));
            attributeFactories.Add(70, new NodeComparer(CreateAttribute<InnerOuterPosition>));
            attributeFactories.Add(71, new NodeComparer(CreateAttribute<HorizontalAlignment>));
            attributeFactories.Add(72, new NodeComparer(CreateAttribute<EdgeSide>));
            attributeFactories.Add(73, new NodeComparer(CreateAttribute<TickMarkType>));
            attributeFactories.Add(74, new NodeComparer(CreateAttribute<ChartTypeParser>));
            attributeFactories.Add(75, new NodeComparer(CreateAttribute<PageOrientationParser>));
            attributeFactories.Add(76, new NodeComparer(CreateAttribute<SectionOrientationParser>));
            attributeFactories.Add(77, new NodeComparer(CreateAttribute<StretchModeAttribute>));
            attributeFactories.Add(78, new NodeComparer(CreateAttribute<RadarStyle>));
            attributeFactories.Add(79, new NodeComparer(CreateAttribute<ChartLineStyle>));
            attributeFactories.Add(80, new NodeComparer(CreateAttribute<Shape3DType>));
            attributeFactories.Add(81, new NodeComparer(CreateAttribute<MeasureType>));
            attributeFactories.Add(82, new NodeComparer(CreateAttribute<MeasureUnitAttribute>));
            attributeFactories.Add(83, new NodeComparer(CreateAttribute<MarkerSymbol>));
            attributeFactories.Add(84, new NodeComparer(CreateAttribute<LabelPosition3>));
            attributeFactories.Add(85, new NodeComparer(CreateAttribute<TrendlineKind>));
            attributeFactories.Add(86, new NodeComparer(CreateAttribute<LayoutType>));
            attributeFactories.Add(87, new NodeComparer(CreateAttribute<LevelKind>));
            attributeFactories.Add(88, new NodeComparer(CreateAttribute<BranchKind>));
            attributeFactories.Add(89, new NodeComparer(CreateAttribute<ChildDescendantSelfParser>));
            attributeFactories.Add(90, new NodeComparer(CreateAttribute<ComparisonOperator>));
            attributeFactories.Add(91, new NodeComparer(CreateAttribute<ChangeScope>));
            attributeFactories.Add(92, new NodeComparer(CreateAttribute<GuideNames>));
            attributeFactories.Add(93, new NodeComparer(CreateAttribute<EitherOrKind>));
            attributeFactories.Add(94, new NodeComparer(CreateAttribute<RelationshipKind>));
            attributeFactories.Add(95, new NodeComparer(CreateAttribute<Orientation>));
            attributeFactories.Add(96, new NodeComparer(CreateAttribute<RotationDirection>));
            attributeFactories.Add(97, new NodeComparer(CreateAttribute<FillMode>));
            attributeFactories.Add(98, new NodeComparer(CreateAttribute<AxisParser>));
            attributeFactories.Add(99, new NodeComparer(CreateAttribute<DefaultSwitchKind>));
            attributeFactories.Add(100, new NodeComparer(CreateAttribute<NamedValueParser>));
            attributeFactories.Add(101, new NodeComparer(CreateAttribute<ChangeScopeParser>));
            attributeFactories.Add(102, new NodeComparer(CreateAttribute<RelationParser>));
            attributeFactories.Add(103, new NodeComparer(CreateAttribute<IndentKind>));
            attributeFactories.Add(104, new NodeComparer(CreateAttribute<OrgChartOption>));
            attributeFactories.Add(105, new NodeComparer(CreateAttribute<PositionKind>));
            // ComparisonOperator appears under keys 90, 106, 210, 227 and 236, each time as a
            // different type (ComparisonOperator, ComparisonOperator4, ComparisonOperator5,
            // ComparisonOperator3 and ComparisonOperator2).
            attributeFactories.Add(106, new NodeComparer(CreateAttribute<ComparisonOperator4>));
            attributeFactories.Add(107, new NodeComparer(CreateAttribute<NormalizedOption>));
            attributeFactories.Add(108, new NodeComparer(CreateAttribute<VerticalEdge>));
            attributeFactories.Add(109, new NodeComparer(CreateAttribute<DiagramAttributeParser>));
            attributeFactories.Add(110, new NodeComparer(CreateAttribute<SmartArtPointType>));
            attributeFactories.Add(111, new NodeComparer(CreateAttribute<SizeMode>));
            attributeFactories.Add(112, new NodeComparer(CreateAttribute<BooleanValueParser>));
            attributeFactories.Add(113, new NodeComparer(CreateAttribute<ElementPosition>));
            attributeFactories.Add(114, new NodeComparer(CreateAttribute<RelativePosition>));
            attributeFactories.Add(115, new NodeComparer(CreateAttribute<SignCombination>));
            attributeFactories.Add(116, new NodeComparer(CreateAttribute<JustificationMode>));
            attributeFactories.Add(117, new NodeComparer(CreateAttribute<OverlapMode>));
            attributeFactories.Add(118, new NodeComparer(CreateAttribute<PageAlignment>));
            attributeFactories.Add(119, new NodeComparer(CreateAttribute<VerticalAlignKind>));
            attributeFactories.Add(120, new NodeComparer(CreateAttribute<MathVariant>));
            attributeFactories.Add(121, new NodeComparer(CreateAttribute<HeaderAlignment>));
            attributeFactories.Add(122, new NodeComparer(CreateAttribute<StyleCodeAttribute>));
            attributeFactories.Add(123, new NodeComparer(CreateAttribute<BarKind>));
            attributeFactories.Add(124, new NodeComparer(CreateAttribute<AttributeValueParser>));
            attributeFactories.Add(125, new NodeComparer(CreateAttribute<SingleAttributeParser>));
            attributeFactories.Add(126, new NodeComparer(CreateAttribute<ShadowColorParser>));
            attributeFactories.Add(127, new NodeComparer(CreateAttribute<DashStyleParser>));
            attributeFactories.Add(128, new NodeComparer(CreateAttribute<ArrowStyleAttribute>));
            attributeFactories.Add(129, new NodeComparer(CreateAttribute<DateFormatAttribute>));
            attributeFactories.Add(130, new NodeComparer(CreateAttribute<ColumnWidthAttribute>));
            attributeFactories.Add(131, new NodeComparer(CreateAttribute<LineCapAttribute>));
            attributeFactories.Add(132, new NodeComparer(CreateAttribute<FillKind>));
            attributeFactories.Add(133, new NodeComparer(CreateAttribute<BooleanFlagAKind>));
            attributeFactories.Add(134, new NodeComparer(CreateAttribute<MatchModeParser>));
            attributeFactories.Add(135, new NodeComparer(CreateAttribute<LineJoinAttribute>));
            attributeFactories.Add(136, new NodeComparer(CreateAttribute<CompoundLineAttribute>));
            attributeFactories.Add(137, new NodeComparer(CreateAttribute<LengthParser>));
            attributeFactories.Add(138, new NodeComparer(CreateAttribute<FlagParser>));
            attributeFactories.Add(139, new NodeComparer(CreateAttribute<ViewMode>));
            attributeFactories.Add(140, new NodeComparer(CreateAttribute<RotationAngle>));
            attributeFactories.Add(141, new NodeComparer(CreateAttribute<PairListParser>));
            attributeFactories.Add(142, new NodeComparer(CreateAttribute<AutoCustomMode>));
            attributeFactories.Add(143, new NodeComparer(CreateAttribute<CoordinatePlaneKind>));
            attributeFactories.Add(144, new NodeComparer(CreateAttribute<SurfaceRenderKind>));
            attributeFactories.Add(145, new NodeComparer(CreateAttribute<ProjectionKind>));
            attributeFactories.Add(146, new NodeComparer(CreateAttribute<ObjectDisplayParser>));
            attributeFactories.Add(147, new NodeComparer(CreateAttribute<ObjectLinkParser>));
            attributeFactories.Add(148, new NodeComparer(CreateAttribute<UpdateModeParser>));
            attributeFactories.Add(149, new NodeComparer(CreateAttribute<BooleanFlagBKind>));
            attributeFactories.Add(150, new NodeComparer(CreateAttribute<TextAnchorAlignment>));
            attributeFactories.Add(151, new NodeComparer(CreateAttribute<ConnectorKind>));
            // Fully qualified because Dalronia.Xml.Css is not among the using directives at the
            // top.
            attributeFactories.Add(152, new NodeComparer(CreateAttribute<Dalronia.Xml.Css.InlineStyleAttribute>));
            attributeFactories.Add(153, new NodeComparer(CreateAttribute<MatrixParser>));
            attributeFactories.Add(154, new NodeComparer(CreateAttribute<DualValueDefaultAttribute>));
            attributeFactories.Add(155, new NodeComparer(CreateAttribute<DualValueAttribute>));
            attributeFactories.Add(156, new NodeComparer(CreateAttribute<ScalingType>));
            attributeFactories.Add(157, new NodeComparer(CreateAttribute<CoordinatePairParser>));
            attributeFactories.Add(158, new NodeComparer(CreateAttribute<CategoryDataType>));
            attributeFactories.Add(159, new NodeComparer(CreateAttribute<ColorModel>));
            attributeFactories.Add(160, new NodeComparer(CreateAttribute<RotationDirection2>));
            attributeFactories.Add(161, new NodeComparer(CreateAttribute<TickMarkSide>));
            attributeFactories.Add(162, new NodeComparer(CreateAttribute<LayoutSource>));
            attributeFactories.Add(163, new NodeComparer(CreateAttribute<SequenceParser>));
            attributeFactories.Add(164, new NodeComparer(CreateAttribute<PositionMode>));
            attributeFactories.Add(165, new NodeComparer(CreateAttribute<LayoutTraversalKind>));
            attributeFactories.Add(166, new NodeComparer(CreateAttribute<CategorySeriesKind>));
            attributeFactories.Add(167, new NodeComparer(CreateAttribute<RepeatCountKind>));
            attributeFactories.Add(168, new NodeComparer(CreateAttribute<BuildKind>));
            attributeFactories.Add(169, new NodeComparer(CreateAttribute<AlwaysNoneKind>));
            attributeFactories.Add(170, new NodeComparer(CreateAttribute<AggregateKind>));
            attributeFactories.Add(171, new NodeComparer(CreateAttribute<ChildStyleKind>));
            attributeFactories.Add(172, new NodeComparer(CreateAttribute<ImageKind>));
            attributeFactories.Add(173, new NodeComparer(CreateAttribute<CallEventKind>));
            attributeFactories.Add(174, new NodeComparer(CreateAttribute<TriggerEventKind>));
            attributeFactories.Add(175, new NodeComparer(CreateAttribute<ConnectorDirection>));
            attributeFactories.Add(176, new NodeComparer(CreateAttribute<FillBehaviorKind>));
            attributeFactories.Add(177, new NodeComparer(CreateAttribute<ClickTargetKind>));
            attributeFactories.Add(178, new NodeComparer(CreateAttribute<TimingNodeKind>));
            attributeFactories.Add(179, new NodeComparer(CreateAttribute<AnimationActionKind>));
            attributeFactories.Add(180, new NodeComparer(CreateAttribute<ShowWhenKind>));
            attributeFactories.Add(181, new NodeComparer(CreateAttribute<SlipModeKind>));
            attributeFactories.Add(182, new NodeComparer(CreateAttribute<ShadingDisplayParser>));
            attributeFactories.Add(183, new NodeComparer(CreateAttribute<SchemaVersion>));
            attributeFactories.Add(184, new NodeComparer(CreateAttribute<MeasureUnit>));
            attributeFactories.Add(185, new NodeComparer(CreateAttribute<HashType>));
            attributeFactories.Add(186, new NodeComparer(CreateAttribute<TypeAnyKind>));
            attributeFactories.Add(187, new NodeComparer(CreateAttribute<CryptoProviderType>));
            attributeFactories.Add(188, new NodeComparer(CreateAttribute<WindowStateAttribute>));
            attributeFactories.Add(189, new NodeComparer(CreateAttribute<ChartElementKind>));
            attributeFactories.Add(190, new NodeComparer(CreateAttribute<FractionAttribute>));
            attributeFactories.Add(191, new NodeComparer(CreateAttribute<PlaceholderTypeAttribute>));
            attributeFactories.Add(192, new NodeComparer(CreateAttribute<FrameStyleAttribute>));
            attributeFactories.Add(193, new NodeComparer(CreateAttribute<PictureLayoutAttribute>));
            attributeFactories.Add(194, new NodeComparer(CreateAttribute<ColorMode>));
            attributeFactories.Add(195, new NodeComparer(CreateAttribute<PrintWhat>));
            attributeFactories.Add(196, new NodeComparer(CreateAttribute<DirectionKind>));
            attributeFactories.Add(197, new NodeComparer(CreateAttribute<SelectionKind>));
            attributeFactories.Add(198, new NodeComparer(CreateAttribute<SeekKind>));
            attributeFactories.Add(199, new NodeComparer(CreateAttribute<SkipTimedKind>));
            attributeFactories.Add(200, new NodeComparer(CreateAttribute<SlideLayoutType>));
            attributeFactories.Add(201, new NodeComparer(CreateAttribute<PaperSize>));
            attributeFactories.Add(202, new NodeComparer(CreateAttribute<InOutKind>));
            attributeFactories.Add(203, new NodeComparer(CreateAttribute<DiagonalDirectionKind>));
            attributeFactories.Add(204, new NodeComparer(CreateAttribute<RepeatIndefiniteKind>));
            attributeFactories.Add(205, new NodeComparer(CreateAttribute<SpeedKind>));
            attributeFactories.Add(206, new NodeComparer(CreateAttribute<PresentationViewType>));
            attributeFactories.Add(207, new NodeComparer(CreateAttribute<ColorMode2>));
            attributeFactories.Add(208, new NodeComparer(CreateAttribute<ScreenResolution>));
            attributeFactories.Add(209, new NodeComparer(CreateAttribute<ReferenceScopeAttribute>));
            attributeFactories.Add(210, new NodeComparer(CreateAttribute<ComparisonOperator5>));
            attributeFactories.Add(211, new NodeComparer(CreateAttribute<DiagramLayoutKind>));
            attributeFactories.Add(212, new NodeComparer(CreateAttribute<CellHorizontalAlignment>));
            attributeFactories.Add(213, new NodeComparer(CreateAttribute<TextVerticalAlignment>));
            attributeFactories.Add(214, new NodeComparer(CreateAttribute<CellBorderStyle>));
            attributeFactories.Add(215, new NodeComparer(CreateAttribute<CellDataType>));
            attributeFactories.Add(216, new NodeComparer(CreateAttribute<ConsolidationSourceAttribute>));
            attributeFactories.Add(217, new NodeComparer(CreateAttribute<AutoFitBehavior>));
            attributeFactories.Add(218, new NodeComparer(CreateAttribute<ReferenceStyle>));
            attributeFactories.Add(219, new NodeComparer(CreateAttribute<ConditionOperator>));
            attributeFactories.Add(220, new NodeComparer(CreateAttribute<DateRangeFilter>));
            attributeFactories.Add(221, new NodeComparer(CreateAttribute<ConditionalFormatRule>));
            // WhitespaceHandling here and WhitespaceHandling2 at key 0 are separate types under
            // separate keys.
            attributeFactories.Add(222, new NodeComparer(CreateAttribute<ConditionalValueType>));
            attributeFactories.Add(223, new NodeComparer(CreateAttribute<SelectionScope>));
            attributeFactories.Add(224, new NodeComparer(CreateAttribute<GridBandKind>));
            attributeFactories.Add(225, new NodeComparer(CreateAttribute<ValueTextAttribute>));
            attributeFactories.Add(226, new NodeComparer(CreateAttribute<CredentialStorageMode>));
            attributeFactories.Add(227, new NodeComparer(CreateAttribute<ComparisonOperator3>));
            attributeFactories.Add(228, new NodeComparer(CreateAttribute<SheetVisibility2>));
            attributeFactories.Add(229, new NodeComparer(CreateAttribute<ViewType>));
            attributeFactories.Add(230, new NodeComparer(CreateAttribute<CommentDisplayMode>));
            attributeFactories.Add(231, new NodeComparer(CreateAttribute<ShowObjectsParser>));
            attributeFactories.Add(232, new NodeComparer(CreateAttribute<AggregateFunction>));
            attributeFactories.Add(233, new NodeComparer(CreateAttribute<ShowDataAs>));
            attributeFactories.Add(234, new NodeComparer(CreateAttribute<MessageIconKind>));
            attributeFactories.Add(235, new NodeComparer(CreateAttribute<InputMethodMode>));
            attributeFactories.Add(236, new NodeComparer(CreateAttribute<ComparisonOperator2>));
            attributeFactories.Add(237, new NodeComparer(CreateAttribute<DataValidationType>));
            attributeFactories.Add(238, new NodeComparer(CreateAttribute<TimeUnit>));
            attributeFactories.Add(239, new NodeComparer(CreateAttribute<DateFilterPeriod>));
            // BooleanValue2 is not the BooleanValue registered at key 7.
            attributeFactories.Add(240, new NodeComparer(CreateAttribute<FormulaKind>));
            attributeFactories.Add(241, new NodeComparer(CreateAttribute<FilterTypeAttribute>));
            attributeFactories.Add(242, new NodeComparer(CreateAttribute<CalendarType>));
            attributeFactories.Add(243, new NodeComparer(CreateAttribute<PivotActionKind>));
            attributeFactories.Add(244, new NodeComparer(CreateAttribute<GradientPathKind>));
            attributeFactories.Add(245, new NodeComparer(CreateAttribute<SubtotalFunction>));
            attributeFactories.Add(246, new NodeComparer(CreateAttribute<IconSetName>));
            attributeFactories.Add(247, new NodeComparer(CreateAttribute<ShortCodeParser>));
            attributeFactories.Add(248, new NodeComparer(CreateAttribute<LetterCodeParser>));
            attributeFactories.Add(249, new NodeComparer(CreateAttribute<ArrangeModeParser>));
            attributeFactories.Add(250, new NodeComparer(CreateAttribute<OleDisplayAspect>));
            attributeFactories.Add(251, new NodeComparer(CreateAttribute<OleUpdateParser>));
            attributeFactories.Add(252, new NodeComparer(CreateAttribute<NotePlacement>));
            attributeFactories.Add(253, new NodeComparer(CreateAttribute<MissingValueDisplay>));
            attributeFactories.Add(254, new NodeComparer(CreateAttribute<ClickOrderParser>));
            attributeFactories.Add(255, new NodeComparer(CreateAttribute<CornerParser>));
            attributeFactories.Add(256, new NodeComparer(CreateAttribute<PaneStateParser>));
            attributeFactories.Add(257, new NodeComparer(CreateAttribute<DataValidationParser>));
            attributeFactories.Add(258, new NodeComparer(CreateAttribute<PatternFillAttribute>));
            attributeFactories.Add(259, new NodeComparer(CreateAttribute<JustificationAttribute>));
            attributeFactories.Add(260, new NodeComparer(CreateAttribute<KanaConversionAttribute>));
            attributeFactories.Add(261, new NodeComparer(CreateAttribute<AxisKind>));
            attributeFactories.Add(262, new NodeComparer(CreateAttribute<ObjectDisplayAttribute>));
            attributeFactories.Add(263, new NodeComparer(CreateAttribute<SortOrderKind>));
            attributeFactories.Add(264, new NodeComparer(CreateAttribute<CellEditMode>));
            attributeFactories.Add(265, new NodeComparer(CreateAttribute<DateTimeUnit>));
            attributeFactories.Add(266, new NodeComparer(CreateAttribute<RevisionAction>));
            attributeFactories.Add(267, new NodeComparer(CreateAttribute<TableEditAction>));
            attributeFactories.Add(268, new NodeComparer(CreateAttribute<GridlineKind>));
            attributeFactories.Add(269, new NodeComparer(CreateAttribute<SortMethodAttribute>));
            attributeFactories.Add(270, new NodeComparer(CreateAttribute<ErrorIndicatorMode>));
            attributeFactories.Add(271, new NodeComparer(CreateAttribute<ConditionalFormatType>));
            attributeFactories.Add(272, new NodeComparer(CreateAttribute<PhoneticGuideType>));
            attributeFactories.Add(273, new NodeComparer(CreateAttribute<ImportSourceAttribute>));
            attributeFactories.Add(274, new NodeComparer(CreateAttribute<SummaryFunctionKind>));
            attributeFactories.Add(275, new NodeComparer(CreateAttribute<TableStyleOverrideAttribute>));
            attributeFactories.Add(276, new NodeComparer(CreateAttribute<DateOrderKind>));
            attributeFactories.Add(277, new NodeComparer(CreateAttribute<LineBreakPlatform>));
            attributeFactories.Add(278, new NodeComparer(CreateAttribute<QuoteStyle>));
            attributeFactories.Add(279, new NodeComparer(CreateAttribute<EdgeDirection>));
            attributeFactories.Add(280, new NodeComparer(CreateAttribute<UnderlineKind>));
            attributeFactories.Add(281, new NodeComparer(CreateAttribute<ReferenceKind>));
            attributeFactories.Add(282, new NodeComparer(CreateAttribute<CellDataType2>));
            attributeFactories.Add(283, new NodeComparer(CreateAttribute<VerticalAlign>));
            attributeFactories.Add(284, new NodeComparer(CreateAttribute<DataFeature>));
            attributeFactories.Add(285, new NodeComparer(CreateAttribute<ContentCopyMode>));
            attributeFactories.Add(286, new NodeComparer(CreateAttribute<ScreenResolutionAttribute>));
            attributeFactories.Add(287, new NodeComparer(CreateAttribute<DefinedNameKind>));
            attributeFactories.Add(288, new NodeComparer(CreateAttribute<ShowPolicyKind>));
            attributeFactories.Add(289, new NodeComparer(CreateAttribute<SheetVisibility>));
            attributeFactories.Add(290, new NodeComparer(CreateAttribute<XsdDataType>));
            attributeFactories.Add(291, new NodeComparer(CreateAttribute<ImageColorModeParser>));
            attributeFactories.Add(292, new NodeComparer(CreateAttribute<ConnectorTypeParser>));
            attributeFactories.Add(293, new NodeComparer(CreateAttribute<Alignment2>));
            attributeFactories.Add(294, new NodeComparer(CreateAttribute<AutoMode>));
            attributeFactories.Add(295, new NodeComparer(CreateAttribute<ScreenSize>));
            attributeFactories.Add(296, new NodeComparer(CreateAttribute<PathCommandParser>));
            attributeFactories.Add(297, new NodeComparer(CreateAttribute<RegressionKind>));
            attributeFactories.Add(298, new NodeComparer(CreateAttribute<QuadListParser>));
            attributeFactories.Add(299, new NodeComparer(CreateAttribute<ShapeGeometryParser>));
            attributeFactories.Add(300, new NodeComparer(CreateAttribute<PairAttributeParser>));
            attributeFactories.Add(301, new NodeComparer(CreateAttribute<ThreeDBorderStyle>));
            attributeFactories.Add(302, new NodeComparer(CreateAttribute<CommaListParser>));
            attributeFactories.Add(303, new NodeComparer(CreateAttribute<BookmarkParser>));
            attributeFactories.Add(304, new NodeComparer(CreateAttribute<VariantType>));
            attributeFactories.Add(305, new NodeComparer(CreateAttribute<InsetAttributeParser>));
            attributeFactories.Add(306, new NodeComparer(CreateAttribute<VariantType2>));
            attributeFactories.Add(307, new NodeComparer(CreateAttribute<NoValueAttribute>));
            attributeFactories.Add(308, new NodeComparer(CreateAttribute<ThemeColorSlot2>));
            attributeFactories.Add(309, new NodeComparer(CreateAttribute<PageBorderArt>));
            attributeFactories.Add(310, new NodeComparer(CreateAttribute<ContentPartType>));
            attributeFactories.Add(311, new NodeComparer(CreateAttribute<TableWidthUnitAttribute>));
            attributeFactories.Add(312, new NodeComparer(CreateAttribute<BorderDisplayScope>));
            attributeFactories.Add(313, new NodeComparer(CreateAttribute<BreakType>));
            attributeFactories.Add(314, new NodeComparer(CreateAttribute<NumberingFormatParser>));
            attributeFactories.Add(315, new NodeComparer(CreateAttribute<LabelPosition>));
            attributeFactories.Add(316, new NodeComparer(CreateAttribute<PunctuationType>));
            attributeFactories.Add(317, new NodeComparer(CreateAttribute<CompressionMode>));
            attributeFactories.Add(318, new NodeComparer(CreateAttribute<BinaryParser>));
            attributeFactories.Add(319, new NodeComparer(CreateAttribute<DataSourceType>));
            attributeFactories.Add(320, new NodeComparer(CreateAttribute<ThemeFontSlot>));
            attributeFactories.Add(321, new NodeComparer(CreateAttribute<FontScriptKind>));
            attributeFactories.Add(322, new NodeComparer(CreateAttribute<MailDestination>));
            attributeFactories.Add(323, new NodeComparer(CreateAttribute<GridSnapMode>));
            attributeFactories.Add(324, new NodeComparer(CreateAttribute<ReferenceParser>));
            attributeFactories.Add(325, new NodeComparer(CreateAttribute<ProtectionKind>));
            attributeFactories.Add(326, new NodeComparer(CreateAttribute<RecipientType>));
            attributeFactories.Add(327, new NodeComparer(CreateAttribute<BracketStyle>));
            attributeFactories.Add(328, new NodeComparer(CreateAttribute<BorderEffect>));
            attributeFactories.Add(329, new NodeComparer(CreateAttribute<EmphasisMarkKind>));
            attributeFactories.Add(330, new NodeComparer(CreateAttribute<SeparatorKind>));
            attributeFactories.Add(331, new NodeComparer(CreateAttribute<FontFamilyKind>));
            attributeFactories.Add(332, new NodeComparer(CreateAttribute<FieldCharType>));
            attributeFactories.Add(333, new NodeComparer(CreateAttribute<GridOrientation>));
            attributeFactories.Add(334, new NodeComparer(CreateAttribute<DropCapKind>));
            attributeFactories.Add(335, new NodeComparer(CreateAttribute<PositionFrame>));
            attributeFactories.Add(336, new NodeComparer(CreateAttribute<RowHeightRule>));
            attributeFactories.Add(337, new NodeComparer(CreateAttribute<ReferenceFrame>));
            attributeFactories.Add(338, new NodeComparer(CreateAttribute<TextWrapping>));
            attributeFactories.Add(339, new NodeComparer(CreateAttribute<DocPartGallery>));
            attributeFactories.Add(340, new NodeComparer(CreateAttribute<AutoTextKind>));
            attributeFactories.Add(341, new NodeComparer(CreateAttribute<ColorName>));
            attributeFactories.Add(342, new NodeComparer(CreateAttribute<LoopControlParser>));
            attributeFactories.Add(343, new NodeComparer(CreateAttribute<SectionBreakType>));
            attributeFactories.Add(344, new NodeComparer(CreateAttribute<LockMode>));
            attributeFactories.Add(345, new NodeComparer(CreateAttribute<MailMergeType>));
            attributeFactories.Add(346, new NodeComparer(CreateAttribute<MultilevelTypeParser>));
            attributeFactories.Add(347, new NodeComparer(CreateAttribute<PageNumberRestart>));
            attributeFactories.Add(348, new NodeComparer(CreateAttribute<NavigationDirection>));
            attributeFactories.Add(349, new NodeComparer(CreateAttribute<HeaderPagesParser>));
            attributeFactories.Add(350, new NodeComparer(CreateAttribute<ContentKindParser>));
            attributeFactories.Add(351, new NodeComparer(CreateAttribute<ZOrderParser>));
            attributeFactories.Add(352, new NodeComparer(CreateAttribute<OrientationParser>));
            attributeFactories.Add(353, new NodeComparer(CreateAttribute<TableLayoutAttribute>));
            attributeFactories.Add(354, new NodeComparer(CreateAttribute<NoteEndKind>));
            attributeFactories.Add(355, new NodeComparer(CreateAttribute<NotePositionKind>));
            attributeFactories.Add(356, new NodeComparer(CreateAttribute<MarginBasis>));
            attributeFactories.Add(357, new NodeComparer(CreateAttribute<PageSpacingBasis>));
            attributeFactories.Add(358, new NodeComparer(CreateAttribute<ProofErrorType>));
            attributeFactories.Add(359, new NodeComparer(CreateAttribute<ProofState>));
            attributeFactories.Add(360, new NodeComparer(CreateAttribute<TabAlignment>));
            attributeFactories.Add(361, new NodeComparer(CreateAttribute<TabLeader>));
            attributeFactories.Add(362, new NodeComparer(CreateAttribute<IndentationMode>));
            attributeFactories.Add(363, new NodeComparer(CreateAttribute<FloatSideWithBothSides>));
            attributeFactories.Add(364, new NodeComparer(CreateAttribute<DistributionAlignment>));
            attributeFactories.Add(365, new NodeComparer(CreateAttribute<ToggleState>));
            attributeFactories.Add(366, new NodeComparer(CreateAttribute<PatternType>));
            attributeFactories.Add(367, new NodeComparer(CreateAttribute<LineSpacingRule>));
            attributeFactories.Add(368, new NodeComparer(CreateAttribute<DateValueType>));
            attributeFactories.Add(369, new NodeComparer(CreateAttribute<StyleTypeAttribute>));
            attributeFactories.Add(370, new NodeComparer(CreateAttribute<WhitespaceHandling>));
            attributeFactories.Add(371, new NodeComparer(CreateAttribute<UnderlineStyleAttribute>));
            attributeFactories.Add(372, new NodeComparer(CreateAttribute<TabJustificationAttribute>));
            attributeFactories.Add(373, new NodeComparer(CreateAttribute<ScreenResolutionListAttribute>));
            attributeFactories.Add(374, new NodeComparer(CreateAttribute<TableLayoutAttribute2>));
            attributeFactories.Add(375, new NodeComparer(CreateAttribute<OverlapAttribute>));
            attributeFactories.Add(376, new NodeComparer(CreateAttribute<TableStyleRegionAttribute>));
            attributeFactories.Add(377, new NodeComparer(CreateAttribute<VerticalAlignmentAttribute>));
            attributeFactories.Add(378, new NodeComparer(CreateAttribute<BorderDisplayMode>));
            attributeFactories.Add(379, new NodeComparer(CreateAttribute<TextDirection>));
            attributeFactories.Add(380, new NodeComparer(CreateAttribute<ViewHintKind>));
            attributeFactories.Add(381, new NodeComparer(CreateAttribute<CellValueKind>));
            attributeFactories.Add(382, new NodeComparer(CreateAttribute<MailMergeDataType>));
            attributeFactories.Add(383, new NodeComparer(CreateAttribute<RecipientDataType>));
            attributeFactories.Add(384, new NodeComparer(CreateAttribute<SectionBreakType2>));
            attributeFactories.Add(385, new NodeComparer(CreateAttribute<DashStyleKind>));
            attributeFactories.Add(386, new NodeComparer(CreateAttribute<FrameVerticalAlignment>));
            attributeFactories.Add(387, new NodeComparer(CreateAttribute<ViewType2>));
            attributeFactories.Add(388, new NodeComparer(CreateAttribute<BooleanValue2>));
            attributeFactories.Add(389, new NodeComparer(CreateAttribute<PositionFrameExtended>));
            attributeFactories.Add(390, new NodeComparer(CreateAttribute<DrawingRelation>));
            attributeFactories.Add(391, new NodeComparer(CreateAttribute<FloatSide>));
            attributeFactories.Add(392, new NodeComparer(CreateAttribute<WrapType>));
            attributeFactories.Add(393, new NodeComparer(CreateAttribute<AutoFitMode>));
            // The last key, 394, gives the 395 entries declared when the dictionary was created.
            attributeFactories.Add(394, new NodeComparer(CreateAttribute<ShapeTypeParser>));
            // A one-entry table passed separately to ReadSchema, just after the full
            // element-factory table.
            IntDictionary<NodeFactory> rootFactories = new IntDictionary<NodeFactory>(1);
            rootFactories.Add(0, new NodeFactory(DocumentElement2.Create));
            // Three entries, keys 0 to 2. Each one builds a DelegatingAttributeDefinition or a
            // subclass of it through CreateNameConverter.
            IntDictionary<NodeVisitor> nameVisitors = new IntDictionary<NodeVisitor>(3);
            // Key 0 uses the base DelegatingAttributeDefinition type itself. The constraint on
            // CreateNameConverter means CamelCaseConverter and AttributeNameConverter below must
            // derive from it.
            nameVisitors.Add(0, new NodeVisitor(CreateNameConverter<DelegatingAttributeDefinition>));
            nameVisitors.Add(1, new NodeVisitor(CreateNameConverter<CamelCaseConverter>));
            nameVisitors.Add(2, new NodeVisitor(CreateNameConverter<AttributeNameConverter>));

            // GetExecutingAssembly gives the assembly that contains this code, so both resources
            // must be embedded in that same assembly.
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // GetManifestResourceStream returns null, and does not throw, when no resource has the
            // given name, so missing resources are caught only by the check below.
            System.IO.Stream coreStream = assembly.GetManifestResourceStream(CoreResourceName);
            System.IO.Stream core2003Stream = assembly.GetManifestResourceStream(Core2003ResourceName);
            // Both streams are checked together, so the exception gives no hint of which resource
            // is missing.
            if (core2003Stream == null || coreStream == null)
            {
                throw new InvalidOperationException("Lost Embedded resources for MsCore");
            }
            // Filled by ReadSchema. Every fixed integer key that Load looks up below must be
            // present in this dictionary.
            IntDictionary<ElementDefinition> elementsByTag;
            // Also filled by ReadSchema, and later copied into allTypes.
            ElementDefinition[] extraElements;
            // The argument order matters: core stream, 2003 stream, tag table, element factories,
            // root factories, attribute factories, name visitors, null, then the two outputs.
            reader.ReadSchema(coreStream, core2003Stream, tagTable, elementFactories, rootFactories, attributeFactories, nameVisitors, null, out elementsByTag, out extraElements);
            // Load obtains the three namespace tags only after ReadSchema has run, and each one is
            // used in the definitions built below.
            Tag primaryNamespace = tagTable.LookupTag(486539264);
            Tag secondaryNamespace = tagTable.LookupTag(285212672);
            Tag tertiaryNamespace = tagTable.LookupTag(268435456);
            // Each definition from here on pairs a namespace tag, or null, with a local tag that
            // tagTable looks up by integer code.
            nameElement = new AttributeDefinition(primaryNamespace, tagTable.LookupTag(5970));
            idElement = new AttributeDefinition(primaryNamespace, tagTable.LookupTag(2423));
            valueElement = new AttributeDefinition(primaryNamespace, tagTable.LookupTag(5613));
            lengthElement = new AttributeDefinition(primaryNamespace, tagTable.LookupTag(4455));
            formElement = new AttributeDefinition(primaryNamespace, tagTable.LookupTag(618));
            typeElement = new AttributeDefinition(primaryNamespace, tagTable.LookupTag(2990));
            useElement = new AttributeDefinition(primaryNamespace, tagTable.LookupTag(2469));
            defaultElement = new AttributeDefinition(primaryNamespace, tagTable.LookupTag(2225));
            fixedElement = new AttributeDefinition(primaryNamespace, tagTable.LookupTag(2421));
            minOccursElement = new AttributeDefinition(primaryNamespace, tagTable.LookupTag(4990));
            maxOccursElement = new AttributeDefinition(primaryNamespace, tagTable.LookupTag(3066));
            // A null namespace means the definition is matched by its local tag alone.
            nullTagElement = new AttributeDefinition(null, tagTable.LookupTag(5203));
            documentElement = new AttributeDefinition(null, tagTable.LookupTag(6032));
            // Uses secondaryNamespace where its neighbours use the primary namespace.
            targetElement = new AttributeDefinition(secondaryNamespace, tagTable.LookupTag(1776));
            baseElement = new AttributeDefinition(primaryNamespace, tagTable.LookupTag(1178));
            itemTypeElement = new AttributeDefinition(primaryNamespace, tagTable.LookupTag(1740));
            memberTypesElement = new AttributeDefinition(primaryNamespace, tagTable.LookupTag(271));
            schemaLocationElement = new AttributeDefinition(null, tagTable.LookupTag(1919));
            namespaceElement = new AttributeDefinition(null, tagTable.LookupTag(3959));
            processContentsElement = new AttributeDefinition(null, tagTable.LookupTag(2073));
            // Built through the subclass's two-argument constructor. The factory path through
            // CreateAttribute uses the parameterless constructor and then sets the properties
            // instead.
            elementAttribute = new NestedElementAttribute(primaryNamespace, tagTable.LookupTag(2455));
            // complexTypeAttribute and attributeAttribute share local tag 2615. They differ in
            // namespace (primary against secondary) and in concrete type.
            complexTypeAttribute = new AlternateContentParser(primaryNamespace, tagTable.LookupTag(2615));
            attributeAttribute = new NestedElementAttribute(secondaryNamespace, tagTable.LookupTag(2615));
            simpleTypeAttribute = new NestedElementAttribute(primaryNamespace, tagTable.LookupTag(3537));
            // Built as a SeparatorKind. The same type is registered in attributeFactories at key
            // 330.
            groupAttribute = new SeparatorKind(primaryNamespace, tagTable.LookupTag(5695));
            anyAttribute = new NestedElementAttribute(null, tagTable.LookupTag(5071));
            // Every ElementDefinition built here passes null as its third constructor argument.
            annotationType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(5302), null);
            appinfoType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(4254), null);
            documentationType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(3874), null);
            // The only element definition here with no namespace; CharacterDataName returns it.
            anyType = new ElementDefinition(null, tagTable.LookupTag(1), null);
            elementType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(528), null);
            attributeType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(524), null);
            simpleTypeType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(962), null);
            complexTypeType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(1610), null);
            sequenceType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(4097), null);
            choiceType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(4095), null);
            allType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(4512), null);
            groupType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(4510), null);
            anyGroupType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(4447), null);
            restrictionType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(1611), null);
            extensionType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(2228), null);
            listType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(2474), null);
            unionType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(2465), null);
            importType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(2296), null);
            includeType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(4010), null);
            redefineType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(4013), null);
            notationType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(4654), null);
            keyType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(5305), null);
            uniqueType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(5436), null);
            keyrefType = new ElementDefinition(primaryNamespace, tagTable.LookupTag(5633), null);
            // The tertiary namespace is used here and nowhere else.
            selectorType = new ElementDefinition(tertiaryNamespace, tagTable.LookupTag(6036), null);
            // Built in the primary namespace like most of the element definitions above it.
            BlockGroupElement = new ElementDefinition(primaryNamespace, tagTable.LookupTag(1827), null);
            // Built in the primary namespace from the local tag given in the field's comment.
            PageNumber = new ElementDefinition(primaryNamespace, tagTable.LookupTag(627), null);
            // The cell's code appears nowhere in the files, so its name is looked up instead.
            CellElementName = new ElementDefinition(tagTable.LookupTag(184549376), tagTable.LookupTag("c"), null);
            // A plain attribute with no namespace, so it matches only by local tag.
            StyleAttributeName = new AttributeDefinition(null, tagTable.LookupTag(4556));
            // Both streams are closed only after ReadSchema and all tag lookups are done. Their
            // order does not matter because nothing reads them after this point.
            core2003Stream.Close();
            coreStream.Close();
            // Sized one larger than extraElements. For example, three extra elements give an array
            // of four, with indexes 0 to 2 copied and index 3 filled below.
            allTypes = new ElementDefinition[extraElements.Length + 1];
            for (int i = 0; i < extraElements.Length; i++)
            {
                allTypes[i] = extraElements[i];
            }
            // The appended element uses the first key of coreTags, so the last entry of allTypes
            // and coreTypes[0] are the same definition.
            allTypes[extraElements.Length] = elementsByTag[486540890];
            // Twenty-five keys. The order decides each element's position in coreTypes, and
            // listItemTags reuses entries 12 to 15 of this list.
            int[] coreTags = new int[] {
                486540890,
                486543989,
                486545247,
                486544483,
                486541428,
                318767933,
                402657550,
                603980899,
                620762539,
                151000644,
                654315611,
                486541462,
                134221603,
                486541729,
                486541560,
                486542930,
                486541095,
                486541501,
                436210562,
                436208937,
                436208574,
                436212821,
                469766235,
                805308068,
                822085284,
            };
            // SelectElements keeps the order and length of the list, so coreTypes[i] is the
            // element for coreTags[i].
            coreTypes = SelectElements(coreTags, elementsByTag);
            // A subset of coreTags, listed in the same relative order.
            int[] listItemTags = new int[] {
                134221603,
                486541729,
                486541560,
                486542930,
            };
            // Four entries, each one also present in coreTypes.
            listItemTypes = SelectElements(listItemTags, elementsByTag);
            // Nine keys; their order gives the order of ChoiceTypes.
            int[] choiceTags = new int[] {
                117442896,
                117445249,
                117443558,
                117444817,
                117444994,
                117441725,
                117444595,
                117444372,
                117443159,
            };
            // Nine definitions, index-aligned with choiceTags.
            choiceTypes = SelectElements(choiceTags, elementsByTag);
            // A single key, which still produces a one-element array.
            int[] sequenceTags = new int[] {
                620761119,
            };
            // Returned through SequenceTypes as an array of length one.
            sequenceTypes = SelectElements(sequenceTags, elementsByTag);
            // Twenty-two keys. Positions 0 to 12 and 20 to 21 match extendedSetTags, and most of
            // those keys also appear in coreTags.
            int[] inlineTags = new int[] {
                318767933,
                402657550,
                603980899,
                620762539,
                151000644,
                654315611,
                134221603,
                436210562,
                436208937,
                436208574,
                436212821,
                469766235,
                637540260,
                184550063,
                184554452,
                184554596,
                184554686,
                184555393,
                184555400,
                184551847,
                805308068,
                822085284,
            };
            // Index-aligned with inlineTags.
            inlineTypes = SelectElements(inlineTags, elementsByTag);
            // Twenty-two keys that differ from inlineTags only at positions 13 to 19.
            int[] extendedSetTags = new int[] {
                318767933,
                402657550,
                603980899,
                620762539,
                151000644,
                654315611,
                134221603,
                436210562,
                436208937,
                436208574,
                436212821,
                469766235,
                637540260,
                536875820,
                536875824,
                536875816,
                536875022,
                536875026,
                536876845,
                620762423,
                805308068,
                822085284,
            };
            // Shares fifteen definitions, by position, with inlineTypes.
            extendedTypesSet = SelectElements(extendedSetTags, elementsByTag);
            // Three keys, none of which appears in any other list here.
            int[] referenceTags = new int[] {
                486540964,
                637538231,
                637536574,
            };
            // Index-aligned with referenceTags.
            referenceTypes = SelectElements(referenceTags, elementsByTag);
            // A single key. The resulting array is separate from extendedTypesSet.
            int[] extendedTags = new int[] {
                570429119,
            };
            // This is the last assignment in Load, so it also marks the point where every group
            // array is ready.
            extendedTypes = SelectElements(extendedTags, elementsByTag);
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Returns a new array the same length as tags, where entry i is the dictionary's element
        /// for tags[i]. An empty tag list gives an empty array, and a repeated key gives the same
        /// element at each position. What happens when a key is absent is up to IntDictionary's
        /// indexer.
        /// </summary>
        private static ElementDefinition[] SelectElements(int[] tags, IntDictionary<ElementDefinition> elements)
        {
            // Sized from the tag list, not from the dictionary, so the result never holds more
            // entries than there are keys asked for.
            ElementDefinition[] selected = new ElementDefinition[tags.Length];
            for (int i = 0; i < tags.Length; i++)
            {
                // A direct index lookup with no presence check, so the outcome for a key the
                // reader did not return depends on IntDictionary's indexer.
                selected[i] = elements[tags[i]];
            }
            return selected;
        }

        /// <summary>
        /// The callback behind every attributeFactories entry. It creates a T with its
        /// parameterless constructor and sets the local name and namespace from the two tags it is
        /// given, with nothing else configured.
        /// </summary>
        private static AttributeDefinition CreateAttribute<T>(Tag namespaceTag, Tag localName) where T : AttributeDefinition, new()
        {
            // The new() constraint makes this call legal for any T registered above.
            T attribute = new T();
            attribute.LocalName = localName;
            attribute.Namespace = namespaceTag;
            return attribute;
        }

        /// <summary>
        /// Like CreateAttribute, but it also stores the inner definition the converter wraps. The T
        /// : DelegatingAttributeDefinition constraint guarantees the Inner member exists.
        /// </summary>
        private static AttributeDefinition CreateNameConverter<T>(Tag namespaceTag, Tag localName, AttributeDefinition inner) where T : DelegatingAttributeDefinition, new()
        {
            // Follows the same steps as CreateAttribute and then sets one more member.
            T converter = new T();
            converter.LocalName = localName;
            converter.Namespace = namespaceTag;
            // Whatever definition the caller passes is stored here as given, with no check.
            converter.Inner = inner;
            return converter;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Returns the array Load built, not a copy, so every caller shares that same instance;
        /// null before Load.
        /// </summary>
        public ElementDefinition[] ExtendedTypes
        {
            get
            {
                return extendedTypes;
            }
        }

        /// <summary>
        /// Returns the one-element array built from sequenceTags, or null before Load.
        /// </summary>
        public ElementDefinition[] SequenceTypes
        {
            get
            {
                return sequenceTypes;
            }
        }
        /// <summary>
        /// Nine definitions in choiceTags order; null before Load.
        /// </summary>
        public ElementDefinition[] ChoiceTypes
        {
            get { return choiceTypes; }
        }
        /// <summary>
        /// The four-entry subset of CoreTypes; null before Load.
        /// </summary>
        public ElementDefinition[] ListItemTypes
        {
            get
            {
                return listItemTypes;
            }
        }

        /// <summary>
        /// Three definitions in referenceTags order; null before Load.
        /// </summary>
        public ElementDefinition[] ReferenceTypes
        {
            get { return referenceTypes; }
        }
        /// <summary>
        /// Twenty-five definitions in coreTags order; null before Load.
        /// </summary>
        public ElementDefinition[] CoreTypes
        {
            get
            {
                return coreTypes;
            }
        }
        /// <summary>
        /// The reader's extra elements followed by one more. Its length is extraElements.Length +
        /// 1, and it is null before Load.
        /// </summary>
        public ElementDefinition[] AllTypes
        {
            get
            {
                return allTypes;
            }
        }
        /// <summary>
        /// Twenty-two definitions in inlineTags order; null before Load.
        /// </summary>
        public ElementDefinition[] InlineTypes
        {
            get { return inlineTypes; }
        }
        /// <summary>
        /// The resolver passed to the most recent Load call, or null if Load has never been called.
        /// </summary>
        public Resolver Resolver
        {
            get
            {
                return schemaResolver;
            }
        }
        /// <summary>
        /// Twenty-two definitions in extendedSetTags order, not to be confused with ExtendedTypes;
        /// null before Load.
        /// </summary>
        public ElementDefinition[] ExtendedTypesSet
        {
            get
            {
                return extendedTypesSet;
            }
        }
        #endregion
    }
}
