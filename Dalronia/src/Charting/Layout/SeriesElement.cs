/*
 * A ShapeElement for a series element; it only forwards both arguments to the base.
 */
using Dalronia.Publishing;
namespace Dalronia.Charting.Layout
{
    internal class SeriesElement : ShapeElement
    {
        public SeriesElement( DocumentElement2 source, PlotContext context )
            : base( source, context )
        {
        }
    }
}
