using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Ranking
{
    /// <summary>
    /// Calculates the inheritance and gift ranking list for the parameter given at construction.
    /// </summary>
    internal class RankingLogic : CalculationLogic<IGRankingResult>
    {
        private readonly IGRankingParameter parameter;

        public RankingLogic(IGRankingParameter parameter)
        {
            this.parameter = parameter;
        }

        /// <summary>
        /// Uses the parameter instance given at construction, so edits made to it are seen by the next calculation.
        /// </summary>
        protected override IGRankingResult Calculate()
        {
            return IGLogic.CalculateRanking(parameter);
        }
    }
}
