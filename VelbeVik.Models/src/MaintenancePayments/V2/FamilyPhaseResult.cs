/*
 * Collects one phase's outcome for the whole family: a payer result, a receiver result, a list of
 * child results, family-wide monthly totals, and the StartDate and EndDate the phase covers. Each
 * PhaseResultChild carries its own PhaseId and ChildId.
 */
using System;
using System.Collections.Generic;

namespace VelbeVik.Models.MaintenancePayments.V2
{
    public class FamilyPhaseResult
    {
        public PhaseResultPayer PhaseResultPayer { get; set; }
        public PhaseResultReceiver PhaseResultReceiver { get; set; }
        public List<PhaseResultChild> PhaseResultsChildren { get; set; }

        public decimal TotalIncomeOfAllPersonsMonthly { get; set; }
        public decimal IncomeToBeDistributedMonthly { get; set; }
        public decimal LivingCostsOfAllPersonsMonthly { get; set; }
        public decimal OverplusTotalMonthly { get; set; }

        /// <summary>
        /// If left unset, both dates stay at DateTime.MinValue, the default for DateTime.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
