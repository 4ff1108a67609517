/*
 * Joins the capital ranking parts into one view model by filling in the generic ranking base with
 * the capital parameter, result, row and tax-payer types. It adds no behaviour of its own. The
 * constructor passes its calculation logic, data table, parameter, settings and plot view models
 * to the base unchanged and in that order, and the type arguments ensure that only parts built for
 * the same capital types can be combined.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using SelneRel.Modules.Utilities.Calculation;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.Ranking
{
    public class ProvidenceCapitalViewModel : RankingViewModelBase<ProvidenceCapitalRankingParameter, ProvidenceCapitalRankingResult, ProvidenceCapitalRankingRowResult,
		ProvidenceCapitalRankingRow, ProvidenceCapitalVariant, ProvidenceCapitalTaxPayer, ProvidenceCapitalDomicile>
	{
		/// <summary>
		/// All five collaborators are forwarded exactly as received. Any checks or wiring between
		/// them happen in the base class.
		/// </summary>
		public ProvidenceCapitalViewModel(CalculationLogic<ProvidenceCapitalRankingResult> logic,
			RankingDataTableViewModelBase<ProvidenceCapitalRankingResult, ProvidenceCapitalRankingRowResult, ProvidenceCapitalRankingRow>
			dataTableViewModel,
			RankingParamViewModel<ProvidenceCapitalVariant, ProvidenceCapitalTaxPayer, ProvidenceCapitalDomicile, ProvidenceCapitalRankingParameter,
				ProvidenceCapitalRankingResult> paramViewModel,
			RankingSettingsViewModel<ProvidenceCapitalRankingResult, ProvidenceCapitalRankingRowResult> settingsViewModel,
			RankingPlotViewModelBase<ProvidenceCapitalRankingParameter, ProvidenceCapitalRankingResult, ProvidenceCapitalRankingRowResult> plotViewModelBase)
			: base(logic, dataTableViewModel, paramViewModel, settingsViewModel, plotViewModelBase)
		{
		}
	}
}
