/*
 * Supplies the ProvidenceCapital-specific parts of a ranking plot that is shown with a
 * municipality map. The generic base class calls these overrides with the current ranking
 * parameter or result. Tax year, reference municipality and the plot model itself are all computed
 * by ProvidenceCapitalLogic. The title comes from the module's resources, and the tax colors come
 * from one palette that is built lazily and then reused.
 */
using LorroTia.EvriVia.WpfControls.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital;
using OxyPlot;
using SelneRel.Modules.Utilities.Ranking;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.Ranking
{
    /// <summary>
    /// ViewModel for <see cref="ProvidenceCapitalPlotView"/>
    /// </summary>
    /// <seealso cref="RankingPlotViewModelBaseMunicipalityMap{ProvidenceCapitalRankingParameter, ProvidenceCapitalRankingResult,
    ///     ProvidenceCapitalRankingRowResult, ProvidenceCapitalMapToolTipViewModel, ProvidenceCapitalMapToolTip}" />
    public class ProvidenceCapitalPlotViewModel :
        RankingPlotViewModelBaseMunicipalityMap<ProvidenceCapitalRankingParameter, ProvidenceCapitalRankingResult,
            ProvidenceCapitalRankingRowResult, ProvidenceCapitalMapToolTipViewModel, ProvidenceCapitalMapToolTip>
    {
        /// <summary>
        /// Backing field for ColorPalette. It stays null until the first read of that property,
        /// which creates and stores the palette.
        /// </summary>
        private ProvidenceCapitalRankingColorPalette cv;

        /// <summary>
        /// Gets the tax year.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        protected override int GetTaxYear(ProvidenceCapitalRankingParameter parameter)
        {
            return ProvidenceCapitalLogic.GetTaxYear(parameter);
        }

        /// <summary>
        /// Gets the plot.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="language">The language.</param>
        /// <returns></returns>
        protected override PlotModel GetPlot(ProvidenceCapitalRankingResult result, Language language)
        {
            // Passing ColorPalette creates the palette on the first plot if nothing has read it
            // yet. Every later plot reuses that same instance, so federal, canton, municipality
            // and parish taxes keep the same colors across recalculations.
            return ProvidenceCapitalLogic.CreateRankingPlot(result, language, this.ColorPalette);
        }

        /// <summary>
        /// Get the plot title.
        /// </summary>
        /// <returns></returns>
        protected override string GetPlotTitle()
        {
            return Properties.Resources.RankingPlotTitle;
        }

        /// <summary>
        /// The base class calls this to get the municipality that the ranking is compared against;
        /// ProvidenceCapitalLogic derives it from the parameter.
        /// </summary>
        protected override ReferenceCantonMunicipality GetReferenceMunicipality(ProvidenceCapitalRankingParameter parameter)
        {
            return ProvidenceCapitalLogic.GetReferenceMunicipality(parameter);
        }

        /// <summary>
        /// Gets the color palette.
        /// </summary>
        /// <value>
        /// The color palette.
        /// </value>
        public ProvidenceCapitalRankingColorPalette ColorPalette => this.cv ?? (this.cv = new ProvidenceCapitalRankingColorPalette
        {
            TaxFederal = DefaultPlotColors.TaxFederal,
            TaxCanton = DefaultPlotColors.Canton,
            TaxMunicipality = DefaultPlotColors.Municipality,
            TaxParish = DefaultPlotColors.Parish
        });
    }
}
