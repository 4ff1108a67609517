/*
 * Pairs an OxyPlot plot model with the legend data drawn beside it.
 */
using OxyPlot;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics
{
    public class Graphic
    {
        public PlotModel PlotModel { get; set; }

        public LegendInformation LegendInformation { get; set; }
    }
}
