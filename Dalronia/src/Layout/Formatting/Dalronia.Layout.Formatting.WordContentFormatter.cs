/*
 * Prepares word-processing package content for the flow layout builder: it reads settings and
 * embedded fonts from the package, copies document metadata, sets up the default text style,
 * creates page and marker boxes, resolves colors and flags break points in shaped text. The
 * constructors read the configuration and build one LineBreakRules object. The package-based
 * constructor also fills FontFaces from the package's font table. EnsureBuilder sets up
 * ContentBuilder once, on first use. CreateTextWriter then hands out shapers that all run that
 * shared LineBreakRules over their character entries. Several virtual members return null or empty
 * defaults, and ResolveColor depends on StyleSheet returning a real scheme.
 */
using Dalronia.Attributes;
using Dalronia.Collections;
using Dalronia.Configuration;
using Dalronia.Diagrams.Import;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Graphics;
using Dalronia.Drawing.Links;
using Dalronia.Fonts;
using Dalronia.Formatting;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Layout;
using Dalronia.Formatting.Styles;
using Dalronia.IO;
using Dalronia.Packaging;
using Dalronia.Publisher;
using Dalronia.Publisher.Configuration;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;
using Dalronia.Publishing.Formatting.Fonts;
using Dalronia.Text;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css;
using System;
using System.Collections.Generic;
using System.Text;
using Theme = Dalronia.Documents.Theme;
using VerticalAlign = Dalronia.Formatting.Contents.VerticalAlign;
using TextStyle = Dalronia.Text.TextStyle;

namespace Dalronia.Layout.Formatting
{
    abstract class WordContentFormatter : FlowContentBuilder
    {
        #region Fields

        /// <summary>
        /// Comes from the content part's parent package or is passed in directly, depending on the
        /// constructor. It is exposed through DocumentStyles.
        /// </summary>
        protected readonly CoreSchemaLoader documentStyles;

        internal int depth;

        /// <summary>
        /// The two character lists that LineBreakRules is built from come from these settings.
        /// </summary>
        internal WordInputSettings inputSettings;
        /// <summary>
        /// SetDocumentMetadata both checks this object's switch and writes the found values back
        /// into the same object.
        /// </summary>
        internal WordMetadataSettings metadataSettings;

        /// <summary>
        /// EnsureBuilder replaces this with a builder holding empty style and rule sets.
        /// </summary>
        internal ComputedStyle.StyleBuilder xmlLayoutState;

        /// <summary>
        /// Only the package-based constructor sets this. LoadFontTable and the schema lookup both
        /// go through its ParentPackage.
        /// </summary>
        internal PackagePart contentCollection;

        internal ThemeSettings textCursor
            = new ThemeSettings();

        protected bool isFirstRun;

        /// <summary>
        /// Every shaper from CreateTextWriter shares this one instance, so all text formatted here
        /// uses the same character rules.
        /// </summary>
        protected LineBreakRules lineBreakRules;

        internal Stack<int> levelStack
            = new Stack<int>();

        internal Stack<Bookmark> colorStack
            = new Stack<Bookmark>();

        internal ChainedDictionary<IXmlNode, InputDocument> elementMap
            = new ChainedDictionary<IXmlNode, InputDocument>();

        public double defaultLineSpacing = 1.4;

        protected bool isLastRun;
        protected bool isInTable;
        protected bool isFieldOpen;

        /// <summary>
        /// Keyed by family name plus style, with one embedded font provider per pair. LoadFontTable
        /// fills it through the FontFaces property.
        /// </summary>
        internal Dictionary<KeyValuePair<string, EmbeddedFontStyle>, EmbeddedFontProvider> fontFaces
            = new Dictionary<KeyValuePair<string, EmbeddedFontStyle>, EmbeddedFontProvider>();

        /// <summary>
        /// Maps a family name to its alternate name. Only the first alternate seen for a family is
        /// kept.
        /// </summary>
        internal Dictionary<string, string> fontAlternateNames = new Dictionary<string, string>();

        protected IXmlNode documentRoot;

        #endregion

        #region Constructor

