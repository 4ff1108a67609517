namespace LorroTia.EvriVia.Utilities.Geometry
{
    /// <summary>
    /// A geometry paired with the style it is drawn in.
    /// </summary>
    public interface IMapFeature
    {
        Geometry Geometry { get; set; }

        IFeatureStyle FeatureStyle { get; set; }
    }
}
