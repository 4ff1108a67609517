using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel
{
    /// <summary>
    /// The ranking screen: its parameter panel, settings, grid and plot. Every new result of the
    /// ranking calculation refills the grid and redraws the plot.
    /// </summary>
    public abstract class RankingViewModelBase<TRankingParameter, TRankingResult, TRankingRowResult, TRankingRow, TVariant, TTaxPayer, TDomicile>
        : ViewModelBase
        where TRankingParameter : RankingParameter
        where TRankingResult : RankingResult<TRankingRowResult>
        where TRankingRowResult : RankingRowResult
        where TRankingRow : RankingRow
    {
        /// <summary>
        /// The logic is only subscribed to, not stored; the four view models are taken as given.
        /// </summary>
        protected RankingViewModelBase(
            CalculationLogic<TRankingResult> logic,
            RankingDataTableViewModelBase<TRankingResult, TRankingRowResult, TRankingRow> dataTableViewModel,
            RankingParamViewModel<TVariant, TTaxPayer, TDomicile, TRankingParameter, TRankingResult> paramViewModel,
            RankingSettingsViewModel<TRankingResult, TRankingRowResult> settingsViewModel,
            RankingPlotViewModelBase<TRankingParameter, TRankingResult, TRankingRowResult> plotViewModelBase)
        {
            RankingDataTableViewModel = dataTableViewModel;
            RankingParamViewModel = paramViewModel;
            RankingSettingsViewModel = settingsViewModel;
            RankingPlotViewModelBase = plotViewModelBase;
            // Every finished calculation, including those that end a delayed scope in the
            // settings, reaches this handler synchronously.
            logic.ResultChanged += OnResultChanged;
        }

        public RankingDataTableViewModelBase<TRankingResult, TRankingRowResult, TRankingRow> RankingDataTableViewModel { get; }

        public RankingParamViewModel<TVariant, TTaxPayer, TDomicile, TRankingParameter, TRankingResult> RankingParamViewModel { get; }

        public RankingSettingsViewModel<TRankingResult, TRankingRowResult> RankingSettingsViewModel { get; }

        public RankingPlotViewModelBase<TRankingParameter, TRankingResult, TRankingRowResult> RankingPlotViewModelBase { get; }

        private void OnResultChanged(object sender, ResultChangedEventArgs<TRankingResult> e)
        {
            RankingDataTableViewModel.RefreshDataTable(e.Results);
            // The plot reads the parameter from the param view model as it is at event time, not a
            // copy taken when the calculation started.
            RankingPlotViewModelBase.RefreshPlot(RankingParamViewModel.RankParameter, e.Results);
        }
    }
}
