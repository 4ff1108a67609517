using LorroTia.EvriVia.Utilities.Geometry;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.SwissMap.DataModel
{
    /// <summary>
    /// A municipality on the map, with its BFS number and name.
    /// </summary>
    public class SwissMapMunicipalityFeature : MapFeature
    {
        public int Bfs { get; set; }

        public string Municipality { get; set; }
    }

    /// <summary>
    /// A canton on the map.
    /// </summary>
    public class SwissMapCantonFeature : MapFeature
    {
        public CantonType Canton { get; set; }
    }

    /// <summary>
    /// The colours of the tax map.
    /// </summary>
    public class MapColorPalette
    {
        public Color InactiveColor { get; set; }

        public Color LessTaxColor { get; set; }

        public Color MoreTaxColor { get; set; }

        public Color NeutralTaxColor { get; set; }

        public Color ReferenceColor { get; set; }
    }

    /// <summary>
    /// How a feature is drawn on a map without a user interface.
    /// </summary>
    public class MapFeatureStyle : IFeatureStyle
    {
        public Color? Background { get; set; }

        public Color? Stroke { get; set; }

        public double StrokeThickness { get; set; }

        public Color? HighlightBackground { get; set; }

        public object ToolTip { get; set; }
    }
}
