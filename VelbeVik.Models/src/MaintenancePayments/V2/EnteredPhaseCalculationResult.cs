namespace VelbeVik.Models.MaintenancePayments.V2
{
    /// <summary>
    /// Used to return the results for all the phases the user has entered previously, considering the changes for each of them.
    /// Therefore the FamilyPhaseResult cannot be re-used, since it is not meant for calculating several constellations, only one constellation.
    /// </summary>
    public class EnteredPhaseCalculationResultAdult
    {
        public int PhaseId { get; set; } // Id of the corresponding phase entered by the user

        /// <summary>
        /// Monthly figures for one phase entered by the user, with that phase's changes applied.
        /// </summary>
        public decimal TotalLivingCostsMonthly { get; set; }
        public decimal TotalNetIncomeWithChangeMonthly { get; set; }
        public decimal TotalallOtherIncomesWithChangeMonthly { get; set; }
    }

    public class EnteredPhaseCalculationResultChild
    {
        public int PhaseId { get; set; } // Id of the corresponding phase entered by the user

        /// <summary>
        /// Living costs of a child as borne in the leading and in the second household.
        /// </summary>
        public decimal TotalLivingCostsMonthlyLeading { get; set; }
        public decimal TotalLivingCostsMonthlySecond { get; set; }
    }
}
