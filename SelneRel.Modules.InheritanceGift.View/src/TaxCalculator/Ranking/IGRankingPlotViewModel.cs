using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift;
using OxyPlot;
using SelneRel.Modules.Utilities.Ranking;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Ranking
{
    /// <summary>
    /// Supplies the inheritance and gift parts to the generic municipality map plot: the tax year, the plot, the
    /// title and the reference municipality.
    /// </summary>
    public class IGRankingPlotViewModel : RankingPlotViewModelBaseMunicipalityMap<IGRankingParameter, IGRankingResult, IGRankingRowResult, IGMapToolTipViewModel, IGMapToolTip>
    {
        private IGRankingColorPalette colorPalette;

        /// <summary>
        /// Built on first access and then reused by every plot of this view model.
        /// </summary>
        public IGRankingColorPalette ColorPalette => colorPalette ?? (colorPalette = new IGRankingColorPalette
        {
            InheritanceTaxCanton = DefaultPlotColors.Canton,
            SuccessionTaxCanton = DefaultPlotColors.TaxFederal,
            TransferTaxCanton = DefaultPlotColors.Parish,
            InheritancTaxMunicipality = DefaultPlotColors.Municipality,
            TransferTaxMunicipality = DefaultPlotColors.MunicipalityDark
        });

        protected override int GetTaxYear(IGRankingParameter parameter)
        {
            return IGLogic.GetTaxYear(parameter);
        }

        protected override PlotModel GetPlot(IGRankingResult result, Language language)
        {
            return IGLogic.CreateRankingPlot(result, language, ColorPalette);
        }

        protected override string GetPlotTitle()
        {
            return Properties.Resources.RankingPlotTitle;
        }

        protected override ReferenceCantonMunicipality GetReferenceMunicipality(IGRankingParameter parameter)
        {
            return IGLogic.GetReferenceMunicipality(parameter);
        }
    }
}
