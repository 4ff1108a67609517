using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using SelneRel.Modules.Utilities.Ranking;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Helper
{
    /// <summary>
    /// Ranking model class for handle ToggleButtons state and are therefore used as model for random switch between Ranking and relevant simple calculation (TariffViewModel).
    /// The model data is stored temporarily while loading the page. With that the page is able to switch between the RankingViewModels and the TariffViewModel randomly.
    /// </summary>
    public class TemporarySavedRankingData
    {
        /// <summary>
        /// The instance is created lazily without locking, so the state is meant to be shared on
        /// one thread.
        /// </summary>
        private static TemporarySavedRankingData instance;

        public static TemporarySavedRankingData Instance
        {
            get
            {
                return instance ?? (instance = new TemporarySavedRankingData());
            }
        }

        public RankingShowType RankingShowType { get; set; }

        public RankingRegionType RankingRegionType { get; set; }

        /// <summary>
        /// Leaves any region that is already set; only None is replaced with AllSwitzerland.
        /// </summary>
        public void SetRankingRegionToAllOfSwitzerlandIfNone()
        {
            if (RankingRegionType == RankingRegionType.None)
            {
                RankingRegionType = RankingRegionType.AllSwitzerland;
            }
        }
    }
}
