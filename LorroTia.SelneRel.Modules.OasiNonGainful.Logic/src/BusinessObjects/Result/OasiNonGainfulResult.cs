using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result
{
    /// <summary>
    /// Result of the OASI contribution of non-employed persons: the contributions of the leading and
    /// the second person, the amounts they are based on and the asset and pension statements used.
    /// </summary>
    public class OasiNonGainfulResult
    {
        public OasiNonGainfulPersonResult PersonResult { get; set; }
        public OasiNonGainfulCalculationResult CalculationParameterResult { get; set; }

        public OasiNonGainfulRelevantAmountResult RelevantAmountResult { get; set; }
        public OasiNonGainfulRelevantAmountResult RelevantAmountWidowedResult { get; set; }
        public bool IsWidowed { get; set; }

        /// <summary>
        /// Each amount comes as a pair: the Leading property holds the leading person's value, the
        /// Second property the second person's.
        /// </summary>
        public decimal MandatoryContributionTotalLeading { get; set; }
        public decimal MandatoryContributionTotalSecond { get; set; }
        public decimal EligibleContributionLeading { get; set; }
        public decimal EligibleContributionSecond { get; set; }
        public decimal NetContributionLeading { get; set; }
        public decimal NetContributionSecond { get; set; }
        public FamilyCompensationFundContributionResult FamilyCompensationFundContributionResultLeading { get; set; }
        public FamilyCompensationFundContributionResult FamilyCompensationFundContributionResultSecond { get; set; }
        /// <summary>
        /// The rate is kept next to the resulting costs, so the rate behind each person's
        /// administration costs can be read back.
        /// </summary>
        public decimal AdministrationCostsRateLeading { get; set; }
        public decimal AdministrationCostsRateSecond { get; set; }
        public decimal AdministrationCostsLeading { get; set; }
        public decimal AdministrationCostsSecond { get; set; }
        public decimal TotalContributionLeading { get; set; }
        public decimal TotalContributionSecond { get; set; }

        /// <summary>
        /// AssetCalculation.CalculateAssetResults builds one asset result per asset statement, each
        /// dated with one payment date.
        /// </summary>
        public Collection<OasiNonGainfulAssetResult> AssetResults { get; set; }
        public Collection<OasiNonGainfulPensionResult> PensionResults { get; set; }
    }
}