        /// <summary>
        /// Calls only the base constructor. contentCollection, both settings objects,
        /// documentStyles and lineBreakRules keep their default values, and no font table is
        /// loaded.
        /// </summary>
        public WordContentFormatter(InputSource source,
            IOutputContext output,
            BoundingRect context,
            InputFormatRegistry publisherSettings)
            : base(source, output, context, publisherSettings)
        {
        }

        public WordContentFormatter(InputSource source, InputFormatRegistry publisherSettings,
            IOutputContext output,
            PackagePart contentCollection,
            BoundingRect context)
            : base(source, output, context, publisherSettings)
        {
            // This must stay first, because the schema read and LoadFontTable below both go
            // through contentCollection.ParentPackage.
            this.contentCollection = contentCollection;

            // Explicit casts, so a configuration entry of a different type throws
            // InvalidCastException here.
            inputSettings = (WordInputSettings)output.Resources.Configuration[SettingsSection.WordInputSettings];
            metadataSettings = (WordMetadataSettings)output.Resources.Configuration[SettingsSection.WordMetadataSettings];


            documentStyles = contentCollection.ParentPackage.schema;

            LoadFontTable();

            // LineBreakRules reads CanNotStartLine and CanNotEndLine from inputSettings, so it has
            // to follow the settings lookup.
            lineBreakRules = new LineBreakRules(inputSettings);
        }

        /// <summary>
        /// Takes a schema loader instead of a package part. No content part is stored and
        /// LoadFontTable is not called, so FontFaces stays empty.
        /// </summary>
        public WordContentFormatter(InputSource source,
            InputFormatRegistry publisherSettings,
            IOutputContext output,
            BoundingRect context,
            CoreSchemaLoader schemaLoader)
            : base(source, output, context, publisherSettings)
        {
            inputSettings = (WordInputSettings)output.Resources.Configuration[SettingsSection.WordInputSettings];
            metadataSettings = (WordMetadataSettings)output.Resources.Configuration[SettingsSection.WordMetadataSettings];

            lineBreakRules = new LineBreakRules(inputSettings);

            documentStyles = schemaLoader;
        }
        #endregion

