using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Ranking
{
    /// <summary>
    /// Closes the generic ranking view model over the inheritance and gift types; all parts are passed to the base.
    /// </summary>
    internal class IGRankingViewModel : RankingViewModelBase<IGRankingParameter, IGRankingResult, IGRankingRowResult, IGRankingRow, InheritanceGiftVariant, InheritanceGiftTaxPayer, InheritanceGiftDomicile>
    {
        /// <summary>
        /// The constructor only forwards its arguments, and they must keep the base's order: logic,
        /// data table, parameters, settings, plot. Which concrete parts are used is decided by the
        /// caller that builds this view model.
        /// </summary>
        public IGRankingViewModel(CalculationLogic<IGRankingResult> logic, RankingDataTableViewModelBase<IGRankingResult, IGRankingRowResult, IGRankingRow> dataTableViewModel, RankingParamViewModel<InheritanceGiftVariant, InheritanceGiftTaxPayer, InheritanceGiftDomicile, IGRankingParameter, IGRankingResult> paramViewModel, RankingSettingsViewModel<IGRankingResult, IGRankingRowResult> settingsViewModel, RankingPlotViewModelBase<IGRankingParameter, IGRankingResult, IGRankingRowResult> plotViewModelBase)
            : base(logic, dataTableViewModel, paramViewModel, settingsViewModel, plotViewModelBase)
        {
        }
    }
}
