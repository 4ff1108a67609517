using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel
{
    /// <summary>
    /// Names the period a funding gap is calculated for. An end age comes from the settings of the
    /// event: the general settings for retirement, the personal settings for disability and death.
    /// </summary>
    public static class FundingGapDescriptionGenerator
    {
        /// <summary>
        /// fundingGapResult is read without a null check and must be set.
        /// </summary>
        public static string GenerateDescription(FundingGapResult fundingGapResult, EventType eventType, ProvisionPersonalSettings personalSettings, ProvisionGeneralSettings generalSettings)
        {
            // The age is looked up for every event, but only the two certain-age result types put
            // it into their text.
            int? untilAge;
            switch (eventType)
            {
                case EventType.Retirement:
                    // Missing settings leave untilAge null, and string.Format then puts an empty
                    // text where the age goes.
                    untilAge = generalSettings?.GapCalculationRetirementUntilAge;
                    break;
                case EventType.DeathIllness:
                case EventType.DeathAccident:
                    untilAge = personalSettings?.GapCalculationDeathUntilAgeSpouse;
                    break;
                default:
                    // Every other event, including None and both disability events, takes the
                    // disability end age.
                    untilAge = personalSettings?.GapCalculationDisabilityUntilAge;
                    break;
            }

            switch (fundingGapResult.FundingGapResultType)
            {
                case FundingGapResultType.UntilRetirement:
                    return Resources.FundingGapUntilRetirement;
                case FundingGapResultType.UntilRetirementOfSpouse:
                    return Resources.FundingGapUntilRetirementOfSpouse;
                case FundingGapResultType.UntilCertainAge:
                    return string.Format(CultureInfo.CurrentCulture, Resources.FundingGapUntilCertainAge, untilAge);
                case FundingGapResultType.UntilCertainAgeOfSpouse:
                    return string.Format(CultureInfo.CurrentCulture, Resources.FundingGapUntilCertainAgeOfSpouse, untilAge);
                case FundingGapResultType.UntilEndOfChildrenPension:
                    return Resources.FundingGapUntilEndOfChildrenPension;
                case FundingGapResultType.AfterRetirement:
                    return Resources.FundingGapAfterRetirement;
                default:
                    // None and any value outside the listed members give an empty description.
                    return string.Empty;
            }
        }
    }
}
