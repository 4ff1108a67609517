using System;
using OxyPlot;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports
{
    /// <summary>
    /// Turns chart models into the SVG text the report engine embeds as graphics.
    /// </summary>
    public static class GraphicsHelper
    {
        /// <summary>
        /// Renders the plot model as an SVG fragment of the given size in points.
        /// </summary>
        public static string ConvertGraphicModelToSvgString(PlotModel model, int width, int height)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            return SvgExporter.ExportToString(model, width, height, false);
        }
    }
}
