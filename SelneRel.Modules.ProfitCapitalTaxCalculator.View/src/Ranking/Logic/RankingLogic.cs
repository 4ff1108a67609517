/*
 * Plugs the profit/capital ranking into CalculationLogic: the base's Calculate hook hands the
 * stored PCRankingParameter to PCLogic.CalculateRanking and returns its PCRankingResult.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Ranking.Logic
{
  internal class RankingLogic : CalculationLogic<PCRankingResult>
  {
    private readonly PCRankingParameter parameter;

    public RankingLogic(PCRankingParameter parameter)
    {
      this.parameter = parameter;
    }

    protected override PCRankingResult Calculate()
    {
      // The parameter is fixed at construction and is not checked for null here.
      return PCLogic.CalculateRanking(this.parameter);
    }
  }
}
