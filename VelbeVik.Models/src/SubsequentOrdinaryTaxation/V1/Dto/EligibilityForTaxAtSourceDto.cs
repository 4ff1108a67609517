/*
 * Eight yes/no flags about tax at source: salary over the limit for each adult, self-employment,
 * other incomes or movable assets over a limit, existing real estate, and alimony paid by each
 * adult.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class EligibilityForTaxAtSourceDto
    {
        public bool IsGrossSalaryOverLimitPersonLeading { get; set; }
        public bool IsGrossSalaryOverLimitPersonSecond { get; set; }
        public bool IsOnePersonSelfEmployed { get; set; }
        public bool IsOverOtherTaxableIncomesLimit { get; set; }
        public bool IsRealEstateExisting { get; set; }
        public bool IsOverMovableAssetsLimit { get; set; }
        public bool IsPayingAlimonyLeading { get; set; }
        public bool IsPayingAlimonySecond { get; set; }
    }
}
