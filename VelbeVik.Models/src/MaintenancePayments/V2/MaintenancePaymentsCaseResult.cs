using System.Collections.Generic;

namespace VelbeVik.Models.MaintenancePayments.V2
{
    /// <summary>
    /// Full result for a case: tax of both adults, entered phases and calculated phases.
    /// </summary>
    public class MaintenancePaymentsCaseResult
    {
        public AdultTaxesResults AdultTaxesResultsLeading { get; set; }
        public AdultTaxesResults AdultTaxesResultsSecond { get; set; }

        // Calculations for the phases selected by the user
        public EnteredPhasesCalculationResults EnteredPhasesCalculationResults { get; set; }

        // Calculated Phases (pro phase, pro person)
        public List<FamilyPhaseResult> FamilyPhaseResults { get; set; } // ListItems for Phases with all Persons
    }
}
