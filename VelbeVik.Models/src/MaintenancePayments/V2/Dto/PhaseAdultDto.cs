using System;

namespace VelbeVik.Models.MaintenancePayments.V2.Dto
{
    /// <summary>
    /// A dated period of a person; an open end has no EndDate.
    /// </summary>
    public abstract class PhaseDtoBase
    {
        public int PhaseId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

    /// <summary>
    /// A period of an adult's life with changed income and living costs.
    /// </summary>
    public class PhaseAdultDto : PhaseDtoBase
    {
        public decimal NetSalaryChangeMonthly { get; set; }
        public decimal OtherIncomeChangeMonthly { get; set; }
        public LivingCostsAdultDto LivingCostsMonthly { get; set; }
    }
}
