namespace VelbeVik.Calculations.OasiNonGainful
{
    /// <summary>
    /// Result for one person; the widowed fields are null when no party to the marriage has died.
    /// </summary>
    public class OasiNonGainfulPersonResult
    {
        /// <summary>
        /// relevant assets rounded
        /// If the calculation is to be ensured for all of the years, in
        /// which gainful activity is lacking, on the basis of the assets,
        /// the lower limit of the relevant assets is put at least at 9,600
        /// CHF for the respective years.
        /// </summary>
        public decimal RelevantAmount { get; set; } 

        /// <summary>
        /// relevant assets for widowed persons in the event that one party to
        /// mariage died rounded
        /// </summary>
        public decimal? RelevantAmountWidowed { get; set; }

        /// <summary>
        /// mandatory contributions from assets
        /// </summary>
        public decimal MandatoryContribution { get; set; }

        /// <summary>
        /// mandatory contributions from assets for widowed persons in the event
        /// that one party to mariage died
        /// </summary>
        public decimal? MandatoryContributionWidowed { get; set; }

        /// <summary>
        /// Sum of mandatory contributions, including the widowed part when it is present.
        /// </summary>
        public decimal MandatoryContributionTotal { get; set; }

        public decimal EligibleContribution { get; set; }

        public decimal NetContribution { get; set; }

        public decimal AdministrationCosts { get; set; }

        /// <summary>
        /// Rate used to derive AdministrationCosts from the contribution.
        /// </summary>
        public decimal AdministrationCostsRate { get; set; }

        /// <summary>
        /// Null when no family compensation fund figures apply to this person.
        /// </summary>
        public FamilyCompensationFundContributionResult FamilyCompensationFundContributionResult { get; set; }

        public decimal TotalContribution { get; set; }
    }
}
