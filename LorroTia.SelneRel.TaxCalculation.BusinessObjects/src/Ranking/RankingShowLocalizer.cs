/*
 * Maps each RankingShowType value to its localized display text from the assembly's resources, for
 * use by the EnumLocalizer base class.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Properties;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking
{
    public class RankingShowLocalizer : EnumLocalizer<RankingShowType>
    {
        /// <summary>
        /// Municipalities, BenchmarkData and MainLocations each return their own resource string.
        /// Municipalities returns the EnumTextCommunities resource. Any other value returns null.
        /// </summary>
        protected override string GetLocalizedEnumString(RankingShowType value)
        {
            switch (value)
            {
                case RankingShowType.Municipalities:
                    {
                        return Resources.EnumTextCommunities;
                    }
                case RankingShowType.BenchmarkData:
                    {
                        return Resources.EnumTextBenchmarkData;
                    }
                case RankingShowType.MainLocations:
                    {
                        return Resources.EnumTextMainLocations;
                    }
                default:
                    {
                        return null;
                    }
            }
        }
    }
}
