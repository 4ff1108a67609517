namespace Dalronia.Charting.Layout
{
    /// <summary>
    /// Adds nothing to ShapeElement apart from its type.
    /// </summary>
    internal class ValueAxisElement : ShapeElement
    {
        public ValueAxisElement( ChartNode source, PlotContext context )
            : base( source, context )
        {
        }
    }
}