        protected void SetDocumentMetadata(DocumentElement2 properties)
        {
            // When UseDocumentMetadata is off, the settings keep whatever metadata they already
            // hold.
            if (metadataSettings.UseDocumentMetadata)
            {
                foreach (DocumentElement2 node in properties.Children3)
                {
                    // Children are matched by name hash, and unmatched children are skipped. If
                    // the same hash appears twice, the later child's text overwrites the earlier
                    // one.
                    switch (node.Name.HashKey)
                    {
                        case 0x1B0015D8:
                            metadataSettings.TitleMetadata = GetText(node);
                            break;
                        case 0x1B000486:
                            metadataSettings.AuthorMetadata = GetText(node);
                            break;
                        case 0x1B00146A:
                            metadataSettings.SubjectMetadata = GetText(node);
                            break;
                        case 0x24000B45:
                            metadataSettings.KeywordsMetadata = GetText(node);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text only when the first child is a TextElement. An element with no
        /// children, or whose first child is something else, yields String.Empty.
        /// </summary>
        private string GetText(DocumentElement2 element)
        {
            if (element.Children3.Count > 0 && element.Children3[0] is TextElement)
                return (element.Children3[0] as TextElement).Text;
            return String.Empty;
        }

        protected void LoadFontTable()
        {
            PackagePart font = null;

            // The search stops at the first part typed as a font table, in the order the package
            // enumerates its entries.
            foreach (System.Collections.DictionaryEntry entry in contentCollection.ParentPackage)
            {
                if (((PackagePart)entry.Value).Type == ContentType.FontTable)
                {
                    font = (PackagePart)entry.Value;
                    break;
                }
            }

            // A package without a font table leaves FontFaces and fontAlternateNames unchanged.
            if (font == null)
                return;

            string familyName;
            EmbeddedFontStyle fontStyle;
            string fontKey, fontId;
            EmbeddedFontProvider provider;

            foreach (IXmlNode fontNode in font.XmlContent.Children3)
            {
                // The family name is read once per font node and shared by all of that node's
                // entries.
                familyName = fontNode.Attributes[0x1D000DD1].ToString();
                foreach (IXmlNode entryNode in fontNode.Children3)
                {
                    // Four codes create a provider that differs only in its style, and one code
                    // records an alternate name. Entries with any other code are ignored.
                    switch (entryNode.Name.LocalName.Code)
                    {
                        case 0x06F9:
                            fontStyle = EmbeddedFontStyle.BoldItalic;
                            fontKey = entryNode.Attributes[0x11000A37].ToString();
                            fontId = entryNode.Attributes[0x1D00088D].ToString();
                            provider = new EmbeddedFontProvider(familyName, fontId, fontKey, fontStyle, font);
                            // Dictionary.Add throws ArgumentException if the same family and style
                            // pair appears twice.
                            FontFaces.Add(new KeyValuePair<string, EmbeddedFontStyle>(familyName, fontStyle), provider);
                            break;
                        case 0x06F1:
                            fontStyle = EmbeddedFontStyle.Bold;
                            fontKey = entryNode.Attributes[0x11000A37].ToString();
                            fontId = entryNode.Attributes[0x1D00088D].ToString();
                            provider = new EmbeddedFontProvider(familyName, fontId, fontKey, fontStyle, font);
                            FontFaces.Add(new KeyValuePair<string, EmbeddedFontStyle>(familyName, fontStyle), provider);
                            break;
                        case 0x06F8:
                            fontStyle = EmbeddedFontStyle.Italic;
                            fontKey = entryNode.Attributes[0x11000A37].ToString();
                            fontId = entryNode.Attributes[0x1D00088D].ToString();
                            provider = new EmbeddedFontProvider(familyName, fontId, fontKey, fontStyle, font);
                            FontFaces.Add(new KeyValuePair<string, EmbeddedFontStyle>(familyName, fontStyle), provider);
                            break;
                        case 0x06F2:
                            fontStyle = EmbeddedFontStyle.Normal;
                            fontKey = entryNode.Attributes[0x11000A37].ToString();
                            fontId = entryNode.Attributes[0x1D00088D].ToString();
                            provider = new EmbeddedFontProvider(familyName, fontId, fontKey, fontStyle, font);
                            FontFaces.Add(new KeyValuePair<string, EmbeddedFontStyle>(familyName, fontStyle), provider);
                            break;
                        case 0x0099:
                            // ContainsKey guards Add, so a second alternate for the same family is
                            // dropped instead of throwing.
                            if (!fontAlternateNames.ContainsKey(familyName))
                                fontAlternateNames.Add(familyName, entryNode.Attributes[0x1D0016E0].ToString());
                            break;

                    }
                }
            }
        }


        /// <summary>
        /// The base version returns null. ResolveColor dereferences StyleSheet.Colors, so calling
        /// it needs a subclass that returns a non-null scheme.
        /// </summary>
        public virtual Theme.ThemeColorScheme StyleSheet
        {
            get
            {
                return null;
            }
        }

        public bool IsFirstRun
        {
            get
            {
                return isFirstRun;
            }
        }

        public bool IsLastRun
        {
            get
            {
                return isLastRun;
            }
        }

        public bool IsInTable
        {
            get
            {
                return isInTable;
            }
        }


        /// <summary>
        /// Walks the children in order. For children with NameId 0x109E it appends the text of
        /// their 0x14B6 children and does not go deeper. It recurses into children whose NameId is
        /// zero and skips all others.
        /// </summary>
        public string ExtractText(DocumentElement2 element)
        {
            StringBuilder builder = new StringBuilder();

            foreach (DocumentElement2 item in element.Children3)
            {
                if (item.NameId == 0x0000109E)
                {
                    foreach (DocumentElement2 node in item.Children3)
                    {
                        if (node.NameId == 0x000014B6)
                        {
                            builder.Append(node.ToString());
                        }
                    }
                    continue;
                }

                if (item.NameId == 0x00000000)
                    builder.Append(ExtractText(item));
            }

            return builder.ToString();
        }

        public bool IsCheckBoxField(ContentElement element)
        {
            // The Count check comes first so that indexing Children3[0] cannot go out of range on
            // an element with no children.
            return element.source.Children3.Count > 0
                && element.source.Children3[0] is TextElement
                && (element.source.Children3[0] as TextElement).classes.Contains("FORMCHECKBOX");
        }

        /// <summary>
        /// Top and Bottom map directly. Both, and any other value, become Baseline.
        /// </summary>
        public VerticalAlign ToContentPosition(Theme.VerticalAlign type)
        {
            switch (type)
            {
                case Theme.VerticalAlign.Top: return VerticalAlign.Top;
                case Theme.VerticalAlign.Bottom: return VerticalAlign.Bottom;
                case Theme.VerticalAlign.Both: return VerticalAlign.Baseline;
                default: return VerticalAlign.Baseline;
            }
        }



        public CoreSchemaLoader DocumentStyles
        {
            get
            {
                return documentStyles;
            }
        }

        public Dictionary<KeyValuePair<string, EmbeddedFontStyle>, EmbeddedFontProvider> FontFaces
        {
            get { return fontFaces; }
        }

        public IXmlNode DocumentElement
        {
            get { return documentRoot; }
        }

        /// <summary>
        /// A new shaper is created on each call, but all of them share the single lineBreakRules
        /// instance.
        /// </summary>
        public override TextShaper CreateTextWriter()
        {
            return new LineBreakOperation(lineBreakRules);
        }

        private class LineBreakOperation : TextShaper
        {
            private LineBreakRules rules;
            public LineBreakOperation(LineBreakRules rules)
            {
                this.rules = rules;
            }

            public override void ApplyUnicodeRules()
            {
                // Runs the rules over the entries collection that the TextShaper base holds.
                rules.ApplyRules(entries);
            }
        }

        public bool HasPendingSection(DocumentElement2 source)
        {
            // The lookup runs twice; the result is true only when the shape's CSS position is found
            // and its Type is 3 (absolute, after inherit 0, static 1 and relative 2).
            if (PublisherSettings.XmlIndex.Position.GetAttribute(source) != null && PublisherSettings.XmlIndex.Position.GetAttribute(source).Type == 3)
                return true;
            return false;
        }

        /// <summary>
        /// True only when the 0x2100178D node exists, carries attribute 0x163F, and that
        /// attribute's Type is 1, 2, 3 or 4. Any other Type gives false, as does a missing node or
        /// attribute.
        /// </summary>
        public bool HasNonEmptyValue(DocumentElement2 source)
        {
            if (source.SelectSingleNode(0x2100178D) != null)
            {
                if (source.SelectSingleNode(0x2100178D).Attributes[0x0000163F] != null)
                {
                    if (source.SelectSingleNode(0x2100178D).Attributes[0x0000163F].Type == 1 || source.SelectSingleNode(0x2100178D).Attributes[0x0000163F].Type == 4 ||
                        source.SelectSingleNode(0x2100178D).Attributes[0x0000163F].Type == 3 || source.SelectSingleNode(0x2100178D).Attributes[0x0000163F].Type == 2)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Padding is always an empty Thickness. first, last and cellState do not affect the
        /// result. node must be a ContentElement, otherwise the cast throws.
        /// </summary>
        public virtual BoxProperties CreateLayout(IXmlNode node,
            ReportItemBox box, bool stretchBefore,
            bool stretchAfter, bool nested,
            bool first, bool last,
            CellState cellState)
        {
            SideSet<LengthValue> spacing = CreateSpacingTable((ContentElement)node, box, stretchBefore, stretchAfter, nested);
            return new BoxProperties(box, new Thickness(), spacing);
        }


        internal SideSet<LengthValue> CreateSpacingTable(ContentElement element,
            ReportItemBox box,
            bool stretchBefore, bool stretchAfter, bool nested)
        {
            // The writing orientation comes from the parent box when there is one, otherwise from
            // the box itself.
            WritingOrientation style = (box.Parent ?? box).Edges;

            // Checks run in priority order. A nested definition gives zero on all four sides even
            // when a stretch flag is set.
            if (box.Definition.Nested)
                return SideSet<LengthValue>.FromPairs(style,
                    new FixedLength(0d, false, true),
                    new FixedLength(0d, false, true),
                    new FixedLength(0d, false, true),
                    new FixedLength(0d, false, true));

            // When both stretch flags are true, stretchBefore wins. The first two slots become
            // stackable empty lengths and the last two are fixed at zero.
            if (stretchBefore)
                return SideSet<LengthValue>.FromPairs(style,
                    new StackableLength(FuzzyValue.Empty),
                    new StackableLength(FuzzyValue.Empty),
                    new FixedLength(0d, false, true), new FixedLength(0d, false, true));

            if (stretchAfter)
                return SideSet<LengthValue>.FromPairs(style,
                    new FixedLength(0d, false, true), new FixedLength(0d, false, true),
                    new StackableLength(FuzzyValue.Empty),
                    new StackableLength(FuzzyValue.Empty));

            return SideSet<LengthValue>.FromPairs(style,
                new FixedLength(0d, false, true),
                new FixedLength(0d, false, true),
                new FixedLength(0d, false, true),
                new FixedLength(0d, false, true));
        }

        /// <summary>
        /// Runs once: after ContentBuilder exists, later calls return immediately.
        /// </summary>
        protected internal override void EnsureBuilder()
        {
            if (ContentBuilder != null)
                return;

            // The scalar and data sets are shared by the Layout builder and the line-height
            // builder below.
            var scalars = new Set<FuzzyValue.Scalar>();
            scalars.Add((FuzzyValue.Scalar)FuzzyValue.Empty);
            var dataSet = new Set<FuzzyValue.Data>();
            dataSet.Add(FuzzyValue.EmptyData);
            var familyes = new Set<FontFamilyChain>();

            Set<FontDescriptor> descriptors = new Set<FontDescriptor>();
            var styles = new Set<TextStyle>();


            // Layout starts from a data value of 0 with int.MaxValue as its second argument.
            Layout = new FuzzyValue.Scalar.ScalarBuilder(
                new FuzzyValue.Data.DataBuilder(dataSet, new FuzzyValue.Data(0d, int.MaxValue)),
                scalars,
                (FuzzyValue.Scalar)FuzzyValue.Create(0d, int.MaxValue, false));
            xmlLayoutState = new ComputedStyle.StyleBuilder(null,
                new Set<ComputedStyle>(),
                null,
                new Set<StyleRule>());


            var fontBuilder = new FontDescriptor.FontDescriptorBuilder(descriptors, new FontFamilyChain.FontFamilyChainBuilder(familyes));
            // The line-height data starts as NaN, so the base style has no fixed line height. This
            // matches LineHeight = NaN set below.
            var h = new FuzzyValue.Data.DataBuilder(dataSet, new FuzzyValue.Data(double.NaN, int.MaxValue));

            var lineHeight = new FuzzyValue.Scalar.ScalarBuilder(h, scalars,
                new FuzzyValue.Scalar(h.Original, false));

            ContentBuilder = new TextStyle.TextStyleBuilder(styles,
                                             null,
                                             lineHeight,
                                             fontBuilder,
                                             (FontsSettings)Output.Resources.Configuration[SettingsSection.FontsSettings],
                                             0.7443);
            // Defaults for the base text style: Calibri at size 9.96, weight 400, normal style,
            // stretch 100 and a normal line-height factor of 1.147.
            ContentBuilder.LineHeightNormal = 1.147;

            ContentBuilder.FontDescriptor.Families.Add("Calibri");

            ContentBuilder.FontSize = 9.96;
            ContentBuilder.LineHeight = double.NaN;
            ContentBuilder.FontDescriptor.Stretch = 100d;
            ContentBuilder.FontDescriptor.Style = FontStyle.Normal;
            ContentBuilder.FontDescriptor.Stretch2 = Hinting.Normal;
            ContentBuilder.FontDescriptor.Weight = 400;
            ContentBuilder.Spacing = ScriptClass.Auto;
            ContentBuilder.Decoration = CaseMode.None;
            ContentBuilder.IsPositioned = true;
            ContentBuilder.IsSpaced = false;
            ContentBuilder.Justification = BreakClass.Auto;
            ContentBuilder.Data.Data.Set(11.47,
                true, true, true, 1);
            ContentBuilder.UsesDefaultLineHeight = false;

            // Create runs only after every default above is set. Its result becomes both
            // TextTarget and the builder's Base before Reset is called.
            TextTarget = ContentBuilder.Create();
            ContentBuilder.Base = TextTarget;
            ContentBuilder.Reset();
        }

        /// <summary>
        /// Builds a page box for the element. Each side's decoration is a fixed length taken from
        /// the layout's end offset for that side.
        /// </summary>
        protected override Area CreateBox(ContentState state,
            ContentLayout contentLayout)
        {
            ReportItemBox box;
            box = new ReportItemBox(this, ContentFactory.Page, null,
                state.Element, contentLayout.XmlSource, contentLayout.Span,
                null);

            // A fresh SideSet is assigned first, because the loop writes into it side by side.
            box.Metrics.decorations = new SideSet<LengthValue>();
            foreach (Side side in
                DockingHelper.ClockwiseSides)
            {
                box.Metrics.Decorations[side] = new FixedLength(contentLayout.EndOffsets[side], false, false);
            }

            return box;
        }

        /// <summary>
        /// Builds a marker box under the parent, reusing the parent's content, and copies the
        /// region's docking mode into its Style property.
        /// </summary>
        protected override Area CreateBoxFor(Area parent,
            ContentRegion region)
        {
            var box = new ReportItemBox(this, ContentFactory.Marker, parent,
                parent.Content, region.Span,
                 null);

            box.SetProperty(PropertyKey.Style,
                region.DockingModeProperty);
            return box;
        }

        /// <summary>
        /// Gets a color by specified color element.
        /// </summary>
        /// <param name="element">A color element.</param>
        /// <returns>Color</returns>
        public ColorValue ResolveColor(DocumentElement2 element)
        {
            return ResolveColorWithPalette(element, StyleSheet.Colors);
        }

        /// <summary>
        /// Chooses the color source by element name. Four names are handled: a named color built
        /// from the attribute type, a palette lookup by the attribute's text, a color attribute,
        /// and RGB from three length attributes. A missing attribute, an unknown palette key or any
        /// other name leaves color null.
        /// </summary>
        public static ColorValue ResolveColorWithPalette(DocumentElement2 element, Dictionary<string, ColorValue> palette)
        {
            ColorValue color = null;


            switch (element.NameId)
            {
                case 0x0000106C:
                    {
                        IAttributeValue attribute;
                        attribute = element.Attributes[0x000016E0];
                        if (attribute != null)
                        {
                            color = ColorNameAttribute.CreateColor(attribute.Type);
                        }
                    }
                    break;
                case 0x00001200:
                    {
                        IAttributeValue attribute;
                        attribute = element.Attributes[0x000016E0];
                        if (attribute != null)
                        {
                            if (palette.TryGetValue(attribute.ToString(), out color))
                            {
                                // The palette entry is cloned, so the color passed on to
                                // ApplyColorEffects is never the palette's own instance.
                                color = color.Clone();
                            }
                        }
                    }
                    break;
                case 0x000013D3:
                    {
                        IAttributeValue attribute;
                        attribute = element.Attributes[0x000016E0];
                        if (attribute != null)
                        {
                            // Only an attribute of Type -4 is read as a ColorAttribute. Any other
                            // type leaves color null.
                            if (attribute.Type == -4)
                                color = ((ColorAttribute)attribute).Color;
                        }
                    }
                    break;
                case 0x00001207:
                    {
                        double red;
                        double green;
                        double blue;

                        // Each channel is scaled from 0 to 100000 down to 0 to 1. For example,
                        // 100000 gives 1.0 and 50000 gives 0.5. All three attributes must be
                        // present, because they are cast and used without a null check.
                        red = ((LengthAttribute)element.Attributes[0x0000109E]).GetLength(AttributeKind.None, null, null) / 100000d;
                        green = ((LengthAttribute)element.Attributes[0x00000907]).GetLength(AttributeKind.None, null, null) / 100000d;
                        blue = ((LengthAttribute)element.Attributes[0x00000169]).GetLength(AttributeKind.None, null, null) / 100000d;

                        color = new ColorValue(SRgbColorSpace.Instance, red, green, blue);
                    }
                    break;
            }

            // Effects from the element are applied only when a color was found. Otherwise null is
            // returned unchanged.
            if (color != null)
            {
                color = ColorTransforms.ApplyColorEffects(element, color);
            }

            return color;
        }

        /// <summary>
        /// For a leaf, returns its font size, or 0 when it has no source or its style marks it
        /// hidden. For an inner element, returns the largest child height and ignores its own font
        /// size. For example, children measuring 10 and 12 give 12, and if every leaf is hidden the
        /// result is 0.
        /// </summary>
        protected double MeasureContentHeight(ContentElement element)
        {
            double height = 0;

            if (element.Children4 == null || element.Children4.Count == 0)
            {
                if (element.source == null || ((DocumentElement2)element.source).ElementStyle.Get<bool>(LegacyKeys.Hidden))
                    return 0;
                return element.FontSize;
            }

            foreach (ContentElement child in element.Children4)
            {
                height = Math.Max(height, MeasureContentHeight(child));
            }


            return height;
        }

        #region Virtual
        public virtual ComputedStyle GetSectionProperties()
        {
            return null;
        }

        /// <summary>
        /// Both values are NaN, marking the range as unset until a subclass supplies real bounds.
        /// </summary>
        internal virtual SideMap<FuzzyNumber> CreateBoundsRange(ContentElement element)
        {
            SideSet<FuzzyNumber> bounds = new SideSet<FuzzyNumber>(new FuzzyNumber(double.NaN),
                                                    new FuzzyNumber(double.NaN));

            return bounds;
        }


        /// <summary>
        /// The base version outputs no paths.
        /// </summary>
        public virtual void GetPageGraphics(out PathCollection paths, Vector2D origin, Area area)
        {
            paths = null;

        }

        /// <summary>
        /// Reads the Theme padding key from the source element's style. source must be a
        /// DocumentElement2, otherwise the cast throws.
        /// </summary>
        public virtual double GetLineSpacing(ContentElement element, ItemList items)
        {
            var style = (DocumentElement2)element.source;
            return style.ElementStyle.Get<double>(Theme.Keys.Padding);
        }

        #endregion

        /// <summary>
        /// Maps code points to a rule. false means the character may not start a line, and true
        /// means it may not end one.
        /// </summary>
        protected class LineBreakRules
        {
            /// <summary>
            /// Mask of break flags cleared before a single new flag is set on an entry.
            /// </summary>
            private const TextFlags BreakFlags = (TextFlags)0x78;

            private readonly IntDictionary<bool> rules;

            public LineBreakRules(WordInputSettings settings)
            {
                // The initial capacity is the combined length of both character lists.
                rules = new IntDictionary<bool>(settings.CanNotStartLine.Length + settings.CanNotEndLine.Length);

                char m;

                // All characters forbidden at beginning of line
                string cannotStart = settings.CanNotStartLine;
                for (int i = 0; i < cannotStart.Length; i++)
                {
                    m = cannotStart[i];
                    // They shouldn't start the line
                    rules.Set(m, false);
                }
                // All characters at end of line
                string cannotEnd = settings.CanNotEndLine;
                for (int i = 0; i < cannotEnd.Length; i++)
                {
                    m = cannotEnd[i];
                    // They shouldn't end the line
                    rules.Set(m, true);
                }
            }

            /// <summary>
            /// First classifies each entry that isn't Preset by its line-break class, then applies
            /// character-specific overrides. Later steps clear BreakFlags and set one flag, so they
            /// replace earlier decisions for that entry.
            /// </summary>
            public void ApplyRules(SlotCollection<TextData.CharEntry> entries)
            {
                bool isCannotEnd;
                for (int i = 0; i < entries.Count; i++)
                {
                    if ((entries.Items[i].Flags & TextFlags.Preset) == 0)
                        switch (entries.Items[i].Category.LineBreakClass)
                        {
                            case 1:
                            case 2:
                            case 9:
                            case 16:
                                entries.Items[i].Flags |= TextFlags.Attached;
                                break;
                            case 30:
                            case 32:
                                entries.Items[i].Flags |= TextFlags.WordEnd;
                                break;
                            // For a run of consecutive class-7 entries, each one gets WordStart
                            // and the last gets WordEnd. For example, classes 7, 7, 7 at 0 to 2
                            // mark 0 and 1 as WordStart and 2 as WordEnd. i ends on the run's last
                            // entry, so the checks below run only for that entry.
                            case 7:
                                while (i < entries.Count - 1)
                                {
                                    if (entries.Items[i + 1].Category.LineBreakClass
                                        != 7)
                                        break;
                                    entries.Items[i++].Flags
                                        |= TextFlags.WordStart;
                                }

                                // End of last word
                                entries.Items[i].Flags |=
                                    TextFlags.WordEnd;
                                break;
                            default:
                                // Start of word
                                entries.Items[i].Flags |= TextFlags.WordStart;
                                break;
                        }

                    // A cannot-end character that is not the last entry becomes WordStart. For a
                    // cannot-start character, the entry before it becomes WordStart unless that
                    // entry is Attached.
                    if (rules.TryGetValue(entries.Items[i].CodePoint, out isCannotEnd))
                    {
                        if (isCannotEnd)
                        {
                            if (i < entries.Count - 1)
                            {
                                entries.Items[i].Flags &= ~BreakFlags;
                                entries.Items[i].Flags |= TextFlags.WordStart;
                            }
                        }
                        else
                        {
                            if (i > 0
                                && (entries.Items[i - 1].Flags & TextFlags.Attached) == 0)
                            {
                                entries.Items[i - 1].Flags &= ~BreakFlags;
                                entries.Items[i - 1].Flags |= TextFlags.WordStart;
                            }
                        }
                    }

                    // Applies only to the first entry, and only when it carries the Continued
                    // flag.
                    if (i == 0
                        && (entries.Items[i].Flags & TextFlags.Continued) != 0)
                    {
                        int codePoint = entries.Items[i].CodePoint;
                        if (codePoint == 84 || codePoint == 163)
                        {
                            entries.Items[i].Flags &= ~BreakFlags;
                            entries.Items[i].Flags |= TextFlags.WordEnd;
                        }
                    }

                    // These checks change the previous entry, so they need i > 0.
                    if (i > 0)
                    {
                        switch (entries.Items[i].CodePoint)
                        {
                            case 46:
                                if (entries.Items[i - 1].CodePoint == 32)
                                {
                                    entries.Items[i - 1].Flags &= ~BreakFlags;
                                    entries.Items[i - 1].Flags |= TextFlags.WordEnd;
                                }
                                break;
                            case 183:
                                if ((entries.Items[i - 1].Flags & TextFlags.Attached) == 0)
                                {
                                    entries.Items[i - 1].Flags &= ~BreakFlags;
                                    entries.Items[i - 1].Flags |= TextFlags.WordEnd;
                                }
                                break;
                        }
                    }

                    // Unlike the other overrides, this removes only Attached from the previous
                    // entry and keeps its other flags.
                    if (i > 0 && entries.Items[i].CodePoint == 666)
                    {
                        entries.Items[i - 1].Flags &= ~TextFlags.Attached;
                        entries.Items[i - 1].Flags |= TextFlags.WordEnd;
                    }

                    // Both bounds are exclusive, so code points from 0x4E01 to 0x9FFE become
                    // WordEnd.
                    if (0x4e00 < entries.Items[i].CodePoint &&
                        entries.Items[i].CodePoint < 0x9FFF)
                    {
                        entries.Items[i].Flags &= ~BreakFlags;
                        entries.Items[i].Flags |= TextFlags.WordEnd;
                    }

                }

                // The last entry always ends up as WordEnd, whatever the loop set. An empty
                // collection is skipped.
                if (entries.Count > 0)
                {
                    entries.Items[entries.Count - 1].Flags &= ~BreakFlags;
                    entries.Items[entries.Count - 1].Flags |= TextFlags.WordEnd;

                }
            }
        }

    }
}
