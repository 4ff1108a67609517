/*
 * Builds a spreadsheet-like WPF control from four template grids: a header grid and a content grid
 * for the main rows, a top header grid and a top content grid for rows flagged IsTopRow, and three
 * canvases for overlays and row highlights. Callers register TaxGridRow and TaxGridColumn objects,
 * which become RowDefinition or ColumnDefinition entries. Rows are mirrored across the header and
 * content grid of their area, and columns across the two content grids. Controls are then placed
 * by those logical objects: indices are looked up from the mapped definitions, and children are
 * shifted whenever a row or column is inserted or removed. Overlays and row highlights are canvas
 * elements anchored to two invisible reference elements placed in grid cells, and they are
 * repositioned on every layout pass of the content grid. OnApplyTemplate must have run before the
 * row, column and control methods, since they all work on the template grids.
 */
namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Input;
    using System;
    using System.Collections;
    using System.Text;

    using LorroTia.EvriVia.UtilitiesStandard.Reflection;
    using LorroTia.EvriVia.WpfControls.Properties;
    using LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic.Controller;
    using LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic;
    using LorroTia.EvriVia.Logging;

    [TemplatePart(Name = "PART_GridHeader", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_GridHeaderTop", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_GridContent", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_GridContentTop", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_ScrollViewerHeader", Type = typeof(ScrollViewer))]
    [TemplatePart(Name = "PART_ScrollViewerTopContent", Type = typeof(ScrollViewer))]
    [TemplatePart(Name = "PART_ScrollViewerContent", Type = typeof(ScrollViewer))]
    [TemplatePart(Name = "PART_OverlayContent", Type = typeof(Canvas))]
    [TemplatePart(Name = "PART_UnderlayerTop", Type = typeof(Canvas))]
    [TemplatePart(Name = "PART_UnderlayerBottom", Type = typeof(Canvas))]
    public class TaxGrid : Control
    {
        #region Constants and Fields

        /// <summary>
        /// Attached properties owned by TaxGrid and set on child elements; each is marked
        /// AffectsRender, so changing one triggers a new render pass. Within this class only
        /// ColumnName is written, on the background borders that CreateBackground creates.
        /// </summary>
        public static readonly DependencyProperty ColumnNameProperty =
            DependencyProperty.RegisterAttached(
            "ColumnName", 
            typeof(string),
            typeof(TaxGrid),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ColumnSpanToProperty =
            DependencyProperty.RegisterAttached(
            "ColumnSpanTo",
            typeof(string),
            typeof(TaxGrid),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ColumnSpanToEndProperty =
            DependencyProperty.RegisterAttached(
            "ColumnSpanToEnd",
            typeof(bool),
            typeof(TaxGrid),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty RowNameProperty =
            DependencyProperty.RegisterAttached(
            "RowName", 
            typeof(string),
            typeof(TaxGrid),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty RowSpanToProperty =
            DependencyProperty.RegisterAttached(
            "RowSpanTo",
            typeof(string),
            typeof(TaxGrid),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty IsCollapsePlaceholderProperty =
            DependencyProperty.RegisterAttached(
            "IsCollapsePlaceholder",
            typeof(bool),
            typeof(TaxGrid),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty IsExpandPlaceholderProperty =
            DependencyProperty.RegisterAttached(
            "IsExpandPlaceholder",
            typeof(bool),
            typeof(TaxGrid),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty IsInSplitPartProperty =
            DependencyProperty.RegisterAttached(
            "IsInSplitPart",
            typeof(bool),
            typeof(TaxGrid),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty MoveForVisibilityProperty =
            DependencyProperty.RegisterAttached(
            "MoveForVisibility",
            typeof(bool),
            typeof(TaxGrid),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Maps each element shown on a canvas to the OverlayElement that positions it. This covers
        /// caller overlays from AddOverlayElement and the highlight borders from
        /// CreateRowHighlight. GridContentLayoutUpdated walks its values to reposition them all.
        /// </summary>
        private readonly Dictionary<UIElement, Logic.OverlayElement> overlayElements = new Dictionary<UIElement, OverlayElement>();

        private static readonly LorroTia.EvriVia.Logging.ILogger Logger;

        /// <summary>
        /// Optional template parts: scroll syncing is wired only when all three are found, and the
        /// control still works without them.
        /// </summary>
        private ScrollViewer scrollViewerContent;
        private ScrollViewer scrollViewerHeader;
        private ScrollViewer scrollViewerTopContent;

        /// <summary>
        /// Required template parts. OnApplyTemplate throws if any is missing, and nearly every
        /// public method dereferences them.
        /// </summary>
        private Grid gridHeader;
        private Grid gridTopHeader;
        private Grid gridContent;
        private Grid gridTopContent;

        /// <summary>
        /// overlayContent holds caller overlays; the two underlayers hold row highlight borders for
        /// the top area and the main area respectively.
        /// </summary>
        private Canvas overlayContent;
        private Canvas underlayerTop;
        private Canvas underlayerBottom;

        /// <summary>
        /// Typed snapshot of ContentStyleDefinitions, rebuilt once in OnInitialized.
        /// </summary>
        private List<ContentStyleDefinition> contentStyles = new List<ContentStyleDefinition>();

        /// <summary>
        /// Stores only the RowDefinition of the content grid (top or main). The matching
        /// header-grid definition is never stored; header positions are found through this content
        /// definition's index, which works because rows are always added to the header and content
        /// grid of an area in pairs at the same index.
        /// </summary>
        private readonly Dictionary<TaxGridRow, RowDefinition> taxRowToRowDefinition = new Dictionary<TaxGridRow, RowDefinition>();
        /// <summary>
        /// Stores only the gridContent definition. gridTopContent receives a parallel definition at
        /// the same index, and indices taken from gridContent are used for both content grids.
        /// </summary>
        private readonly Dictionary<TaxGridColumn, ColumnDefinition> taxColumnToColumnDefinition = new Dictionary<TaxGridColumn, ColumnDefinition>();

        /// <summary>
        /// Extra columns used only to anchor row highlights. They are appended to each grid by
        /// InitializeRowHighlighting. AddColumn inserts before colHighlightRightContent, so that
        /// column stays last in gridContent.
        /// </summary>
        private readonly ColumnDefinition colHighlightLeftTop = new ColumnDefinition();
        private readonly ColumnDefinition colHighlightLeftContent = new ColumnDefinition();
        /// <summary>
        /// MaxWidth 0 keeps the right-hand anchor columns from taking any visible width.
        /// </summary>
        private readonly ColumnDefinition colHighlightRightTop = new ColumnDefinition() { MaxWidth = 0 };
        private readonly ColumnDefinition colHighlightRightContent = new ColumnDefinition() { MaxWidth = 0 };

        /// <summary>
        /// The highlight OverlayElements, also present as values in overlayElements.
        /// RearrangeColumn re-pins their bottom-right anchors, and RemoveRow searches them by row.
        /// </summary>
        private readonly List<Logic.OverlayElement> highlightRows = new List<OverlayElement>();

        /// <summary>
        /// Highlight border currently under the mouse, or null. It becomes visible (Opacity 1) on
        /// hover and is hidden again when the pointer leaves, unless it is also the selected
        /// border.
        /// </summary>
        private Border oldBorder;
        /// <summary>
        /// Highlight border of the row holding keyboard focus, painted with RowSelectedBrush. It is
        /// reset to RowHighlightBrush when focus leaves and cleared by ResetData or when its row is
        /// removed.
        /// </summary>
        private Border selectedBorder;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Makes the control pick up the default style keyed by its own type, which supplies the
        /// template with the PART_ elements.
        /// </summary>
        static TaxGrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(TaxGrid), new FrameworkPropertyMetadata(typeof(TaxGrid)));

            Logger = LogManager.GetLogger(typeof(TaxGrid));
        }

        /// <summary>
        /// Each instance gets its own list and ArrayList. Without this, ColumnDefinitions would be
        /// null, and the ArrayList default in ContentStylesProperty's metadata is a single object
        /// that every TaxGrid would share.
        /// </summary>
        public TaxGrid()
        {
            ColumnDefinitions = new List<TaxGridColumnDefinition>();
            ContentStyleDefinitions = new ArrayList();
        }

        #endregion

        #region Attached Properties

        /// <summary>
        /// Each attached-property accessor in this region rejects a null element with
        /// ArgumentNullException and otherwise reads or writes the value directly, with no further
        /// validation.
        /// </summary>
        public static void SetColumnName(DependencyObject element, string value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(ColumnNameProperty, value);
        }

        public static string GetColumnName(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (string)element.GetValue(ColumnNameProperty);
        }

        public static void SetColumnSpanTo(DependencyObject element, string value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(ColumnSpanToProperty, value);
        }

        public static string GetColumnSpanTo(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (string)element.GetValue(ColumnSpanToProperty);
        }

        public static void SetColumnSpanToEnd(DependencyObject element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(ColumnSpanToEndProperty, value);
        }

        public static bool GetColumnSpanToEnd(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (bool)element.GetValue(ColumnSpanToEndProperty);
        }

        public static void SetRowName(DependencyObject element, string value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(RowNameProperty, value);
        }

        public static string GetRowName(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (string)element.GetValue(RowNameProperty);
        }

        public static void SetRowSpanTo(DependencyObject element, string value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(RowSpanToProperty, value);
        }

        public static string GetRowSpanTo(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (string)element.GetValue(RowSpanToProperty);
        }

        public static void SetIsCollapsePlaceholder(DependencyObject element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(IsCollapsePlaceholderProperty, value);
        }

        public static bool GetIsCollapsePlaceholder(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (bool)element.GetValue(IsCollapsePlaceholderProperty);
        }

        public static void SetIsExpandPlaceholder(DependencyObject element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(IsExpandPlaceholderProperty, value);
        }

        public static bool GetIsExpandPlaceholder(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (bool)element.GetValue(IsExpandPlaceholderProperty);
        }

        public static void SetIsInSplitPart(DependencyObject element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(IsInSplitPartProperty, value);
        }

        public static bool GetIsInSplitPart(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (bool)element.GetValue(IsInSplitPartProperty);
        }

        public static void SetMoveForVisibility(DependencyObject element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(MoveForVisibilityProperty, value);
        }

        public static bool GetMoveForVisibility(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (bool)element.GetValue(MoveForVisibilityProperty);
        }

        #endregion

        #region Public Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<TaxGridColumnDefinition> ColumnDefinitions
        {
            get
            {
                return (List<TaxGridColumnDefinition>)GetValue(ColumnDefinitionsProperty);
            }

            set
            {
                SetValue(ColumnDefinitionsProperty, value);
            }
        }

        /// <summary>
        /// The default is null; the instance constructor replaces it with an empty list.
        /// </summary>
        public static readonly DependencyProperty ColumnDefinitionsProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(p => p.ColumnDefinitions),
            typeof(List<TaxGridColumnDefinition>),
            typeof(TaxGrid),
            new PropertyMetadata(null));

        /// <summary>
        /// Untyped list so items of any type can be added from markup. OnInitialized keeps only the
        /// ContentStyleDefinition items, so other entries are silently dropped from ContentStyles.
        /// </summary>
        public ArrayList ContentStyleDefinitions
        {
            get
            {
                return (ArrayList)GetValue(ContentStylesProperty);
            }

            set
            {
                SetValue(ContentStylesProperty, value);
            }
        }

        /// <summary>
        /// A reference-type default in metadata is one shared instance, which is why the
        /// constructor assigns a fresh ArrayList per control.
        /// </summary>
        public static readonly DependencyProperty ContentStylesProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(p => p.ContentStyles),
            typeof(ArrayList),
            typeof(TaxGrid),
            new PropertyMetadata(new ArrayList()));

        public bool HasTopHeader
        {
            get
            {
                return (bool)GetValue(HasTopHeaderProperty);
            }

            set
            {
                SetValue(HasTopHeaderProperty, value);
            }
        }

        public static readonly DependencyProperty HasTopHeaderProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(p => p.HasTopHeader),
            typeof(bool),
            typeof(TaxGrid),
            new PropertyMetadata(false));

        /// <summary>
        /// Default indent is 10.0 device-independent units.
        /// </summary>
        public double CategoryIndent
        {
            get
            {
                return (double)GetValue(CategoryIndentProperty);
            }

            set
            {
                SetValue(CategoryIndentProperty, value);
            }
        }

        public static readonly DependencyProperty CategoryIndentProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(p => p.CategoryIndent),
            typeof(double),
            typeof(TaxGrid),
            new PropertyMetadata(10.0));

        /// <summary>
        /// Defaults are a 1.0-thick white splitter.
        /// </summary>
        public double SplitterThickness
        {
            get
            {
                return (double)GetValue(SplitterThicknessProperty);
            }

            set
            {
                SetValue(SplitterThicknessProperty, value);
            }
        }

        public static readonly DependencyProperty SplitterThicknessProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(p => p.SplitterThickness),
            typeof(double),
            typeof(TaxGrid),
            new PropertyMetadata(1.0));

        public Brush SplitterBrush
        {
            get
            {
                return (Brush)GetValue(SplitterBrushProperty);
            }

            set
            {
                SetValue(SplitterBrushProperty, value);
            }
        }

        public static readonly DependencyProperty SplitterBrushProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(p => p.SplitterBrush),
            typeof(Brush),
            typeof(TaxGrid),
            new PropertyMetadata(Brushes.White));

        /// <summary>
        /// Brush given to every new highlight border. It is also restored on the selected border
        /// when keyboard focus leaves it.
        /// </summary>
        public Brush RowHighlightBrush
        {
            get
            {
                return (Brush)GetValue(RowHighlightBrushProperty);
            }

            set
            {
                SetValue(RowHighlightBrushProperty, value);
            }
        }

        public static readonly DependencyProperty RowHighlightBrushProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(p => p.RowHighlightBrush),
            typeof(Brush),
            typeof(TaxGrid),
            new PropertyMetadata(new SolidColorBrush(Colors.LightYellow)));

        /// <summary>
        /// Brush painted on the highlight border of the row that receives keyboard focus.
        /// </summary>
        public Brush RowSelectedBrush
        {
            get
            {
                return (Brush)GetValue(RowSelectedBrushProperty);
            }

            set
            {
                SetValue(RowSelectedBrushProperty, value);
            }
        }

        public static readonly DependencyProperty RowSelectedBrushProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(p => p.RowSelectedBrush),
            typeof(Brush),
            typeof(TaxGrid),
            new PropertyMetadata(new SolidColorBrush(Colors.LightGoldenrodYellow)));

        public TaxGridSettings TaxGridSettings
        {
            get
            {
                return (TaxGridSettings)GetValue(TaxGridSettingsProperty);
            }

            set
            {
                SetValue(TaxGridSettingsProperty, value);
            }
        }

        public static readonly DependencyProperty TaxGridSettingsProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(p => p.TaxGridSettings),
            typeof(TaxGridSettings),
            typeof(TaxGrid),
            new PropertyMetadata(null));

        /// <summary>
        /// Returns the list built in OnInitialized, so it is empty before initialization and does
        /// not track later edits to ContentStyleDefinitions.
        /// </summary>
        public IList<ContentStyleDefinition> ContentStyles
        {
            get
            {
                return contentStyles;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Twelve per-level templates follow: six indicator and six expand-button templates, one
        /// for each of six category levels. Each is a plain dependency property with a null default
        /// and no change callback.
        /// </summary>
        public ControlTemplate CategoryLevelOneIndicatorTemplate
        {
            get
            {
                return (ControlTemplate)GetValue(CategoryLevelOneIndicatorTemplateProperty);
            }

            set
            {
                SetValue(CategoryLevelOneIndicatorTemplateProperty, value);
            }
        }

        public ControlTemplate CategoryLevelTwoIndicatorTemplate
        {
            get
            {
                return (ControlTemplate)GetValue(CategoryLevelTwoIndicatorTemplateProperty);
            }

            set
            {
                SetValue(CategoryLevelTwoIndicatorTemplateProperty, value);
            }
        }

        public ControlTemplate CategoryLevelThreeIndicatorTemplate
        {
            get
            {
                return (ControlTemplate)GetValue(CategoryLevelThreeIndicatorTemplateProperty);
            }

            set
            {
                SetValue(CategoryLevelThreeIndicatorTemplateProperty, value);
            }
        }

        public ControlTemplate CategoryLevelFourIndicatorTemplate
        {
            get
            {
                return (ControlTemplate)GetValue(CategoryLevelFourIndicatorTemplateProperty);
            }

            set
            {
                SetValue(CategoryLevelFourIndicatorTemplateProperty, value);
            }
        }

        public ControlTemplate CategoryLevelFiveIndicatorTemplate
        {
            get
            {
                return (ControlTemplate)GetValue(CategoryLevelFiveIndicatorTemplateProperty);
            }

            set
            {
                SetValue(CategoryLevelFiveIndicatorTemplateProperty, value);
            }
        }

        public ControlTemplate CategoryLevelSixIndicatorTemplate
        {
            get
            {
                return (ControlTemplate)GetValue(CategoryLevelSixIndicatorTemplateProperty);
            }

            set
            {
                SetValue(CategoryLevelSixIndicatorTemplateProperty, value);
            }
        }

        public ControlTemplate CategoryLevelOneExpandButtonTemplate
        {
            get
            {
                return (ControlTemplate)GetValue(CategoryLevelOneExpandButtonTemplateProperty);
            }

            set
            {
                SetValue(CategoryLevelOneExpandButtonTemplateProperty, value);
            }
        }

        public ControlTemplate CategoryLevelTwoExpandButtonTemplate
        {
            get
            {
                return (ControlTemplate)GetValue(CategoryLevelTwoExpandButtonTemplateProperty);
            }

            set
            {
                SetValue(CategoryLevelTwoExpandButtonTemplateProperty, value);
            }
        }

        public ControlTemplate CategoryLevelThreeExpandButtonTemplate
        {
            get
            {
                return (ControlTemplate)GetValue(CategoryLevelThreeExpandButtonTemplateProperty);
            }

            set
            {
                SetValue(CategoryLevelThreeExpandButtonTemplateProperty, value);
            }
        }

        public ControlTemplate CategoryLevelFourExpandButtonTemplate
        {
            get
            {
                return (ControlTemplate)GetValue(CategoryLevelFourExpandButtonTemplateProperty);
            }

            set
            {
                SetValue(CategoryLevelFourExpandButtonTemplateProperty, value);
            }
        }

        public ControlTemplate CategoryLevelFiveExpandButtonTemplate
        {
            get
            {
                return (ControlTemplate)GetValue(CategoryLevelFiveExpandButtonTemplateProperty);
            }

            set
            {
                SetValue(CategoryLevelFiveExpandButtonTemplateProperty, value);
            }
        }

        public ControlTemplate CategoryLevelSixExpandButtonTemplate
        {
            get
            {
                return (ControlTemplate)GetValue(CategoryLevelSixExpandButtonTemplateProperty);
            }

            set
            {
                SetValue(CategoryLevelSixExpandButtonTemplateProperty, value);
            }
        }

        /// <summary>
        /// Registrations for the twelve per-level templates, all defaulting to null.
        /// </summary>
        public static readonly DependencyProperty CategoryLevelOneIndicatorTemplateProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(x => x.CategoryLevelOneIndicatorTemplate),
            typeof(ControlTemplate),
            typeof(TaxGrid),
            new PropertyMetadata(null));

        public static readonly DependencyProperty CategoryLevelTwoIndicatorTemplateProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(x => x.CategoryLevelTwoIndicatorTemplate),
            typeof(ControlTemplate),
            typeof(TaxGrid),
            new PropertyMetadata(null));

        public static readonly DependencyProperty CategoryLevelThreeIndicatorTemplateProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(x => x.CategoryLevelThreeIndicatorTemplate),
            typeof(ControlTemplate),
            typeof(TaxGrid),
            new PropertyMetadata(null));

        public static readonly DependencyProperty CategoryLevelFourIndicatorTemplateProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(x => x.CategoryLevelFourIndicatorTemplate),
            typeof(ControlTemplate),
            typeof(TaxGrid),
            new PropertyMetadata(null));

        public static readonly DependencyProperty CategoryLevelFiveIndicatorTemplateProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(x => x.CategoryLevelFiveIndicatorTemplate),
            typeof(ControlTemplate),
            typeof(TaxGrid),
            new PropertyMetadata(null));

        public static readonly DependencyProperty CategoryLevelSixIndicatorTemplateProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(x => x.CategoryLevelSixIndicatorTemplate),
            typeof(ControlTemplate),
            typeof(TaxGrid),
            new PropertyMetadata(null));

        public static readonly DependencyProperty CategoryLevelOneExpandButtonTemplateProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(x => x.CategoryLevelOneExpandButtonTemplate),
            typeof(ControlTemplate),
            typeof(TaxGrid),
            new PropertyMetadata(null));

        public static readonly DependencyProperty CategoryLevelTwoExpandButtonTemplateProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(x => x.CategoryLevelTwoExpandButtonTemplate),
            typeof(ControlTemplate),
            typeof(TaxGrid),
            new PropertyMetadata(null));

        public static readonly DependencyProperty CategoryLevelThreeExpandButtonTemplateProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(x => x.CategoryLevelThreeExpandButtonTemplate),
            typeof(ControlTemplate),
            typeof(TaxGrid),
            new PropertyMetadata(null));

        public static readonly DependencyProperty CategoryLevelFourExpandButtonTemplateProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(x => x.CategoryLevelFourExpandButtonTemplate),
            typeof(ControlTemplate),
            typeof(TaxGrid),
            new PropertyMetadata(null));

        public static readonly DependencyProperty CategoryLevelFiveExpandButtonTemplateProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(x => x.CategoryLevelFiveExpandButtonTemplate),
            typeof(ControlTemplate),
            typeof(TaxGrid),
            new PropertyMetadata(null));

        public static readonly DependencyProperty CategoryLevelSixExpandButtonTemplateProperty =
            DependencyProperty.Register(
            PropertyHelper<TaxGrid>.GetPropertyName(x => x.CategoryLevelSixExpandButtonTemplate),
            typeof(ControlTemplate),
            typeof(TaxGrid),
            new PropertyMetadata(null));
        #endregion

        #region Override Methods

        /// <summary>
        /// Resolves the template parts and wires scrolling, layout and highlighting. The seven
        /// grids and canvases are mandatory, and the scroll viewers are optional.
        /// InitializeRowHighlighting must run after the grids are found, since it appends columns
        /// to them.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Start gridHeader
            gridHeader = GetTemplateChild("PART_GridHeader") as Grid;
            // Each mandatory part is checked right after lookup, so the exception names the first
            // missing part.
            if (gridHeader == null)
            {
                throw new InvalidOperationException(string.Format(LorroTia.EvriVia.WpfControls.Properties.Resources.ExceptionTextTemplatePartMissing, "PART_GridHeader"));
            }

            // Start gridTopHeader
            gridTopHeader = GetTemplateChild("PART_GridHeaderTop") as Grid;
            if (gridTopHeader == null)
            {
                throw new InvalidOperationException(string.Format(LorroTia.EvriVia.WpfControls.Properties.Resources.ExceptionTextTemplatePartMissing, "PART_GridHeaderTop"));
            }

            // Start gridContent
            this.gridContent = this.GetTemplateChild("PART_GridContent") as Grid;
            if (this.gridContent == null)
            {
                throw new InvalidOperationException(string.Format(LorroTia.EvriVia.WpfControls.Properties.Resources.ExceptionTextTemplatePartMissing, "PART_GridContent"));
            }

            // Start gridTopContent
            gridTopContent = GetTemplateChild("PART_GridContentTop") as Grid;
            if (this.gridTopContent == null)
            {
                throw new InvalidOperationException(string.Format(LorroTia.EvriVia.WpfControls.Properties.Resources.ExceptionTextTemplatePartMissing, "PART_GridContentTop"));
            }

            // Start overlayContent
            overlayContent = GetTemplateChild("PART_OverlayContent") as Canvas;
            if (overlayContent == null)
            {
                throw new InvalidOperationException(string.Format(LorroTia.EvriVia.WpfControls.Properties.Resources.ExceptionTextTemplatePartMissing, "PART_OverlayContent"));
            }

            // Start underlayerTop
            underlayerTop = GetTemplateChild("PART_UnderlayerTop") as Canvas;
            if (underlayerTop == null)
            {
                throw new InvalidOperationException(string.Format(LorroTia.EvriVia.WpfControls.Properties.Resources.ExceptionTextTemplatePartMissing, "PART_UnderlayerTop"));
            }

            // Start underlayerBottom
            underlayerBottom = GetTemplateChild("PART_UnderlayerBottom") as Canvas;
            if (underlayerBottom == null)
            {
                throw new InvalidOperationException(string.Format(LorroTia.EvriVia.WpfControls.Properties.Resources.ExceptionTextTemplatePartMissing, "PART_UnderlayerBottom"));
            }

            // The scroll viewers are looked up but not validated; a template without them loses
            // scroll syncing.
            scrollViewerHeader = GetTemplateChild("PART_ScrollViewerHeader") as ScrollViewer;
            scrollViewerTopContent = GetTemplateChild("PART_ScrollViewerTopContent") as ScrollViewer;
            scrollViewerContent = GetTemplateChild("PART_ScrollViewerContent") as ScrollViewer;

            // Both handlers use all three viewers, so they are attached only when every viewer
            // exists.
            if (scrollViewerHeader != null && scrollViewerTopContent != null && scrollViewerContent != null)
            {
                scrollViewerContent.ScrollChanged += ScrollViewerContentScrollChanged;
                scrollViewerHeader.ScrollChanged += ScrollViewerHeaderScrollChanged;
            }

            // Layout handlers keep header row heights, top-grid column widths and overlay
            // positions in step with the content grids after every layout pass.
            this.gridContent.LayoutUpdated += GridContentLayoutUpdated;
            this.gridTopContent.LayoutUpdated += GridTopContentLayoutUpdated;

            // Adds the highlight anchor columns before any rows or columns are added, so AddColumn
            // can find colHighlightRightContent as its insertion point.
            InitializeRowHighlighting();

            // Initialize event handling
            new Controller(this);
        }

        protected override void OnInitialized(EventArgs e)
        {
            // The typed list is copied once at initialization, before the base call raises
            // Initialized, so a handler of that event already sees it. Later changes to
            // ContentStyleDefinitions do not reach ContentStyles.
            contentStyles = this.ContentStyleDefinitions.OfType<ContentStyleDefinition>().ToList();

            base.OnInitialized(e);
        }

        #region KEYBOARDINTERACTION1
        /// <summary>
        /// Tracks which highlight border is under the mouse: it shows the newly hovered border and
        /// hides the previously hovered one, but never changes the border that marks the focused
        /// row.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // The position is relative to underlayerTop, so a Y beyond its height means the
            // pointer is below it, over the main area. In that case the hit test is redone against
            // underlayerBottom in that canvas's own coordinates.
            Point position = e.GetPosition(underlayerTop);
            Border border;
            if (position.Y > underlayerTop.ActualHeight)
            {
                position = e.GetPosition(underlayerBottom);
                border = underlayerBottom.InputHitTest(position) as Border;
            }
            else
            {
                border = underlayerTop.InputHitTest(position) as Border;
            }

            // Nothing changes while the pointer stays over the same border (or over no border).
            if (border != oldBorder)
            {
                // The selected border is already visible and painted with the selected brush, so
                // it is left alone.
                if (border != selectedBorder && border != null)
                {
                    border.Opacity = 1;
                }

                // The previous hovered border is hidden only if it is not the selected one. It is
                // then replaced by the current border, which may be null when no border is under
                // the pointer.
                if (oldBorder != selectedBorder)
                {
                    if (oldBorder != null)
                    {
                        oldBorder.Opacity = 0;
                    }
                }

                oldBorder = border;
            }
        }

        /// <summary>
        /// Marks the row of the newly focused control as selected by finding the highlight border
        /// beneath the control's centre and painting it with RowSelectedBrush.
        /// </summary>
        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewGotKeyboardFocus(e);

            FrameworkElement focusedElement = e.NewFocus as FrameworkElement;

            if (focusedElement != null)
            {
                // Focus landing on the grid's own structural parts does not select a row.
                if (focusedElement == scrollViewerContent ||
                    focusedElement == scrollViewerHeader ||
                    focusedElement == scrollViewerTopContent ||
                    focusedElement == gridContent ||
                    focusedElement == gridHeader ||
                    focusedElement == gridTopContent ||
                    focusedElement == gridTopHeader ||
                    focusedElement == underlayerTop ||
                    focusedElement == underlayerBottom)
                {
                    return;
                }

                // TransformToAncestor throws unless this control is an ancestor, so elements
                // outside the grid are ignored.
                if (focusedElement.IsDescendantOf(this))
                {
                    // Uses the centre of the focused element; Math.Max keeps the point
                    // non-negative for an element that has not been measured yet.
                    double halfWidth = Math.Max(0, focusedElement.ActualWidth / 2);
                    double halfHeigth = Math.Max(0, focusedElement.ActualHeight / 2);

                    // p is in TaxGrid coordinates. It is compared with underlayerTop's height to
                    // choose the canvas and then transformed into that canvas's coordinates for
                    // the hit test.
                    GeneralTransform transform = focusedElement.TransformToAncestor(this);

                    Point p = transform.Transform(new Point(halfWidth, halfHeigth));

                    Border border;
                    if (p.Y > underlayerTop.ActualHeight)
                    {
                        Point localPoint = this.TransformToDescendant(underlayerBottom).Transform(p);
                        border = underlayerBottom.InputHitTest(localPoint) as Border;
                    }
                    else
                    {
                        Point localPoint = this.TransformToDescendant(underlayerTop).Transform(p);
                        border = underlayerTop.InputHitTest(localPoint) as Border;
                    }

                    // Refocusing a control in the already selected row changes nothing. Otherwise
                    // the found border becomes visible and selected, and selectedBorder now points
                    // to it.
                    if (border != null && border != selectedBorder)
                    {
                        border.Opacity = 1;

                        border.Background = RowSelectedBrush;

                        selectedBorder = border;
                    }
                }
            }
        }

        /// <summary>
        /// When focus moves anywhere other than the selected border itself, the selection is
        /// cleared: the border goes back to RowHighlightBrush and is hidden unless the mouse is
        /// still over it.
        /// </summary>
        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewLostKeyboardFocus(e);

            if (e.NewFocus != selectedBorder && selectedBorder != null)
            {
                selectedBorder.Background = RowHighlightBrush;

                if (oldBorder != selectedBorder)
                {
                    selectedBorder.Opacity = 0;
                }

                selectedBorder = null;
            }
        }
        #endregion
        #endregion

        #region Methods

        /// <summary>
        /// A vertical scroll of the header area drives the content area to the same offset. The
        /// content handler echoes that offset back to the header, which changes nothing more, so
        /// the pair settles.
        /// </summary>
        private void ScrollViewerHeaderScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            scrollViewerContent.ScrollToVerticalOffset(scrollViewerHeader.VerticalOffset);
        }

        /// <summary>
        /// Content drives both neighbours: horizontal offset to the top content area (which shares
        /// its columns) and vertical offset to the header area (which shares its rows).
        /// </summary>
        private void ScrollViewerContentScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            scrollViewerTopContent.ScrollToHorizontalOffset(scrollViewerContent.HorizontalOffset);
            scrollViewerHeader.ScrollToVerticalOffset(scrollViewerContent.VerticalOffset);
        }

        /// <summary>
        /// Applies the top content grid's row heights to the top header grid so the two stay
        /// aligned.
        /// </summary>
        private void GridTopContentLayoutUpdated(object sender, EventArgs e)
        {
            TaxGridHelper.SynchronizeRowHeights(gridTopContent, gridTopHeader);
        }

        /// <summary>
        /// After each layout pass of the main content grid, header row heights and top-grid column
        /// widths are aligned to it, and every overlay and highlight is repositioned from its
        /// reference cells.
        /// </summary>
        private void GridContentLayoutUpdated(object sender, EventArgs e)
        {
            TaxGridHelper.SynchronizeRowHeights(gridContent, gridHeader);
            TaxGridHelper.SynchronizeColumnWidths(gridContent, gridTopContent);

            foreach (Logic.OverlayElement uiElement in overlayElements.Values)
            {
                uiElement.SetPosition();
            }
        }

        /// <summary>
        /// Adds element to the overlay canvas, spanning the cells from (row, col) to (row2, col2),
        /// by placing two invisible reference elements in those corner cells. A null row2 or col2
        /// makes the overlay cover a single cell. The same element cannot be added twice, because
        /// Dictionary.Add throws on a duplicate key.
        /// </summary>
        public void AddOverlayElement(
            FrameworkElement element,
            Logic.TaxGridRow row,
            Logic.TaxGridColumn col,
            Logic.TaxGridColumn col2,
            Logic.TaxGridRow row2)
        {
            if (row == null)
            {
                Logger.Error("Could not add overlay element because row is null");
                throw new ArgumentNullException("row");
            }

            if (col == null)
            {
                Logger.Error("Could not add overlay element because col is null");
                throw new ArgumentNullException("col");
            }

            if (row2 == null)
            {
                row2 = row;
            }

            if (col2 == null)
            {
                col2 = col;
            }

            // Corner anchors go into the content grid of their row's area through the public
            // AddControl, with null spans so each occupies one cell.
            FrameworkElement referenceNwUpperLeft = this.CreateDummyOverlayElement();
            
            this.AddControl(
                referenceNwUpperLeft, 
                row, 
                col, 
                null, 
                null);

            FrameworkElement referenceNwBottomRight = this.CreateDummyOverlayElement();
                
            this.AddControl(
                referenceNwBottomRight,
                row2,
                col2,
                null,
                null);

            // The element is added to the canvas before OverlayElement is built, and positioned
            // once immediately; later layout passes reposition it.
            this.overlayContent.Children.Add(element);

            OverlayElement overlayElement = new OverlayElement(element, overlayContent, referenceNwUpperLeft, referenceNwBottomRight);
            
            overlayElement.SetPosition();

            overlayElements.Add(element, overlayElement);

            Logger.DebugFormat("Added overlay element in grid (from row {0} col {1} to row {2} col {3})", row.Definition.RowName, col.Definition.ColumnName, row2.Definition.RowName, col2.Definition.ColumnName);
        }

        /// <summary>
        /// Undoes AddOverlayElement: removes both reference anchors from the content grids, the
        /// element from the overlay canvas and its dictionary entry. An unknown element only logs a
        /// warning.
        /// </summary>
        public void RemoveOverlayElement(UIElement element)
        {
            OverlayElement overlayElement;
            if (overlayElements.TryGetValue(element, out overlayElement))
            {
                this.RemoveControl(overlayElement.ReferencePointUpperLeft);
                this.RemoveControl(overlayElement.ReferencePointBottomRight);

                this.overlayContent.Children.Remove(element);

                overlayElements.Remove(element);

                Logger.Debug("Removed overlay element");
            }
            else
            {
                Logger.Warn("Overlay element could not be found for deletion");
            }
        }

        /// <summary>
        /// Empties all four grids and every overlay and highlight registration, then re-adds the
        /// highlight anchor columns so AddRow and AddColumn work again afterwards.
        /// </summary>
        public void ResetData()
        {
            TaxGridHelper.ClearGridData(this.gridTopHeader);
            TaxGridHelper.ClearGridData(this.gridTopContent);
            TaxGridHelper.ClearGridData(this.gridHeader);
            TaxGridHelper.ClearGridData(this.gridContent);

            // Overlay keys may live on any of the three canvases (highlight borders sit in an
            // underlayer), so each is removed from all three; removing from a canvas that does not
            // hold it has no effect.
            foreach (UIElement element in this.overlayElements.Keys)
            {
                this.overlayContent.Children.Remove(element);
                this.underlayerTop.Children.Remove(element);
                this.underlayerBottom.Children.Remove(element);
            }

            // Hover and selection references are dropped together with the borders they point to.
            this.overlayElements.Clear();
            this.highlightRows.Clear();
            this.taxRowToRowDefinition.Clear();
            this.taxColumnToColumnDefinition.Clear();
            this.oldBorder = null;
            this.selectedBorder = null;

            this.InitializeRowHighlighting();

            Logger.Debug("Reseted grids datas");
        }

        /// <summary>
        /// Creates one or two Border backgrounds covering the rectangle from col1 to col2 and from
        /// row1 to row2, and returns them. If any of the four is not registered in the grid, the
        /// returned list is empty. The rectangle starts at col1's column, so col1 is expected to be
        /// the left one.
        /// </summary>
        public IList<UIElement> CreateBackground(Brush brush, Logic.TaxGridColumn col1, Logic.TaxGridColumn col2, Logic.TaxGridRow row1, Logic.TaxGridRow row2)
        {
            if (col1 == null)
            {
                Logger.Error("Could not create background because col1 is null");
                throw new ArgumentNullException("col1");
            }

            if (col2 == null)
            {
                Logger.Error("Could not create background because col2 is null");
                throw new ArgumentNullException("col2");
            }

            if (row1 == null)
            {
                Logger.Error("Could not create background because row1 is null");
                throw new ArgumentNullException("row1");
            }

            if (row2 == null)
            {
                Logger.Error("Could not create background because row2 is null");
                throw new ArgumentNullException("row2");
            }

            List<UIElement> result = new List<UIElement>();

            ColumnDefinition columnFirst;
            ColumnDefinition columnSecond;
            RowDefinition rowFirst;
            RowDefinition rowSecond;

            // All four lookups must succeed; otherwise nothing is added.
            if (this.taxColumnToColumnDefinition.TryGetValue(col1, out columnFirst) && 
                this.taxColumnToColumnDefinition.TryGetValue(col2, out columnSecond) && 
                this.taxRowToRowDefinition.TryGetValue(row1, out rowFirst) && 
                this.taxRowToRowDefinition.TryGetValue(row2, out rowSecond))
            {
                int colIndex1 = this.gridContent.ColumnDefinitions.IndexOf(columnFirst);
                int colIndex2 = this.gridContent.ColumnDefinitions.IndexOf(columnSecond);

                // Span counts both ends. Example: columns at indices 2 and 5 give 4.
                int colSpan = Math.Abs(colIndex1 - colIndex2) + 1;

                int rowIndex1 = row1.IsTopRow ? this.gridTopContent.RowDefinitions.IndexOf(rowFirst) : this.gridContent.RowDefinitions.IndexOf(rowFirst);

                // The rows are in different areas. The code treats row1 as the top-area row: its
                // border runs from row1 to the last top row, and a second border in gridContent
                // runs from row 0 to row2.
                if (row1.IsTopRow != row2.IsTopRow)
                {
                    // Example: 4 top rows with row1 at index 1 gives last 3 and rowSpan 3 (rows 1
                    // to 3).
                    int last = this.gridTopContent.RowDefinitions.Count - 1;
                    int rowSpan = Math.Abs(rowIndex1 - last) + 1;

                    Border border = new Border() { Background = brush };

                    result.Add(border);

                    this.AddControl(border, this.gridTopContent, colIndex1, rowIndex1, colSpan, rowSpan);
                    TaxGrid.SetColumnName(border, col1.Definition.ColumnName);

                    // Example: row2 at index 2 in gridContent gives restSpan 3 (rows 0 to 2).
                    int beginNew = this.gridContent.RowDefinitions.IndexOf(rowSecond);
                    int restSpan = Math.Abs(0 - beginNew) + 1;

                    Border border2 = new Border() { Background = brush };

                    result.Add(border2);

                    this.AddControl(border2, this.gridContent, colIndex1, 0, colSpan, restSpan);
                    TaxGrid.SetColumnName(border2, col1.Definition.ColumnName);

                    Logger.Debug("Added two backgrounds in the two grids");
                }
                else
                {
                    // Same area: the span runs from row1's index over row2's. Example: indices 2
                    // and 5 give rowSpan 4 starting at row 2, so row1 is expected to be the upper
                    // row.
                    int rowIndex2 = row2.IsTopRow ? this.gridTopContent.RowDefinitions.IndexOf(rowSecond) : this.gridContent.RowDefinitions.IndexOf(rowSecond);
                    int rowSpan = Math.Abs(rowIndex1 - rowIndex2) + 1;

                    Border border = new Border() { Background = brush };

                    result.Add(border);

                    Grid gridToInsert = row2.IsTopRow ? this.gridTopContent : this.gridContent;

                    this.AddControl(border, gridToInsert, colIndex1, rowIndex1, colSpan, rowSpan);
                    TaxGrid.SetColumnName(border, col1.Definition.ColumnName);

                    Logger.Debug("Added one background in one grid");
                }
            }

            return result;
        }

        /// <summary>
        /// Re-applies row and span to existing backgrounds from CreateBackground or
        /// CreateHeaderBackground after rows have moved, using the same span arithmetic as those
        /// methods. Unregistered rows leave the backgrounds untouched.
        /// </summary>
        public void AlignBackgroundVertical(IEnumerable<UIElement> backgrounds, TaxGridRow rowTop, TaxGridRow rowBottom, bool isHeader = false)
        {
            if (backgrounds == null)
            {
                Logger.Error("Could not align background because backgrounds are null");
                throw new ArgumentNullException("backgrounds");
            }

            if (rowTop == null)
            {
                Logger.Error("Could not align background because rowTop is null");
                throw new ArgumentNullException("rowTop");
            }

            if (rowBottom == null)
            {
                Logger.Error("Could not align background because rowBottom is null");
                throw new ArgumentNullException("rowBottom");
            }

            RowDefinition rowDefinitionTop;
            RowDefinition rowDefinitionBottom;

            if (this.taxRowToRowDefinition.TryGetValue(rowTop, out rowDefinitionTop) &&
                this.taxRowToRowDefinition.TryGetValue(rowBottom, out rowDefinitionBottom))
            {
                // Header and content grids of an area hold their rows at the same indices, so
                // content-grid indices also serve for header backgrounds.
                int topIdx = rowTop.IsTopRow ? this.gridTopContent.RowDefinitions.IndexOf(rowDefinitionTop) : this.gridContent.RowDefinitions.IndexOf(rowDefinitionTop);

                // Split case: the part in the top grid runs from rowTop to the last top row, and
                // the part in the main grid runs from row 0 to rowBottom.
                if (rowTop.IsTopRow != rowBottom.IsTopRow)
                {
                    int firstEnd = this.gridTopContent.RowDefinitions.Count - 1;
                    int firstSpan = Math.Abs(topIdx - firstEnd) + 1;

                    int secondBegin = this.gridContent.RowDefinitions.IndexOf(rowDefinitionBottom);
                    int secondSpan = Math.Abs(0 - secondBegin) + 1;

                    // isHeader selects which top grid identifies the first part. Every background
                    // not found there is treated as the second part.
                    Grid firstGrid = isHeader ? this.gridTopHeader : this.gridTopContent;

                    foreach (UIElement background in backgrounds)
                    {
                        // Example: 4 top rows, topIdx 1 and rowBottom at main index 2 give the
                        // first part rows 1 to 3 (span 3) and the second part rows 0 to 2 (span
                        // 3).
                        if (firstGrid.Children.Contains(background))
                        {
                            Grid.SetRow(background, topIdx);
                            Grid.SetRowSpan(background, firstSpan);
                        }
                        else
                        {
                            Grid.SetRow(background, 0);
                            Grid.SetRowSpan(background, secondSpan);
                        }
                    }

                    Logger.Debug("Aligned backgrounds in the two grids");
                }
                else
                {
                    // Example: indices 3 and 6 give span 4 starting at row 3.
                    int bottomIdx = rowBottom.IsTopRow ? this.gridTopContent.RowDefinitions.IndexOf(rowDefinitionBottom) : this.gridContent.RowDefinitions.IndexOf(rowDefinitionBottom);
                    int span = Math.Abs(topIdx - bottomIdx) + 1;

                    foreach (UIElement background in backgrounds)
                    {
                        Grid.SetRow(background, topIdx);
                        Grid.SetRowSpan(background, span);
                    }

                    Logger.Debug("Aligned backgrounds in one grids");
                }
            }
        }

        /// <summary>
        /// Header-column counterpart of CreateBackground: borders sit in column 0 of the header
        /// grids, behind other children (ZIndex -1). If either row is unregistered, the returned
        /// list is empty.
        /// </summary>
        public IList<UIElement> CreateHeaderBackground(Brush brush, Logic.TaxGridRow row1, Logic.TaxGridRow row2)
        {
            if (row1 == null)
            {
                Logger.Error("Could not create header background because row1 is null");
                throw new ArgumentNullException("row1");
            }

            if (row2 == null)
            {
                Logger.Error("Could not create header background because row2 is null");
                throw new ArgumentNullException("row2");
            }

            List<UIElement> result = new List<UIElement>();

            RowDefinition rowFirst;
            RowDefinition rowSecond;

            if (this.taxRowToRowDefinition.TryGetValue(row1, out rowFirst) && this.taxRowToRowDefinition.TryGetValue(row2, out rowSecond))
            {
                // Always 1, so the header background never spans beyond column 0.
                int colSpan = Math.Abs(0) + 1;
                // Index comes from the content grid of row1's area; the header grid of that area
                // has its rows at the same indices.
                int rowIndex1 = row1.IsTopRow ? this.gridTopContent.RowDefinitions.IndexOf(rowFirst) : this.gridContent.RowDefinitions.IndexOf(rowFirst);

                if (row1.IsTopRow != row2.IsTopRow)
                {
                    int last = this.gridTopContent.RowDefinitions.Count - 1;
                    int rowSpan = Math.Abs(rowIndex1 - last) + 1;

                    // Only the border placed in the top header carries the "Header" tag; the other
                    // borders are untagged.
                    Border border = new Border() { Background = brush, Tag = "Header" };

                    result.Add(border);

                    this.AddControl(border, this.gridTopHeader, 0, rowIndex1, colSpan, rowSpan);
                    // ZIndex -1 draws the background below header controls added with the default
                    // ZIndex 0.
                    Panel.SetZIndex(border, -1);

                    int beginNew = this.gridContent.RowDefinitions.IndexOf(rowSecond);
                    int restSpan = Math.Abs(0 - beginNew) + 1;

                    Border border2 = new Border() { Background = brush };

                    result.Add(border2);

                    this.AddControl(border2, this.gridHeader, 0, 0, colSpan, restSpan);
                    Panel.SetZIndex(border2, -1);

                    Logger.Debug("Created header backgrounds in the two grids");
                }
                else
                {
                    int rowIndex2 = row2.IsTopRow ? this.gridTopContent.RowDefinitions.IndexOf(rowSecond) : this.gridContent.RowDefinitions.IndexOf(rowSecond);
                    int rowSpan = Math.Abs(rowIndex1 - rowIndex2) + 1;

                    Border border = new Border() { Background = brush };

                    result.Add(border);

                    // Same area: one border in that area's header grid from row1 down to row2.
                    // Example: indices 1 and 3 give rowSpan 3.
                    Grid gridToInsert = row2.IsTopRow ? this.gridTopHeader : this.gridHeader;

                    this.AddControl(border, gridToInsert, 0, rowIndex1, colSpan, rowSpan);
                    Panel.SetZIndex(border, -1);

                    Logger.Debug("Created header backgrounds in one grid");
                }
            }

            return result;
        }

        #region Columns

        /// <summary>
        /// Appends a column by inserting it just before colHighlightRightContent, so the right
        /// highlight anchor column stays last in gridContent. gridTopContent receives its
        /// definition at the same index.
        /// </summary>
        public void AddColumn(TaxGridColumn column)
        {
            int index = this.gridContent.ColumnDefinitions.IndexOf(this.colHighlightRightContent);

            this.InsertColumn(column, index);
        }

        /// <summary>
        /// Inserts column immediately to the right of reference. An unregistered reference only
        /// logs a warning; a null argument throws.
        /// </summary>
        public void InsertColumnAfter(TaxGridColumn reference, TaxGridColumn column)
        {
            if (column == null)
            {
                Logger.Error("Could not insert column after the reference column because column is null");
                throw new ArgumentNullException("column");
            }

            if (reference == null)
            {
                Logger.Error("Could not insert column after the reference column because reference column is null");
                throw new ArgumentNullException("reference");
            }

            ColumnDefinition columnDefinition;
            // Example: reference at index 3 puts the new column at 4, and children formerly at 4
            // or beyond move one column right.
            if (this.taxColumnToColumnDefinition.TryGetValue(reference, out columnDefinition))
            {
                int index = this.gridContent.ColumnDefinitions.IndexOf(columnDefinition);
                index++;

                this.InsertColumn(column, index);

                Logger.DebugFormat("Inserted column {0} after column {1}", column.Definition.ColumnName, reference.Definition.ColumnName);
            }
            else
            {
                Logger.WarnFormat("Reference column {0} could not be found to insert column after", reference.Definition.ColumnName);
            }
        }

        /// <summary>
        /// Inserts column at reference's index, which pushes reference and everything to its right
        /// one column over.
        /// </summary>
        public void InsertColumnBefore(TaxGridColumn reference, TaxGridColumn column)
        {
            if (column == null)
            {
                Logger.Error("Could not insert column before the reference column because column is null");
                throw new ArgumentNullException("column");
            }

            if (reference == null)
            {
                Logger.Error("Could not insert column before the reference column because reference column is null");
                throw new ArgumentNullException("reference");
            }

            ColumnDefinition columnDefinition;
            if (this.taxColumnToColumnDefinition.TryGetValue(reference, out columnDefinition))
            {
                int index = this.gridContent.ColumnDefinitions.IndexOf(columnDefinition);

                this.InsertColumn(column, index);

                Logger.DebugFormat("Inserted column {0} before column {1}", column.Definition.ColumnName, reference.Definition.ColumnName);
            }
            else
            {
                Logger.WarnFormat("Reference column {0} could not be found to insert column before", reference.Definition.ColumnName);
            }
        }

        /// <summary>
        /// Removes the column's definition from both content grids at the same index and shifts
        /// children to its right one column left. Children placed in the removed column stay in the
        /// grid at that index, which now belongs to the next column. An unregistered column throws.
        /// </summary>
        public void RemoveColumn(TaxGridColumn column)
        {
            if (!this.taxColumnToColumnDefinition.ContainsKey(column))
            {
                Logger.ErrorDumpObject("Column could not be found in the columns definition to remove", column, null);
                throw new InvalidOperationException("Column not in grid");
            }

            ColumnDefinition colDef = this.taxColumnToColumnDefinition[column];

            int index = this.gridContent.ColumnDefinitions.IndexOf(colDef);

            // Both content grids hold their columns at matching indices, so the index found in
            // gridContent is removed from gridTopContent too.
            this.gridContent.ColumnDefinitions.RemoveAt(index);
            this.gridTopContent.ColumnDefinitions.RemoveAt(index);
            this.taxColumnToColumnDefinition.Remove(column);

            this.RearrangeColumn(index, true);
        }

        #endregion

        #region Rows

        /// <summary>
        /// Appends a row to the header and content grid of its area, taking height limits from its
        /// definition, and adds a highlight if the definition asks for one. A duplicate row throws.
        /// </summary>
        public void AddRow(TaxGridRow row)
        {
            if (row == null)
            {
                Logger.Error("Could not add row because row is null");
                throw new ArgumentNullException("row");
            }

            if (this.taxRowToRowDefinition.ContainsKey(row))
            {
                Logger.ErrorDumpObject("Row is already in the rows definition to insert", row, null);
                throw new InvalidOperationException("Row already in grid");
            }

            RowDefinition rowDefHeader = new RowDefinition() { Height = row.Definition.Height, MinHeight = row.Definition.MinHeight, MaxHeight = row.Definition.MaxHeight };
            RowDefinition rowDefContent = new RowDefinition() { Height = row.Definition.Height, MinHeight = row.Definition.MinHeight, MaxHeight = row.Definition.MaxHeight };

            // IsTopRow picks the area. A row lives in exactly one area, and all later index
            // lookups use that area's content grid.
            if (row.IsTopRow)
            {
                this.gridTopHeader.RowDefinitions.Add(rowDefHeader);
                this.gridTopContent.RowDefinitions.Add(rowDefContent);
            }
            else
            {
                this.gridHeader.RowDefinitions.Add(rowDefHeader);
                this.gridContent.RowDefinitions.Add(rowDefContent);
            }

            // Only the content-grid definition is stored; the header definition is reached through
            // the shared index.
            this.taxRowToRowDefinition.Add(row, rowDefContent);

            // The new row is the last in its area, so nothing needs shifting before the highlight
            // is placed there.
            int index = row.IsTopRow ? this.gridTopContent.RowDefinitions.Count - 1 : this.gridContent.RowDefinitions.Count - 1;

            this.CreateRowHighlight(row, index);
        }

        /// <summary>
        /// Inserts row directly below reference in row's area, shifts children at or below that
        /// index and adds a highlight if requested. An unregistered reference makes the dictionary
        /// indexer throw KeyNotFoundException, and a reference from the other area is not found by
        /// IndexOf (-1), so the row then goes to index 0.
        /// </summary>
        public void InsertRowAfter(TaxGridRow reference, TaxGridRow row)
        {
            if (row == null)
            {
                Logger.Error("Could not insert row after the reference row because row is null");
                throw new ArgumentNullException("row");
            }

            if (reference == null)
            {
                Logger.Error("Could not insert row after the reference row because reference row is null");
                throw new ArgumentNullException("reference");
            }

            if (this.taxRowToRowDefinition.ContainsKey(row))
            {
                Logger.ErrorFormat("Reference row {0} could not be found to insert row after", reference.Definition.RowName);
                throw new InvalidOperationException("Row already in grid");
            }

            // The header definition here gets only the height, while the content definition also
            // takes the min and max limits.
            RowDefinition rowDefHeader = new RowDefinition() { Height = row.Definition.Height };
            RowDefinition rowDefContent = new RowDefinition() { Height = row.Definition.Height, MinHeight = row.Definition.MinHeight, MaxHeight = row.Definition.MaxHeight };

            RowDefinition refRowDef = this.taxRowToRowDefinition[reference];

            int index;
            if (row.IsTopRow)
            {
                index = this.gridTopContent.RowDefinitions.IndexOf(refRowDef);
                index++;

                this.gridTopHeader.RowDefinitions.Insert(index, rowDefHeader);
                this.gridTopContent.RowDefinitions.Insert(index, rowDefContent);
            }
            else
            {
                index = this.gridContent.RowDefinitions.IndexOf(refRowDef);
                index++;

                this.gridHeader.RowDefinitions.Insert(index, rowDefHeader);
                this.gridContent.RowDefinitions.Insert(index, rowDefContent);
            }

            this.taxRowToRowDefinition.Add(row, rowDefContent);

            // The shift must happen before CreateRowHighlight. Otherwise the new highlight's
            // anchors, placed at index, would be moved down with the row that used to occupy it.
            this.RearrangeRow(index, row.IsTopRow, false);

            this.CreateRowHighlight(row, index);
        }

        /// <summary>
        /// Builds the hover/selection border for a row, but only when its definition has Highlight
        /// set. The border lives on the area's underlayer, anchored by one invisible element in the
        /// header grid's left highlight column and one in the content grid's right highlight
        /// column, so it stretches across the whole row.
        /// </summary>
        private void CreateRowHighlight(TaxGridRow row, int index)
        {
            if (!row.Definition.Highlight)
            {
                return;
            }

            // The anchor column indices are always taken from gridHeader and gridContent, also for
            // top rows.
            int colHeaderIdx = this.gridHeader.ColumnDefinitions.IndexOf(this.colHighlightLeftContent);
            int colContentIdx = this.gridContent.ColumnDefinitions.IndexOf(this.colHighlightRightContent);

            FrameworkElement refUpperLeft = this.CreateDummyOverlayElement();
            FrameworkElement refBottomRight = this.CreateDummyOverlayElement();

            // Starts invisible and unfocusable; OnMouseMove and the focus handlers raise its
            // opacity to show it.
            Border border = new Border() { Background = this.RowHighlightBrush, Opacity = 0, Focusable = false };

            Grid grid;
            Grid gridPairing;
            Canvas underlayer;
            if (row.IsTopRow)
            {
                grid = this.gridTopHeader;
                gridPairing = this.gridTopContent;
                underlayer = this.underlayerTop;
            }
            else
            {
                grid = this.gridHeader;
                gridPairing = this.gridContent;
                underlayer = this.underlayerBottom;
            }

            // Anchors use the private AddControl with no spans, so each occupies one cell of the
            // given row.
            this.AddControl(refUpperLeft, grid, colHeaderIdx, index);
            this.AddControl(refBottomRight, gridPairing, colContentIdx, index);

            underlayer.Children.Add(border);

            OverlayElement overlayElement = new OverlayElement(border, underlayer, refUpperLeft, refBottomRight);
            overlayElement.SetPosition();

            // Registering it in overlayElements makes GridContentLayoutUpdated reposition it along
            // with the caller overlays.
            overlayElements.Add(border, overlayElement);

            this.highlightRows.Add(overlayElement);
        }

        /// <summary>
        /// Invisible, content-free element that only marks a cell position; stretch alignment makes
        /// it fill its cell.
        /// </summary>
        private FrameworkElement CreateDummyOverlayElement()
        {
            return new FrameworkElement()
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
        }

        /// <summary>
        /// Removes the row's definitions from its area's header and content grid, deletes its
        /// highlight if it has one, and moves children below it up by one. Children that were
        /// placed in the removed row remain at that index. A null or unregistered row throws.
        /// </summary>
        public void RemoveRow(TaxGridRow row)
        {
            if (row == null)
            {
                Logger.Error("Could not remove row because row is null");
                throw new ArgumentNullException("row");
            }

            if (!this.taxRowToRowDefinition.ContainsKey(row))
            {
                Logger.ErrorDumpObject("Row could not be found in the rows definition to remove", row, null);
                throw new InvalidOperationException("Row not in grid");
            }

            RowDefinition rowDef = this.taxRowToRowDefinition[row];

            int index;
            if (row.IsTopRow)
            {
                index = this.gridTopContent.RowDefinitions.IndexOf(rowDef);

                this.gridTopHeader.RowDefinitions.RemoveAt(index);
                this.gridTopContent.RowDefinitions.RemoveAt(index);
            }
            else
            {
                index = this.gridContent.RowDefinitions.IndexOf(rowDef);

                this.gridHeader.RowDefinitions.RemoveAt(index);
                this.gridContent.RowDefinitions.RemoveAt(index);
            }

            // The highlight search below relies on its anchors still being at the removed index.
            // That holds only until RearrangeRow runs, after which the next row's highlight would
            // sit at that index instead.
            this.taxRowToRowDefinition.Remove(row);

            Grid headerGrid = row.IsTopRow ? this.gridTopHeader : this.gridHeader;
            Grid contentGrid = row.IsTopRow ? this.gridTopContent : this.gridContent;
            // The matching highlight is the one whose bottom-right anchor sits in this area's
            // content grid at the removed index.
            OverlayElement highlight = this.highlightRows.FirstOrDefault(h => contentGrid.Children.Contains(h.ReferencePointBottomRight) && Grid.GetRow(h.ReferencePointBottomRight) == index);
            if (highlight != null)
            {
                // Reverse lookup from OverlayElement to its border by linear search.
                UIElement highlightBorder = this.overlayElements.First(kv => kv.Value == highlight).Key;
                headerGrid.Children.Remove(highlight.ReferencePointUpperLeft);
                contentGrid.Children.Remove(highlight.ReferencePointBottomRight);
                (row.IsTopRow ? this.underlayerTop : this.underlayerBottom).Children.Remove(highlightBorder);
                this.overlayElements.Remove(highlightBorder);
                this.highlightRows.Remove(highlight);
                // Clears hover and selection references that would otherwise point at the deleted
                // border.
                if (this.oldBorder == highlightBorder)
                {
                    this.oldBorder = null;
                }

                if (this.selectedBorder == highlightBorder)
                {
                    this.selectedBorder = null;
                }
            }

            this.RearrangeRow(index, row.IsTopRow, true);
        }
        #endregion

        #region Controls

        /// <summary>
        /// Moves a control to newColumn's index. For a registered overlay, both corner anchors are
        /// moved instead, so the overlay then covers only that column while keeping its row range.
        /// An unregistered column leaves the control where it is, without logging.
        /// </summary>
        public void MoveControlToColumn(UIElement control, TaxGridColumn newColumn)
        {
            FrameworkElement controlFe = control as FrameworkElement;

            OverlayElement overlayElement;
            // The anchors themselves are not keys in overlayElements, so the recursive calls take
            // the plain Grid.SetColumn path.
            if (controlFe != null && this.overlayElements.TryGetValue(controlFe, out overlayElement))
            {
                this.MoveControlToColumn(overlayElement.ReferencePointUpperLeft, newColumn);
                this.MoveControlToColumn(overlayElement.ReferencePointBottomRight, newColumn);
            }
            else
            {
                ColumnDefinition columnDefinition;
                if (this.taxColumnToColumnDefinition.TryGetValue(newColumn, out columnDefinition))
                {
                    int columnIdx = this.gridContent.ColumnDefinitions.IndexOf(columnDefinition);

                    Grid.SetColumn(control, columnIdx);
                }
            }
        }

        /// <summary>
        /// Changes only the row index of the control. It is not moved to the other area's grid when
        /// newRow lies in a different area than the control's current grid.
        /// </summary>
        public void MoveControlToRow(UIElement control, TaxGridRow newRow)
        {
            RowDefinition rowDefinition;
            if (this.taxRowToRowDefinition.TryGetValue(newRow, out rowDefinition))
            {
                // The index is taken from the content grid of the row's area.
                int rowIdx = (newRow.IsTopRow ? this.gridTopContent : this.gridContent).RowDefinitions.IndexOf(rowDefinition);

                Grid.SetRow(control, rowIdx);
            }
            else
            {
                Logger.WarnDumpObject("Row could not be found in the rows definition to move a control", newRow, null);
            }
        }

        /// <summary>
        /// Places element in the content grid of rowFirst's area at (rowFirst, columnFirst),
        /// optionally spanning to columSecond and rowSecond. An unregistered rowFirst or
        /// columnFirst only logs a warning and adds nothing.
        /// </summary>
        public void AddControl(UIElement element, TaxGridRow rowFirst, TaxGridColumn columnFirst, TaxGridColumn columSecond = null, TaxGridRow rowSecond = null)
        {
            if (rowFirst == null)
            {
                Logger.Error("Could not add control because rowFirst is null");
                throw new ArgumentNullException("rowFirst");
            }

            if (columnFirst == null)
            {
                Logger.Error("Could not add control because columnFirst is null");
                throw new ArgumentNullException("columnFirst");
            }

            RowDefinition rowDefinitionFirst;
            if (this.taxRowToRowDefinition.TryGetValue(rowFirst, out rowDefinitionFirst))
            {
                ColumnDefinition columnDefinitionFirst;
                if (this.taxColumnToColumnDefinition.TryGetValue(columnFirst, out columnDefinitionFirst))
                {
                    Grid grid = rowFirst.IsTopRow ? this.gridTopContent : this.gridContent;

                    int firstRowIdx = grid.RowDefinitions.IndexOf(rowDefinitionFirst);
                    // Column indices come from gridContent for both areas, since columns are
                    // inserted into both content grids at the same index.
                    int firstColIdx = this.gridContent.ColumnDefinitions.IndexOf(columnDefinitionFirst);

                    // Example: first column at 2 and columSecond at 4 give span 3. A second column
                    // left of the first gives a negative value, which is turned into 1. A span of
                    // 0 or 1 later leaves the default span unchanged.
                    int colSpan = 0;
                    if (columSecond != null)
                    {
                        colSpan = this.GetIndexOfColumn(columSecond) - firstColIdx + 1;
                    }

                    if (colSpan < 0)
                    {
                        colSpan = 1;
                    }

                    int rowSpan = 0;
                    if (rowSecond != null)
                    {
                        int offsetRow = 0;
                        // A second row in the other area cannot be found in this grid, so
                        // GetIndexOfRow returns -1 and the span becomes Count - firstRowIdx.
                        // Example: 5 top rows with the first at 2 give span 3, reaching the last
                        // top row.
                        if (rowFirst.IsTopRow != rowSecond.IsTopRow)
                        {
                            offsetRow = grid.RowDefinitions.Count - firstRowIdx;
                        }
                        else
                        {
                            // Same area: the span is the index difference plus one. Example: rows
                            // 2 and 4 give 3.
                            offsetRow -= firstRowIdx;
                        }

                        rowSpan = GetIndexOfRow(grid, rowSecond) + offsetRow + 1;
                    }

                    if (rowSpan < 0)
                    {
                        rowSpan = 1;
                    }

                    this.AddControl(element, grid, firstColIdx, firstRowIdx, colSpan, rowSpan);
                }
                else
                {
                    Logger.WarnDumpObject("Column could not be found in the columns definition to add a control", columnFirst, null);
                }
            }
            else
            {
                Logger.WarnDumpObject("Row could not be found in the rows definition to add a control", rowFirst, null);
            }
        }

        /// <summary>
        /// Puts element in column 0 of the header grid of the row's area. Unlike AddControl, an
        /// unregistered row throws rather than only logging.
        /// </summary>
        public void AddHeaderControl(UIElement element, TaxGridRow row)
        {
            if (row == null)
            {
                Logger.Error("Could not add header control because row is null");
                throw new ArgumentNullException("row");
            }

            RowDefinition rowDefinition;
            if (this.taxRowToRowDefinition.TryGetValue(row, out rowDefinition))
            {
                Grid gridHeaders = row.IsTopRow ? this.gridTopHeader : this.gridHeader;
                Grid gridContents = row.IsTopRow ? this.gridTopContent : this.gridContent;

                // The content grid's index is valid for the header grid because the rows of an
                // area are added in pairs.
                int rowIdx = gridContents.RowDefinitions.IndexOf(rowDefinition);

                this.AddControl(element, gridHeaders, 0, rowIdx);
            }
            else
            {
                Logger.ErrorDumpObject("Row could not be found in the rows definition to add a header control", row, null);
                throw new InvalidOperationException("row not in grid");
            }
        }

        /// <summary>
        /// Widens element so it spans from its current column through column's index. Example: an
        /// element at column 3 spanning to column 5 gets span 3. An unregistered column, or one at
        /// or left of the element, gives a value of 1 or less, which the private overload ignores,
        /// so the span is not reduced.
        /// </summary>
        public void ChangeControlSpan(UIElement element, TaxGridColumn column)
        {
            int columnIndex = Grid.GetColumn(element);

            int spanToIndex = 0;
            ColumnDefinition columnDefinition;
            if (this.taxColumnToColumnDefinition.TryGetValue(column, out columnDefinition))
            {
                spanToIndex = this.gridContent.ColumnDefinitions.IndexOf(columnDefinition);
            }

            this.ChangeControlSpan(element, spanToIndex - columnIndex + 1);
        }

        /// <summary>
        /// Returns the rendered width of the column's gridContent definition, or 0 with a warning
        /// if the column is not registered.
        /// </summary>
        public double GetActualWidth(TaxGridColumn column)
        {
            ColumnDefinition columnDefinition;

            if (this.taxColumnToColumnDefinition.TryGetValue(column, out columnDefinition))
            {
                return columnDefinition.ActualWidth;
            }

            Logger.WarnDumpObject("Column could not be found in the columns definition to get the column width", column, null);

            return 0;
        }

        /// <summary>
        /// Removes element from whichever content grid holds it. Header-grid children must be
        /// removed with RemoveHeaderControl instead.
        /// </summary>
        public void RemoveControl(UIElement element)
        {
            int index = this.gridContent.Children.IndexOf(element);
            if (index >= 0)
            {
                this.gridContent.Children.RemoveAt(index);
            }
            else
            {
                this.gridTopContent.Children.Remove(element);
            }
        }

        /// <summary>
        /// Removing from a grid that does not contain the element has no effect, so both header
        /// grids are tried.
        /// </summary>
        public void RemoveHeaderControl(UIElement element)
        {
            this.gridHeader.Children.Remove(element);
            this.gridTopHeader.Children.Remove(element);
        }

        #endregion

        /// <summary>
        /// Collapses the row to zero height and saves its height and min height on the row for
        /// MaximizeRow. Calling it on an already minimized row returns early, so the saved values
        /// are not overwritten with zeros.
        /// </summary>
        public void MinimizeRow(TaxGridRow row)
        {
            if (row == null)
            {
                Logger.Error("Could not minimize row because row is null");
                throw new ArgumentNullException("row");
            }
            
            if (row.IsMinimized)
            {
                return;
            }

            RowDefinition rowDefinition;
            if (this.taxRowToRowDefinition.TryGetValue(row, out rowDefinition))
            {
                // Saves only the content-grid definition's values, and collapses only that
                // definition. The header definition of the row is not touched here.
                row.OriginalHeight = rowDefinition.Height;
                row.OriginalMinHeight = rowDefinition.MinHeight;
                row.IsMinimized = true;

                // All three limits are zeroed; with MinHeight 0 and MaxHeight 0 the row cannot
                // grow back during layout.
                rowDefinition.Height = new GridLength(0);
                rowDefinition.MaxHeight = 0;
                rowDefinition.MinHeight = 0;
            }
            else
            {
                Logger.ErrorFormat("Row definition {0} to minimize not in row definition list", row.Definition.RowName);
                throw new InvalidOperationException("row not in grid");
            }
        }

        /// <summary>
        /// Restores the height and min height saved by MinimizeRow. MaxHeight comes back from the
        /// row's definition, since MinimizeRow does not save it. A row that is not minimized
        /// returns early.
        /// </summary>
        public void MaximizeRow(TaxGridRow row)
        {
            if (row == null)
            {
                Logger.Error("Could not minimize row because row is null");
                throw new ArgumentNullException("row");
            }
            
            if (!row.IsMinimized)
            {
                return;
            }

            RowDefinition rowDefinition;
            if (this.taxRowToRowDefinition.TryGetValue(row, out rowDefinition))
            {
                row.IsMinimized = false;

                rowDefinition.Height = row.OriginalHeight;
                rowDefinition.MinHeight = row.OriginalMinHeight;
                rowDefinition.MaxHeight = row.Definition.MaxHeight;
            }
            else
            {
                Logger.ErrorFormat("Row definition {0} to maximize not in row definition list", row.Definition.RowName);
                throw new InvalidOperationException("row not in grid");
            }
        }

        /// <summary>
        /// Column version of MinimizeRow. Only the gridContent definition is collapsed; the saved
        /// width and min width are restored by MaximizeColumn.
        /// </summary>
        public void MinimizeColumn(TaxGridColumn column)
        {
            if (column == null)
            {
                Logger.Error("Could not minimize column because column is null");
                throw new ArgumentNullException("column");
            }
            
            if (column.IsMinimized)
            {
                return;
            }

            ColumnDefinition columnDefinition;
            if (this.taxColumnToColumnDefinition.TryGetValue(column, out columnDefinition))
            {
                // Saving happens before IsMinimized is set, so a repeated call that returns early
                // cannot overwrite the saved values.
                column.OriginalWidth = columnDefinition.Width;
                column.OriginalMinWidth = columnDefinition.MinWidth;

                column.IsMinimized = true;

                columnDefinition.Width = new GridLength(0);
                columnDefinition.MinWidth = 0;
                columnDefinition.MaxWidth = 0;
            }
            else
            {
                Logger.ErrorFormat("Column definition {0} to minimize not in column definition list", column.Definition.ColumnName);
                throw new InvalidOperationException("column not in grid");
            }
        }

        /// <summary>
        /// Restores width and min width saved by MinimizeColumn, and the max width from the
        /// column's definition; a column that is not minimized returns early.
        /// </summary>
        public void MaximizeColumn(TaxGridColumn column)
        {
            if (column == null)
            {
                Logger.Error("Could not maximize column because row is null");
                throw new ArgumentNullException("column");
            }

            if (!column.IsMinimized)
            {
                return;
            }

            ColumnDefinition columnDefinition;
            if (this.taxColumnToColumnDefinition.TryGetValue(column, out columnDefinition))
            {
                column.IsMinimized = false;

                columnDefinition.Width = column.OriginalWidth;
                columnDefinition.MinWidth = column.OriginalMinWidth;
                columnDefinition.MaxWidth = column.Definition.MaxWidth;
            }
            else
            {
                Logger.ErrorFormat("Column definition {0} to maximize not in column definition list", column.Definition.ColumnName);
                throw new InvalidOperationException("column not in grid");
            }
        }

        /// <summary>
        /// Returns the column's index in gridContent, or -1 with a warning if it is not registered.
        /// The public AddControl relies on that -1 when computing spans.
        /// </summary>
        public int GetIndexOfColumn(TaxGridColumn column)
        {
            ColumnDefinition columnDefinition;
            if (this.taxColumnToColumnDefinition.TryGetValue(column, out columnDefinition))
            {
                return this.gridContent.ColumnDefinitions.IndexOf(columnDefinition);
            }

            Logger.WarnDumpObject("Column could not be found in the columns definition to get column index", column, null);

            return -1;
        }
        #endregion

        #region Auxiliary Methods
        #region KEYBOARDINTERACTION
        /// <summary>
        /// Appends one anchor column per grid: left ones to the header grids, right ones to the
        /// content grids. It runs on a template with no rows or columns yet, and again in ResetData
        /// after the grids are cleared.
        /// </summary>
        private void InitializeRowHighlighting()
        {
            gridTopHeader.ColumnDefinitions.Add(colHighlightLeftTop);
            gridHeader.ColumnDefinitions.Add(colHighlightLeftContent);
            gridTopContent.ColumnDefinitions.Add(colHighlightRightTop);
            gridContent.ColumnDefinitions.Add(colHighlightRightContent);
        }
        #endregion

        /// <summary>
        /// Returns the row's index within the given grid. The result is -1 when the row is
        /// unregistered, and also when its definition belongs to a different grid, which is how the
        /// public AddControl detects a span across areas.
        /// </summary>
        private int GetIndexOfRow(Grid grid, TaxGridRow row)
        {
            RowDefinition rowDefinition;
            if (this.taxRowToRowDefinition.TryGetValue(row, out rowDefinition))
            {
                return grid.RowDefinitions.IndexOf(rowDefinition);
            }

            Logger.ErrorDumpObject("Row could not be found in the rows definition to get the row index", row, null);

            return -1;
        }

        /// <summary>
        /// Adds element to grid at the given cell. Spans are applied only when greater than 1, so
        /// null, 0, negative or 1 all leave the default span of 1.
        /// </summary>
        private void AddControl(
            UIElement element,
            Grid grid,
            int columnIdx,
            int rowIdx,
            int? columnSpan = null,
            int? rowSpan = null)
        {
            grid.Children.Add(element);
            Grid.SetRow(element, rowIdx);
            Grid.SetColumn(element, columnIdx);

            if (columnSpan.HasValue && columnSpan.Value > 1)
            {
                Grid.SetColumnSpan(element, columnSpan.Value);
            }

            if (rowSpan.HasValue && rowSpan.Value > 1)
            {
                Grid.SetRowSpan(element, rowSpan.Value);
            }
        }

        /// <summary>
        /// Sets spans on an element already in a grid. Values of 1 or less are ignored, so this can
        /// widen a span but never shrink it back to 1.
        /// </summary>
        private void ChangeControlSpan(
            UIElement element,
            int? columnSpan = null,
            int? rowSpan = null)
        {
            if (columnSpan.HasValue && columnSpan.Value > 1)
            {
                Grid.SetColumnSpan(element, columnSpan.Value);
            }

            if (rowSpan.HasValue && rowSpan.Value > 1)
            {
                Grid.SetRowSpan(element, rowSpan.Value);
            }
        }

        /// <summary>
        /// Inserts matching column definitions into both content grids at index, registers the
        /// gridContent one and shifts existing children. A column already registered throws before
        /// anything changes.
        /// </summary>
        private void InsertColumn(TaxGridColumn column, int index)
        {
            if (this.taxColumnToColumnDefinition.ContainsKey(column))
            {
                Logger.ErrorFormat("The column {0} has already been inserted", column.Definition.ColumnName);
                throw new InvalidOperationException("Column already in grid");
            }

            // The gridContent definition carries the min and max limits; the gridTopContent
            // definition only takes the width.
            ColumnDefinition columnDefinition = new ColumnDefinition() { Width = column.Definition.Width, MinWidth = column.Definition.MinWidth, MaxWidth = column.Definition.MaxWidth };
            ColumnDefinition columnDefinitionTop = new ColumnDefinition() { Width = column.Definition.Width };

            // Both grids must receive the insert at the same index, because later lookups apply
            // gridContent indices to gridTopContent as well.
            this.gridTopContent.ColumnDefinitions.Insert(index, columnDefinitionTop);
            this.gridContent.ColumnDefinitions.Insert(index, columnDefinition);

            this.taxColumnToColumnDefinition.Add(column, columnDefinition);

            // Shifting runs after the insert, so children at or beyond index move one column right
            // and the new column starts empty.
            this.RearrangeColumn(index, false);
        }

        private void RearrangeColumn(int index, bool removed = false)
        {
            this.RearrangeColumn(this.gridContent, index, removed);
            this.RearrangeColumn(this.gridTopContent, index, removed);
        }

        /// <summary>
        /// Shifts child column indices after a column insert (+1 for children at or beyond index)
        /// or removal (-1 for children beyond index). Example: inserting at 2 moves a child from
        /// column 2 to 3; removing column 2 moves a child from 3 to 2 and leaves one at 2 in place.
        /// </summary>
        private void RearrangeColumn(Grid grid, int index, bool removed = false)
        {
            int add = removed ? -1 : 1;

            foreach (UIElement child in grid.Children)
            {
                int currentColumn = Grid.GetColumn(child);

                if (removed ? currentColumn > index : currentColumn >= index)
                {
                    Grid.SetColumn(child, currentColumn + add);
                }
            }
            // The bottom-right anchors of all row highlights are re-pinned to gridContent's last
            // column, the right highlight column, wherever the shift above left them. This runs
            // once per grid pass, with the same result each time.
            foreach (OverlayElement element in this.highlightRows)
            {
                Grid.SetColumn(element.ReferencePointBottomRight, gridContent.ColumnDefinitions.Count - 1);
            }
        }

        /// <summary>
        /// Applies the row shift to the header and content grid of the chosen area, keeping their
        /// children aligned row for row.
        /// </summary>
        private void RearrangeRow(int index, bool isTopRow, bool removed = false)
        {
            if (isTopRow)
            {
                this.RearrangeRow(this.gridTopHeader, index, removed);
                this.RearrangeRow(this.gridTopContent, index, removed);
            }
            else
            {
                this.RearrangeRow(this.gridHeader, index, removed);
                this.RearrangeRow(this.gridContent, index, removed);
            }
        }

        private void RearrangeRow(Grid grid, int index, bool removed = false)
        {
            int add = removed ? -1 : 1;

            foreach (UIElement element in grid.Children)
            {
                int currentRow = Grid.GetRow(element);

                // On insert, children at the changed index are shifted as well, which moves the
                // old occupant of that row below the new row. On removal, only children below it move.
                if (removed ? currentRow > index : currentRow >= index)
                {
                    Grid.SetRow(element, currentRow + add);
                }
            }
        }

        /// <summary>
        /// Builds a three-line summary. The column count includes the right highlight column, the
        /// row count sums both content grids, and the child count includes the invisible anchor
        /// elements and backgrounds. Header grids are not counted.
        /// </summary>
        public string GetDebugState()
        {
            StringBuilder sb = new StringBuilder(); 

            sb.AppendFormat("Columns count: {0}", this.gridContent.ColumnDefinitions.Count);
            sb.AppendLine();
            sb.AppendFormat("Rows count: {0}", this.gridContent.RowDefinitions.Count + this.gridTopContent.RowDefinitions.Count);
            sb.AppendLine();
            sb.AppendFormat("Childrens count: {0}", this.gridContent.Children.Count + this.gridTopContent.Children.Count);

            return sb.ToString();
        }
        #endregion
    }
}
