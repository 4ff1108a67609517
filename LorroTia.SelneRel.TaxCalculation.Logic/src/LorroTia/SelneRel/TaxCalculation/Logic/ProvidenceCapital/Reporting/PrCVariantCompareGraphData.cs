/*
 * Binds the shared compare-graph base to Providence Capital block data; the constructor hands the
 * block sequence straight to the base and adds nothing else.
 */
namespace LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital.Reporting
{
    using System.Collections.Generic;

    using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;

    using OxyPlot.Series;

    public class PrCVariantCompareGraphData : BasicCompareGraphicData<PrCGraphicBlockData>
    {
        public PrCVariantCompareGraphData(IEnumerable<PrCGraphicBlockData> blocks) : base(blocks)
        {
        }
    }
}
