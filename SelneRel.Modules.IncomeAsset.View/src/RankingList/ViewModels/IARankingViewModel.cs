/*
 * Specializes the generic ranking view model for income assets by fixing its seven type arguments
 * to the income-asset parameter, result, row, variant, taxpayer and domicile types. It adds no
 * behavior of its own: the constructor forwards the calculation logic and the table, parameter,
 * settings and plot view models to the base unchanged and in that order.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.RankingList.ViewModels
{
    public class IARankingViewModel
        : RankingViewModelBase<IARankingParameter, IARankingResult, IARankingRowResult, IARankingRow, IncomeVariant,
            IncomeTaxPayer, IncomeDomicile>
    {
        /// <summary>
        /// The logic parameter is typed only by its result, so any CalculationLogic that produces
        /// an IARankingResult, such as RankingLogic, can be supplied.
        /// </summary>
        public IARankingViewModel(CalculationLogic<IARankingResult> logic,
            IARankingDataTableViewModel iaRankingDataTableViewModel,
            RankingParamViewModel<IncomeVariant, IncomeTaxPayer, IncomeDomicile, IARankingParameter, IARankingResult
            > paramViewModel,
            RankingSettingsViewModel<IARankingResult, IARankingRowResult> settingsViewModel,
            IARankingPlotViewModel iaPlottViewModel)
            : base(logic, iaRankingDataTableViewModel, paramViewModel, settingsViewModel, iaPlottViewModel)
        {
        }
    }
}
