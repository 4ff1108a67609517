using System.Collections.Generic;

namespace VelbeVik.Models.MaintenancePayments.V2
{
    /// <summary>
    /// Used to return the results for all the phases the user has entered previously, considering the changes for each of them.
    /// </summary>
    public class EnteredPhasesCalculationResults
    {
        /// <summary>
        /// Results for adults and children are matched to their phases through PhaseId.
        /// </summary>
        public List<EnteredPhaseCalculationResultAdult> ResultsAdults { get; set; } // ListItems for Leading and Second Adults
        public List<EnteredPhaseCalculationResultChild> ResultsChildren { get; set; } // ListItems for Children
    }
}
