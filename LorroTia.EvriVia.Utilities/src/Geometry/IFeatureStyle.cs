namespace LorroTia.EvriVia.Utilities.Geometry
{
    /// <summary>
    /// How a map feature is drawn; a null colour draws nothing.
    /// </summary>
    public interface IFeatureStyle
    {
        Color? Background { get; set; }

        Color? Stroke { get; set; }

        double StrokeThickness { get; set; }

        Color? HighlightBackground { get; set; }

        object ToolTip { get; set; }
    }
}
