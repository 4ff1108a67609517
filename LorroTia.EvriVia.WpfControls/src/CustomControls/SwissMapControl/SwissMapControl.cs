using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Utilities.Geometry;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.CustomControls.Helper;
using LorroTia.EvriVia.WpfControls.CustomControls.SwissMapControl.DataStructure;

namespace LorroTia.EvriVia.WpfControls.CustomControls.SwissMapControl {
    /// <summary>
    ///     Zoom and pan control
    /// </summary>
    public class SwissMapControl : Control {

        #region Private declaration

        private static readonly ILogger Logger = LogManager.GetLogger(typeof (SwissMapControl));
        /// <summary>
        /// Template part that holds the drawn polygons; while it is null, drawing and positioning
        /// do nothing.
        /// </summary>
        private Canvas mapContent;
        /// <summary>
        /// Both transforms are created in OnApplyTemplate and animated by SetPosition, so
        /// SetPosition relies on them existing whenever mapContent is set.
        /// </summary>
        private ScaleTransform scaleTransform;
        private TranslateTransform translateTransform;
        /// <summary>
        /// Optional template part; the zoom commands and the reset after positioning are skipped
        /// when it is absent.
        /// </summary>
        private PanAndZoomViewer zoomViewer;
        /// <summary>
        /// Extents of the last drawn map data, used by SetPosition whenever VisibleBoundary is
        /// null.
        /// </summary>
        private Boundary outerBoudary;
        private double scaleFactor;

        #endregion

        #region Construtor

