/*
 * Closes the generic ranking view model over the profit/capital parameter, result, row result,
 * row, variant, tax payer and domicile types. The constructor only forwards the calculation logic
 * and the data table, parameter, settings and plot view models to the base class.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Ranking.ViewModels
{
  internal class PCRankingViewModel : RankingViewModelBase<PCRankingParameter, PCRankingResult, PCRankingRowResult, PCRankingRow, ProfitCapitalVariant, ProfitCapitalTaxPayer, ProfitCapitalDomicile>
  {
    public PCRankingViewModel(CalculationLogic<PCRankingResult> logic, RankingDataTableViewModelBase<PCRankingResult, PCRankingRowResult, PCRankingRow> dataTableViewModel, RankingParamViewModel<ProfitCapitalVariant, ProfitCapitalTaxPayer, ProfitCapitalDomicile, PCRankingParameter, PCRankingResult> paramViewModel, RankingSettingsViewModel<PCRankingResult, PCRankingRowResult> settingsViewModel, RankingPlotViewModelBase<PCRankingParameter, PCRankingResult, PCRankingRowResult> plotViewModelBase)
      : base(logic, dataTableViewModel, paramViewModel, settingsViewModel, plotViewModelBase)
    {
    }
  }
}
