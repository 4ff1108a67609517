/*
 * Carries the figures worked out for one 3a contract in a return calculation, from yield rates and
 * duration through tax savings, capital taxes, net capital and reinvestment. Every figure except
 * the contract id is nullable, so a calculation can leave any of them unset.
 */
namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi
{
    public class Providence3ARoiContractResult
    {
        public int ContractId { get; set; }

        public decimal? ExpectedYieldRate { get; set; }

        public decimal? ExpectedYieldRate3B { get; set; }

        public int? Duration { get; set; }

        public int? ExpiryYear { get; set; }

        public decimal? YearlyTaxSavings { get; set; }

        public decimal? NetPaymentPerYear { get; set; }

        public decimal? TotalCapitalExpected { get; set; }

        /// <summary>
        /// Other capital sums paid out in the same year, kept apart for the leading and the second
        /// person.
        /// </summary>
        public decimal? OtherCapitalsSameYearLeading { get; set; }

        public decimal? OtherCapitalsSameYearSecond { get; set; }

        /// <summary>
        /// Rate-defining capital at cantonal level, with the federal counterpart on the next
        /// property.
        /// </summary>
        public decimal? RatedefiningCapital { get; set; }

        public decimal? RatedefiningCapitalFederal { get; set; }

        public decimal? ProvidenceCapitalTaxes { get; set; }

        public decimal? NetCapital { get; set; }

        public decimal? NetYieldRate { get; set; }

        public decimal? ReinvestmentCapital { get; set; }

        public decimal? TotalCapitalInclReinvestment { get; set; }

        public decimal? NetYieldRateAfterReinvestment { get; set; }

        public decimal? TotalNetInvestment { get; set; }

        public int? ExpirationAge { get; set; }
    }
}
