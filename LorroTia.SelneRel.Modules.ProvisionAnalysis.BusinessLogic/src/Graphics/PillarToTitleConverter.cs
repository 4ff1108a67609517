/*
 * Turns a pillar into its localized title from the resource strings. The three-argument overload
 * separates wage continuation within the second pillar, and offered from existing third pillars.
 * The one-argument overload gives one title per pillar.
 */
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics
{
    public class PillarToTitleConverter
    {
        public static string GetTitleForPillar(PillarType pillar, BenefitType benefitDescription, bool isExisting)
        {
            switch (pillar)
            {
                case PillarType.NotSet:
                    return Resources.PillarTypeNotSet;
                case PillarType.FirstPillar:
                    return Resources.PillarTypeFirstPillar;
                case PillarType.SecondPillar:
                    if (benefitDescription == BenefitType.WageContinuation)
                    {
                        return Resources.PillarTypeWageContinuation;
                    }
                    return Resources.PillarTypeSecondPillar;
                case PillarType.ThirdPillar:
                    // isExisting false yields the offered title, matching the planned color that
                    // PillarToColorConverter picks for the same inputs.
                    if (!isExisting)
                    {
                        return Resources.PillarTypeThirdPillarOffered;
                    }

                    return Resources.PillarTypeThirdPillarExisting;
                case PillarType.Finance:
                    return Resources.PillarTypeFinance;
                case PillarType.Income:
                    return Resources.PillarTypeIncome;
                default:
                    // Any pillar without a case throws NotImplementedException instead of
                    // returning a fallback title.
                    throw new System.NotImplementedException("Title for pillar is missing");
            }
        }

        /// <summary>
        /// This overload does not delegate to the one above. ThirdPillar and Finance read the
        /// ThirdPillar and Finance resources instead of the PillarType-prefixed ones, so these
        /// titles can differ from what the three-argument overload returns.
        /// </summary>
        public static string GetTitleForPillar(PillarType pillar)
        {
            switch (pillar)
            {
                case PillarType.NotSet:
                    return Resources.PillarTypeNotSet;
                case PillarType.FirstPillar:
                    return Resources.PillarTypeFirstPillar;
                case PillarType.SecondPillar:
                    return Resources.PillarTypeSecondPillar;
                case PillarType.ThirdPillar:
                    return Resources.ThirdPillar;
                case PillarType.Finance:
                    return Resources.Finance;
                case PillarType.Income:
                    return Resources.PillarTypeIncome;
                default:
                    throw new System.NotImplementedException("Title for pillar is missing");
            }
        }
    }
}