        /// <summary>
        /// Points the control at its default style, whose template should supply a Canvas named
        /// PART_MapContent and a PanAndZoomViewer named PART_ZoomViewer.
        /// </summary>
        static SwissMapControl() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (SwissMapControl), new FrameworkPropertyMetadata(typeof (SwissMapControl)));
        }

        #endregion

        #region Methods

        /// <summary>
        /// The commands are stored as local values of their dependency properties, so a binding or
        /// setter on those properties replaces them.
        /// </summary>
        public SwissMapControl() {
            ZoomInCommand = new RelayCommand(delegate { Zoom(true); });
            ZoomOutCommand = new RelayCommand(delegate { Zoom(false); });
            ResetZoomCommand = new RelayCommand(delegate { ResetZoom(); });
        }

        /// <summary>
        /// SetMapModel data on when template changes
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            // The as casts leave the fields null if a part is missing or of another type, and
            // every later use checks for that.
            mapContent = this.GetTemplateChild("PART_MapContent") as Canvas;
            zoomViewer = this.GetTemplateChild("PART_ZoomViewer") as PanAndZoomViewer;

            if (mapContent != null) {
                // The translate is added before the scale, so content is first moved to put the
                // boundary centre at the canvas centre and then scaled around that centre.
                var transformGroup = new TransformGroup();
                translateTransform = new TranslateTransform();
                transformGroup.Children.Add(translateTransform);
                scaleTransform = new ScaleTransform();
                transformGroup.Children.Add(scaleTransform);
                mapContent.RenderTransform = transformGroup;
                // Positioning needs ActualWidth and ActualHeight, which are only known after
                // layout, so it is repeated on Loaded and on every size change.
                mapContent.Loaded += MapContentLoaded;
                mapContent.SizeChanged += MapContentSizeChanged;
            }

            SetMapData();
        }

        private void MapContentSizeChanged(object sender, SizeChangedEventArgs e) {
            SetPosition();
        }

        private void MapContentLoaded(object sender, RoutedEventArgs e) {
            SetPosition();
        }

        /// <summary>
        /// Dependency properties
        /// </summary>
        private static void MapDataChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs) {
            ((SwissMapControl) dependencyObject).SetMapData();
        }

        /// <summary>
        /// Setting VisibleBoundary back to null makes SetPosition fall back to the extents of the
        /// drawn data.
        /// </summary>
        private static void BoundaryChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs) {
            ((SwissMapControl) dependencyObject).SetPosition();
        }

        #endregion

        #region Public properites

        /// <summary>
        /// The change callback fires only when the MapData reference itself is replaced, which
        /// clears and redraws the whole map.
        /// </summary>
        public static readonly DependencyProperty MapDataProperty =
            DependencyProperty.Register(PropertyHelper<SwissMapControl>.GetPropertyName(p => p.MapData),
                typeof (MapData), typeof (SwissMapControl),
                new PropertyMetadata(new MapData(), MapDataChanged));

        public MapData MapData {
            get { return (MapData) GetValue(MapDataProperty); }
            set { SetValue(MapDataProperty, value); }
        }

        public static readonly DependencyProperty ShowNavigationPaneProperty =
            DependencyProperty.Register(PropertyHelper<SwissMapControl>.GetPropertyName(p => p.ShowNavigationPane),
                typeof (bool), typeof (SwissMapControl),
                new PropertyMetadata(false));

        public bool ShowNavigationPane {
            get { return (bool) GetValue(ShowNavigationPaneProperty); }
            set { SetValue(ShowNavigationPaneProperty, value); }
        }

        public static readonly DependencyProperty ZoomInCommandProperty =
            DependencyProperty.Register(PropertyHelper<SwissMapControl>.GetPropertyName(p => p.ZoomInCommand),
                typeof (ICommand), typeof (SwissMapControl),
                new PropertyMetadata(null));

        public ICommand ZoomInCommand {
            get { return (ICommand) GetValue(ZoomInCommandProperty); }
            set { SetValue(ZoomInCommandProperty, value); }
        }

        public static readonly DependencyProperty ZoomOutCommandProperty =
            DependencyProperty.Register(PropertyHelper<SwissMapControl>.GetPropertyName(p => p.ZoomOutCommand),
                typeof (ICommand), typeof (SwissMapControl),
                new PropertyMetadata(null));

        public ICommand ZoomOutCommand {
            get { return (ICommand) GetValue(ZoomOutCommandProperty); }
            set { SetValue(ZoomOutCommandProperty, value); }
        }

        public static readonly DependencyProperty ResetZoomCommandProperty =
            DependencyProperty.Register(PropertyHelper<SwissMapControl>.GetPropertyName(p => p.ResetZoomCommand),
                typeof (ICommand), typeof (SwissMapControl),
                new PropertyMetadata(null));

        public ICommand ResetZoomCommand {
            get { return (ICommand) GetValue(ResetZoomCommandProperty); }
            set { SetValue(ResetZoomCommandProperty, value); }
        }

        /// <summary>
        /// When set, this area is fitted to the view instead of the full data extents.
        /// </summary>
        public static readonly DependencyProperty VisibleBoundaryProperty =
            DependencyProperty.Register(PropertyHelper<SwissMapControl>.GetPropertyName(p => p.VisibleBoundary),
                typeof (Boundary), typeof (SwissMapControl),
                new PropertyMetadata(null, BoundaryChanged));

        public Boundary VisibleBoundary {
            get { return (Boundary) GetValue(VisibleBoundaryProperty); }
            set { SetValue(VisibleBoundaryProperty, value); }
        }

        public static readonly DependencyProperty CopyrightProperty =
            DependencyProperty.Register(PropertyHelper<SwissMapControl>.GetPropertyName(p => p.Copyright),
                typeof (string), typeof (SwissMapControl),
                new PropertyMetadata(null));

        public string Copyright {
            get { return (string) GetValue(CopyrightProperty); }
            set { SetValue(CopyrightProperty, value); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Set map on based on the model data
        /// </summary>
        private void SetMapData() {
            // Add map 
            if (mapContent != null) {
                // Redrawing replaces all polygons and, with no visible boundary set, refits the map
                // to the new data. Positioning also happens on Loaded, on SizeChanged or when the
                // boundary changes.
                mapContent.Children.Clear();

                // Each extreme starts at the opposite end of the double range, so the first
                // coordinate seen replaces it.
                var minX = double.MaxValue;
                var maxX = double.MinValue;
                var minY = double.MaxValue;
                var maxY = double.MinValue;

                if (MapData != null) {
                    foreach (var mapLayer in MapData.Layers) {
                        foreach (var mapFeature in mapLayer.Features) {
                            // minX and maxX gather the Y coordinates and minY and maxY the X
                            // coordinates, and they are passed to Boundary in that order.
                            // Enumerable.Min and Max throw InvalidOperationException if a feature
                            // has no geometry or a geometry has no coordinates.
                            minX = Math.Min(minX, mapFeature.Geometry.Min(g => g.Coordinates.Min(c => c.Y)));
                            maxX = Math.Max(maxX, mapFeature.Geometry.Max(g => g.Coordinates.Max(c => c.Y)));
                            minY = Math.Min(minY, mapFeature.Geometry.Min(g => g.Coordinates.Min(c => c.X)));
                            maxY = Math.Max(maxY, mapFeature.Geometry.Max(g => g.Coordinates.Max(c => c.X)));

                            // Polygons get the layer's ZIndex, so layers stack by that value
                            // regardless of the order they are listed in.
                            DrawMapFeature(mapLayer, mapFeature, mapLayer.ZIndex);
                        }
                    }

                    // Set outer boundary used if no visible area is defined
                    outerBoudary = new Boundary(minY, maxY, minX, maxX);
                    // With a VisibleBoundary set, new data is drawn without moving the view.
                    if (VisibleBoundary == null) {
                        SetPosition();
                    }
                }
            }

            SetCopyright();
        }

        private void SetCopyright() {
            if (MapData == null) {
                ClearValue(CopyrightProperty);
                return;
            }

            var copyrightBinding = new Binding(PropertyHelper<MapData>.GetPropertyName(p => p.Copyright))
            {
                Source = MapData,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };

            this.SetBinding(CopyrightProperty, copyrightBinding);
        }

        /// <summary>
        /// Positionate swiss map
        /// </summary>
        private void SetPosition() {
            // Does nothing until either a boundary is set or map data has been drawn on a template
            // canvas.
            var boundary = VisibleBoundary ?? outerBoudary;

            if (boundary != null && mapContent != null) {
                // Boundary centre in map units; for example, MinX 100 and MaxX 300 give 200.
                var centerPointX = boundary.MinX + ((boundary.MaxX - boundary.MinX)/2);
                var centerPointY = boundary.MinY + ((boundary.MaxY - boundary.MinY)/2);

                // Set center of map content to center of canvas
                var controlCenterX = mapContent.ActualWidth/2;
                // This gives the canvas centre in its own unscaled coordinates, because the
                // transforms are applied only at render time.
                var controlCenterY = mapContent.ActualHeight/2;

                // Shifts content so the boundary centre lands on the canvas centre; with centre
                // 200 and a 400 wide canvas, controlCenterX is 200 and the shift is 0.
                var xPosition = -(centerPointX - controlCenterX);
                var yPosition = -(centerPointY - controlCenterY);

                // Infinite or NaN values come from boundaries built from unbounded extents, and
                // returning here leaves the current transforms untouched.
                if (Double.IsNaN(xPosition) || Double.IsInfinity(xPosition) || Double.IsNaN(yPosition) ||
                    Double.IsInfinity(yPosition)) {
                    Logger.Warn("Cannot set position for swiss map, xPosition or yPosition is invalid");
                    return;
                }

                // The animations hold the transform values, so later positioning must also use
                // BeginAnimation rather than setting X and Y directly.
                translateTransform.BeginAnimation(TranslateTransform.XProperty, AnimationHelper.CreateDoubleAnimation(xPosition, 500));
                translateTransform.BeginAnimation(TranslateTransform.YProperty, AnimationHelper.CreateDoubleAnimation(yPosition, 500));

                // Boundary width 200 on a 400 wide canvas gives a factor of 2; the smaller of the
                // two factors keeps the whole boundary visible on both axes.
                var scaleXFactor = mapContent.ActualWidth/(boundary.MaxX - boundary.MinX);
                var scaleYFactor = mapContent.ActualHeight / (boundary.MaxY - boundary.MinY);

                // Use the minimum scale factor because ActualWidth or ActualHeight can be 0 on startup
                scaleFactor = Math.Min(scaleXFactor, scaleYFactor);

                // Before layout a zero size gives a factor of 0, which would collapse the map, so
                // 1 is used until SizeChanged repositions it.
                if (Math.Abs(scaleFactor) < 0.00001) {
                    scaleFactor = 1;
                }
                
                // Scaling around the canvas centre keeps the translated boundary centre fixed in
                // place as it grows or shrinks.
                scaleTransform.CenterX = controlCenterX;
                scaleTransform.CenterY = controlCenterY;

                scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, AnimationHelper.CreateDoubleAnimation(scaleFactor, 500));
                scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, AnimationHelper.CreateDoubleAnimation(scaleFactor, 500));

                // The viewer's own pan and zoom are reset after every refit, the same call the
                // reset command makes.
                zoomViewer?.Reset();
            }
        }

        /// <summary>
        /// Draw map feature
        /// </summary>
        private void DrawMapFeature(IMapLayer mapLayer, IMapFeature mapFeature, int zIndex) {
            // If the feature's style is not a FeatureStyle this is null, and the bindings below
            // then have no style object to read from.
            var customFeatureStyle = mapFeature.FeatureStyle as FeatureStyle;

            foreach (var mapFeaturePolygon in mapFeature.Geometry) {
                var newPolygon = new Polygon();
                // One polygon is created per geometry of the feature, each bound to the same style
                // object so style changes update all of them.
                var fillBinding = new Binding(PropertyHelper<FeatureStyle>.GetPropertyName(p => p.BackgroundBrush))
                {
                    Source = customFeatureStyle,
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };

                var strokeBinding = new Binding(PropertyHelper<FeatureStyle>.GetPropertyName(p => p.StrokeBrush))
                {
                    Source = customFeatureStyle,
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };

                newPolygon.SetBinding(Shape.StrokeProperty, strokeBinding);

                var strokeThinknessBinding = new Binding(PropertyHelper<MapFeature>.GetPropertyName(p => p.FeatureStyle.StrokeThickness))
                {
                    Source = customFeatureStyle,
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };

                newPolygon.SetBinding(Shape.StrokeThicknessProperty, strokeThinknessBinding);

                var toolTipBinding = new Binding(PropertyHelper<MapFeature>.GetPropertyName(p => p.FeatureStyle.ToolTip))
                {
                    Source = customFeatureStyle,
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };

                newPolygon.SetBinding(ToolTipProperty, toolTipBinding);

                // Hover
                var hoverStyle = new Style(typeof(Polygon));
                // Fill goes through a style setter rather than a local value, because a local
                // value would outrank the trigger and stop the hover fill from showing.
                hoverStyle.Setters.Add(new Setter(Shape.FillProperty, fillBinding));
                var hoverStyleTrigger = new Trigger
                {
                    Property = IsMouseDirectlyOverProperty, Value = true
                };

                // While the pointer is directly over the polygon its fill becomes black and then
                // returns to the bound background.
                hoverStyleTrigger.Setters.Add(new Setter(Shape.FillProperty, Brushes.Black));
                hoverStyle.Triggers.Add(hoverStyleTrigger);

                newPolygon.Style = hoverStyle;

                // Need to set not null otherwise ToolTipOpening won't be fired
                newPolygon.ToolTip = " ";
                // The handler captures this iteration's polygon along with its feature and layer,
                // so each polygon builds its own tooltip on demand.
                newPolygon.ToolTipOpening += (sender, e) => OnTooltipOpening(newPolygon, mapFeature, mapLayer, e);

                // Add calculated points
                newPolygon.Points = new PointCollection();
                // Coordinates are used unchanged as canvas points, so all fitting to the view is
                // done by the transforms.
                foreach (var mapFeaturePolygonCoordinate in mapFeaturePolygon.Coordinates) {
                    var point = new Point(mapFeaturePolygonCoordinate.X, mapFeaturePolygonCoordinate.Y);
                    newPolygon.Points.Add(point);
                }

                // ZIndex only orders children within this canvas.
                Panel.SetZIndex(newPolygon, zIndex);
                mapContent.Children.Add(newPolygon);
            }
        }
        

        #endregion

        #region Zoom Logic

        /// <summary>
        /// Both zoom directions and the reset are no-ops if the template has no PART_ZoomViewer.
        /// </summary>
        private void Zoom(bool zoomIn) {
            zoomViewer?.Zoom(zoomIn);
        }

        private void ResetZoom() {
            zoomViewer?.Reset();
        }

        #endregion
        
        #region  Events

        private void OnMouseOverChanged(Polygon polygon, IMapFeature mapFeature, DependencyPropertyChangedEventArgs e) {
            if (polygon.IsMouseOver) {
                if (mapFeature.FeatureStyle.HighlightBackground.HasValue) {
                    polygon.Fill = mapFeature.FeatureStyle.HighlightBackground.Value.ToBrush();
                }
            } else {
                if (mapFeature.FeatureStyle.Background.HasValue) {
                    polygon.Fill = mapFeature.FeatureStyle.Background.Value.ToBrush();
                }
            }
        }

        private void OnTooltipOpening(Polygon polygon, IMapFeature mapFeature, IMapLayer layer, ToolTipEventArgs e)
        {
            // The pattern yields false when the layer is null or its ToolTipControl is not a
            // FrameworkElement.
            if (!((layer?.ToolTipControl as FrameworkElement) is FrameworkElement customToolTipControl))
            {
                // Marking ToolTipOpening handled stops the placeholder tooltip from being shown.
                e.Handled = true;
                return;
            }

            // Set control back to null to be possible to set it on new tooltip
            if (customToolTipControl.Parent != null)
            {
                ((ToolTip) customToolTipControl.Parent).Content = " ";
            }

            // Create new tooltip
            var tooltip = new ToolTip();
            // The layer's single tooltip control is shared by all of its polygons, and an element
            // can belong to only one ToolTip at a time, so it is detached from its previous
            // ToolTip before being placed in this new one.
            polygon.ToolTip = tooltip;
            tooltip.Content = layer.ToolTipControl;
            // Clearing the style means no implicit or theme ToolTip style is applied to this
            // tooltip.
            tooltip.Style = null;

            // Set map feature tooltip as data context
            customToolTipControl.DataContext = mapFeature.FeatureStyle.ToolTip;
        }
        #endregion
    }
}
