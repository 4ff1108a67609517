/*
 * Series renderer that hands its arguments to the base class and whose Render draws nothing, so
 * using it leaves the output unmarked.
 */
using System.Collections.Generic;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;

namespace Dalronia.Charting.Layout
{
    internal class EmptyRenderer : SeriesRenderer
    {
        public EmptyRenderer(List<ChartSeries> rows, PlotContext plotArea, GraphicsContext output, DocumentElement2 element, SeriesOptions options)
            : base(rows, plotArea, output, element, options)
        {
        }

        public override void Render()
        {
        }
    }
}
