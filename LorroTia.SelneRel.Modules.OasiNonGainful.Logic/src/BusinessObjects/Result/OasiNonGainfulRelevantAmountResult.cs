/*
 * Figures for the leading and the second person: relevant assets, relevant pensions, relevant
 * amount and mandatory contribution.
 */
namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result
{
    public class OasiNonGainfulRelevantAmountResult
    {
        public decimal RelevantAssetsLeading { get; set; }
        public decimal RelevantAssetsSecond { get; set; }

        public decimal RelevantPensionsLeading { get; set; }
        public decimal RelevantPensionsSecond { get; set; }

        public decimal RelevantAmountLeading { get; set; }
        public decimal RelevantAmountSecond { get; set; }

        public decimal MandatoryContributionLeading { get; set; }
        public decimal MandatoryContributionSecond { get; set; }
    }
}
