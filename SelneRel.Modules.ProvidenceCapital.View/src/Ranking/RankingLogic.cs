/*
 * Wraps one ranking parameter in a CalculationLogic, so that running it calls the static capital
 * CalculateRanking with that parameter.
 */
using SelneRel.Modules.Utilities.Calculation;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.Ranking
{
    class RankingLogic : CalculationLogic<ProvidenceCapitalRankingResult>
    {
        private readonly ProvidenceCapitalRankingParameter parameter;

        public RankingLogic(ProvidenceCapitalRankingParameter parameter)
        {
            this.parameter = parameter;
        }

		/// <summary>
		/// Holds no state apart from the parameter, and returns whatever CalculateRanking produces.
		/// </summary>
		protected override ProvidenceCapitalRankingResult Calculate()
        {
            return LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital.ProvidenceCapitalLogic.CalculateRanking(parameter);
        }
    }
}
