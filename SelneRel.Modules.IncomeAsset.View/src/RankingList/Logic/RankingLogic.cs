/*
 * Adapts the income-asset ranking calculation to the shared CalculationLogic base. The parameter
 * captured at construction is passed unchanged to IALogic.CalculateRanking each time the base
 * invokes Calculate.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.RankingList.Logic
{
    internal class RankingLogic : CalculationLogic<IARankingResult>
    {
        private readonly IARankingParameter parameter;

        public RankingLogic(IARankingParameter parameter)
        {
            this.parameter = parameter;
        }

        protected override IARankingResult Calculate()
        {
            return IALogic.CalculateRanking(parameter);
        }
    }
}
