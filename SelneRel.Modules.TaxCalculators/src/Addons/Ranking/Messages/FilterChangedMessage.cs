/*
 * Message carrying a ranking show type, which is fixed after construction because the setter is
 * private.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Messages
{
    public class FilterChangedMessage
    {
        public FilterChangedMessage(RankingShowType rankingFilterType)
        {
            RankingShowType = rankingFilterType;
        }

        public RankingShowType RankingShowType { get; private set; }
    }
}
